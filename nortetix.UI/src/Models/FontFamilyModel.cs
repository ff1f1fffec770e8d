/*
 * Offers a picker list of font choices, each pairing a display label with the CSS font-family
 * stack to apply. FontDefaults also exposes a constant system stack for direct use. Both members
 * are static, so callers need no instance or setup.
 */
using System.Collections.Generic;

namespace nortetix.UI.Models
{
    /// <summary>
    /// Font is the label shown to users and CssFontFamily is the value written into CSS; both start
    /// empty, never null.
    /// </summary>
    public class FontFamilyModel
    {
        public string Font { get; set; } = string.Empty;
        public string CssFontFamily { get; set; } = string.Empty;
    }

    public static class FontDefaults
    {
        /// <summary>
        /// This stack ends with four emoji font families that the "Default (System)" list entry
        /// leaves out.
        /// </summary>
        public const string DefaultSystemCss = "system-ui, -apple-system, 'Segoe UI', Roboto, 'Helvetica Neue', Arial, 'Noto Sans', 'Liberation Sans', sans-serif, 'Apple Color Emoji', 'Segoe UI Emoji', 'Segoe UI Symbol', 'Noto Color Emoji'";

        /// <summary>
        /// Builds a new seven-entry list on every call, so one caller's changes to the list or its
        /// items never reach another caller.
        /// </summary>
        public static List<FontFamilyModel> GetSystemFonts()
        {
            return new List<FontFamilyModel>
            {
                new FontFamilyModel { Font = "Default (System)", CssFontFamily = "system-ui, -apple-system, 'Segoe UI', Roboto, 'Helvetica Neue', Arial, 'Noto Sans', 'Liberation Sans', sans-serif" },
                new FontFamilyModel { Font = "Arial / Sans-serif", CssFontFamily = "Arial, sans-serif" },
                new FontFamilyModel { Font = "Verdana", CssFontFamily = "Verdana, sans-serif" },
                new FontFamilyModel { Font = "Times New Roman / Serif", CssFontFamily = "'Times New Roman', Times, serif" },
                new FontFamilyModel { Font = "Georgia", CssFontFamily = "Georgia, serif" },
                new FontFamilyModel { Font = "Courier New / Monospace", CssFontFamily = "'Courier New', Courier, monospace" },
                new FontFamilyModel { Font = "Comic Sans", CssFontFamily = "'Comic Sans MS', 'Comic Sans', cursive" }
            };
        }
    }
}
