using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI {
    // Die Hauptkomponente für ein einzelnes Akkordeon-Element.
    public partial class P11AccordionPanel : ComponentBase {
        // Aktueller Öffnungszustand des Akkordeons
        private bool _isExpanded = false;

        // Externes Expand/collapse-Flag
        [Parameter]
        public bool IsExpanded { get; set; }

        // Aria-label für den Toggle-Button
        [Parameter]
        public string? AriaLabel { get; set; } = null;


        // -----------------------------
        // Verbesserung: Parameter-Sync
        // -----------------------------
        // IMPORTANT: OnParametersSetAsync statt OnParametersSet verwenden
        private bool _lastExternalIsExpanded = false;

        /// <summary>
        /// Only a change in the bound IsExpanded value is applied, so re-renders of the parent with
        /// the same value do not overwrite a state the user toggled locally.
        /// </summary>
        protected override async Task OnParametersSetAsync() {
            if (IsExpanded != _lastExternalIsExpanded) {
                _isExpanded = IsExpanded;

                // OnAccordionTriggeredOpened fires only for openings that come from the parameter,
                // never for closings and never for clicks on the toggle button.
                if (_isExpanded) {
                    await OnAccordionTriggeredOpened.InvokeAsync();
                }

                // Remembering the last external value is what makes the comparison above detect
                // only real changes from outside.
                _lastExternalIsExpanded = IsExpanded;
            }

            await base.OnParametersSetAsync();
        }

        // NEUER PARAMETER: Standard ist der Toggle-Button am Ende (rechts)
        [Parameter]
        public IconPosition ToggleButtonPosition { get; set; } = IconPosition.End;

        // Basis-CSS-Klasse
        [Parameter]
        public string? CssClass { get; set; }

        // NEUER PARAMETER: Styling-Klasse für den Header-Sub-Content
        [Parameter]
        public string? CssClassHeaderSubContent { get; set; }

        // Startzustand
        [Parameter]
        public bool IsInitiallyOpen { get; set; }

        // Inhalt in der Kopfzeile (links vor Toggle)
        [Parameter]
        public RenderFragment? HeaderContent { get; set; }

        // Zusätzlicher Inhalt unter dem Header
        [Parameter]
        public RenderFragment? HeaderSubContent { get; set; }

        // Body-Inhalt
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        // Typografie-Variante für den Header
        [Parameter]
        public LabelTypography? LabelTypography { get; set; }


        [Parameter]
        public LabelVariant HeaderTextVariant { get; set; } = LabelVariant.Black;

        // NORTETIX-Erweiterung: Hintergrundklasse für Header
        [Parameter]
        public string? HeaderBackgroundClass { get; set; }

        [Parameter]
        public string? BodyBackgroundClass { get; set; }

        // Sichtbarkeit des Headers
        [Parameter]
        public bool HeaderHide { get; set; }

        // Sichtbarkeit des Toggle-Buttons
        [Parameter]
        public bool ToggleButtonHide { get; set; }

        // Weitere Attribute (DOM-style)
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object>? AdditionalAttributes { get; set; }

        // Zwei-Wege-Binding für den aktuellen Zustand
        [Parameter]
        public EventCallback<bool> IsExpandedChanged { get; set; }

        // Event bei jedem Toggle
        [Parameter]
        public EventCallback<bool> OnAccordionToggled { get; set; }

        // Event beim Öffnen
        [Parameter]
        public EventCallback OnAccordionOpened { get; set; }

        // Event wenn per Binding geöffnet wird
        [Parameter]
        public EventCallback OnAccordionTriggeredOpened { get; set; }

        // DOM-IDs für Accessibility
        protected string HeaderId { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Both ids are random hex strings from field initializers, so the empty checks in
        /// OnInitialized only matter if a subclass or caller clears them.
        /// </summary>
        protected string CollapseId { get; set; } = Guid.NewGuid().ToString("N");

        // Symbolklasse für Toggle
        protected string GetToggleButtonClasses() {
            // Bootstrap's "collapsed" class drives the arrow rotation in the component's CSS, so
            // it must be present exactly when the panel is closed.
            if (_isExpanded) {
                return "accordion-button accordion-button-icon";
            }

            return "accordion-button collapsed accordion-button-icon";
        }

        // Klasse für den Body
        protected string GetBodyContentClasses() {
            var sb = new StringBuilder("accordion-body");

            // Optionale Hintergrundklasse
            if (!string.IsNullOrEmpty(BodyBackgroundClass)) {
                sb.Append($" {BodyBackgroundClass}");
            }

            return sb.ToString().Trim();
        }

        // Klasse des Collapse-Containers (show = offen)
        protected string GetCollapseContainerClasses() {
            // "show" is added only while expanded; Bootstrap's collapse class hides the container
            // otherwise, with no JavaScript involved.
            var sb = new StringBuilder("accordion-collapse collapse");

            if (_isExpanded) {
                sb.Append(" show");
            }

            return sb.ToString().Trim();
        }

        // Typografie-Klasse für Header (falls gesetzt)
        protected string HeaderTypographyClass {
            get {
                if (LabelTypography.HasValue) {
                    // HeaderHide only hides the header row when a LabelTypography is set, because
                    // " d-none" is appended inside this branch only.
                    return $"{LabelTypography.Value.ToString().Replace("_", "-").ToLowerInvariant()}{(HeaderHide ? " d-none" : "")}";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// IsInitiallyOpen is read once here; later changes to it have no effect, while IsExpanded
        /// keeps driving the state afterwards.
        /// </summary>
        protected override void OnInitialized() {
            // Initialzustand setzen
            _isExpanded = IsInitiallyOpen;

            // IDs absichern
            if (string.IsNullOrEmpty(HeaderId)) {
                HeaderId = $"header-{Guid.NewGuid():N}";
            }

            if (string.IsNullOrEmpty(CollapseId)) {
                CollapseId = $"collapse-{Guid.NewGuid():N}";
            }

            base.OnInitialized();
        }

        // Wird durch den Toggle-Button aufgerufen
        private async Task ToggleAccordion() {
            // The local state flips first so the bound value, the toggle notification and the open
            // notification all receive the new state.
            _isExpanded = !_isExpanded;
            await IsExpandedChanged.InvokeAsync(_isExpanded);

            // Keine Triggerung beim User-Interaction
            _lastExternalIsExpanded = _isExpanded;

            await OnAccordionToggled.InvokeAsync(_isExpanded);

            // OnAccordionOpened fires only when a click opens the panel; closing raises
            // OnAccordionToggled alone.
            if (_isExpanded) {
                await OnAccordionOpened.InvokeAsync();
            }
        }
    }
}
