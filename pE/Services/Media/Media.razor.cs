/*
 * Lets the user pick a picture and has a browser script scale it, then passes the results back
 * through two-way bindable callbacks. The script module is imported on the first chosen file and
 * kept for later ones; disposing the component releases it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using nortetix.UI;
using pE.Services.AppState;

namespace pE.Services.Media
{
    /// <summary>
    /// A picture picker. The chosen image is scaled in the browser to ImageSize (square-cropped
    /// with CropToSquare) and to ThumbnailSize as JPEG at ImageQuality, and handed back as raw
    /// base64 through ImageDataUrlChanged and ThumbnailDataUrlChanged.
    /// </summary>
    public partial class Media : ComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime _js { get; set; } = default!;
        [Inject] private IAppStateBase _appState { get; set; } = default!;

        [Parameter] public Size Size { get; set; } = Size.Medium;
        [Parameter] public int ImageQuality { get; set; } = 80;
        [Parameter] public bool ShowInlinePreview { get; set; } = true;
        [Parameter] public int ImageSize { get; set; } = 1024;
        [Parameter] public bool CropToSquare { get; set; }
        [Parameter] public ButtonOrientation ButtonOrientation { get; set; } = ButtonOrientation.Horizontal;
        [Parameter] public string? ImageDataUrl { get; set; }
        [Parameter] public EventCallback<string> ImageDataUrlChanged { get; set; }
        [Parameter] public string? ThumbnailDataUrl { get; set; }
        [Parameter] public EventCallback<string> ThumbnailDataUrlChanged { get; set; }
        [Parameter] public int? ThumbnailSize { get; set; }

        private ElementReference _input;
        private IJSObjectReference? _module;

        private string ContainerCssClass => ButtonOrientation == ButtonOrientation.Vertical
            ? "d-flex flex-column align-items-center gap-2"
            : "d-flex align-items-center gap-2";

        /// <summary>
        /// Small adds " btn-sm" and Large adds " btn-lg", so Small gives "btn btn-outline-warning
        /// mb-0 btn-sm". Any other size keeps the base classes.
        /// </summary>
        private string ButtonCssClass => "btn btn-outline-warning mb-0" + Size switch
        {
            Size.Small => " btn-sm",
            Size.Large => " btn-lg",
            _ => ""
        };

        private async Task OnFileChosen(ChangeEventArgs e)
        {
            _module ??= await _js.InvokeAsync<IJSObjectReference>("import", "./_content/pE/js/media.js");
            // The file input's element reference lets the script read the chosen file itself. The
            // result holds the image at index 0 and the thumbnail at index 1.
            var scaled = await _module.InvokeAsync<string?[]?>("scaleImage", _input, ImageSize, CropToSquare, ThumbnailSize, ImageQuality);
            // A null result raises neither callback, so the bound values stay as they were.
            if (scaled == null) { return; }

            await ImageDataUrlChanged.InvokeAsync(scaled[0]);
            // The second entry is read only when a thumbnail size was requested.
            if (ThumbnailSize != null)
            {
                await ThumbnailDataUrlChanged.InvokeAsync(scaled[1]);
            }
        }

        public async ValueTask DisposeAsync()
        {
            if (_module != null)
            {
                try
                {
                    // A disconnected circuit can no longer release the module; that exception is
                    // swallowed so disposal completes.
                    await _module.DisposeAsync();
                }
                catch (JSDisconnectedException)
                {
                }
            }
        }
    }
}
