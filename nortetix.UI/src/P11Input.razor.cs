using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System.Text;

namespace nortetix.UI
{
    [RequiresUnreferencedCode("P11Input<TValue> uses reflection (Convert.ChangeType) for generic type handling. Ensure that all possible TValue types and their conversion methods are preserved by the linker if trimming is enabled.")]
    public partial class P11Input<TValue> : ComponentBase, IDisposable
    {

        #region Parameters

        [Parameter]
        public string InputType { get; set; } = "text"; // Added for dynamic input type

        [CascadingParameter]
        private EditContext EditContext { get; set; } // To get the EditContext

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Description { get; set; }

        [Parameter]
        public TValue Value { get; set; }

        [Parameter]
        public EventCallback<TValue> ValueChanged { get; set; }

        [Parameter]
        public CultureInfo Culture { get; set; }

        [Parameter]
        public EventCallback<FocusEventArgs> OnFocus { get; set; }

        [Parameter]
        public EventCallback<FocusEventArgs> OnBlur { get; set; }

        [Parameter]
        public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

        /// <summary>
        /// Captures unmatched values
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string CssClass { get; set; }

        [Parameter]
        public string DisplayErrorMessage { get; set; }

        [Parameter]
        public bool UseFloatingLabel { get; set; }

        [Parameter]
        public bool? ReadOnly { get; set; }

        [Parameter]
        public EventCallback<ChangeEventArgs> OnChange { get; set; }

        // NEW PARAMETERS FOR VALIDATION, DISABLED, AND ALLOWINVALID
        [Parameter]
        public Expression<Func<TValue>> ValidationFor { get; set; } // For displaying validation errors
        [Parameter]
        public bool? Disabled { get; set; } // For disabling the input
        [Parameter]
        public bool? Required { get; set; } // For marking the input as required

        // NEW PARAMETERS FOR COMMON HTML INPUT ATTRIBUTES
        [Parameter]
        public bool? AutoFocus { get; set; }
        [Parameter]
        public bool? Spellcheck { get; set; }
        [Parameter]
        public int? MaxLength { get; set; }
        [Parameter]
        public int? MinLength { get; set; } // Note: This is often for Textarea, but can apply if HtmlInputType is text/search/url/tel/password
        [Parameter]
        public string Pattern { get; set; }
        [Parameter]
        public string Autocomplete { get; set; }
        [Parameter]
        public string InputMode { get; set; } // For virtual keyboards on touchscreens
        [Parameter]
        public string Placeholder { get; set; } // Still available as the standard HTML placeholder

        // NEW PARAMETERS FOR ACCESSIBILITY (ARIA)
        [Parameter]
        public string Title { get; set; } // Title attribute for accessibility
        [Parameter]
        public string AriaLabel { get; set; } // aria-label for accessibility for screen readers

        #endregion

        #region Protected Fields
        /// <summary>
        /// A new id per instance keeps the label "for" link and the "-help" description id unique
        /// on the page.
        /// </summary>
        protected string _elementId = Guid.NewGuid().ToString("N");
        protected string _currentValueAsString = string.Empty;
        // For dynamic input type, this field might be set once or derived from InputType parameter
        protected string _htmlInputType = "text";
        // A number input's value is written with a decimal point whatever the culture, so it is read and
        // written with the invariant culture; every other type uses Culture.
        private CultureInfo NumberCulture => _htmlInputType == "number" ? CultureInfo.InvariantCulture : Culture;
        protected StringBuilder _configurationErrorMessages = new StringBuilder();
        /// <summary>
        /// Derived from the buffer length, so clearing the buffer also hides the configuration
        /// alert.
        /// </summary>
        protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;
        protected string InputClasses { get; private set; } = "form-control";
        protected ElementReference _inputElement;

        // NEW PROTECTED FIELDS
        protected Dictionary<string, object> AdditionalAttributesExceptClass { get; set; }

        #endregion

        #region Fields
        private FieldIdentifier _fieldIdentifier; // To link with EditContext for validation
        private ValidationMessageStore _messageStore; // To store validation messages
        private bool _hasParseError; // True while the entered text could not be parsed
        #endregion

        #region Methods

        [Parameter]
        public bool ShowDevelopmentErrors { get; set; } = true; // Set to false for production builds to hide these warnings/errors

        protected override void OnInitialized()
        {
            // Set once. A Culture given as null on a later render is not defaulted again.
            Culture ??= CultureInfo.CurrentCulture;

            // Set the input type based on the parameter
            SetHtmlInputType();

            // Initialize ValidationMessageStore if EditContext is available
            if (EditContext != null)
            {
                // Create a FieldIdentifier for the current value
                // Use ValidationFor if provided, otherwise a dummy FieldIdentifier
                _fieldIdentifier = ValidationFor != null ? FieldIdentifier.Create(ValidationFor) : new FieldIdentifier(new object(), string.Empty);

                // The store is owned by this instance, and its messages are separate from those of
                // other validators on the same EditContext.
                _messageStore = new ValidationMessageStore(EditContext);

                // Subscribe to validation events
                EditContext.OnValidationRequested += HandleValidationRequested;
                // Both handlers are removed in Dispose, which must use the same EditContext
                // instance that was subscribed here.
                EditContext.OnFieldChanged += HandleFieldChanged;
            }
            else
            {
                // If no EditContext, we can't do validation, just set a dummy identifier
                _fieldIdentifier = new FieldIdentifier(new object(), string.Empty);
            }
        }

        /// <summary>
        /// Runs on every parent render, so configuration messages, displayed text and CSS classes
        /// are rebuilt from the current parameters each time.
        /// </summary>
        protected override void OnParametersSet()
        {
            //Clear previous errors
            _configurationErrorMessages.Clear();

            // If EditContext is available, trigger validation check
            EditContext?.NotifyValidationStateChanged();

            // Format the value to string for display.
            // This is now done in OnParametersSet to ensure _currentValueAsString is always up-to-date
            // with the 'Value' parameter, even if the component re-renders without user input.
            _currentValueAsString = FormatValueToString(Value, NumberCulture);

            // --- NEW LOGIC FOR INPUTCLASSES ---
            // Start with the base class for Bootstrap input fields
            StringBuilder classBuilder = new StringBuilder("form-control");

            // Apply validation error classes to the input if there are errors
            if (HasValidationErrors)
            {
                classBuilder.Append(" is-invalid");
            }

            // Check if AdditionalAttributes contains a "class" attribute
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClass))
            {
                // Append the additional classes, ensuring no extra whitespace
                var additionalClassString = additionalClass?.ToString(); // Handle potential null safely
                // Null or whitespace-only class values are skipped, so no trailing space is added
                // to the class string.
                if (!string.IsNullOrWhiteSpace(additionalClassString))
                {
                    classBuilder.Append($" {additionalClassString}");
                }
            }

            InputClasses = classBuilder.ToString();
                                                           // --- END NEW LOGIC FOR INPUTCLASSES ---

            PerformValidation(); // Call the new validation method
        }

        /// <summary>
        /// Called once from OnInitialized, so a later change to InputType does not change the
        /// rendered type attribute.
        /// </summary>
        private void SetHtmlInputType()
        {
            // If a specific InputType is provided, use that.
            // Otherwise, infer from TValue.
            if (!string.IsNullOrWhiteSpace(InputType))
            {
                // Lowercased so the string comparisons in PerformValidation and
                // FormatValueToString match "Date" as well as "date".
                _htmlInputType = InputType.ToLowerInvariant(); // Ensure it's lowercase
            }
            else if (typeof(TValue) == typeof(int) || typeof(TValue) == typeof(int?) ||
                     typeof(TValue) == typeof(long) || typeof(TValue) == typeof(long?) ||
                     typeof(TValue) == typeof(double) || typeof(TValue) == typeof(double?) ||
                     typeof(TValue) == typeof(float) || typeof(TValue) == typeof(float?) ||
                     typeof(TValue) == typeof(decimal) || typeof(TValue) == typeof(decimal?))
            {
                _htmlInputType = "number"; // Or "text" if you want full control and no browser validation for format
            }
            else if (typeof(TValue) == typeof(DateTime) || typeof(TValue) == typeof(DateTime?))
            {
                // This is a common default for DateTime, often "datetime-local" for user input
                _htmlInputType = "datetime-local";
            }
            else if (typeof(TValue) == typeof(bool) || typeof(TValue) == typeof(bool?))
            {
                _htmlInputType = "checkbox"; // Typically for boolean
            }
            else if (typeof(TValue) == typeof(string))
            {
                _htmlInputType = "text";
            }
            else
            {
                // Default for any other unhandled types, treat as text
                _htmlInputType = "text";
            }
        }

        // New method to add conditional attributes to the rendering tree
        protected Dictionary<string, object> GetConditionalAttributes()
        {
            // Only attributes that are set are added, so a false or null flag leaves the attribute
            // off instead of rendering a false value.
            var attributes = new Dictionary<string, object>();

            if (ReadOnly == true)
            {
                attributes["readonly"] = "readonly";
            }
            if (Disabled == true)
            {
                attributes["disabled"] = "disabled";
            }
            if (Required == true)
            {
                attributes["required"] = "required";
            }
            if (AutoFocus == true)
            {
                attributes["autofocus"] = "autofocus";
            }
            // Spellcheck has three states: null renders no attribute and the browser default
            // applies.
            if (Spellcheck == true)
            {
                attributes["spellcheck"] = "true";
            }
            else if (Spellcheck == false)
            {
                attributes["spellcheck"] = "false";
            }

            if (!string.IsNullOrWhiteSpace(Pattern))
            {
                attributes["pattern"] = Pattern;
            }
            if (!string.IsNullOrWhiteSpace(Autocomplete))
            {
                attributes["autocomplete"] = Autocomplete;
            }
            if (!string.IsNullOrWhiteSpace(Title)) // Title attribute for accessibility
            {
                attributes["title"] = Title;
            }
            if (!string.IsNullOrWhiteSpace(AriaLabel))
            {
                attributes["aria-label"] = AriaLabel;
            }

            // Returns null when empty, which Blazor's @attributes treats as no extra attributes.
            return attributes.Count > 0 ? attributes : null; // Return null if no conditional attributes
        }

        /// <summary>
        /// Performs basic validation checks on component parameters and logs warnings/errors.
        /// This helps catch potential configuration issues early.
        /// </summary>
        private void PerformValidation()
        {
            // Clears again because this method is also the only place that refills the buffer
            // during a render.
            _configurationErrorMessages.Clear();
            StringBuilder errorSb = new StringBuilder();

            Type effectiveType = typeof(TValue);
            Type? underlyingType = Nullable.GetUnderlyingType(effectiveType);
            // Nullable types are checked by their underlying type, so int? is accepted as numeric
            // just like int.
            Type actualTypeForCheck = underlyingType ?? effectiveType;

            // Check if TValue type matches HtmlInputType for common mismatches
            if (_htmlInputType == "number" && actualTypeForCheck != typeof(int) && actualTypeForCheck != typeof(long) && actualTypeForCheck != typeof(double) && actualTypeForCheck != typeof(float) && actualTypeForCheck != typeof(decimal))
            {
                errorSb.AppendLine(
                    $"P11Input Configuration Warning: InputType is 'number' but TValue is '{effectiveType.Name}'. " +
                    $"This might lead to unexpected parsing behavior. Consider setting InputType to 'text' or using a numeric TValue type."
                );
            }
            else if (_htmlInputType == "checkbox" && actualTypeForCheck != typeof(bool))
            {
                errorSb.AppendLine(
                    $"P11Input Configuration Warning: InputType is 'checkbox' but TValue is '{effectiveType.Name}'. " +
                    $"This component is primarily for text/numeric inputs. Consider using a dedicated checkbox component for boolean types."
                );
            }
            else if ((_htmlInputType == "date" || _htmlInputType == "datetime-local" || _htmlInputType == "time") && actualTypeForCheck != typeof(DateTime))
            {
                errorSb.AppendLine(
                    $"P11Input Configuration Warning: InputType is '{_htmlInputType}' but TValue is '{effectiveType.Name}'. " +
                    $"This might lead to unexpected parsing behavior for date/time types."
                );
            }


            // Check for a 'Label' and 'Description' parameter for accessibility
            if (string.IsNullOrWhiteSpace(Label) && !string.IsNullOrWhiteSpace(Description))
            {
                errorSb.AppendLine(
                    $"P11Input Accessibility Warning: A 'Description' is provided, but 'Label' is missing. " +
                    $"For better accessibility, consider providing a 'Label' alongside a 'Description' for form controls."
                );
            }

            // Check for potential TValue types not explicitly handled by TryParse methods (for Convert.ChangeType fallback).
            var explicitlyHandledTypes = new HashSet<Type>
            {
                typeof(string),
                typeof(int), typeof(long), typeof(double), typeof(float), typeof(decimal),
                typeof(DateTime),
                typeof(bool),
                typeof(Guid)
            };

            // Covers enums and other types that reach the Convert.ChangeType fallback in
            // OnInputChanged.
            if (!explicitlyHandledTypes.Contains(actualTypeForCheck))
            {
                errorSb.AppendLine(
                    $"P11Input AOT/Trimming Warning: The TValue type '{effectiveType.Name}' is not explicitly handled by a TryParse method. " +
                    $"Parsing will fall back to 'Convert.ChangeType', which relies on reflection and may cause issues with AOT (Ahead-of-Time) compilation and trimming. " +
                    $"Consider using one of the explicitly supported types (string, int, long, double, float, decimal, DateTime, bool, Guid) " +
                    $"or implement explicit parsing logic for this type."
                );
            }

            // NEW CHECK: Validation configuration
            if (EditContext != null && ValidationFor == null)
            {
                // Only warn if validation messages are likely intended (e.g., label/description are present)
                if (ShowDevelopmentErrors && (!string.IsNullOrWhiteSpace(Label) || !string.IsNullOrWhiteSpace(Description)))
                {
                    errorSb.AppendLine(
                        $"P11Input Configuration Warning: An EditContext is available, but 'ValidationFor' parameter is null. " +
                        $"Validation messages will not be displayed for this component unless 'ValidationFor' is provided. " +
                        $"Consider adding 'ValidationFor' or setting 'ShowDevelopmentErrors = false' for this instance if validation is not intended."
                    );
                }
            }

            // If there are any errors, set the parameter for the fragment to display them
            if (errorSb.Length > 0)
            {
                // Written only when something was found, so the buffer stays empty when the
                // configuration raises no warnings.
                _configurationErrorMessages.Append(errorSb.ToString());
            }
        }

        [RequiresUnreferencedCode("OnInputChanged uses Convert.ChangeType for parsing, which relies on reflection. Ensure that the target TValue type's conversion methods are preserved by the linker.")]
        protected async Task OnInputChanged(ChangeEventArgs e)
        {
            var inputValue = e.Value?.ToString();
            Type effectiveType = typeof(TValue);
            Type? underlyingType = Nullable.GetUnderlyingType(effectiveType);

            // Handle empty or null input
            _messageStore?.Clear(_fieldIdentifier);
            _hasParseError = false;

            TValue? newTypedValue = default(TValue);
            bool parseSuccess = false;

            // Empty text is never parsed. It resets Value to default(TValue), which is 0 for int
            // and null for int? or string.
            if (string.IsNullOrEmpty(inputValue))
            {
                // If the TValue is nullable and the input is empty, or if TValue is string and input is empty, set to default.
                if (!EqualityComparer<TValue>.Default.Equals(Value, default(TValue)))
                {
                    // Assigning the parameter locally keeps the display consistent until the
                    // parent re-renders with its own value.
                    Value = default(TValue); // Set to default(TValue) (null for reference types/Nullable<T>, or 'empty' for structs)
                    await ValueChanged.InvokeAsync(Value);
                }
                // Clears the displayed text even when Value was already default, so a non-nullable
                // 0 shows as blank rather than "0".
                _currentValueAsString = string.Empty;

                // If no value, no validation error is needed here, only if EditContext indicates 'required'
                EditContext?.NotifyValidationStateChanged(); // Trigger full validation to clear old errors
                return;
            }

            try
            {
                // Nullable targets parse as their underlying type, so "5" for int? produces 5
                // boxed back as int?.
                Type targetType = underlyingType ?? effectiveType;

                if (targetType == typeof(string))
                {
                    // String input needs no parsing and always succeeds.
                    newTypedValue = (TValue)(object)inputValue;
                    parseSuccess = true;
                }
                else if (targetType == typeof(int))
                {
                    // NumberStyles.Integer allows a sign and surrounding spaces but not thousands
                    // separators, so "1,000" fails for int and long.
                    if (int.TryParse(inputValue, NumberStyles.Integer, Culture, out int parsedInt))
                    {
                        newTypedValue = (TValue)(object)parsedInt;
                        parseSuccess = true;
                    }
                }
                else if (targetType == typeof(long))
                {
                    if (long.TryParse(inputValue, NumberStyles.Integer, Culture, out long parsedLong))
                    {
                        newTypedValue = (TValue)(object)parsedLong;
                        parseSuccess = true;
                    }
                }
                else if (targetType == typeof(double))
                {
                    // Floating types also accept thousands separators and exponents, so with the
                    // en-US culture "1,234.5e2" parses to 123450.
                    if (double.TryParse(inputValue, NumberStyles.Float | NumberStyles.AllowThousands, NumberCulture, out double parsedDouble))
                    {
                        newTypedValue = (TValue)(object)parsedDouble;
                        parseSuccess = true;
                    }
                }
                else if (targetType == typeof(float))
                {
                    if (float.TryParse(inputValue, NumberStyles.Float | NumberStyles.AllowThousands, NumberCulture, out float parsedFloat))
                    {
                        newTypedValue = (TValue)(object)parsedFloat;
                        parseSuccess = true;
                    }
                }
                else if (targetType == typeof(decimal))
                {
                    if (decimal.TryParse(inputValue, NumberStyles.Float | NumberStyles.AllowThousands, NumberCulture, out decimal parsedDecimal))
                    {
                        newTypedValue = (TValue)(object)parsedDecimal;
                        parseSuccess = true;
                    }
                }
                else if (targetType == typeof(DateTime))
                {
                    // Uses the component culture, so day and month order follows Culture. With the
                    // invariant culture "2024-01-31T10:30" from a datetime-local input also
                    // parses.
                    if (DateTime.TryParse(inputValue, Culture, DateTimeStyles.None, out DateTime parsedDateTime))
                    {
                        newTypedValue = (TValue)(object)parsedDateTime;
                        parseSuccess = true;
                    }
                }
                // NEW: Handle bool type
                else if (targetType == typeof(bool))
                {
                    // bool.TryParse accepts only "true" or "false" in any case, ignoring culture.
                    // The literal "on" from a checkbox fails.
                    if (bool.TryParse(inputValue, out bool parsedBool))
                    {
                        newTypedValue = (TValue)(object)parsedBool;
                        parseSuccess = true;
                    }
                }
                // NEW: Handle Guid type
                else if (targetType == typeof(Guid))
                {
                    if (Guid.TryParse(inputValue, out Guid parsedGuid))
                    {
                        newTypedValue = (TValue)(object)parsedGuid;
                        parseSuccess = true;
                    }
                }
                else
                {
                    // Fallback for unknown types, this may cause AOT issues if type isn't preserved
                    newTypedValue = (TValue)Convert.ChangeType(inputValue, targetType, Culture);
                    parseSuccess = true;
                }
            }
            catch (FormatException)
            {
                parseSuccess = false;
                // For now, treating as invalid.
            }
            catch (InvalidCastException)
            {
                parseSuccess = false;
            }
            catch (Exception ex)
            {
                // Any other exception is logged to the console and treated as an invalid entry
                // rather than passed to the caller.
                Console.WriteLine($"P11Input: Error parsing value '{inputValue}' to type '{typeof(TValue).Name}': {ex.Message}");
                parseSuccess = false;
            }

            if (parseSuccess)
            {
                // Compares before raising ValueChanged, so typing text that parses to the current
                // value (for example "1.0" when Value is 1) does not raise a change to the parent.
                if (!EqualityComparer<TValue>.Default.Equals(Value, newTypedValue))
                {
                    Value = newTypedValue;
                    await ValueChanged.InvokeAsync(Value);
                }
                // Rewrites the displayed text from the parsed value, so with the en-US culture
                // "1,000" is shown as "1000" once it parses as an int.
                _currentValueAsString = FormatValueToString(Value, NumberCulture);
                EditContext?.NotifyFieldChanged(_fieldIdentifier); // Notify the EditContext that the field changed, which triggers validation
            }
            else
            {
                // Provide user feedback for parsing failure
                _currentValueAsString = inputValue; // Keep raw invalid input
                _hasParseError = true;

                // Add validation message manually if EditContext is available
                if (EditContext != null && _fieldIdentifier.Model != null)
                {
                    _messageStore?.Add(_fieldIdentifier, "Invalid format. Please enter a valid number."); // Customize message
                    EditContext.NotifyValidationStateChanged(); // Trigger display of validation message
                }
            }
        }

        private string FormatValueToString(TValue value, CultureInfo culture)
        {
            // Null values, such as an empty int? or a null string, display as empty text.
            if (value == null) return string.Empty;
            if (typeof(TValue) == typeof(string)) // Directly cast string
                return value.ToString() ?? string.Empty;

            if (value is IFormattable formattableValue)
            {
                // For DateTime, let's use a standard format that can be parsed back
                if (typeof(TValue) == typeof(DateTime) || typeof(TValue) == typeof(DateTime?))
                {
                    // Use the dynamically determined _htmlInputType for formatting
                    if (_htmlInputType == "datetime-local") return ((DateTime)(object)value).ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture);
                    if (_htmlInputType == "date") return ((DateTime)(object)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    if (_htmlInputType == "time") return ((DateTime)(object)value).ToString("HH:mm", CultureInfo.InvariantCulture);
                }
                // For numeric types, general will attempt to preserve precision for parsing back
                return formattableValue.ToString(null, culture);
            }
            return value.ToString() ?? string.Empty;
        }

        protected async Task OnFocusInternal(FocusEventArgs e)
        {
            if (OnFocus.HasDelegate)
            {
                await OnFocus.InvokeAsync(e);
            }
        }
        public async Task FocusAsync()
        {
            try
            {
                // Before the first render the reference has no Context, so calling focus earlier
                // does nothing rather than throwing.
                if (_inputElement.Context != null) // .Context != null checks if the element reference is still connected to the DOM
                {
                    // Failures from the JS interop call are logged and swallowed, so callers never
                    // see an exception from FocusAsync.
                    await _inputElement.FocusAsync();
                }
            }
            catch (Exception ex)
            {
                // Catch any other exceptions (e.g., JS interop issues, though less likely for simple focus)
                Console.WriteLine($"[P11Input] Focus failed: {ex.Message}");
            }
        }

        protected async Task OnBlurInternal(FocusEventArgs e)
        {
            if (OnBlur.HasDelegate)
            {
                await OnBlur.InvokeAsync(e);
            }
        }

        protected async Task OnChangeInternal(ChangeEventArgs e)
        {
            if (OnChange.HasDelegate)
            {
                await OnChange.InvokeAsync(e);
            }
        }
        protected async Task OnKeyDownInternal(KeyboardEventArgs e)
        {
            if (OnKeyDown.HasDelegate)
            {
                await OnKeyDown.InvokeAsync(e);
            }
        }

        #endregion

        #region Validation Methods
        // NEW: Check if there are any validation errors for this field
        protected bool HasValidationErrors => EditContext != null && _fieldIdentifier.Model != null && EditContext.GetValidationMessages(_fieldIdentifier).Any();

        // NEW: Event handlers for validation
        private void HandleValidationRequested(object sender, ValidationRequestedEventArgs e)
        {
            // Clears every message in this store when the whole form is validated, unless the
            // entered text could not be parsed.
            if (!_hasParseError)
            {
                _messageStore?.Clear(); // Clear all messages when full validation is requested
            }
        }

        private void HandleFieldChanged(object sender, FieldChangedEventArgs e)
        {
            // Only messages for this component's field are cleared, so changes to other fields
            // leave its parse error in place.
            if (e.FieldIdentifier.Equals(_fieldIdentifier))
            {
                _messageStore?.Clear(_fieldIdentifier); // Clear messages for this specific field on change
            }
        }

        /// <summary>
        /// Must run before the EditContext is dropped, or the context keeps this instance alive
        /// through its event handlers.
        /// </summary>
        public void Dispose()
        {
            // Clean up EditContext subscription to prevent memory leaks
            if (EditContext != null)
            {
                EditContext.OnValidationRequested -= HandleValidationRequested;
                EditContext.OnFieldChanged -= HandleFieldChanged;
            }
        }
        #endregion

    }
}
