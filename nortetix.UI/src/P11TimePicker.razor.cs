using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis; // Added for trimming attributes

namespace nortetix.UI;
/// <summary>
/// A UI component for selecting a time (hours and minutes) with validation support.
/// Provides validation for MinTime/MaxTime/Step parameters and displays helpful
/// error messages during development. Integrates with EditContext for form validation.
/// </summary>
[RequiresUnreferencedCode("P11TimePicker may rely on reflection for TimeSpan parsing and formatting, though common operations are often preserved. Ensure necessary TimeSpan methods are not trimmed if AOT compilation is critical.")]
public partial class P11TimePicker : ComponentBase
{
    // Track the field identifier for validation
    private FieldIdentifier? _fieldIdentifier;

    /// <summary>
    /// Unique per instance so the label's "for" and the help block's "-help" id always point at
    /// this input. The "N" format gives 32 hex digits without hyphens.
    /// </summary>
    protected string _elementId = Guid.NewGuid().ToString("N");
    protected StringBuilder _configurationErrorMessages = new StringBuilder();

    protected Dictionary<string, object> AdditionalAttributesExceptClass;
    protected Dictionary<string, object> InputAttributes;

    /// <summary>
    /// True once any check has appended a line. It is reset on each parameter set.
    /// </summary>
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

    /// <summary>
    /// The label text for the input field (optional)
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    /// <summary>
    /// Help text description (optional) - returned as help-block below the input field
    /// </summary>
    [Parameter]
    public string? Description { get; set; }

    /// <summary>
    /// Whether the input field is disabled
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// CSS class names to apply to the container element
    /// </summary>
    [Parameter]
    public string? CssClass { get; set; }

    /// <summary>
    /// If true, the formatted time will be displayed in a separate output element next to the input field.
    /// </summary>
    [Parameter]
    public bool ShowFormattedTime { get; set; }

    /// <summary>
    /// Controls whether configuration errors are displayed in the UI.
    /// Set to false for production environments to hide validation error messages.
    /// </summary>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;

    /// <summary>
    /// The minimum valid time.
    /// </summary>
    [Parameter]
    public TimeSpan? MinTime { get; set; }

    /// <summary>
    /// The maximum valid time.
    /// </summary>
    [Parameter]
    public TimeSpan? MaxTime { get; set; }

    /// <summary>
    /// The step for time increments. This value is primarily used for client-side hints and validation.
    /// </summary>
    [Parameter]
    public TimeSpan? Step { get; set; }

    // Gets or sets the current time value
    protected TimeSpan? CurrentValue
    {
        get => Value;
        set
        {
            // Skips the callback and field notification when the value is unchanged, including
            // null to null.
            if (!EqualityComparer<TimeSpan?>.Default.Equals(Value, value))
            {
                // Stored locally first so the next render shows the new time before the parent
                // passes it back.
                Value = value;
                ValueChanged.InvokeAsync(Value);
                if (EditContext != null && _fieldIdentifier.HasValue)
                {
                    EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                }
            }
        }
    }

    /// <summary>
    /// The time value.
    /// </summary>
    [Parameter]
    public TimeSpan? Value { get; set; } = default;
    /// <summary>
    /// Event callback triggered when the value changes.
    /// </summary>
    [Parameter]
    public EventCallback<TimeSpan?> ValueChanged { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// The EditContext that cascades from the parent EditForm.
    /// </summary>
    [CascadingParameter]
    EditContext EditContext { get; set; } = default!;

    /// <summary>
    /// Expression containing the model property to validate.
    /// For example: () => Model.TimeProperty
    /// </summary>
    [Parameter]
    public Expression<Func<TimeSpan?>>? ValidationFor { get; set; }

    /// <summary>
    /// Gets whether there are validation errors for this component.
    /// </summary>
    protected bool HasValidationErrors =>
        EditContext != null &&
        _fieldIdentifier != null &&
        EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

    /// <summary>
    /// Runs once, so the field identifier is fixed from the first ValidationFor. A later change to
    /// ValidationFor is not picked up.
    /// </summary>
    protected override void OnInitialized()
    {
        if (EditContext != null && ValidationFor != null)
        {
            // Only built when an EditForm cascades an EditContext.
            _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
        }
        else
        {
            // Placeholder whose model is a fresh object, so GetValidationMessages never finds
            // messages for it and HasValidationErrors stays false.
            _fieldIdentifier = new FieldIdentifier(new object(), string.Empty);
        }
    }

    protected override void OnParametersSet()
    {
        // Clear previous errors
        _configurationErrorMessages.Clear();
        ValidateConfiguration(); // Call validation logic
        // Rebuilt on every parameter set so attributes the caller removed do not linger.
        ExtractAdditionalAttributes(); // Call attribute extraction
    }

    private void ExtractAdditionalAttributes()
    {
        AdditionalAttributesExceptClass = new Dictionary<string, object>();
        InputAttributes = new Dictionary<string, object>();

        if (AdditionalAttributes != null)
        {
            foreach (var attr in AdditionalAttributes)
            {
                var key = attr.Key;
                var value = attr.Value;

                // The caller's "class" goes onto the input through CalculatedInputCssClass, not
                // onto the container. Every other unmatched attribute, including id, lands on the
                // container.
                if (!key.Equals("class", StringComparison.OrdinalIgnoreCase))
                {
                    AdditionalAttributesExceptClass[key] = value;
                }

                // These keys are rendered by the component itself. @attributes comes after id,
                // class, value, min, max, step and type on the input, so a matching key here would
                // override them, and a caller's "id" would break the label link.
                if (!key.Equals("id", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("class", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("disabled", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("value", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("min", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("max", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("step", StringComparison.OrdinalIgnoreCase) &&
                    !key.Equals("type", StringComparison.OrdinalIgnoreCase))
                {
                    InputAttributes[key] = value;
                }
            }
        }
    }

    protected string CalculatedContainerCssClass => !string.IsNullOrEmpty(CssClass) ? CssClass : "";

    protected string CalculatedInputCssClass
    {
        get
        {
            var cssClasses = new StringBuilder("form-control");
            if (HasValidationErrors)
            {
                cssClasses.Append(" is-invalid");
            }

            // Example: class="w-25" with errors gives "form-control is-invalid w-25".
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClass))
            {
                var additionalClassString = additionalClass?.ToString();
                if (!string.IsNullOrWhiteSpace(additionalClassString))
                {
                    cssClasses.Append($" {additionalClassString}");
                }
            }
            return cssClasses.ToString();
        }
    }

    protected void OnInputChanged(ChangeEventArgs e)
    {
        var inputValueString = e.Value?.ToString();
        // A cleared input arrives as an empty string and sets the value to null.
        if (string.IsNullOrWhiteSpace(inputValueString))
        {
            CurrentValue = null;
            return;
        }

        // Try parsing with HH:mm format (with or without leading zeros)
        if (TimeSpan.TryParseExact(inputValueString, @"HH\:mm", CultureInfo.InvariantCulture, out var parsedTime) ||
            TimeSpan.TryParseExact(inputValueString, @"HH\:mm\:ss", CultureInfo.InvariantCulture, out parsedTime)) // Also try HH:mm:ss
        {
            // Minutes-only is tried before the form with seconds, and the same order is used
            // below.
            CurrentValue = parsedTime;
        }
        // Try parsing with hh:mm format (with or without leading zeros) as a fallback
        else if (TimeSpan.TryParseExact(inputValueString, @"hh\:mm", CultureInfo.InvariantCulture, out parsedTime) ||
                 TimeSpan.TryParseExact(inputValueString, @"hh\:mm\:ss", CultureInfo.InvariantCulture, out parsedTime)) // Also try hh:mm:ss
        {
            CurrentValue = parsedTime;
        }
        else
        {
            // Unparseable text clears the value rather than keeping the previous time.
            Console.WriteLine($"P11TimePicker: Failed to parse time string '{inputValueString}'. Setting value to null.");
            CurrentValue = null;
        }
    }

    // Configuration validation
    private void ValidateConfiguration()
    {
        _configurationErrorMessages.Clear();

        // 1. MinTime/MaxTime Configuration
        if (MinTime.HasValue && MaxTime.HasValue)
        {
            // Equal MinTime and MaxTime are accepted.
            if (MinTime.Value > MaxTime.Value)
            {
                _configurationErrorMessages.AppendLine(
                    $"P11TimePicker Configuration Error: 'MinTime' ({FormatTimeToString(MinTime)}) must be earlier than or equal to 'MaxTime' ({FormatTimeToString(MaxTime)})."
                );
            }
        }

        // 2. Step Configuration
        if (Step.HasValue)
        {
            // Zero and negative steps are rejected. The input's step attribute is given in
            // seconds.
            if (Step.Value <= TimeSpan.Zero)
            {
                _configurationErrorMessages.AppendLine("P11TimePicker Configuration Error: 'Step' must be a positive TimeSpan.");
            }
            else if (Step.Value.TotalSeconds > TimeSpan.FromDays(1).TotalSeconds) // Step should ideally be less than or equal to a day
            {
                // Reached only for steps over one day. Exactly 24 hours still passes.
                _configurationErrorMessages.AppendLine($"P11TimePicker Configuration Error: 'Step' value ({FormatTimeToString(Step)}) is too large for a time picker. It should represent an interval within a 24-hour period.");
            }
        }

        // 3. EditContext and ValidationFor consistency
        if (EditContext != null && ValidationFor == null && ShowDevelopmentErrors)
        {
            // Only pickers with a label or description get this warning. Unlike the checks above,
            // it is collected only when ShowDevelopmentErrors is true.
            if (!string.IsNullOrWhiteSpace(Label) || !string.IsNullOrWhiteSpace(Description))
            {
                _configurationErrorMessages.AppendLine("P11TimePicker Configuration Warning: An EditContext is available, but 'ValidationFor' parameter is null. Validation messages will not be displayed for this component unless 'ValidationFor' is provided. Consider adding 'ValidationFor' or setting 'ShowDevelopmentErrors = false' for this instance if validation is not intended.");
            }
        }
    }
    [RequiresUnreferencedCode("FormatTimeToString uses TimeSpan.ToString which relies on reflection for some formats. Ensure necessary TimeSpan formatting methods are preserved by the linker if AOT compilation is critical.")]
    private string FormatTimeToString(TimeSpan? timeSpan)
    {
        try
        {
            // Output is hours and minutes only, so 08:30:15 renders as "08:30" and seconds are
            // dropped from value, min and max.
            return timeSpan.HasValue ? timeSpan.Value.ToString(@"hh\:mm", CultureInfo.InvariantCulture) : string.Empty;
        }
        catch (FormatException)
        {
            // A formatting failure yields an empty string so rendering continues.
            return string.Empty;
        }
    }
}
