/*
 * Generic range slider component for Blazor that binds a numeric TValue and raises ValueChanged
 * when it changes. SetParametersAsync records whether Max and Step were passed. On first render
 * OnInitialized fills in default bounds and builds the FieldIdentifier before OnParametersSet
 * validates the configuration and rebuilds the attribute dictionaries. OnInputChanged turns the
 * browser's string into TValue using invariant culture. It routes the result through CurrentValue,
 * which raises ValueChanged and notifies the cascaded EditContext. Configuration problems are
 * gathered as text in _configurationErrorMessages, with _hasConfigurationError as the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace nortetix.UI
{
    [RequiresUnreferencedCode("P11Range<TValue> uses reflection (Convert.ChangeType, Activator.CreateInstance) for generic numeric type handling. Ensure that all possible TValue types and their constructors/conversion methods are preserved by the linker if trimming is enabled.")]
    public partial class P11Range<TValue> : ComponentBase
    {
        /// <summary>
        /// Set only when both an EditContext and ValidationFor exist. While it is null, change
        /// notification and validation lookup are skipped.
        /// </summary>
        private FieldIdentifier? _fieldIdentifier;
        /// <summary>
        /// True when the latest ParameterView carried Max, even with a default value. This lets an
        /// explicit Max of 0 be told apart from an unset one.
        /// </summary>
        private bool _maxProvided;
        /// <summary>
        /// Same as _maxProvided, but for Step. ValidateConfiguration only checks Step when this is
        /// true.
        /// </summary>
        private bool _stepProvided;

        /// <summary>
        /// Reset and recomputed on every OnParametersSet. Warnings count too, so they also set
        /// _hasConfigurationError.
        /// </summary>
        protected string _configurationErrorMessages = null!;
        protected bool _hasConfigurationError;

        /// <summary>
        /// Per-instance id, 32 hex digits with no dashes, generated once when the component is
        /// created.
        /// </summary>
        protected string _elementId = Guid.NewGuid().ToString("N");

        #region Public Parameters

        [Parameter] public string? Label { get; set; }
        [Parameter] public string? Description { get; set; }
        [Parameter] public bool ShowValue { get; set; } = true;
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public string? CssClass { get; set; }

        /// <summary>
        /// Default TValue here is replaced in OnInitialized by GetDefaultMinForType.
        /// </summary>
        [Parameter] public TValue Min { get; set; } = default!;
        /// <summary>
        /// An unset Max is replaced in OnInitialized, for example with 100 for int or 1.0 for
        /// double.
        /// </summary>
        [Parameter] public TValue Max { get; set; } = default!;
        /// <summary>
        /// While Step is left unset, ValidateConfiguration ignores it.
        /// </summary>
        [Parameter] public TValue Step { get; set; } = default!;

        [Parameter] public TValue Value { get; set; } = default!;
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        /// <summary>
        /// Collection of additional attributes that will be applied to the created element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object>? AdditionalAttributes { get; set; }

        /// <summary>
        /// Gets/sets a function for formatting the aria-valuetext attribute. 
        /// See https://www.w3.org/TR/wai-aria/#aria-valuetext.
        /// </summary>
        [Parameter]
        public Func<TValue, string>? AriaValueTextFormatter { get; set; }

        /// <summary>
        /// Supplied by an enclosing form. When it is absent, validation styling and field
        /// notifications are skipped.
        /// </summary>
        [CascadingParameter] private EditContext? EditContext { get; set; }

        /// <summary>
        /// Gets or sets an expression that identifies the bound value.
        /// </summary>
        [Parameter] public Expression<Func<TValue>>? ValidationFor { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Single write path for user changes. A differing value is stored, ValueChanged fires
        /// without being awaited, and the EditContext field is marked changed.
        /// </summary>
        protected TValue CurrentValue
        {
            get => Value;
            set
            {
                // Equal values exit early, so rerendering with the same number raises no
                // callbacks.
                if (!EqualityComparer<TValue>.Default.Equals(Value, value))
                {
                    Value = value;
                    _ = ValueChanged.InvokeAsync(Value);
                    if (EditContext is not null && _fieldIdentifier.HasValue)
                        EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                }
            }
        }

        /// <summary>
        /// Evaluates to false without an EditContext or FieldIdentifier. Otherwise it is true when
        /// the form has any message for this field.
        /// </summary>
        protected bool HasValidationErrors => EditContext is not null &&
                                              _fieldIdentifier.HasValue &&
                                              EditContext.GetValidationMessages(_fieldIdentifier.Value).Any();

        #endregion

        #region Life-cycle Events

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // TryGetValue reports presence in this ParameterView, not a non-default value. So
            // Max="0" yields true.
            _maxProvided = parameters.TryGetValue<TValue>(nameof(Max), out _);
            _stepProvided = parameters.TryGetValue<TValue>(nameof(Step), out _);
            return base.SetParametersAsync(parameters);
        }

        /// <summary>
        /// Runs after every parameter update. On the first pass OnInitialized has already run, so
        /// validation sees the filled-in Min and Max.
        /// </summary>
        protected override void OnParametersSet()
        {
            ValidateConfiguration();
            ExtractAdditionalAttributes();
        }

        protected override void OnInitialized()
        {
            // Only set default Min/Max if they weren't explicitly provided as parameters.
            // We use `EqualityComparer<TValue>.Default.Equals(Min, default(TValue))` to check if Min is its default value (e.g., 0 for int).
            if (EqualityComparer<TValue>.Default.Equals(Min, default!))
            {
                // For numeric types the replacement is also zero, so Min keeps its value. For a
                // nullable TValue, an unset null Min becomes 0.
                Min = (TValue)GetDefaultMinForType(typeof(TValue))!;
            }

            // A Max left unset is replaced. An explicit Max="0" is kept.
            if (!_maxProvided && EqualityComparer<TValue>.Default.Equals(Max, default!))
            {
                // With TValue double and no Max attribute, this gives a 0..1 range. With int it
                // gives 0..100.
                Max = (TValue)GetDefaultMaxForType(typeof(TValue))!;
            }

            // Initialize the FieldIdentifier in OnInitialized, as ValidationFor is a parameter and should be set by then.
            if (EditContext is not null && ValidationFor is not null)
            {
                // Built once here, so later renders keep the FieldIdentifier from the first
                // ValidationFor.
                _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds both dictionaries from scratch on each parameter set, so attributes the parent
        /// removes also disappear.
        /// </summary>
        private void ExtractAdditionalAttributes()
        {
            AdditionalAttributesExceptClass = new Dictionary<string, object>();
            InputAttributes = new Dictionary<string, object>();
            if (AdditionalAttributes is not null)
            {
                foreach (var kvp in AdditionalAttributes)
                {
                    // Key matching is case-insensitive, so "Class" is dropped as well. The class
                    // attribute is merged into CalculatedInputCssClass instead.
                    if (!string.Equals(kvp.Key, "class", StringComparison.OrdinalIgnoreCase))
                    {
                        AdditionalAttributesExceptClass[kvp.Key] = kvp.Value;
                    }
                    // These are now directly parameters, so don't put them in InputAttributes
                    if (!string.Equals(kvp.Key, "id", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "class", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "min", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "max", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "step", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(kvp.Key, "value", StringComparison.OrdinalIgnoreCase))
                    {
                        // Keys that the component renders from its own parameters or fields are
                        // excluded. This stops a user attribute from duplicating or overriding
                        // them.
                        InputAttributes[kvp.Key] = kvp.Value;
                    }
                }
            }

            if (AriaValueTextFormatter is not null)
            {
                // Set after the loop, so it overwrites any aria-valuetext passed in
                // AdditionalAttributes. It reflects the value at the last parameter set.
                InputAttributes["aria-valuetext"] = AriaValueTextFormatter(CurrentValue);
            }
        }

        /// <summary>
        /// Container class only. Null becomes an empty string.
        /// </summary>
        protected string CalculatedContainerCssClass => string.IsNullOrEmpty(CssClass) ? "" : CssClass;

        /// <summary>
        /// With validation errors and class="wide", this yields "form-range is-invalid wide". A
        /// class equal to an entry already in the list is not repeated.
        /// </summary>
        protected string CalculatedInputCssClass
        {
            get
            {
                var cssClasses = new List<string> { "form-range" };

                if (HasValidationErrors)
                {
                    cssClasses.Add("is-invalid");
                }

                if (AdditionalAttributes is not null && AdditionalAttributes.TryGetValue("class", out var cssClass))
                {
                    var cssClassString = cssClass?.ToString() ?? string.Empty;
                    // The duplicate check compares the whole class string, not individual tokens.
                    if (!string.IsNullOrWhiteSpace(cssClassString) && !cssClasses.Contains(cssClassString))
                    {
                        cssClasses.Add(cssClassString);
                    }
                }
                return string.Join(" ", cssClasses);
            }
        }

        protected Dictionary<string, object>? AdditionalAttributesExceptClass;

        /// <summary>
        /// Attributes that are specifically applied to the rendered &lt;input&gt; element.
        /// </summary>
        protected Dictionary<string, object>? InputAttributes;

        [RequiresUnreferencedCode("OnInputChanged uses Convert.ChangeType for parsing, which relies on reflection. Ensure that the target TValue type's conversion methods are preserved by the linker.")]
        protected void OnInputChanged(ChangeEventArgs e)
        {
            // A null event value takes the reset branch below. Any other value goes through
            // parsing.
            string? rawValue = e.Value?.ToString();

            if (rawValue is null)
            {
                // This path assigns Value directly rather than through CurrentValue. It raises
                // ValueChanged only, and only when the value was not already default.
                if (!EqualityComparer<TValue>.Default.Equals(Value, default(TValue)))
                {
                    Value = default!;
                    _ = ValueChanged.InvokeAsync(Value);
                }
                return;
            }

            TValue parsedValue = default!;
            bool parsedSuccessfully = false;

            var currentType = typeof(TValue);
            // Nullable types are unwrapped, so int? parses with the int branch and the result
            // casts back to int?.
            var underlyingType = Nullable.GetUnderlyingType(currentType) ?? currentType;

            object? finalParsedObject = null;

            try
            {
                // Explicitly handle common types with InvariantCulture for robustness
                if (underlyingType == typeof(int))
                {
                    // Each branch sets finalParsedObject only on success. A failed TryParse leaves
                    // it null for the fallback below.
                    if (int.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(double))
                {
                    if (double.TryParse(rawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(float))
                {
                    if (float.TryParse(rawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(decimal))
                {
                    if (decimal.TryParse(rawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(long))
                {
                    if (long.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(short))
                {
                    if (short.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out short val)) finalParsedObject = val;
                }
                else if (underlyingType == typeof(byte))
                {
                    if (byte.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte val)) finalParsedObject = val;
                }

                // Fallback to Convert.ChangeType if explicit parse didn't happen or failed
                if (finalParsedObject is null && rawValue is not null)
                {
                    // Reached for failed TryParse calls and for numeric types without a branch,
                    // such as uint. Text that can't be converted throws here and lands in the
                    // catch.
                    finalParsedObject = Convert.ChangeType(rawValue, underlyingType, CultureInfo.InvariantCulture);
                }

                if (finalParsedObject is not null)
                {
                    // The boxed value matches underlyingType, so the cast works for both TValue
                    // and its nullable form.
                    parsedValue = (TValue)finalParsedObject;
                    parsedSuccessfully = true;
                }
                else
                {
                    Console.WriteLine($"P11Range: Failed to parse '{rawValue}' to {underlyingType.Name} using InvariantCulture. Setting to default.");
                    parsedValue = default!;
                    parsedSuccessfully = false;
                }
            }
            catch (Exception ex)
            {
                // On any exception, parsedSuccessfully stays false. Value is left unchanged and no
                // callback fires.
                Console.WriteLine($"P11Range: Exception during manual parsing of input: {ex.Message}");
                parsedValue = default!;
                parsedSuccessfully = false;
            }

            // Value is assigned through CurrentValue so the EditContext is notified.
            if (parsedSuccessfully && !EqualityComparer<TValue>.Default.Equals(Value, parsedValue))
            {
                // With TValue int, input "42" when Value is 40 sets 42. Input "2.5" fails both
                // int.TryParse and Convert.ChangeType, so Value stays 40.
                CurrentValue = parsedValue;
            }
        }

        [RequiresUnreferencedCode("GetDefaultMinForType uses Activator.CreateInstance and Convert.ChangeType, which rely on reflection. Ensure that the target numeric types and their constructors/conversion methods are preserved by the linker.")]
        private static object? GetDefaultMinForType(Type type)
        {
            var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            // Non-numeric types get null. ValidateConfiguration reports that case separately.
            if (!IsNumericType(underlyingType)) return null!;

            if (underlyingType == typeof(double) || underlyingType == typeof(float) || underlyingType == typeof(decimal))
            {
                // Floating and decimal types start at 0. The 0.0 is converted into the exact
                // target type.
                return Convert.ChangeType(0.0, underlyingType, CultureInfo.InvariantCulture);
            }
            else if (underlyingType == typeof(int) || underlyingType == typeof(long) ||
                     underlyingType == typeof(short) || underlyingType == typeof(byte) ||
                     underlyingType == typeof(sbyte) || underlyingType == typeof(ushort) ||
                     underlyingType == typeof(uint) || underlyingType == typeof(ulong))
            {
                return Convert.ChangeType(0, underlyingType, CultureInfo.InvariantCulture);
            }
            // IsNumericType accepts enums through their underlying TypeCode. Those fall through to
            // here and get the enum's zero value.
            return Activator.CreateInstance(underlyingType) ?? null!;
        }

        [RequiresUnreferencedCode("GetDefaultMaxForType uses Activator.CreateInstance and Convert.ChangeType, which rely on reflection. Ensure that the target numeric types and their constructors/conversion methods are preserved by the linker.")]
        private static object? GetDefaultMaxForType(Type type)
        {
            var underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            if (!IsNumericType(underlyingType)) return null!;

            if (underlyingType == typeof(double) || underlyingType == typeof(float) || underlyingType == typeof(decimal))
            {
                // Floating types default to a 0..1 range. The integer types listed below default
                // to 0..100.
                return Convert.ChangeType(1.0, underlyingType, CultureInfo.InvariantCulture);
            }
            else if (underlyingType == typeof(int) || underlyingType == typeof(long) ||
                     underlyingType == typeof(short) || underlyingType == typeof(byte) ||
                     underlyingType == typeof(sbyte) || underlyingType == typeof(ushort) ||
                     underlyingType == typeof(uint) || underlyingType == typeof(ulong))
            {
                return Convert.ChangeType(100, underlyingType, CultureInfo.InvariantCulture);
            }
            // Enum types get their zero value here as Max too, the same as Min.
            return Activator.CreateInstance(underlyingType) ?? null!;
        }

        /// <summary>
        /// Clears previous results first, so a corrected configuration removes the error on the
        /// next parameter set.
        /// </summary>
        private void ValidateConfiguration()
        {
            _hasConfigurationError = false;
            _configurationErrorMessages = null!;
            var errors = new List<string>();

            var underlyingType = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);

            if (!IsNumericType(underlyingType))
            {
                errors.Add($"P11Range Configuration Error: TValue must be a numeric type. Current TValue is '{typeof(TValue).Name}'.");
            }
            else
            {
                // Get actual values, handling potential default values if not explicitly set
                double minAsDouble = Convert.ToDouble(Min, CultureInfo.InvariantCulture);
                // Both bounds are compared as double. A nullable bound that is null converts to 0.
                double maxAsDouble = Convert.ToDouble(Max, CultureInfo.InvariantCulture);
                // A Step left unset is not checked: the slider then takes the browser's default
                // step. An explicit Step of 0 or less is reported below.
                double? stepAsDouble = Step is null || !_stepProvided ? null : Convert.ToDouble(Step, CultureInfo.InvariantCulture);

                // Equal bounds also fail. For example, Min 5 and Max 5 reports "must be less
                // than".
                if (minAsDouble >= maxAsDouble)
                {
                    errors.Add($"P11Range Configuration Error: 'Min' value ({minAsDouble}) must be less than 'Max' value ({maxAsDouble}).");
                }

                // Step is checked only when passed explicitly. A Step of 0 or less is reported.
                if (stepAsDouble.HasValue && stepAsDouble.Value <= 0)
                {
                    errors.Add($"P11Range Configuration Error: 'Step' value ({stepAsDouble.Value}) must be greater than 0.");
                }

                // Check if the step is too large for the range (only relevant for continuous ranges)
                if (underlyingType == typeof(double) || underlyingType == typeof(float) || underlyingType == typeof(decimal))
                {
                    // Applies only to floating and decimal types. With Min 0, Max 1 and Step 2,
                    // the total range is 1, so a warning is added.
                    if (stepAsDouble.HasValue && stepAsDouble.Value > (maxAsDouble - minAsDouble))
                    {
                        errors.Add($"P11Range Configuration Warning: 'Step' value ({stepAsDouble.Value}) is greater than the total range ({maxAsDouble - minAsDouble}). This might make the slider unusable.");
                    }
                }
                // AOT/Trimming warning if TValue is not explicitly handled
                var supportedTryParseTypes = new HashSet<Type> { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(decimal), typeof(double), typeof(float) };
                // sbyte, ushort, uint, ulong and enum types pass IsNumericType but lack an
                // explicit parse branch in OnInputChanged, so they receive this warning.
                if (!supportedTryParseTypes.Contains(underlyingType))
                {
                    errors.Add($"P11Input AOT/Trimming Warning: The TValue type '{underlyingType.Name}' is not explicitly handled by a TryParse method. " +
                               "Parsing will fall back to 'Convert.ChangeType', which relies on reflection and may cause issues with AOT (Ahead-of-Time) compilation and trimming. " +
                               "Consider using one of the explicitly supported types (int, long, double, float, decimal, byte, short) or implement explicit parsing logic for this type.");
                }
            }

            if (errors.Any())
            {
                // Any message, warnings included, sets the flag. All messages are joined with
                // newlines.
                _hasConfigurationError = true;
                _configurationErrorMessages = string.Join(Environment.NewLine, errors);
            }
        }

        // Helper to check if a type is numeric
        private static bool IsNumericType(Type type)
        {
            // Type.GetTypeCode returns an enum's underlying code, so enum types count as numeric
            // here. Nullable types must be unwrapped first, as every caller does.
            var typeCode = Type.GetTypeCode(type);
            return typeCode == TypeCode.Byte || typeCode == TypeCode.SByte ||
                   typeCode == TypeCode.UInt16 || typeCode == TypeCode.UInt32 ||
                   typeCode == TypeCode.UInt64 || typeCode == TypeCode.Int16 ||
                   typeCode == TypeCode.Int32 || typeCode == TypeCode.Int64 ||
                   typeCode == TypeCode.Decimal || typeCode == TypeCode.Double || typeCode == TypeCode.Single;
        }

        #endregion
    }
}
