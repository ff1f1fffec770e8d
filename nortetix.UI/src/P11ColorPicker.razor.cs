using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace nortetix.UI;

public partial class P11ColorPicker : ComponentBase
{
    // --- Configuration Error Handling ---
    [Parameter] public bool ShowDevelopmentErrors { get; set; } = true; // Show config errors by default during dev

    /// <summary>Optional label text shown above the picker.</summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>Optional help text shown below the picker.</summary>
    [Parameter] public string? Description { get; set; }

    /// <summary>Disables the color input.</summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>Optional CSS class applied directly to the container div.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>The selected color as a hex string.</summary>
    [Parameter] public string? Value { get; set; }

    /// <summary>
    /// Raised with the new value each time CurrentValue changes; a case-only change such as
    /// "#ABCDEF" to "#abcdef" does not raise it.
    /// </summary>
    [Parameter] public EventCallback<string?> ValueChanged { get; set; }

    /// <summary>Whether to show the hex value next to the picker.</summary>
    [Parameter] public bool ShowHexValue { get; set; } = true;

    /// <summary>
    /// Additional HTML attributes (e.g., id, style) to be applied to the <input type="color"> element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Gets or sets the aria-label for the color input for accessibility.
    /// </summary>
    [Parameter] public string? AriaLabel { get; set; } = "Select color";

    /// <summary>
    /// Reads and writes go through Value, so a parent rebinding Value replaces whatever the user
    /// picked.
    /// </summary>
    protected string? CurrentValue
    {
        get => Value;
        set
        {
            // Set the value only if it has changed
            if (!string.Equals(Value, value, StringComparison.OrdinalIgnoreCase))
            {
                Value = value;
                // The returned task is not awaited, so the setter finishes before the parent has
                // handled the change.
                ValueChanged.InvokeAsync(Value);

                // Notify EditContext that the field has changed for validation
                if (EditContext != null && _fieldIdentifier.HasValue)
                {
                    // Only runs when both an EditContext and ValidationFor were present at first
                    // initialization; otherwise the form never learns of the change.
                    EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                }
            }
        }
    }
    
    protected Dictionary<string, object>? AdditionalAttributesExceptClass;
    protected Dictionary<string, object>? InputAttributes;
    /// <summary>
    /// A new id per instance keeps the label "for" and the "-help" describedby target unique when
    /// several pickers share a page.
    /// </summary>
    protected string _elementId = Guid.NewGuid().ToString("N"); // Unique ID for label/aria-describedby
    private FieldIdentifier? _fieldIdentifier;
    protected string? _configurationErrorMessages;
    protected bool _hasConfigurationError;

    // --- Validation ---
    /// <summary>Indicates if the input field currently has validation errors.</summary>
    protected bool HasValidationErrors => EditContext != null && _fieldIdentifier.HasValue &&
                                          EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

    #region Cascaded Properties
    [CascadingParameter] private EditContext? EditContext { get; set; }
    #endregion

    #region Validation Parameters
    /// <summary>
    /// Specifies a lambda expression pointing to the color property for validation binding.
    /// Example: <code>ValidationFor="@(() => model.PrimaryColor)"</code> where model.PrimaryColor is a string.
    /// Used automatically if within an EditForm context unless overridden.
    /// </summary>
    [Parameter] public Expression<Func<string>>? ValidationFor { get; set; }
    #endregion

    protected override void OnInitialized()
    {
        if (string.IsNullOrEmpty(CurrentValue))
        {
            // Writing through CurrentValue raises ValueChanged during initialization, so a bound
            // null or empty model value becomes "#000000" before the first render.
            CurrentValue = "#000000"; // Default black color if no initial value is provided
        }
        if (EditContext != null && ValidationFor != null)
        {
            // Created once; a ValidationFor supplied or changed after the first parameter set is
            // ignored for validation.
            _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
        }
    }

    protected override void OnParametersSet()
    {
        // Runs on every parameter set, so the warning tracks the latest Value rather than only the
        // first one.
        ValidateConfiguration();
        ExtractAdditionalAttributes(); // Process captured attributes
    }

    private void ExtractAdditionalAttributes()
    {
        AdditionalAttributesExceptClass = new Dictionary<string, object>();
        InputAttributes = new Dictionary<string, object>();
        if (AdditionalAttributes != null)
        {
            foreach (var kvp in AdditionalAttributes)
            {
                var key = kvp.Key;
                var value = kvp.Value;

                // Attributes allowed on the <input type="color">
                // Exclude 'class' (handled), 'id' (generated if needed), 'disabled', 'value'
                if (!string.Equals(key, "class", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "id", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "value", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "type", StringComparison.OrdinalIgnoreCase))
                {
                    // The container dictionary gets the same filtered set as the input, so an
                    // attribute such as style lands on both the outer div and the input.
                    AdditionalAttributesExceptClass[key] = value;
                     // Also add them directly to the InputAttributes for rendering on the <input>
                     InputAttributes[key] = value;
                }
            }
        }
    }

    // --- CSS Logic ---
     /// <summary>Generates the CSS classes for the outer container div.</summary>
     protected string? CalculatedContainerCssClass
     {
        get
        {
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(CssClass))
            {
                sb.Append(CssClass);
            }
            // Append classes from AdditionalAttributes if they were explicitly targeted to the container
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClassObj) && additionalClassObj != null)
            {
                 // Any non-string value is turned into text with ToString, so a non-string class
                 // value is rendered as its string form.
                 var additionalClasses = additionalClassObj.ToString();
                 if (!string.IsNullOrWhiteSpace(additionalClasses))
                 {
                    if (sb.Length > 0) sb.Append(' ');
                    sb.Append(additionalClasses);
                 }
            }
            // Empty when neither CssClass nor a class attribute is given, which renders an empty
            // class on the div.
            return sb.ToString().Trim();
        }
     }

     /// <summary>Generates the CSS classes for the input element.</summary>
     protected string? CalculatedInputCssClass
     {
         get
         {
            var classes = new List<string> { "form-control", "form-control-color" }; // Base Bootstrap classes

            // Add validation error class
            if (HasValidationErrors)
            {
                classes.Add("is-invalid");
            }

            // Class from CssClass is now applied to the container; keep input CSS simple
             return string.Join(" ", classes);
         }
     }

    // --- Event Handlers ---
    private void OnInputChanged(ChangeEventArgs e)
    {
        // Get the value string from the event argument
        var newValue = e.Value?.ToString();
        // The raw browser string is stored without checking its format; only ValidateConfiguration
        // flags a malformed value.
        CurrentValue = newValue;
    }

    private void ValidateConfiguration()
    {
        _hasConfigurationError = false;
        _configurationErrorMessages = null;
        var errors = new List<string>();

        // Validate CurrentValue format (if provided initially)
        if (!string.IsNullOrEmpty(CurrentValue) && !HexColorRegex().IsMatch(CurrentValue))
        {
            // Also triggers for a value set later by the parent, not only the initial one, because
            // this check runs on each parameter set.
            errors.Add($"P11ColorPicker Configuration Warning: Initial 'Value' '{CurrentValue}' is not a valid hex color string (e.g., #RRGGBB or #RGB).");
        }

        if (errors.Any())
        {
            _hasConfigurationError = true;
            _configurationErrorMessages = string.Join(Environment.NewLine, errors);
        }
    }

    /// <summary>
    /// Accepts exactly three or six hex digits after '#', in either case; "#abcd" or "abc" without
    /// '#' fail.
    /// </summary>
    [GeneratedRegex("^#([A-Fa-f0-9]{6}|[A-Fa-f0-9]{3})$")]
    private static partial Regex HexColorRegex();
}
