/*
 * Renders a Bootstrap-style checkbox or switch bound to a bool or bool? value and reports its own
 * misconfiguration inline. Each parameter pass runs OnParametersSet, which rebuilds the derived
 * state in a fixed order. It clears old errors, splits the captured attributes, validates, derives
 * the checked flag and then computes the CSS classes. The CSS step must come after validation
 * because it reads the error flag. BuildRenderTree only reads these derived fields, and
 * OnCheckboxChanged turns the browser's change event into a ValueChanged callback when the value
 * actually differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace nortetix.UI;

/// <summary>
/// A component for a checkbox or switch input that validates its own parameters.
/// </summary>
/// <typeparam name="TValue">The type of the field's value.</typeparam>
public partial class P11Checkbox<TValue> : ComponentBase
{
    /// <summary>
    /// Gets or sets whether development error messages should be shown.
    /// </summary>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;

    /// <summary>
    /// Gets or sets the accessibility label.
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets additional descriptive text.
    /// </summary>
    [Parameter]
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the component value.
    /// </summary>
    [Parameter]
    public TValue? Value { get; set; }

    /// <summary>
    /// Gets or sets the value changed callback.
    /// </summary>
    [Parameter]
    public EventCallback<TValue> ValueChanged { get; set; }

    /// <summary>
    /// Gets or sets additional HTML attributes.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Gets or sets the CSS class for the container element.
    /// </summary>
    [Parameter]
    public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets whether the field is disabled.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Created once per instance and reused on every render, so the input id, the label's "for" and
    /// the "-help" description id stay linked.
    /// </summary>
    protected string _elementId = Guid.NewGuid().ToString("N");
    /// <summary>
    /// Collects every message from one validation pass; _hasConfigurationError is true whenever
    /// this buffer is non-empty.
    /// </summary>
    protected StringBuilder _configurationErrorMessages = new StringBuilder();

    /// <summary>Gets whether there are configuration errors.</summary>
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

    /// <summary>Gets the calculated CSS class for the container element.</summary>
    protected string CalculatedContainerCssClass { get; set; } = string.Empty;
    /// <summary>
    /// Both are rebuilt on every parameter pass by GenerateCssClasses; the label class is empty
    /// unless Disabled is set.
    /// </summary>
    protected string CalculatedInputCssClass { get; set; } = string.Empty;
    protected string CalculatedLabelCssClass { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the label text for the checkbox.
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    /// <summary>
    /// Gets or sets whether the checkbox is rendered as a switch.
    /// </summary>
    [Parameter]
    public bool IsSwitch { get; set; }
    /// <summary>Gets the calculated CSS class for the form-check div.</summary>
    protected string CalculatedFormCheckDivClass { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the text position.
    /// </summary>
    [Parameter]
    public CheckboxTextPosition TextPosition { get; set; }

    // Store the boolean representation of the Value for internal use
    protected bool _isChecked;

    /// <summary>
    /// The first set goes on the outer container div, the second onto the input element itself.
    /// </summary>
    protected Dictionary<string, object>? AdditionalAttributesExceptClass { get; set; }
    protected Dictionary<string, object>? InputAttributes { get; set; }

    protected override void OnParametersSet()
    {
        // Without this clear, messages from an earlier pass would remain and keep the error state
        // on after the parameters were corrected.
        _configurationErrorMessages.Clear();
        ExtractAdditionalAttributes();
        PerformValidation();
        UpdateCheckedState();
        GenerateCssClasses();
    }

    private void ExtractAdditionalAttributes()
    {
        if (this.AdditionalAttributes != null)
        {
            // A caller's "class" entry is dropped from both sets, whatever its casing; the
            // container's class comes only from CssClass.
            this.AdditionalAttributesExceptClass = this.AdditionalAttributes
                .Where(attr => !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase))
                .ToDictionary(attr => attr.Key, attr => attr.Value);

            // The input also loses the keys the component sets itself, so splatted caller values
            // cannot replace its type, id, checked, value or disabled state.
            this.InputAttributes = this.AdditionalAttributes
                .Where(attr => !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase) &&
                               !string.Equals(attr.Key, "id", StringComparison.OrdinalIgnoreCase) &&
                               !string.Equals(attr.Key, "checked", StringComparison.OrdinalIgnoreCase) &&
                               !string.Equals(attr.Key, "type", StringComparison.OrdinalIgnoreCase) &&
                               !string.Equals(attr.Key, "value", StringComparison.OrdinalIgnoreCase) &&
                               !string.Equals(attr.Key, "disabled", StringComparison.OrdinalIgnoreCase))
                .ToDictionary(attr => attr.Key, attr => attr.Value);
        }
        else
        {
            // With no unmatched attributes, both sets are reset so that values from an earlier
            // pass are not rendered again.
            this.AdditionalAttributesExceptClass = null;
            this.InputAttributes = null;
        }
    }

    private void UpdateCheckedState()
    {
        // bool and a non-null bool? both box to bool; null leaves the box unchecked.
        _isChecked = Value is true;
    }

    private void PerformValidation()
    {
        // For TValue bool?, this yields bool; for bool, GetUnderlyingType returns null and the
        // fallback gives bool. A TValue of string yields string and adds an error.
        Type underlyingTValueType = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
        if (underlyingTValueType != typeof(bool))
        {
            _configurationErrorMessages.AppendLine($"P11Checkbox Configuration Error: TValue for P11Checkbox must be 'bool' or 'bool?'. Current TValue is '{typeof(TValue).Name}'.");
        }

        // A missing label counts as a configuration error like a wrong TValue, so it also marks
        // the input is-invalid and blocks change handling.
        if (string.IsNullOrWhiteSpace(Label) && string.IsNullOrWhiteSpace(AriaLabel))
        {
            _configurationErrorMessages.AppendLine("Accessibility Warning: The checkbox is missing both a visible 'Label' and an 'AriaLabel'. For accessibility (A11y), please provide at least one of these parameters.");
        }
    }

    private void GenerateCssClasses()
    {
        var containerClasses = new StringBuilder();
        // For example, CssClass "mb-3" becomes " mb-3" and is trimmed to "mb-3"; a null or empty
        // CssClass leaves the container class empty.
        if (!string.IsNullOrEmpty(this.CssClass)) containerClasses.Append($" {this.CssClass}");
        this.CalculatedContainerCssClass = containerClasses.ToString().Trim();

        var inputClasses = new StringBuilder("form-check-input");
        // The invalid style appears only when errors exist and the development display is enabled.
        if (_hasConfigurationError && ShowDevelopmentErrors)
            inputClasses.Append(" is-invalid");
        if (Disabled)
            inputClasses.Append(" disabled");
        this.CalculatedInputCssClass = inputClasses.ToString().Trim();

        var labelClasses = new StringBuilder();
        if (Disabled) labelClasses.Append(" text-body-secondary");
        this.CalculatedLabelCssClass = labelClasses.ToString().Trim();

        var divClasses = new StringBuilder("form-check");
        if (IsSwitch) divClasses.Append(" form-switch");
        // With TextPosition Left, the form-check-reverse class is added, which places the label
        // before the box.
        if (TextPosition == CheckboxTextPosition.Left) divClasses.Append(" form-check-reverse");
        this.CalculatedFormCheckDivClass = divClasses.ToString().Trim();
    }

    protected async Task OnCheckboxChanged(ChangeEventArgs e)
    {
        // While there is any configuration error or the control is disabled, clicks never reach
        // ValueChanged.
        if (_hasConfigurationError || Disabled) return;

        bool newBoolValue = false;
        // The value may arrive as a bool or as a string; bool.TryParse accepts "true" or "false"
        // in any casing. Anything else is logged and ignored.
        if (e.Value is bool checkboxBoolValue)
        {
            newBoolValue = checkboxBoolValue;
        }
        else if (e.Value is string sValue && bool.TryParse(sValue, out bool parsedFromString))
        {
            newBoolValue = parsedFromString;
        }
        else
        {
            Console.WriteLine($"P11Checkbox: Could not parse value '{e.Value}' of type '{e.Value?.GetType().Name ?? "null"}' to bool.");
            return;
        }

        TValue? valueToSet;
        // The cast goes through object because TValue is generic. A boxed bool unboxes both to
        // bool and to a non-null bool?, so both branches produce the same value.
        if (typeof(TValue) == typeof(bool))
        {
            valueToSet = (TValue)(object)newBoolValue;
        }
        else if (Nullable.GetUnderlyingType(typeof(TValue)) == typeof(bool))
        {
            valueToSet = (TValue)(object)newBoolValue;
        }
        else
        {
            Console.WriteLine($"P11Checkbox: Unsupported TValue type '{typeof(TValue).Name}' for checkbox.");
            return;
        }

        // The callback fires only on a real change. For example, when Value is null and the box is
        // unchecked, false differs from null and is sent to the parent.
        if (!EqualityComparer<TValue?>.Default.Equals(Value, valueToSet))
        {
            await ValueChanged.InvokeAsync(valueToSet);
        }
    }

    /// <summary>
    /// Renders a container div, then a form-check div holding the input and an optional label, then
    /// optional description and error blocks inside the container.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", CalculatedContainerCssClass);
        builder.AddMultipleAttributes(2, AdditionalAttributesExceptClass);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", CalculatedFormCheckDivClass);

        builder.OpenElement(5, "input");
        builder.AddAttribute(6, "type", "checkbox");
        builder.AddAttribute(7, "class", CalculatedInputCssClass);
        builder.AddAttribute(8, "id", _elementId);
        // A null Value renders as unchecked because _isChecked is only true for a boxed true.
        builder.AddAttribute(9, "checked", _isChecked);
        builder.AddAttribute(10, "disabled", Disabled);
        builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnCheckboxChanged));
        // These attributes are added after the component's own ones; the keys already filtered out
        // cannot override them.
        builder.AddMultipleAttributes(12, InputAttributes);
        // An aria-label is emitted only when there is no visible Label but an AriaLabel exists;
        // the null case leaves the attribute out.
        builder.AddAttribute(13, "aria-label", (string.IsNullOrWhiteSpace(Label) && !string.IsNullOrWhiteSpace(AriaLabel)) ? AriaLabel : null);
        // This points at the description div's id, which is built from the same _elementId with a
        // "-help" suffix.
        builder.AddAttribute(14, "aria-describedby", string.IsNullOrWhiteSpace(Description) ? null : $"{_elementId}-help");
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(15, "label");
            // When CalculatedLabelCssClass is empty, the label class keeps a trailing space.
            builder.AddAttribute(16, "class", "form-check-label " + CalculatedLabelCssClass);
            builder.AddAttribute(17, "for", _elementId);
            builder.AddContent(18, Label);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(Description))
        {
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "id", $"{_elementId}-help");
            builder.AddAttribute(21, "class", "form-text");
            builder.AddContent(22, Description);
            builder.CloseElement();
        }
        // Error Display
        if (_hasConfigurationError && ShowDevelopmentErrors)
        {
            // The block is shown only when errors exist and ShowDevelopmentErrors is true; with
            // the flag off, errors still block changes but stay invisible.
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "alert alert-danger mt-2");
            builder.AddAttribute(25, "role", "alert");
            builder.AddMarkupContent(26, "<h5 class=\"alert-heading\">P11Checkbox Configuration Error:</h5>\r\n            ");
            builder.OpenElement(27, "p");
            // The StringBuilder is rendered as text, so each message's line break from AppendLine
            // appears only as whitespace inside the paragraph.
            builder.AddContent(28, _configurationErrorMessages);
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n            <hr>\r\n            ");
            builder.AddMarkupContent(30, @"<p class=""mb-0"">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
            builder.CloseElement();
        }

        builder.CloseElement(); // closes the initial container div
    }
}
