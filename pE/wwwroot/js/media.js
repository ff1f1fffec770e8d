// Scales the image chosen in a file input, in the browser, and returns it as raw base64 JPEG:
// [image at imageSize, thumbnail at thumbnailSize or null]. Returns null when no file is chosen.
export async function scaleImage(input, imageSize, cropToSquare, thumbnailSize, quality) {
    const file = input.files && input.files[0];
    if (!file) return null;
    const bitmap = await createImageBitmap(file);
    // The input is cleared so that choosing the same file again raises change again.
    input.value = '';
    return [
        toJpeg(bitmap, imageSize, cropToSquare, quality),
        thumbnailSize ? toJpeg(bitmap, thumbnailSize, cropToSquare, quality) : null
    ];
}

// The longer side is scaled down to size; with crop the centred square is taken and scaled to
// size x size. A smaller picture is not enlarged.
function toJpeg(bitmap, size, crop, quality) {
    let sx = 0, sy = 0, sw = bitmap.width, sh = bitmap.height;
    if (crop) {
        const side = Math.min(sw, sh);
        sx = (sw - side) / 2;
        sy = (sh - side) / 2;
        sw = sh = side;
    }
    const scale = Math.min(1, size / Math.max(sw, sh));
    const canvas = document.createElement('canvas');
    canvas.width = Math.round(sw * scale);
    canvas.height = Math.round(sh * scale);
    canvas.getContext('2d').drawImage(bitmap, sx, sy, sw, sh, 0, 0, canvas.width, canvas.height);
    return canvas.toDataURL('image/jpeg', quality / 100).split(',')[1];
}
