using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI;

public class P11DateTimePicker : ComponentBase
{
    // Backing field for the FieldIdentifier.
    // Initialized in OnInitialized to ensure Value and ValueChanged are set.
    private FieldIdentifier? _fieldIdentifier;
    protected string _elementId = Guid.NewGuid().ToString("N");
    protected string? _configurationErrorMessages;
    protected bool _hasConfigurationError;

    /// <summary>
    /// Additional attributes (except 'class') applied to the container div.
    /// </summary>
    protected Dictionary<string, object> AdditionalAttributesExceptClass = new Dictionary<string, object>();

    /// <summary>
    /// Additional attributes passed on to the inner input element.
    /// </summary>
    protected Dictionary<string, object> InputAttributes = new Dictionary<string, object>();

    /// <summary>
    /// Gets or sets the label text for the date/time picker input.
    /// </summary>
    [Parameter] public string? Label { get; set; }

    /// <summary>
    /// Gets or sets descriptive text displayed below the date/time picker input, offering additional
    /// guidance or context. This text is linked to the input via <c>aria-describedby</c> for accessibility.
    /// </summary>
    [Parameter] public string? Description { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the date/time picker input is disabled.
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// Gets or sets additional CSS classes to apply to the outermost container div of the date time picker component.
    /// These classes are appended to the component's default container classes.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a formatted representation of the current date/time value
    /// should be displayed alongside the native HTML input.
    /// </summary>
    [Parameter] public bool ShowFormattedDateTime { get; set; }

    /// <summary>
    /// Sets the earliest allowed date and time for user input. Corresponds to the HTML5 `min` attribute.
    /// </summary>
    [Parameter] public DateTime? MinDateTime { get; set; }

    /// <summary>
    /// Gets or sets the latest allowed date and time for user input. Corresponds to the HTML5 `max` attribute.
    /// </summary>
    [Parameter] public DateTime? MaxDateTime { get; set; }

    /// <summary>
    /// Gets or sets the granularity for time selection as a <see cref="TimeSpan"/>. This value is used
    /// for the HTML5 `step` attribute, influencing time increments (e.g., 00:01, 00:05, 00:15).
    /// </summary>
    [Parameter] public TimeSpan? Step { get; set; }

    /// <summary>
    /// Gets or sets the currently selected date/time value. This property supports two-way binding
    /// via <c>ValueChanged</c>.
    /// </summary>
    [Parameter] public DateTime? Value { get; set; }

    /// <summary>
    /// Gets or sets the callback that is invoked when the <see cref="Value"/> of the component changes,
    /// enabling two-way data binding (e.g., <c>@bind-Value</c>).
    /// </summary>
    [Parameter] public EventCallback<DateTime?> ValueChanged { get; set; }

    /// <summary>
    /// Additional HTML attributes. All except 'class' are applied to the container div; 'class' is appended
    /// to the input's classes, and attributes the component does not set itself are passed on to the input.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Gets the <see cref="EditContext"/> cascaded from an enclosing <see cref="EditForm"/> or other form container.
    /// This context is essential for participating in Blazor's form validation.
    /// </summary>
    [CascadingParameter]
    EditContext? EditContext { get; set; }

    /// <summary>
    /// Gets or sets an expression that identifies the bound value for validation.
    /// This property is used by the Blazor form validation system to associate validation messages with this component.
    /// You want to assign a lambda to this parameter, e.g. <c>()=> YourModel.Property.Data</c>
    /// </summary>
    [Parameter] public Expression<Func<DateTime?>>? ValidationFor { get; set; }

    /// <summary>
    /// Provides a typed accessor for the current value of the component.
    /// This property is bound to the `<input type="datetime-local">` element's value.
    /// It handles parsing from and formatting to <see cref="DateTime"/>.
    /// </summary>
    protected DateTime? CurrentValue
    {
        get => Value;
        set
        {
            // Compares before assigning so re-setting the same value, including null to null,
            // raises neither ValueChanged nor a field-change notification.
            if (!EqualityComparer<DateTime?>.Default.Equals(Value, value))
            {
                Value = value;
                // Fire-and-forget: the returned task is not awaited, so the setter finishes before
                // the parent has handled the change.
                ValueChanged.InvokeAsync(Value);
                // The field is only reported to the EditContext when OnInitialized could build a
                // FieldIdentifier, which needs both a cascaded EditContext and ValidationFor.
                if (EditContext is not null && _fieldIdentifier.HasValue)
                {
                    EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                }
            }
        }
    }

    /// <summary>
    /// Gets a value indicating whether the associated field has one or more validation errors.
    /// This property is used to conditionally apply the `is-invalid` CSS class for Bootstrap styling.
    /// </summary>
    protected bool HasValidationErrors
    {
        // False whenever there is no EditContext or no FieldIdentifier, so the input is never
        // marked invalid outside a form or without ValidationFor.
        get => EditContext is not null && _fieldIdentifier.HasValue && EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();
    }

    /// <summary>
    /// Gets or sets a value indicating whether development errors should be shown in the browser during development.
    /// </summary>
    /// <value>
    /// <c>true</c> if development errors should be shown; otherwise, <c>false</c>.
    /// </value>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;

    /// <summary>
    /// Component lifecycle: Initializes the component.
    /// Populates <see cref="_fieldIdentifier"/> if <see cref="EditContext"/> and <see cref="ValidationFor"/> are available.
    /// </summary>
    protected override void OnInitialized()
    {
        // The identifier is built once; later changes to ValidationFor or to the cascaded
        // EditContext do not rebuild it.
        if (EditContext is not null && ValidationFor is not null)
        {
            // Use the FieldIdentifier.Create static method
            _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
        }
    }

    /// <summary>
    /// Component lifecycle: Called when the component's parameters are set.
    /// Validates the configuration and extracts additional attributes.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Runs on every parameter update so error flags and split attributes always reflect the
        // latest parameters.
        ValidateConfiguration();
        ExtractAdditionalAttributes();
    }


    /// <summary>
    /// Extracts and filters attributes for the inner HTML elements separately.
    /// </summary>
    private void ExtractAdditionalAttributes()
    {
        // New dictionaries on every pass so attributes removed by the parent do not linger from an
        // earlier render.
        AdditionalAttributesExceptClass = new Dictionary<string, object>();
        InputAttributes = new Dictionary<string, object>();

        if (AdditionalAttributes is not null)
        {
            foreach (var attribute in AdditionalAttributes)
            {
                // All attributes except class go to container div
                if (!string.Equals(attribute.Key, "class", StringComparison.OrdinalIgnoreCase))
                {
                    // 'class' is excluded here because it is appended to the input's classes
                    // instead of the container's.
                    AdditionalAttributesExceptClass[attribute.Key] = attribute.Value;
                }

                // Attributes the component sets on the input itself are not passed on
                if (!string.Equals(attribute.Key, "id", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "class", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(attribute.Key, "value", StringComparison.OrdinalIgnoreCase) && 
                    !string.Equals(attribute.Key, "min", StringComparison.OrdinalIgnoreCase) &&   
                    !string.Equals(attribute.Key, "max", StringComparison.OrdinalIgnoreCase) &&   
                    !string.Equals(attribute.Key, "step", StringComparison.OrdinalIgnoreCase) &&  
                    !string.Equals(attribute.Key, "type", StringComparison.OrdinalIgnoreCase)
                    )
                {
                    // Keys the component renders itself are skipped so a caller cannot override
                    // id, type, value, limits, step or disabled on the input. Keys are compared
                    // without regard to case, so "ID" is dropped too.
                    InputAttributes[attribute.Key] = attribute.Value;
                }
            }
        }
    }


    /// <summary>
    /// Gets the combined CSS classes for the outermost container `div`.
    /// </summary>
    protected string CalculatedContainerCssClass => 
        !string.IsNullOrEmpty(CssClass) ? CssClass : "";

    /// <summary>
    /// Computes the CSS classes for the inner `<input>` element.
    /// Injects `is-invalid` to indicate validation errors.
    /// </summary>
    protected string CalculatedInputCssClass
    {
        // Example: with errors and class="w-50" the result is "form-control is-invalid w-50".
        get
        {
            var classes = new List<string> { "form-control" };

            if (HasValidationErrors)
            {
                classes.Add("is-invalid");
            }

            // Looks up 'class' with the dictionary's own key comparison, which can differ from the
            // case-insensitive filter used in ExtractAdditionalAttributes.
            if (AdditionalAttributes?.TryGetValue("class", out var additionalClassValue) == true)
            {
                string? additionalClass = additionalClassValue?.ToString();
                // A null attribute value becomes empty and adds no class.
                additionalClass ??= string.Empty;

                if (!string.IsNullOrWhiteSpace(additionalClass))
                {
                    classes.Add(additionalClass);
                }
            }
            return string.Join(" ", classes);
        }
    }

    /// <summary>
    /// Handles the `onchange` event of the native `<input type="datetime-local">` element.
    /// Parses the string value into a <see cref="DateTime"/> and updates <see cref="CurrentValue"/>.
    /// </summary>
    /// <param name="e">Event arguments containing the new value.</param>
    private void OnInputChanged(ChangeEventArgs e)
    {
        string? stringValue = e.Value?.ToString();
        // An emptied input clears the bound value rather than leaving the old one.
        if (string.IsNullOrWhiteSpace(stringValue))
        {
            this.CurrentValue = null;
            return;
        }

        // HTML input type="datetime-local" value format is "yyyy-MM-ddTHH:mm" or "yyyy-MM-ddTHH:mm:ss".
        // Use InvariantCulture for parsing as this is a machine-readable format.
        if (DateTime.TryParseExact(stringValue, "yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt) ||
            DateTime.TryParseExact(stringValue, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
        {
            this.CurrentValue = dt;
            return;
        }

        // Fallback: Log if parsing fails, though HTML5 inputs should guarantee correct format.
        // This might indicate an unexpected environment/browser behavior.
        Console.WriteLine($"P11DateTimePicker: Failed to parse datetime string '{stringValue}'. Setting value to null.");
        // An unparsable string clears the value instead of keeping the previous one.
        CurrentValue = null;
    }

    /// <summary>
    /// Validates the configuration of the component parameters and sets <see cref="_hasConfigurationError"/>
    /// and <see cref="_configurationErrorMessages"/> accordingly.
    /// </summary>
    private void ValidateConfiguration()
    {
        // Flags are reset first so a corrected configuration drops its earlier warning.
        _hasConfigurationError = false; // Reset on every parameter set
        _configurationErrorMessages = null;
        var errors = new List<string>();

        // Range check
        if (MinDateTime.HasValue && MaxDateTime.HasValue)
        {
            // Equal limits are allowed; only Min after Max is reported.
            if (MinDateTime.Value > MaxDateTime.Value)
            {
                errors.Add($"P11DateTimePicker Configuration Error: 'MinDateTime' ({FormatDateTimeToString(MinDateTime.Value, "dd.MM.yyyy HH:mm")}) must be earlier than or equal to 'MaxDateTime' ({FormatDateTimeToString(MaxDateTime.Value, "dd.MM.yyyy HH:mm")}).");
            }
        }

        if (Step.HasValue)
        {
            // Zero or negative steps are reported; the step attribute is still rendered with that
            // value.
            if (Step.Value <= TimeSpan.Zero)
            {
                errors.Add($"P11DateTimePicker Configuration Error: 'Step' must be a positive TimeSpan.");
            }
        }

        if (errors.Any())
        {
            _hasConfigurationError = true;
            // Messages are joined with newlines; the paragraph rendering them shows them as one
            // run of text unless CSS keeps line breaks.
            _configurationErrorMessages = string.Join(Environment.NewLine, errors);
        }
    }

    /// <summary>
    /// Returns an empty string for null, which renders min, max or value as empty.
    /// </summary>
    private string FormatDateTimeToString(DateTime? dateTime, string format)
    {
        if (dateTime is null) return string.Empty;
        try
        {
            DateTime dateToFormat = dateTime.Value;
            // Invariant culture keeps digits and separators in the machine format the input
            // expects, whatever the thread culture.
            return dateToFormat.ToString(format, CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            // Falls das Format ungültig ist
            return string.Empty;
        }
    }


    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The entire component is wrapped in a div that acts as the container.
        // Additional attributes except 'class' are applied to this div.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", CalculatedContainerCssClass);
        __builder.AddMultipleAttributes(2, AdditionalAttributesExceptClass);


        // The Label and Input are both children of the wrapping div.
        if (!string.IsNullOrWhiteSpace(Label))
        {
            // The Label 'for' attribute must match the Input 'id'.
            __builder.OpenElement(3, "label");
            // Must equal the input's id so clicking the label focuses the input.
            __builder.AddAttribute(4, "for", _elementId);
            __builder.AddAttribute(5, "class", "form-label");
            __builder.AddContent(6, Label);
            __builder.CloseElement();
        }

        // Build the native HTML Input Element
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "d-flex align-items-center");

        __builder.OpenElement(9, "input");
        __builder.AddAttribute(10, "type", "datetime-local"); // Native type for datetime input

        __builder.AddAttribute(11, "id", _elementId);
        __builder.AddAttribute(12, "class", CalculatedInputCssClass);

        // Values are formatted for the HTML date input type
        __builder.AddAttribute(13, "value", FormatDateTimeToString(CurrentValue, "yyyy-MM-ddTHH:mm"));
        __builder.AddAttribute(14, "min", FormatDateTimeToString(MinDateTime, "yyyy-MM-ddTHH:mm"));
        __builder.AddAttribute(15, "max", FormatDateTimeToString(MaxDateTime, "yyyy-MM-ddTHH:mm"));
        // Step is written in seconds. Example: a Step of 15 minutes renders step="900". Without a
        // Step no attribute is written and the browser default applies.
        __builder.AddAttribute(16, "step", Step.HasValue ? (Step.Value.TotalSeconds).ToString(CultureInfo.InvariantCulture) : null);

        // onchange is used rather than oninput, so the value updates when the browser commits the
        // change, not on each keystroke.
        __builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputChanged));

        // Passed-on attributes come after the component's own; the reserved keys were removed
        // beforehand so they cannot replace them.
        __builder.AddMultipleAttributes(18, InputAttributes);

        // Added after the caller's attributes; 'disabled' from the caller was filtered out, so
        // this parameter is the only source.
        __builder.AddAttribute(19, "disabled", Disabled);
        // Also set while validation errors show, even without a Description, though the "-help"
        // element is only rendered when a Description exists.
        __builder.AddAttribute(20, "aria-describedby", string.IsNullOrWhiteSpace(Description) && !HasValidationErrors ? null : _elementId + "-help");

        __builder.CloseElement(); // Close input element       


        if (ShowFormattedDateTime)
        {
            // Add the <output> element for the formatted date
            __builder.OpenElement(21, "output");
            __builder.AddAttribute(22, "class", "ms-3 text-nowrap");

            if (CurrentValue.HasValue)
            {
                __builder.AddContent(23, FormatDateTimeToString(CurrentValue, "dd.MM.yyyy HH:mm"));
            }
            else
            {
                // Placeholder text when no value is set
                __builder.AddMarkupContent(24, "<span>(kein Datum/Zeit)</span>"); 
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();


        // Description is inside the wrapping div, providing better hierarchy
        if (!string.IsNullOrWhiteSpace(Description))
        {
            // The aria-describedby target for the description.
            __builder.OpenElement(25, "div");
            // Id shared with aria-describedby on the input; both use the same suffix.
            __builder.AddAttribute(26, "id", _elementId + "-help");
            __builder.AddAttribute(27, "class", "form-text"); // Bootstrap/Tailwind helper text class
            __builder.AddContent(28, Description);
            __builder.CloseElement();
        }
        
        // Blazor's validation messages
        if (HasValidationErrors)
        {
            // The div for validation message already follows well-known IDs - so no need for custom ID or design here
            __builder.OpenElement(29, "div");

            // Bootstrap class for displaying an invalid feedback directly.
            __builder.AddAttribute(30, "class", "invalid-feedback");

            // Display validation messages using Blazor's ValidationMessage component, tied to the same ValueExpression as Blazor's validation system
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationMessage<Nullable<DateTime>>>(31);
            // The ValidationMessage shows messages for the same expression used to build the
            // FieldIdentifier.
            __builder.AddComponentParameter(32, "For", ValidationFor);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        
        // Erweiterte Fehlermeldung für Entwickler
        if (_hasConfigurationError && ShowDevelopmentErrors)
        {
            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "alert alert-danger mt-2");
            __builder.AddAttribute(35, "role", "alert");
            __builder.AddMarkupContent(36, "<h5 class=\"alert-heading\">P11DateTimePicker Configuration Error:</h5>\r\n            ");
            __builder.OpenElement(37, "p");
            __builder.AddContent(38, _configurationErrorMessages);
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\r\n            <hr>\r\n            ");
            __builder.AddMarkupContent(40, "<p class=\"mb-0\">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
            __builder.CloseElement();
        }

        // The main container div is closed here.
        __builder.CloseElement();
    }
}
