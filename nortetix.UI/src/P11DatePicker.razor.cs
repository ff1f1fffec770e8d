using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Globalization; 


namespace nortetix.UI;

public partial class P11DatePicker : ComponentBase
{
    // --- Configuration Error Handling ---
    [Parameter] public bool ShowDevelopmentErrors { get; set; } = true; // Show config errors by default during dev

    /// <summary>Optional label text shown above the picker.</summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>Optional help text shown below the picker.</summary>
    [Parameter] public string? Description { get; set; }

    /// <summary>Disables the date input.</summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>Optional CSS class applied directly to the container div.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Additional HTML attributes (e.g., id, style) to be applied to the <input type="date"> element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }
    
    /// <summary>Whether to show the formatted date text (local culture, short date) next to the picker.</summary>
    [Parameter] public bool ShowFormattedDate { get; set; } = false;

    protected Dictionary<string, object>? AdditionalAttributesExceptClass;
    protected Dictionary<string, object>? InputAttributes; // Filtered attributes for the <input>
    /// <summary>
    /// A new id per instance keeps the label "for" and the "-help" describedby target unique when
    /// several pickers share a page.
    /// </summary>
    protected string _elementId = Guid.NewGuid().ToString("N"); // Unique ID for label/aria-describedby
    private FieldIdentifier? _fieldIdentifier;
    protected string? _configurationErrorMessages;
    protected bool _hasConfigurationError;

    [Parameter] public DateTime? MinDate { get; set; }
    [Parameter] public DateTime? MaxDate { get; set; }
    
    [Parameter] public DateTime? Value { get; set; }
    [Parameter] public EventCallback<DateTime?> ValueChanged { get; set; }
    

    /// <summary>
    /// Reads and writes go through Value, so a parent rebinding Value replaces whatever the user
    /// picked.
    /// </summary>
    protected DateTime? CurrentValue
    {
        get => Value;
        set
        {
            // Compares the full DateTime including time and kind, so a bound value with a time of
            // day differs from the parsed midnight date.
            if (!EqualityComparer<DateTime?>.Default.Equals(Value, value))
            {
                Value = value;
                // The returned task is not awaited, so the setter finishes before the parent has
                // handled the change.
                ValueChanged.InvokeAsync(Value);

                // Notify EditContext
                if (EditContext != null && _fieldIdentifier.HasValue)
                {
                   EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                }
            }
        }
    }

    // --- Validation ---
    // Determines if there are any validation errors to display for this field
    protected bool HasValidationErrors => EditContext != null && _fieldIdentifier.HasValue &&
                                          EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

    #region Cascaded Properties
    [CascadingParameter] private EditContext? EditContext { get; set; }
    #endregion

    #region Validation Parameters
    [Parameter] public Expression<Func<DateTime?>>? ValidationFor { get; set; }
    #endregion

    protected override void OnInitialized()
    {
        if (EditContext != null && ValidationFor != null)
        {
            // Created once; a ValidationFor supplied or changed after the first parameter set is
            // ignored for validation.
            _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
        }
    }

    protected override void OnParametersSet()
    {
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

                 // Exclude 'class' from the container attributes;
                 // it is added to the input's classes by CalculatedInputCssClass.
                 if (!string.Equals(key, "class", StringComparison.OrdinalIgnoreCase))
                 {
                    // Every attribute except class goes on the container, so id, disabled and min
                    // reach the outer div even though the input skips them.
                    AdditionalAttributesExceptClass[key] = value;
                 }


                // Exclude attributes explicitly handled or invalid for <input type="date">
                if (!string.Equals(key, "id", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "class", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "value", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "min", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "max", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(key, "type", StringComparison.OrdinalIgnoreCase))
                {
                    // min and max are skipped here because the input already renders them from
                    // MinDate and MaxDate.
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
            // Unlike the colour picker, a class attribute is not added here; it goes to the input
            // instead.
            if(!string.IsNullOrEmpty(CssClass)) { return CssClass; }
            return "";
        }
     }

     /// <summary>Generates the CSS classes for the input element.</summary>
     protected string? CalculatedInputCssClass
     {
         get
         {
             var classes = new List<string> { "form-control" }; // Base Bootstrap classes

            // Add validation error class
            if (HasValidationErrors)
            {
                classes.Add("is-invalid");
            }
            // The captured class is appended after the Bootstrap classes, e.g. "form-control
            // is-invalid my-date".
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClassObj) && additionalClassObj?.ToString() is string additionalClass && !string.IsNullOrWhiteSpace(additionalClass))
            {
                classes.Add(additionalClass);
            }

             // Class from CssClass is now applied to the container; keep input CSS simple
             return string.Join(" ", classes);
         }
     }

    // --- Event Handlers ---
    private void OnInputChanged(ChangeEventArgs e)
    {
        var dateValueString = e.Value?.ToString();
         if (string.IsNullOrWhiteSpace(dateValueString))
         {
            // Clearing the browser field sets the value to null.
            CurrentValue = null;
         }
         else if (DateTime.TryParseExact(dateValueString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedDate))
         {
            CurrentValue = parsedDate;
         }
         else
         {
            Console.WriteLine($"P11DatePicker: Failed to parse date string '{dateValueString}'. Setting value to null.");
            // An unparsable string also clears the value rather than keeping the previous date.
            CurrentValue = null;
         }
    }
    
    private void ValidateConfiguration()
    {
        _hasConfigurationError = false;
        _configurationErrorMessages = null;
        var errors = new List<string>();

        // Validate MinDate/MaxDate consistency
        if (MinDate.HasValue && MaxDate.HasValue && MinDate.Value > MaxDate.Value)
        {
             // Dates here use the current culture's short format, while the min and max attributes
             // use "yyyy-MM-dd".
             errors.Add($"P11DatePicker Configuration Error: 'MinDate' ({MinDate.Value.ToShortDateString()}) must be earlier than or equal to 'MaxDate' ({MaxDate.Value.ToShortDateString()}).");
        }

        if (errors.Any())
        {
            _hasConfigurationError = true;
            _configurationErrorMessages = string.Join(Environment.NewLine, errors);
        }
    }
}
