/*
 * Renders one radio input and its label inside a parent P11Radio that arrives as a cascading
 * parameter. The parent is required: the default Id, the name attribute, the checked state and
 * change handling all dereference it. OnParametersSet rebuilds the warning text each time. While a
 * warning exists and SkipValidation is false, BuildRenderTree renders only an alert in place of
 * the input. Choosing the input calls Parent.SelectValue, and IsChecked then compares the group's
 * Value with this option's.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Text; // Added for StringBuilder

namespace nortetix.UI
{
    public partial class P11RadioOption<TValue> : ComponentBase
    {
        protected bool _hasConfigurationError = false;
        protected string? _configurationErrorMessage = null;
        /// <summary>
        /// Evaluated on every render, so the checked state follows the parent's current Value.
        /// </summary>
        protected bool IsChecked => EqualityComparer<TValue>.Default.Equals(Parent!.Value, Value);

        protected override void OnInitialized()
        {
            // Example: Name "radio-group-abc" and Value "Yes" give "radio-group-abc-yes". A null
            // Value gives "radio-group-abc-", and values that differ only by case get the same id.
            Id ??= $"{Parent!.Name}-{Value?.ToString()?.ToLowerInvariant()}";
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet(); // Good practice to call base method

            // The parent re-passes option.Id on each render when options come from Options. A null
            // Id there resets this parameter, so it is recomputed here; a caller-supplied Id is
            // left untouched.
            Id ??= $"{Parent!.Name}-{Value?.ToString()?.ToLowerInvariant()}";

            // Reset error state
            _hasConfigurationError = false;
            // Reset so that a warning disappears once the parameters are corrected.
            _configurationErrorMessage = null;
            var currentErrors = new StringBuilder();

            // IsNullOrEmpty treats whitespace-only Text as present, so it suppresses both
            // warnings.
            bool hasTextValue = !string.IsNullOrEmpty(Text);
            bool hasIcon = !string.IsNullOrEmpty(IconClass);

            // Warning Rule 1: If no text, no icon, and no aria-description => Warning
            if (!hasTextValue && !hasIcon && string.IsNullOrEmpty(AriaLabel))
            {
                currentErrors.AppendLine("P11RadioOption Configuration Warning: The option label has no content (Text/Icon) and no screen reader description ('AriaLabel'). Please provide content or an accessible label.");
            }
            // Warning Rule 2: If icon exists, but no text, and no aria-description => Warning (for A11Y)
            else if (!hasTextValue && hasIcon && string.IsNullOrEmpty(AriaLabel))
            {
                // The two rules are chained with else-if, so at most one warning is produced.
                // Title is not considered here.
                currentErrors.AppendLine("P11RadioOption Configuration Warning: This is an icon-only option without visible text. The 'AriaLabel' parameter is strongly recommended for accessibility. Note: Title is a fallback but AriaLabel is preferred.");
            }

            // Final Error Message Compilation
            if (currentErrors.Length > 0)
            {
                _hasConfigurationError = true;
                // Trim removes the trailing newline left by AppendLine.
                _configurationErrorMessage = currentErrors.ToString().Trim();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Check for configuration errors FIRST for development visibility
            if (_hasConfigurationError && !SkipValidation)
            {
                // Display a clear configuration error when validation fails
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "alert alert-danger");
                __builder.AddAttribute(2, "style", "border: 2px solid red; padding: 10px; margin: 5px 0; font-size: 0.9em;");
                __builder.AddMarkupContent(3, "<p><strong>P11RadioOption Configuration Error:</strong></p>\r\n        ");
                __builder.OpenElement(4, "p");
                __builder.AddContent(5, _configurationErrorMessage);
                __builder.CloseElement(); // p
                __builder.AddMarkupContent(6, "\r\n        ");
                __builder.OpenElement(7, "p");
                __builder.AddContent(8, "This is only visible during development. Please correct the parameters or set ");
                __builder.OpenElement(9, "code");
                __builder.AddContent(10, "SkipValidation");
                __builder.CloseElement(); // code
                __builder.AddContent(11, " to ");
                __builder.AddMarkupContent(12, "<code>true</code>.");
                __builder.CloseElement(); // p
                __builder.CloseElement(); // div.alert-danger
                // Returning here skips the input, so the option cannot be selected while the
                // warning is shown.
                return;
            }

            // Normal rendering when validation passes
            __builder.OpenElement(13, "div");
            // With the default empty CssClass this yields "form-check ".
            __builder.AddAttribute(14, "class", "form-check " + CssClass);

            // Radio input
            __builder.OpenElement(15, "input");
            __builder.AddAttribute(16, "type", "radio");
            __builder.AddAttribute(17, "class", "form-check-input");
            __builder.AddAttribute(18, "id", Id);
            __builder.AddAttribute(19, "name", Parent!.Name);
            __builder.AddAttribute(20, "value", Value);
            __builder.AddAttribute(21, "checked", IsChecked);
            // The lambda reads Value when the change fires. SelectValue then decides whether
            // ValueChanged is raised.
            __builder.AddAttribute(22, "onchange", EventCallback.Factory.Create(this, () => Parent!.SelectValue(Value!)));
            // A null AriaLabel makes Blazor omit the attribute.
            __builder.AddAttribute(23, "aria-label", AriaLabel);
            // Added after the fixed attributes, so a matching key such as "class" or "id" in
            // AdditionalAttributes replaces the earlier value.
            __builder.AddMultipleAttributes(24, AdditionalAttributes);
            __builder.CloseElement();

            __builder.AddMarkupContent(25, "\r\n\r\n        ");

            // Label with icon and text
            __builder.OpenElement(26, "label");
            __builder.AddAttribute(27, "class", "form-check-label");
            __builder.AddAttribute(28, "for", Id);
            __builder.AddAttribute(29, "title", Title);

            // Icon before text
            if (!string.IsNullOrEmpty(IconClass) && IconPosition == IconPosition.Start)
            {
                __builder.OpenElement(30, "i");
                // The margin is added only when text follows. For example, "bi bi-star" with text
                // renders "bi bi-star me-1", while an icon-only label gets no spacing.
                __builder.AddAttribute(31, "class", $"{IconClass} {(string.IsNullOrEmpty(Text) ? "" : "me-1")}");
                __builder.AddAttribute(32, "aria-hidden", "true");
                __builder.CloseElement();
            }

            __builder.AddContent(33, Text);

            // Icon after text
            if (!string.IsNullOrEmpty(IconClass) && IconPosition == IconPosition.End)
            {
                __builder.OpenElement(34, "i");
                // Mirrors the start case with a left margin, added only when text precedes the
                // icon.
                __builder.AddAttribute(35, "class", $"{IconClass} {(string.IsNullOrEmpty(Text) ? "" : "ms-1")}");
                __builder.AddAttribute(36, "aria-hidden", "true");
                __builder.CloseElement();
            }

            __builder.CloseElement(); // label
            __builder.CloseElement(); // div.form-check
        }
    }
}
