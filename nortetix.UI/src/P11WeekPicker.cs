using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text; // For StringBuilder
using System.Globalization;
using System.Linq.Expressions; // Required for Expression<Func<T>>
using Microsoft.AspNetCore.Components.Forms; // Required for EditContext, FieldIdentifier, ValidationMessage
using Microsoft.AspNetCore.Components.Rendering; // Required for RenderTreeBuilder
using System.Diagnostics.CodeAnalysis; // Required for RequiresUnreferencedCode

namespace nortetix.UI;

/// <summary>
/// A native Blazor HTML5 Week Picker component that utilizes the standard
/// HTML `type="week"` input. Ideal for quick week selections and minimal dependencies.
/// This component explicitly supports ISO 8601 weeks.
/// It displays and uses week strings in "YYYY-Www" format (e.g., "2025-W25").
/// Supports basic min/max validation for editable instances.
/// Uses Bootstrap form styling and integrates with EditContext for validation display.
/// </summary>
[RequiresUnreferencedCode("P11WeekPicker relies on complex DateTime and Calendar operations for week parsing and formatting, which may use reflection. Ensure necessary DateTime methods are not trimmed if AOT compilation is critical.")]
public class P11WeekPicker : ComponentBase
{
    // Internal ID for the input element
    protected string _elementId = Guid.NewGuid().ToString("N");
    // Nullable, as it is only assigned during initialization
    protected FieldIdentifier? _fieldIdentifier;
    protected Dictionary<string, object?> AdditionalAttributesExceptClass;
    protected Dictionary<string, object?> InputAttributes;
    protected StringBuilder _configurationErrorMessages = new StringBuilder();
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;


    #region Parameters

    /// <summary>
    /// The text label for the week picker. Renders as a standard HTML `<label>` element.
    /// </summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Optional: Small description or help text displayed below the input.
    /// </summary>
    [Parameter] public string? Description { get; set; }

    /// <summary>
    /// Whether the input is disabled.
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// Optional: Custom CSS classes for the outermost container (`<div>`).
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// If `true`, an additional output element will display the selected week
    /// in an ISO 8601 formatted display (e.g., "Week 25, 2025").
    /// </summary>
    [Parameter] public bool ShowFormattedWeek { get; set; } = false;

    /// <summary>
    /// Specifies the minimum selectable week (inclusive).
    /// The week of the Monday of the given date will be used for min validation.
    /// </summary>
    [Parameter] public DateTime? MinWeek { get; set; }

    /// <summary>
    /// Specifies the maximum selectable week (inclusive).
    /// The week of the Monday of the given date will be used for max validation.
    /// </summary>
    [Parameter] public DateTime? MaxWeek { get; set; }

    /// <summary>
    /// The selected value (expected to store the year and week of selection, or default if none).
    /// This component will internally normalize the DateTime to the Monday of the selected ISO week.
    /// </summary>
    [Parameter]
    public DateTime? Value { get; set; }

    /// <summary>
    /// Callback when the `Value` changes after user input (parsed from the week input).
    /// </summary>
    [Parameter] public EventCallback<DateTime?> ValueChanged { get; set; }

    /// <summary>
    /// Captures all other arbitrary attributes, which will then be rendered on the inner `input` element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?>? AdditionalAttributes { get; set; }

    #region Validation Parameters
    /// <summary>
    /// Cascading parameter for EditContext to support validation.
    /// Provided by EditForm.
    /// </summary>
    [CascadingParameter]
    protected EditContext? EditContext { get; set; }

    /// <summary>
    /// Expression to the property being bound for validation.
    /// Required for displaying validation errors. Example: `() => MyModel.WeekValue`
    /// </summary>
    [Parameter]
    public Expression<Func<DateTime?>>? ValidationFor { get; set; }

    /// <summary>
    /// When true, displays detailed configuration errors for quicker development feedback.
    /// This setting is independent of the application's host environment and can be overridden per instance.
    /// Defaults to true, ensuring visibility in all environments unless explicitly configured otherwise.
    /// </summary>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;
    #endregion Validation Parameters

    #endregion Parameters

    /// <summary>
    /// Property to expose the current internal DateTime value,
    /// ensuring it's always adjusted to the Monday of the ISO 8601 week.
    /// If a non-Monday is explicitly set, it will be normalized.
    /// </summary>
    private DateTime? CurrentValue
    {
        get => Value;
        set
        {
            // Every non-null value is snapped to its ISO Monday with the time stripped, so Value
            // only ever holds Mondays set by this setter. For example, Wednesday 2025-06-18 14:00
            // becomes Monday 2025-06-16 00:00.
            var adjustedValue = value.HasValue ? GetFirstDayOfIso8601Week(value.Value) : (DateTime?)null;

            // ValueChanged and NotifyFieldChanged fire only on a real change, so re-selecting the
            // same week raises no events.
            if (!EqualityComparer<DateTime?>.Default.Equals(Value, adjustedValue))
            {
                Value = adjustedValue;
                // The returned task is not awaited, so the setter stays synchronous. Any failure
                // in the parent's callback is not observed here.
                _ = ValueChanged.InvokeAsync(Value);
                // _fieldIdentifier is always assigned in OnInitialized. When ValidationFor is
                // missing, the change notification goes to a placeholder field that no validator
                // watches.
                if (EditContext != null && _fieldIdentifier.HasValue)
                {
                    EditContext.NotifyFieldChanged(_fieldIdentifier.Value); // Notify EditContext of change
                }
            }
        }
    }

    /// <summary>
    /// Checks if there are any validation errors associated with this field.
    /// </summary>
    protected bool HasValidationErrors =>
        EditContext != null && _fieldIdentifier.HasValue && EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

    /// <summary>
    /// Initializes the component and calculates its field identifier.
    /// </summary>
    protected override void OnInitialized()
    {
        // FieldIdentifier.Create requires a member-access expression, so it runs only when both
        // the form context and the expression are present.
        if (EditContext != null && ValidationFor != null)
        {
            _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
        }
        else
        {
            // Without ValidationFor, a placeholder identifier is used so _fieldIdentifier is never null.
            _fieldIdentifier = new FieldIdentifier(new object(), string.Empty);
        }
    }

    /// <summary>
    /// Performs parameter validation and sets internal state.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Messages are rebuilt on each parameter pass, so a fixed configuration stops showing its
        // old errors.
        _configurationErrorMessages.Clear(); // Clear previous error messages for re-validation

        ValidateConfiguration();
        // This must run before the first render, because BuildRenderTree passes both dictionaries
        // to AddMultipleAttributes.
        ExtractAdditionalAttributes(); // Extract attributes

        // Ensure CurrentValue is properly normalized if Value changed externally
        if (Value.HasValue && Value.Value != GetFirstDayOfIso8601Week(Value.Value))
        {
            // This will trigger the setter which normalizes Value and calls ValueChanged if needed.
            CurrentValue = Value.Value;
        }
    }

    /// <summary>
    /// Extracts and separates additional attributes for the container and inner input.
    /// </summary>
    private void ExtractAdditionalAttributes()
    {
        // New dictionaries are created on every pass, so attributes removed by the parent do not
        // linger.
        AdditionalAttributesExceptClass = new Dictionary<string, object?>();
        InputAttributes = new Dictionary<string, object?>();

        if (AdditionalAttributes != null)
        {
            foreach (var attribute in AdditionalAttributes)
            {
                // The container receives every captured attribute except class, including id, type
                // and value.
                if (!string.Equals(attribute.Key, "class", StringComparison.OrdinalIgnoreCase))
                {
                    // A captured "id" is written after the container's own id, so it takes the
                    // place of the generated one. The label's "for" still points at the generated
                    // input id.
                    AdditionalAttributesExceptClass[attribute.Key] = attribute.Value;
                }

                // Attributes that should NOT go to the inner input,
                // because they are either handled by the wrapper or directly by the input itself.
                if (!string.Equals(attribute.Key, "id", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "class", StringComparison.OrdinalIgnoreCase) && // CssClass or inner input's class
                    !string.Equals(attribute.Key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "value", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "min", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "max", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "type", StringComparison.OrdinalIgnoreCase))
                {
                    // Pass through any other unmatched attributes (e.g., data-*, aria-*)
                    InputAttributes[attribute.Key] = attribute.Value;
                }
            }
        }
    }

    /// <summary>
    /// Calculates the CSS classes for the container element.
    /// </summary>
    protected string CalculatedContainerCssClass
    {
        get
        {
            // Only the CssClass parameter styles the container. A captured class goes to the input
            // instead, through CalculatedInputCssClass.
            if (!string.IsNullOrEmpty(CssClass)) return CssClass;

            return "";
        }
    }

    /// <summary>
    /// Calculates the CSS classes for the input element.
    /// </summary>
    protected string CalculatedInputCssClass
    {
        get
        {
            var classes = new List<string> { "form-control" }; // Base Bootstrap input class

            // Add validation error classes
            if (HasValidationErrors)
            {
                classes.Add("is-invalid");
            }

            // Incorporate custom CSS class passed via AdditionalAttributes
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClass))
            {
                string? additionalClassString = additionalClass?.ToString();
                if (!string.IsNullOrWhiteSpace(additionalClassString))
                {
                    classes.Add(additionalClassString);
                }
            }

            return string.Join(" ", classes);
        }
    }

    /// <summary>
    /// Handles the change event of the native HTML5 week input.
    /// Parses the ISO 8601 week string (e.g., "2025-W25") into a DateTime object (Monday of that week).
    /// This method explicitly uses ISO 8601 logic for parsing.
    /// </summary>
    [RequiresUnreferencedCode("OnInputChanged uses TryParseWeekStringIso8601 which involves complex date calculations and may be sensitive to trimming. Ensure necessary DateTime and CultureInfo methods are preserved.")]
    protected void OnInputChanged(ChangeEventArgs e)
    {
        string? weekString = e.Value?.ToString();

        // Browsers send an empty string when the week field is cleared. That clears the bound
        // value rather than counting as a parse failure.
        if (string.IsNullOrWhiteSpace(weekString))
        {
            // When input is cleared or empty, set DateTime? to null.
            CurrentValue = null;
            return;
        }

        // new DateTime throws for years outside 1–9999, for example "0000-W01". The catch turns
        // that into a null value instead of an unhandled event error.
        try
        {
            if (TryParseWeekStringIso8601(weekString, out var date))
            {
                CurrentValue = date; // Setter handles normalization (to Monday) and ValueChanged invocation
            }
            else
            {
                Console.WriteLine($"P11WeekPicker: Failed to parse ISO 8601 week string '{weekString}'. Setting value to null.");
                // Unparseable input clears the value rather than keeping the previous week.
                CurrentValue = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"P11WeekPicker: Exception during parsing ISO 8601 week string '{weekString}': {ex.Message}. Setting value to null.");
            CurrentValue = null;
        }
    }

    /// <summary>
    /// Performs validation of the component's configuration parameters and EditContext setup.
    /// This method uses supported configuration parameters.
    /// </summary>
    private void ValidateConfiguration()
    {
        _configurationErrorMessages.Clear(); // Ensure it's clear at the start of each validation


        if (MinWeek.HasValue && MaxWeek.HasValue)
        {
            // Normalize both to Monday of their respective weeks for comparison
            DateTime minWeekStart = GetFirstDayOfIso8601Week(MinWeek.Value);
            DateTime maxWeekStart = GetFirstDayOfIso8601Week(MaxWeek.Value);
            // Both bounds are compared by their Monday, so two dates in the same week are never
            // reported as reversed.
            if (minWeekStart > maxWeekStart)
            {
                _configurationErrorMessages.AppendLine($"P11WeekPicker Configuration Error: 'MinWeek' ({FormatWeekForHtmlInput(MinWeek.Value)}) must be earlier than or equal to 'MaxWeek' ({FormatWeekForHtmlInput(MaxWeek.Value)}).");
            }
        }

        // EditContext related validation
        if (EditContext != null && ValidationFor == null && ShowDevelopmentErrors)
        {
            // Only warn if we have an EditContext but no ValidationFor expression,
            // and we believe there's a user-facing label/description that should participate.
            if (!string.IsNullOrWhiteSpace(Label) || !string.IsNullOrWhiteSpace(Description))
            {
                _configurationErrorMessages.AppendLine("P11WeekPicker Configuration Warning: An EditContext is available, but 'ValidationFor' parameter is null. " +
                                       "Validation messages will not be displayed for this component unless 'ValidationFor' is provided. " +
                                       "Consider adding 'ValidationFor' or setting 'ShowDevelopmentErrors = false' for this instance if validation is not intended.");
            }
        }
    }

    /// <summary>
    /// Try to parse the 'YYYY-Www' week string into a DateTime representing the Monday of that ISO 8601 week.
    /// ISO 8601 weeks always start on Monday.
    /// </summary>
    [RequiresUnreferencedCode("TryParseWeekStringIso8601 involves custom date calculations and may be sensitive to trimming. Ensure necessary DateTime methods are preserved.")]
    private bool TryParseWeekStringIso8601(string weekString, out DateTime result)
    {
        result = DateTime.MinValue;

        // The shortest accepted form is something like "1-W1", with a one-digit year and week. The
        // length check only rejects strings shorter than 7 characters.
        if (string.IsNullOrWhiteSpace(weekString) || !weekString.Contains("-W") || weekString.Length < 7)
        {
            return false;
        }

        // Splitting on "-W" means a string containing the separator twice produces three parts,
        // which is rejected by the next check.
        var parts = weekString.Split(new[] { "-W" }, StringSplitOptions.None);
        if (parts.Length != 2) return false;

        // int.TryParse accepts a leading sign and surrounding whitespace, so "+2025" or " 2025"
        // still parse as years.
        if (!int.TryParse(parts[0], out int year)) return false;
        if (!int.TryParse(parts[1], out int week)) return false;

        // Values from 1 to 53 pass here. Whether week 53 exists in that year is checked after the
        // date is computed.
        if (week < 1 || week > 53) return false;

        // ISO 8601 week logic:
        // January 4th is always in week 1.
        DateTime jan4 = new DateTime(year, 1, 4);
        // Moves January 4 back to the Monday of its ISO week. Sunday (0) maps to -6, and other
        // days map to 1 - day. For example, if Jan 4 is a Thursday (4), the result is -3, which
        // lands on Monday Jan 1.
        int daysToSubtractForMonday = jan4.DayOfWeek == DayOfWeek.Sunday ? -6 : (1 - (int)jan4.DayOfWeek);
        DateTime firstDayOfAnyIsoYearWeek = jan4.AddDays(daysToSubtractForMonday);

        // Calculate the target date by adding (week - 1) * 7 days to the first day of the ISO week.
        DateTime targetDate = firstDayOfAnyIsoYearWeek.AddDays((week - 1) * 7);

        // Crucial validation: Verify that the calculated targetDate actually falls within the requested ISO week and year.
        // This rejects week 53 in years that only have 52 ISO weeks.
        int calculatedIsoYear = GetYearOfIso8601Week(targetDate);
        int calculatedIsoWeek = GetWeekOfYearIso8601(targetDate);

        // Week 53 in a year with only 52 ISO weeks lands on week 1 of the next ISO year. That
        // makes this check fail, so such input is rejected instead of being silently shifted.
        if (calculatedIsoYear == year && calculatedIsoWeek == week)
        {
            // jan4 has no time part, so this keeps the result midnight-aligned, matching
            // GetFirstDayOfIso8601Week.
            result = targetDate.Date; // Ensure result is just the date part
            return true;
        }

        return false; // The parsed date does not align with the requested ISO week.
    }

    /// <summary>
    /// Calculates the year that the specified date belongs to according to the ISO 8601 week rule.
    /// The ISO 8601 week for a date is assigned to the year of the Thursday in that week.
    /// </summary>
    [RequiresUnreferencedCode("GetYearOfIso8601Week involves DateTime arithmetic and may be sensitive to trimming.")]
    private int GetYearOfIso8601Week(DateTime date)
    {
        // This is the canonical ISO 8601 way to determine the year of a week.
        // 1. Get the ISO 8601 standard day of week (Monday=1 to Sunday=7).
        // 2. Add (4 - ISO_DayOfWeek) days to get to the Thursday of the ISO 8601 week.
        // 3. The year of this Thursday is the ISO 8601 year of the week.
        int isoDayOfWeek = (int)date.DayOfWeek; // Sunday=0, Monday=1, ..., Saturday=6
        // DayOfWeek numbers Sunday as 0, but ISO numbers it as the last day, 7. Without this remap
        // a Sunday would move forward into the next week's Thursday.
        if (isoDayOfWeek == 0) isoDayOfWeek = 7; // Sunday becomes 7 (end of ISO week)

        int daysToThursday = 4 - isoDayOfWeek; // Monday (1) -> 3, Tuesday (2) -> 2, ..., Sunday (7) -> -3

        // Near year boundaries this can differ from date.Year. For example, Sunday 2021-01-03 maps
        // to Thursday 2020-12-31, which is ISO year 2020.
        return date.AddDays(daysToThursday).Year;
    }

    /// <summary>
    /// Calculates the ISO 8601 week number for a given date (1-53).
    /// This implementation aims for compatibility with the HTML input's ISO 8601 logic.
    /// </summary>
    [RequiresUnreferencedCode("GetWeekOfYearIso8601 uses Calendar.GetWeekOfYear which may be sensitive to trimming, especially with specific CalendarWeekRule settings.")]
    private int GetWeekOfYearIso8601(DateTime date)
    {
        // The ISO 8601 week number for 'date' is determined by finding the Thursday of 'date''s ISO week.
        // Then, calculate the 1-indexed week of that Thursday within its own ISO year.

        DateTime thursday = date.AddDays(3 - ((int)date.DayOfWeek + 6) % 7); // Adjust to Thursday of ISO week
        // The Thursday's calendar year is the ISO year. For example, Monday 2024-12-30 has its
        // Thursday on 2025-01-02, so it belongs to ISO year 2025, week 1.
        int isoYear = thursday.Year; // The ISO year of this week
        DateTime jan4 = new DateTime(isoYear, 1, 4); // Jan 4th is always in week 1 of ISO year.
                                                     // Adjust jan4 back to the Monday of its ISO year.
        DateTime firstMondayOfIsoYear = jan4.AddDays(-((int)jan4.DayOfWeek + 6) % 7);

        // Both dates are midnight-aligned days, so the difference in days divided by 7 gives the
        // zero-based week index. A Thursday 3 days after the first Monday gives 3 / 7 = 0, which
        // is week 1.
        return ((thursday - firstMondayOfIsoYear).Days / 7) + 1;
    }

    /// <summary>
    /// Gets the first day (Monday) of the ISO 8601 week for the given date.
    /// </summary>
    [RequiresUnreferencedCode("GetFirstDayOfIso8601Week involves DateTime arithmetic and may be sensitive to trimming.")]
    private DateTime GetFirstDayOfIso8601Week(DateTime date)
    {
        int isoDayOfWeek = (int)date.DayOfWeek;
        if (isoDayOfWeek == 0) isoDayOfWeek = 7; // Sunday becomes 7 (end of ISO week)
        // Date drops the time of day, so values that differ only by time compare equal once
        // normalized.
        return date.AddDays(-(isoDayOfWeek - 1)).Date; // Subtract (ISO Day - 1) days
    }

    /// <summary>
    /// Formats a DateTime to the ISO 8601 week string 'YYYY-Www' for the HTML input.
    /// </summary>
    [RequiresUnreferencedCode("FormatWeekForHtmlInput relies on GetYearOfIso8601Week and GetWeekOfYearIso8601, which may be sensitive to trimming.")]
    protected string FormatWeekForHtmlInput(DateTime date)
    {
        int isoYear = GetYearOfIso8601Week(date);
        int isoWeek = GetWeekOfYearIso8601(date);
        // D2 pads the week to two digits, for example week 5 becomes "2025-W05", which is the
        // format the week input expects.
        return $"{isoYear}-W{isoWeek:D2}";
    }

    /// <summary>
    /// Formats the ISO 8601 week for display (e.g., "Week 25, 2025" in current culture).
    /// </summary>
    [RequiresUnreferencedCode("GetFormattedWeekDisplay relies on GetWeekOfYearIso8601 and GetYearOfIso8601Week, which may be sensitive to trimming.")]
    protected string GetFormattedWeekDisplay(DateTime date)
    {
        var isoWeek = GetWeekOfYearIso8601(date);
        var isoYear = GetYearOfIso8601Week(date);

        // Determine "Week" label based on current culture (German, French and Spanish; English otherwise)
        string weekLabel = "Week";
        // Use CultureInfo.CurrentCulture.TwoLetterISOLanguageName for language-specific check
        string currentCultureLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        if (currentCultureLanguage.Equals("de", StringComparison.OrdinalIgnoreCase))
        {
            weekLabel = "Woche";
        }
        else if (currentCultureLanguage.Equals("fr", StringComparison.OrdinalIgnoreCase))
        {
            weekLabel = "Semaine";
        }
        else if (currentCultureLanguage.Equals("es", StringComparison.OrdinalIgnoreCase))
        {
            weekLabel = "Semana";
        }

        // Only German, French and Spanish get a translated label. Every other language falls back
        // to English.
        return $"{weekLabel} {isoWeek}, {isoYear}";
    }

    /// <summary>
    /// Renders the label, the week input, the optional formatted week, the description,
    /// validation messages and configuration errors.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        string inputId = _elementId + "-input";

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", _elementId);
        builder.AddAttribute(2, "class", CalculatedContainerCssClass);
        builder.AddMultipleAttributes(3, AdditionalAttributesExceptClass);

        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", inputId);
            builder.AddAttribute(6, "class", "form-label");
            builder.AddContent(7, Label);
            builder.CloseElement();
        }

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "input-group");

        builder.OpenElement(10, "input");
        builder.AddAttribute(11, "type", "week");
        builder.AddAttribute(12, "id", inputId);
        builder.AddAttribute(13, "class", CalculatedInputCssClass);
        builder.AddAttribute(14, "disabled", Disabled);
        // Value is normally already a Monday, but formatting works for any day of the week. Any
        // date inside the week gives the same "YYYY-Www" string.
        builder.AddAttribute(15, "value", Value.HasValue ? FormatWeekForHtmlInput(Value.Value) : string.Empty);
        // An empty min or max is still rendered as an attribute. Only the browser enforces these
        // bounds, because no server-side range check is done in this component.
        builder.AddAttribute(16, "min", MinWeek.HasValue ? FormatWeekForHtmlInput(MinWeek.Value) : string.Empty);
        builder.AddAttribute(17, "max", MaxWeek.HasValue ? FormatWeekForHtmlInput(MaxWeek.Value) : string.Empty);
        // The input uses onchange rather than oninput, so the value updates only once a week has
        // been committed.
        builder.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputChanged));
        builder.AddMultipleAttributes(19, InputAttributes);
        // aria-describedby points at "-help", but no rendered element carries that id.
        string? describedBy = string.IsNullOrWhiteSpace(Description) && !HasValidationErrors ? null : _elementId + "-help";
        builder.AddAttribute(20, "aria-describedby", describedBy);
        builder.CloseElement();

        if (ShowFormattedWeek)
        {
            builder.OpenElement(21, "output");
            builder.AddAttribute(22, "class", "ms-3 text-nowrap");
            if (Value.HasValue)
            {
                builder.AddContent(23, GetFormattedWeekDisplay(Value.Value));
            }
            else
            {
                builder.AddMarkupContent(24, "<span>(No week selected)</span>");
            }
            builder.CloseElement();
        }

        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(Description))
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "form-text");
            builder.AddContent(27, Description);
            builder.CloseElement();
        }

        // ValidationMessage needs the For expression. The placeholder identifier alone would leave
        // it with nothing to bind to.
        if (EditContext != null && _fieldIdentifier.HasValue && ValidationFor != null)
        {
            builder.OpenComponent<ValidationMessage<DateTime?>>(28);
            builder.AddAttribute(29, "For", ValidationFor);
            builder.CloseComponent();
        }

        // Configuration errors are rendered as text content, so the messages appear escaped, with
        // line breaks collapsed by HTML whitespace rules.
        if (_hasConfigurationError && ShowDevelopmentErrors)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "alert alert-danger mt-2");
            builder.AddAttribute(32, "role", "alert");
            builder.AddMarkupContent(33, "<h6 class=\"alert-heading\">P11WeekPicker Configuration Error!</h6>\r\n            ");
            builder.OpenElement(34, "p");
            builder.AddContent(35, _configurationErrorMessages.ToString());
            builder.CloseElement();
            builder.AddMarkupContent(36, "\r\n            <hr>\r\n            ");
            builder.AddMarkupContent(37, "<p class=\"mb-0\">Please review component parameters for proper setup.</p>");
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
