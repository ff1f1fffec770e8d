using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;
using nortetix.UI;

namespace nortetix.UI
{
    /// <summary>
    /// Native HTML progress bar with CSS styling
    /// </summary>
    public class P11ProgressBarNative : ComponentBase
    {
        /// <summary>
        /// Internal unique ID for this component instance
        /// </summary>
        private string _elementId = System.Guid.NewGuid().ToString("N");

        /// <summary>
        /// Store the class assigned to this progress element
        /// </summary>
        private string _progressClass = string.Empty;

        /// <summary>
        /// Track last applied color for comparison
        /// </summary>
        private string _lastAppliedColor = string.Empty;

        /// <summary>
        /// Flag to track if styles need updating after render
        /// </summary>
        private bool _needsStyleUpdate = false;

        /// <summary>
        /// JavaScript runtime for interop
        /// </summary>
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// The current progress value
        /// </summary>
        [Parameter] public double Value { get; set; }

        /// <summary>
        /// The maximum value for the progress bar
        /// </summary>
        [Parameter] public double Max { get; set; } = 100;

        /// <summary>
        /// The height of the progress bar
        /// </summary>
        [Parameter] public string Height { get; set; } = "8px";

        /// <summary>
        /// The border radius of the progress bar
        /// </summary>
        [Parameter] public string BorderRadius { get; set; } = "4px";

        /// <summary>
        /// The color for the progress indicator using predefined theme variants
        /// </summary>
        [Parameter] public LabelVariant? ColorVariant { get; set; }

        /// <summary>
        /// The custom color for the progress indicator as a CSS color string
        /// </summary>
        [Parameter] public string? ColorCustom { get; set; }

        /// <summary>
        /// The color of the progress bar track
        /// </summary>
        [Parameter] public string TrackColor { get; set; } = "#e9ecef";

        /// <summary>
        /// Whether the progress bar should show animation
        /// </summary>
        [Parameter] public bool IsAnimated { get; set; } = true;

        /// <summary>
        /// Additional HTML attributes
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

        /// <summary>
        /// Set parameters when changed from parent
        /// </summary>
        protected override void OnParametersSet()
        {
            // Check for custom class attribute
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var customClass))
            {
                // A caller-supplied class becomes the selector the script styles target, so every
                // element sharing that class receives the same styles.
                _progressClass = customClass.ToString()!;
            }
            else
            {
                // The per-instance GUID in the generated class keeps the injected styles scoped to
                // this one progress element.
                _progressClass = $"nortetix-progressbar-{_elementId}";
            }

            // Calculate the color that will be applied
            var color = string.IsNullOrWhiteSpace(ColorCustom) 
                ? $"var(--bs-{ColorVariant?.ToString().ToLower() ?? "primary"})" 
                : ColorCustom;
            
            // If color will change, mark that we need to update styles
            if (color != _lastAppliedColor)
            {
                // Recording the color here means the async parameter hook below sees no change, so
                // style updates normally go through the after-render path.
                _lastAppliedColor = color;
                _needsStyleUpdate = true;
            }
        }

        /// <summary>
        /// Update styles after render when needed
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Styles are applied on first render even when the color has not changed, because the
            // element did not exist before.
            if (firstRender || _needsStyleUpdate)
            {
                // The flag is cleared before awaiting so a render that happens during the interop
                // call is not treated as needing another update.
                _needsStyleUpdate = false;
                // Defer to next event loop tick to ensure element is fully in DOM
                await Task.Yield();
                await ApplyStylesInternalAsync();
            }
        }

        /// <summary>
        /// Apply styles when parameters change
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Only update if color has actually changed and element exists
            var color = string.IsNullOrWhiteSpace(ColorCustom) 
                ? $"var(--bs-{ColorVariant?.ToString().ToLower() ?? "primary"})" 
                : ColorCustom;
            
            // Skipped when the class contains "initial", so an element whose custom class includes
            // that text is only restyled after render.
            if (color != _lastAppliedColor && !_progressClass.Contains("initial"))
            {
                _lastAppliedColor = color;
                await ApplyStylesInternalAsync();
            }
        }

        /// <summary>
        /// Apply CSS styles after component renders using direct DOM manipulation via JS interop
        /// </summary>
        private async Task ApplyStylesInternalAsync()
        {
            // Interop can throw while prerendering or after the circuit disconnects; failures here
            // leave the element with its default look.
            try
            {
                // Build the color string - wrap named variants in var() for CSS variable resolution
                var colorDisplay = $"var(--bs-{ColorVariant?.ToString().ToLower() ?? "primary"})";
                // A non-blank custom color always wins over the theme variant; without either, the
                // primary theme variable is used.
                var colorToApply = string.IsNullOrWhiteSpace(ColorCustom) 
                    ? colorDisplay 
                    : ColorCustom;

                // Use UiUtilities to apply styles
                await UiUtilities.SetProgressBarStylesAsync(
                    JSRuntime,
                    _progressClass,
                    colorToApply,
                    Height,
                    BorderRadius,
                    TrackColor,
                    IsAnimated
                );
            }
            catch (System.Exception)
            {
                // Silently ignore errors during style application
                // The CSS classes will apply once styles are injected
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Wrapper carrying the additional attributes
            __builder.OpenElement(0, "div");
            // The additional attributes, including any "class", land on the wrapper div, while the
            // same class is also put on the progress element below.
            __builder.AddMultipleAttributes(1, AdditionalAttributes);

            // Native progress element styled via its class
            __builder.OpenElement(2, "progress");
            // The progress element id is the bare GUID, which differs from the generated class
            // name the styles target.
            __builder.AddAttribute(3, "id", _elementId);
            __builder.AddAttribute(4, "value", Value);
            __builder.AddAttribute(5, "max", Max);
            __builder.AddAttribute(6, "class", _progressClass);
            __builder.CloseElement(); // progress

            __builder.CloseElement(); // div
        }
    }
}
