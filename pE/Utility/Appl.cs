namespace pE.Utility
{
    public static class Appl
    {
        /// <summary>
        /// The application's one name, from the configuration key "Appl:ApplicationName" (read by
        /// GlobalStateBase.EnsureInitializedAsync at start). It ends every platform storage key.
        /// </summary>
        public static string ApplicationName { get; set; } = string.Empty;

        public static string DefaultErrorText { get; } = "An unexpected error has occurred. Please contact support.";

        /// <summary>
        /// The MIME type of raw base64 image data, told by the encoded first bytes of the file;
        /// application/octet-stream when it is none of jpeg, png, gif, webp, or no picture (null).
        /// </summary>
        public static string DetectMimeFromBase64(string? base64)
        {
            base64 ??= string.Empty;
            if (base64.StartsWith("/9j/"))
                return "image/jpeg";
            if (base64.StartsWith("iVBORw0KGgo"))
                return "image/png";
            if (base64.StartsWith("R0lGOD"))
                return "image/gif";
            if (base64.StartsWith("UklGR") && base64.Length >= 16 && base64.Substring(11, 5) == "XRUJQ")
                return "image/webp";
            return "application/octet-stream";
        }
    }
}
