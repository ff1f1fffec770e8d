using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Globalization;
using System.Linq.Expressions;

namespace nortetix.UI;

public partial class P11MonthPicker
{
  /// <summary>
  /// Stays null unless both an EditContext and ValidationFor exist at initialization; while null,
  /// no field-changed notifications are sent and no validation errors are shown.
  /// </summary>
  private FieldIdentifier? _fieldIdentifier;

  protected string? _configurationErrorMessages = null;
  protected bool _hasConfigurationError = false;

  /// <summary>
  /// Additional attributes applied to the container, without 'class'.
  /// </summary>
  protected Dictionary<string, object> AdditionalAttributesExceptClass = null!;

  /// <summary>
  /// Additional attributes passed through to the input element.
  /// </summary>
  protected Dictionary<string, object> InputAttributes = null!;

  /// <summary>
  /// Unique id of the input element.
  /// </summary>
  protected string _elementId = Guid.NewGuid().ToString("N");

  /// <summary>
  /// Gets or sets whether configuration errors are shown.
  /// </summary>
  [Parameter]
  public bool ShowDevelopmentErrors { get; set; } = true;

  /// <summary>
  /// Gets or sets the label for the input.
  /// </summary>
  [Parameter]
  public string? Label { get; set; }

  /// <summary>
  /// Gets or sets the description for the input.
  /// </summary>
  [Parameter]
  public string? Description { get; set; }

  /// <summary>
  /// Gets or sets whether the input is disabled.
  /// </summary>
  [Parameter]
  public bool Disabled { get; set; } = false;

  /// <summary>
  /// Gets or sets the CSS class for the input.
  /// </summary>
  [Parameter]
  public string? CssClass { get; set; }

  /// <summary>
  /// Gets or sets whether the date picker shows the formatted date.
  /// </summary>
  [Parameter]
  public bool ShowFormattedMonth { get; set; } = false;

  /// <summary>
  /// Gets or sets the minimum date Month allowed.
  /// </summary>
  [Parameter]
  public DateTime? MinMonth { get; set; }
  /// <summary>
  /// Gets or sets the maximum date Month allowed.
  /// </summary>
  [Parameter]
  public DateTime? MaxMonth { get; set; }

  /// <summary>
  /// Gets or sets the bound date value.
  /// </summary>
  [Parameter]
  public DateTime? Value { get; set; }

  /// <summary>
  /// Gets or sets a callback that updates the bound value.
  /// </summary>
  [Parameter]
  public EventCallback<DateTime?> ValueChanged { get; set; }

  /// <summary>
  /// Gets or sets additional attributes to be applied to the input.
  /// </summary>
  [Parameter(CaptureUnmatchedValues = true)]
  public Dictionary<string, object>? AdditionalAttributes { get; set; }

  /// <summary>
  /// Gets or sets the edit context cascaded from the parent component.
  /// </summary>
  [CascadingParameter]
  private EditContext? EditContext { get; set; }

  /// <summary>
  /// Gets or sets an expression that identifies the Month property for validation.
  /// Can be null if no validation is needed.
  /// </summary>
  [Parameter]
  public Expression<Func<DateTime?>>? ValidationFor { get; set; }

  /// <summary>
  /// Gets or sets the current bound Month value, normalized.
  /// </summary>
  protected DateTime? CurrentValue
  {
    get => Value;
    // Only year and month survive: 2025-04-17 14:30 becomes 2025-04-01 00:00, and the result has
    // DateTimeKind.Unspecified.
    set
    {
      // Normalize the incoming value to the first day of the month when setting.
      var normalizedNewValue = value.HasValue
          ? new DateTime(value.Value.Year, value.Value.Month, 1)
          : (DateTime?)null;

      // Compared after normalization, so picking the month already stored raises no callback and
      // no field-changed notification.
      if (!EqualityComparer<DateTime?>.Default.Equals(Value, normalizedNewValue))
      {
        Value = normalizedNewValue; // Update the backing field 'Value'

        // Invoke the callback asynchronously with the normalized value
        ValueChanged.InvokeAsync(Value);

        // Notify the EditContext that the field has changed
        if (EditContext is not null && _fieldIdentifier.HasValue)
        {
          EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
        }
      }
    }
  }

  /// <summary>
  /// Gets whether the field has validation errors to display.
  /// </summary>
  protected bool HasValidationErrors =>
      EditContext is not null && _fieldIdentifier.HasValue && EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

  /// <summary>
  /// The field identifier is built once; a ValidationFor or EditContext that first appears later is
  /// not picked up.
  /// </summary>
  protected override void OnInitialized()
  {
    // Initialize FieldIdentifier if EditContext is available and ValidationFor is set
    if (EditContext is not null && ValidationFor is not null)
    {
      _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
    }
  }

  protected override void OnParametersSet()
  {
    // Runs on every parameter set and blocks neither rendering nor value changes; it only drives
    // the error banner.
    ValidateConfiguration();

    // Extract additional attributes, excluding 'class'
    ExtractAdditionalAttributes();

    // Ensure the initial Value is normalized
    if (Value.HasValue && Value.Value.Day != 1)
    {
      // Pushes the normalized value back through ValueChanged, e.g. a bound 2025-04-17 becomes
      // 2025-04-01 in the parent. A day-1 value with a time part is left as is.
      CurrentValue = Value; // Trigger normalization logic in the setter
    }
  }

  /// <summary>
  /// Extract and process additional attributes from AdditionalAttributes
  /// </summary>
  private void ExtractAdditionalAttributes()
  {
    // Rebuilt on every parameter set so attributes the parent stops passing disappear.
    AdditionalAttributesExceptClass = new Dictionary<string, object>();
    InputAttributes = new Dictionary<string, object>();

    if (AdditionalAttributes != null)
    {
      foreach (var attribute in AdditionalAttributes)
      {
        // A 'class' entry goes onto the input through CalculatedInputCssClass, not onto the
        // container; the container uses CssClass.
        var key = attribute.Key;
        var value = attribute.Value;

        // Skip class, we'll handle it separately
        if (string.Equals(key, "class", StringComparison.OrdinalIgnoreCase))
          continue;

        // Add to additional attributes (non-class)
        AdditionalAttributesExceptClass[key] = value;

        // Add to input attributes (HTML input attributes we want to pass through)
        if (!string.Equals(key, "id", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "class", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "disabled", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "value", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "min", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "max", StringComparison.OrdinalIgnoreCase) &&
            !string.Equals(key, "type", StringComparison.OrdinalIgnoreCase))
        {
          // Every other attribute also reaches the container, so data- or aria- attributes appear
          // on both elements; id, disabled, value, min, max and type are set by the component and
          // reach only the container.
          InputAttributes[key] = value;
        }
      }
    }
  }

  /// <summary>
  /// Calculate the CSS class for the container
  /// </summary>
  protected string CalculatedContainerCssClass
  {
    get
    {
      if (!string.IsNullOrEmpty(CssClass))
        return CssClass;

      return "";
    }
  }

  /// <summary>
  /// Calculate the CSS class for the input element
  /// </summary>
  protected string CalculatedInputCssClass
  {
    get
    {
      // E.g. with a validation error and class "w-50" this yields "form-control is-invalid w-50".
      var classBuilder = new System.Text.StringBuilder("form-control");

      // Validation classes
      if (HasValidationErrors)
      {
        classBuilder.Append(" is-invalid");
      }

      // Add any class from AdditionalAttributes
      if (AdditionalAttributes != null &&
          AdditionalAttributes.TryGetValue("class", out var classObj))
      {
        var additionalClass = classObj?.ToString();
        if (!string.IsNullOrWhiteSpace(additionalClass))
        {
          classBuilder.Append($" {additionalClass}");
        }
      }

      return classBuilder.ToString();
    }
  }

  /// <summary>
  /// Handles the change event from the input element.
  /// </summary>
  protected void OnInputChanged(ChangeEventArgs e)
  {
    var monthString = e.Value?.ToString(); // e.g., "2025-04" or "" or null
    // Clearing the month field sends an empty string, which clears the value.
    if (string.IsNullOrWhiteSpace(monthString))
    {
      CurrentValue = null;
      return;
    }

    // Input is "yyyy-MM", need "yyyy-MM-01" for DateTime parsing.
    if (DateTime.TryParseExact(monthString + "-01", "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
    {
      // CurrentValue setter will normalize this parsedDate to the first day of its month.
      CurrentValue = parsedDate;
    }
    else
    {
      // Handle parse failure - log and clear value
      Console.WriteLine($"P11MonthPicker: Failed to parse month string '{monthString}'. Setting value to null.");
      // An unparseable string clears the value instead of keeping the previous month.
      CurrentValue = null;
    }
  }

  /// <summary>
  /// Months are compared after dropping the day, so MinMonth 2025-04-30 with MaxMonth 2025-04-01 is
  /// valid.
  /// </summary>
  private void ValidateConfiguration()
  {
    _hasConfigurationError = false;
    _configurationErrorMessages = null;
    var errors = new List<string>();

    // Check MinimunMonth/MaximumMonth logic
    if (MinMonth.HasValue && MaxMonth.HasValue)
    {
      // Compare the first day of the months to be safe, though DateTime comparison works.
      var normalizedMin = new DateTime(MinMonth.Value.Year, MinMonth.Value.Month, 1);
      var normalizedMax = new DateTime(MaxMonth.Value.Year, MaxMonth.Value.Month, 1);
      if (normalizedMin > normalizedMax)
      {
        errors.Add($"P11MonthPicker Configuration Error: 'MinMonth' ({MinMonth.Value.ToString("MMMM yyyy", CultureInfo.CurrentCulture)}) must be earlier than or equal to 'MaxMonth' ({MaxMonth.Value.ToString("MMMM yyyy", CultureInfo.CurrentCulture)}).");
      }
    }

    if (errors.Any())
    {
      _hasConfigurationError = true;
      _configurationErrorMessages = string.Join(Environment.NewLine, errors);
    }
  }
}
