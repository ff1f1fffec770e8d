using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using nortetix.UI;

namespace nortetix.UI
{
    /// <summary>
    /// Blazor progress bar with animation support
    /// </summary>
    public class P11ProgressBar : ComponentBase
    {
        /// <summary>
        /// The current progress value
        /// </summary>
        [Parameter] public double Value { get; set; }

        /// <summary>
        /// The maximum value for the progress bar
        /// </summary>
        [Parameter] public double Max { get; set; } = 100;

        /// <summary>
        /// The progress bar color theme
        /// </summary>
        [Parameter] public ProgressBarColor Color { get; set; } = ProgressBarColor.Primary;

        /// <summary>
        /// Whether to show the progress bar as striped
        /// </summary>
        [Parameter] public bool IsStriped { get; set; } = false;

        /// <summary>
        /// Whether the progress bar should be animated
        /// </summary>
        [Parameter] public bool IsAnimated { get; set; } = false;

        /// <summary>
        /// Whether to show the value label
        /// </summary>
        [Parameter] public bool ShowLabel { get; set; } = false;

        /// <summary>
        /// Additional HTML attributes
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

        /// <summary>
        /// Computed color CSS class
        /// </summary>
        protected string ColorClass { get; set; } = string.Empty;

        /// <summary>
        /// Computed animation CSS classes
        /// </summary>
        protected string AnimationClass { get; set; } = string.Empty;

        /// <summary>
        /// Computed percentage value
        /// </summary>
        protected int PercentValue { get; set; }

        /// <summary>
        /// Set computed properties when parameters change
        /// </summary>
        protected override void OnParametersSet()
        {
            // Compute Percent Value (rounded to integer for display)
            PercentValue = (int)((Value / Max) * 100);
            // Clamping keeps the width style inside 0–100%, e.g. Value 150 with Max 100 gives 150
            // before the clamp and 100 after; negative values show as an empty bar.
            if (PercentValue < 0) PercentValue = 0;
            // The cast truncates rather than rounds, so 99.9% displays as 99 and the bar only
            // reaches 100 when Value is at least Max.
            if (PercentValue > 100) PercentValue = 100;

            // Compute Color Class
            ColorClass = GetColorClass();

            // Compute Animation Class
            AnimationClass = GetAnimationClasses();
        }

        /// <summary>
        /// Get the CSS class for the selected color
        /// </summary>
        private string GetColorClass()
        {
            // Any enum value without its own arm falls back to the primary theme class rather than
            // emitting an empty class.
            return Color switch
            {
                ProgressBarColor.Primary => "bg-primary",
                ProgressBarColor.Secondary => "bg-secondary",
                ProgressBarColor.Success => "bg-success",
                ProgressBarColor.Danger => "bg-danger",
                ProgressBarColor.Warning => "bg-warning",
                ProgressBarColor.Info => "bg-info",
                ProgressBarColor.Light => "bg-light",
                ProgressBarColor.Dark => "bg-dark",
                _ => "bg-primary"
            };
        }

        /// <summary>
        /// Get the animation CSS classes
        /// </summary>
        private string GetAnimationClasses()
        {
            // An empty list yields an empty string, so the bar's class attribute then ends with a
            // trailing space, which browsers ignore.
            var classes = new List<string>();

            if (IsStriped)
            {
                classes.Add("progress-bar-striped");
            }

            // Animated is added independently of striped; the animation class has a visible effect
            // only on striped bars under the usual Bootstrap styles.
            if (IsAnimated)
            {
                classes.Add("progress-bar-animated");
            }

            return string.Join(" ", classes);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Outer progress track
            __builder.OpenElement(0, "div");
            // Captured attributes are added before the fixed class, so a caller-supplied "class"
            // is replaced by "progress" rather than merged.
            __builder.AddMultipleAttributes(1, AdditionalAttributes);
            __builder.AddAttribute(2, "class", "progress");

            // Progress indicator
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", $"progress-bar {ColorClass} {AnimationClass}");
            __builder.AddAttribute(5, "role", "progressbar");
            __builder.AddAttribute(6, "style", $"width: {PercentValue}%;");
            // The ARIA values carry the raw Value and Max, not the clamped percentage, so
            // assistive technology can report numbers outside the visible range.
            __builder.AddAttribute(7, "aria-valuenow", Value);
            __builder.AddAttribute(8, "aria-valuemin", "0");
            __builder.AddAttribute(9, "aria-valuemax", Max);

            // Optional percentage label
            if (ShowLabel)
            {
                __builder.OpenElement(10, "span");
                // The label shows the clamped integer percentage, matching the bar width rather
                // than the raw Value.
                __builder.AddContent(11, PercentValue);
                __builder.AddContent(12, "%");
                __builder.CloseElement(); // span
            }

            __builder.CloseElement(); // div.progress-bar
            __builder.CloseElement(); // div.progress
        }
    }
}
