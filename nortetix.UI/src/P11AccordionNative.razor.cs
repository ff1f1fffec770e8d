using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix;
using nortetix.UI;

namespace nortetix.UI
{
    public partial class P11AccordionNative : ComponentBase
    {
        [Parameter]
        public RenderFragment Title { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = new Dictionary<string, object>();

        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public bool IsInitiallyOpen { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public string CssClassChild { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string CssClassSummary { get; set; } = "d-flex justify-content-between align-items-center p-3 border-bottom cursor-pointer";

        [Parameter]
        public BackgroundVariant? HeaderBackgroundVariant { get; set; }

        [Parameter]
        public BackgroundVariant? BodyBackgroundVariant { get; set; }

        [Parameter]
        public bool ForceHighContrast { get; set; } = false;

        [Parameter]
        public LabelVariant ExplicitHeaderTextVariant { get; set; } = LabelVariant.Dark;

        // NEUER PARAMETER: Schaltet die Auto-Kontrast-Logik ein/aus
        // Standardmäßig false, damit der Standard-Header-Text Dark bleibt.
        [Parameter]
        public bool AutoTextColor { get; set; } = false;

        // NEUER PARAMETER: Bestimmt, ob der Body fokussierbar ist.
        // Wird als tabindex="0" an den Body-Container weitergegeben.
        [Parameter]
        public bool IsBodyFocusable { get; set; } = false;

        protected string HeaderId { get; set; } = string.Empty;

        /// <summary>
        /// Priority order: ForceHighContrast always wins with Dark; then AutoTextColor looks up a
        /// contrasting variant and falls back to Dark when the lookup returns null; otherwise
        /// ExplicitHeaderTextVariant is used, which also yields Dark when left at its default.
        /// </summary>
        protected LabelVariant EffectiveHeaderTextVariant =>
            // 1. Wenn High Contrast erzwungen ist, IMMER Dark (Schwarz).
            // Das hat die höchste Priorität.
            this.ForceHighContrast
                ? LabelVariant.Dark
                // 2. Wenn Auto-Kontrast aktiv ist, schlage eine Farbe nach.
                : this.AutoTextColor
                    ? UiUtilities.GetContrastingLabelVariant(this.HeaderBackgroundVariant, this.ForceHighContrast)
                                 .GetValueOrDefault(LabelVariant.Dark) // Fallback, falls unbekannt
                    // 3. Wenn Auto-Kontrast AUS ist (Standard):
                    // Wir schauen ist der Nutzer eine Farbe gewählt hat die NICHT das Default ist?
                    : this.ExplicitHeaderTextVariant != LabelVariant.Dark
                        // Ja, Nutzer wollte spezifische Farbe.
                        ? this.ExplicitHeaderTextVariant
                        // Nein, Nutzer will Standard. Standard ist Dark.
                        : LabelVariant.Dark;

        // Hilfsmethode: Füge einen "tabindex" nur hinzu, wenn der Body fokussierbar sein soll.
        // Wir geben den Tab-Index als formatietes String-Attribut zurück.
        protected string BodyTabIndexAttribute =>
            this.IsBodyFocusable ? "0" : null;


        protected string GetSummaryClasses()
        {
            var sb = new StringBuilder(this.CssClassSummary);

            // 1. Hintergrund setzen (NUR, wenn NICHT ForceHighContrast aktiv ist)

            if (this.HeaderBackgroundVariant.HasValue && !this.ForceHighContrast)
            {
                sb.Append($" bg-{this.HeaderBackgroundVariant.Value.ToString().Replace("_", "-").ToLower()}");
            }
            else if (this.ForceHighContrast)
            {
                sb.Append(" bg-white");
            }

            // 2. Textfarbe setzen (Immer, basierend auf deiner Logik)

            if (this.EffectiveHeaderTextVariant == LabelVariant.White)
            {
                sb.Append(" text-white");
            }
            else if (this.EffectiveHeaderTextVariant == LabelVariant.Dark)
            {
                // Wichtig für explizites Überschreiben von Parent-Textfarben
                sb.Append(" text-dark");
            }

            // Trim guards against leading or trailing spaces when CssClassSummary is empty or
            // already padded.
            return sb.ToString().Trim();
        }

        protected string GetBodyContentClasses()
        {
            // Start mit dem übergebenen CssClass oder dem Default "p-3"
            var sb = new StringBuilder(string.IsNullOrWhiteSpace(this.CssClassChild) ? "p-3" : CssClassChild);

            if (this.BodyBackgroundVariant.HasValue && !this.ForceHighContrast)
            {
                sb.Append($" bg-{this.BodyBackgroundVariant.Value.ToString().Replace("_", "-").ToLower()}");
            }
            else if (this.ForceHighContrast)
            {
                sb.Append(" bg-white");
            }

            return sb.ToString().Trim();
        }

        protected override void OnInitialized()
        {
            // Id is generated only once, at initialization; the header id is derived from whatever
            // Id is in effect, e.g. "heading-nortetix-accordion-native-1a2b3c4d".
            if (string.IsNullOrWhiteSpace(this.Id))
            {
                this.Id = "nortetix-accordion-native-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            }
            this.HeaderId = "heading-" + this.Id;
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
        }
    }
}
