using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Text.Json;

namespace nortetix.UI
{
    public partial class P11RadioOption<TValue> : ComponentBase
    {
        /// <summary>
        /// Gets or sets the value assigned to this option.
        /// </summary>
        [Parameter] public TValue? Value { get; set; }

        /// <summary>
        /// Gets or sets the text to display for this radio button
        /// </summary>
        [Parameter] public string? Text { get; set; }

        /// <summary>
        /// Gets or sets the unique id for this radio button
        /// </summary>
        [Parameter] public string? Id { get; set; }

        /// <summary>
        /// Gets or sets additional attributes to apply to the radio input element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

        /// <summary>
        /// Gets or sets the parent <see cref="P11Radio{TValue}"/> component.
        /// This is automatically provided via cascading parameter by the parent.
        /// </summary>
        [CascadingParameter]
        public P11Radio<TValue>? Parent { get; set; }

        /// <summary>
        /// Gets or sets the icon class to include with the text i.e. "ti-brand-visa" or "bi bi-chevron-down"
        /// </summary>
        [Parameter] public string? IconClass { get; set; }

        /// <summary>
        /// Gets or sets where in relation to the label text the icon will be positioned i.e. before the text or after the text
        /// </summary>
        [Parameter] public IconPosition IconPosition { get; set; }

        /// <summary>
        /// Gets or sets the aria-label attribute for accessibility.
        /// If specified, this will be used as the aria-label instead of the Text content.
        /// </summary>
        [Parameter] public string? AriaLabel { get; set; }

        /// <summary>
        /// Gets or sets the title attribute for the label (browser tooltip).
        /// This is useful for additional context that appears on hover.
        /// </summary>
        [Parameter] public string? Title { get; set; }

        /// <summary>
        /// Gets or sets if the parameter validation is suppressed
        /// </summary>
        [Parameter] public bool SkipValidation { get; set; }
    }
}
