using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis; // Required for DynamicallyAccessedMembers
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace nortetix.UI;

/// <summary>
/// Base class for the P11Select component, providing core logic for data binding,
/// configuration, validation, and state management.
/// This class is not intended for direct use in Razor files.
/// </summary>
/// <typeparam name="TItem">The type of objects within the <see cref="Items"/> collection.</typeparam>
/// <typeparam name="TValue">The type of the value to be bound to the select element (e.g., string, int). Supports Nullable<T>.</typeparam>
public class P11SelectBase<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] TItem, TValue> : InputBase<TValue>
{
    /// <summary>
    /// The collection of items used to generate the dropdown options.
    /// If null or empty, and <see cref="ChildContent"/> is provided, static options will be used.
    /// If both are null/empty, no select options will be generated other than the placeholder.
    /// </summary>
    [Parameter] public IEnumerable<TItem>? Items { get; set; }

    /// <summary>
    /// Gets the value of each item in the collection of items.
    /// </summary>
    [Parameter, DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] public Expression<Func<TItem, TValue>>? ItemValueExpression { get; set; }

    /// <summary>
    /// Gets the text representation of each item in the collection of items.
    /// </summary>
    [Parameter, DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] public Expression<Func<TItem, string>>? ItemTextExpression { get; set; }

    /// <summary>
    /// Gets the name of the property on items in 'Items' whose value will be set as the 'value' attribute in the HTML option.
    /// </summary>
    [Parameter] public string? ItemValueField { get; set; }

    /// <summary>
    /// Gets the name of the property on items in 'Items' whose value will be displayed in the HTML option.
    /// </summary>
    [Parameter] public string? ItemTextField { get; set; }

    /// <summary>
    /// Gets the HTML ID attribute for the select element, for label association.
    /// </summary>
    [Parameter] public string? Id { get; set; }

    /// <summary>
    /// Gets the name attribute of the select element.
    /// </summary>
    [Parameter] public string? Name { get; set; }

    /// <summary>
    /// Gets the CSS classes applied to the select element.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Gets a value indicating whether the select element is disabled.
    /// </summary>
    [Parameter] public bool IsDisabled { get; set; }

    /// <summary>
    /// Defines a string that labels the current element for assistive technologies like screen readers.
    /// </summary>
    [Parameter] public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets the tooltip, which serves as an accessible name if no other label is provided.
    /// </summary>
    [Parameter] public string? Title { get; set; }

    /// <summary>
    /// Gets or sets the text for the placeholder Option.
    /// </summary>
    [Parameter] public string? PlaceholderText { get; set; }

    /// <summary>
    /// Gets or sets the value of the placeholder Option.
    /// </summary>
    [Parameter] public string PlaceholderValue { get; set; } = string.Empty;

    /// <summary>
    /// Gets a value indicating whether the placeholder Option is disabled.
    /// </summary>
    [Parameter] public bool PlaceholderIsDisabled { get; set; } = true;

    /// <summary>
    /// Gets or sets the text to display when <see cref="Items"/> is null or empty and no <see cref="ChildContent"/> is provided.
    /// Defaults to "No options available".
    /// </summary>
    [Parameter] public string NoOptionsText { get; set; } = "No options available";

    /// <summary>
    /// Gets the static options defined in Razor, used when <see cref="Items"/> is null or empty.
    /// </summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// If true, skips P11Select's own internal configuration error display (the styled red box).
    /// </summary>
    [Parameter] public bool SkipValidation { get; set; }

    /// <summary>
    /// Gets a callback that is invoked after the <see cref="P11SelectBase{TItem, TValue}.CurrentValue"/> property is changed.
    /// </summary>
    [Parameter] public EventCallback<TValue> OnChanged { get; set; }

    /// <summary>
    /// Set while setup or accessibility problems were found; the rendering side reads these to show
    /// the error box, and they are recomputed on every parameter pass.
    /// </summary>
    protected bool _hasConfigurationError;
    protected string? _configurationErrorMessage;

    /// <summary>
    /// Information about the property used for item value, if resolved via field name or expression parsing.
    /// </summary>
    protected PropertyInfo? _valuePropertyInfo;

    /// <summary>
    /// Information about the property used for item text, if resolved via field name or expression parsing.
    /// </summary>
    protected PropertyInfo? _textPropertyInfo;

    /// <summary>
    /// Last value seen by OnParametersSet, compared against CurrentValue to detect a change that
    /// came from outside the component.
    /// </summary>
    private TValue? _previousCurrentValue;
    private bool _isFirstRender = true;
    private Func<TItem, TValue>? _compiledItemValueExpression;
    private Func<TItem, string>? _compiledItemTextExpression;
    /// <summary>
    /// References to the expressions last compiled, so a new compile happens only when the parent
    /// passes a different expression instance.
    /// </summary>
    private Expression<Func<TItem, TValue>>? _previousItemValueExpression;
    private Expression<Func<TItem, string>>? _previousItemTextExpression;

    /// <inheritdoc />
    protected override void OnInitialized() // Usually less relevant for InputBase as CurrentValue is handled by binding
    {
        base.OnInitialized();
        _previousCurrentValue = CurrentValue; // Initialize _previousCurrentValue
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Check if CurrentValue changed externally (e.g., by binding)
        if (!EqualityComparer<TValue?>.Default.Equals(CurrentValue, _previousCurrentValue))
        {
            // A change seen before the first render finishes is the initial binding, not a user
            // pick, so OnChanged stays silent until OnAfterRender clears this flag.
            if (!_isFirstRender) // OnChanged should only be fired for user interactions after initial render
            {
                if (OnChanged.HasDelegate) // OnChanged already takes value as parameter
                {
                    // Fire-and-forget: OnParametersSet is synchronous, so the callback task is
                    // discarded and any exception it throws is not observed here.
                    _ = OnChanged.InvokeAsync(CurrentValue);
                }
            }
            _previousCurrentValue = CurrentValue;
        }

        // Reference comparison: a lambda written inline in markup may be a new instance on each
        // render, which forces a recompile every time.
        bool expressionsChanged = ItemValueExpression != _previousItemValueExpression ||
                                ItemTextExpression != _previousItemTextExpression;

        if (expressionsChanged)
        {
            // Cleared before compiling so a failed compile never leaves a delegate from the old
            // expression in use.
            _compiledItemValueExpression = null; // Reset compiled version
            _compiledItemTextExpression = null;   // Reset compiled version
            _previousItemValueExpression = ItemValueExpression;
            _previousItemTextExpression = ItemTextExpression;
        }

        // Compile new expressions if they've changed
        if (expressionsChanged && ItemValueExpression is not null)
        {
            try
            {
                _compiledItemValueExpression = ItemValueExpression.Compile();
            }
            catch (Exception ex)
            {
                _configurationErrorMessage = $"Failed to compile ItemValueExpression: {ex.Message}";
                _hasConfigurationError = true;
                // Returning early keeps the compile error as the only message and skips the rest
                // of the checks for this pass.
                return;
            }
        }
        if (expressionsChanged && ItemTextExpression is not null)
        {
            try
            {
                _compiledItemTextExpression = ItemTextExpression.Compile();
            }
            catch (Exception ex)
            {
                _configurationErrorMessage = $"Failed to compile ItemTextExpression: {ex.Message}";
                _hasConfigurationError = true;
                return;
            }
        }
        // Reset before rebuilding, so a problem fixed by new parameters stops showing on the next
        // pass.
        _hasConfigurationError = false;
        _configurationErrorMessage = null;

        var errorMessageBuilder = new StringBuilder();

        // Auto-fill AriaLabel from PlaceholderText if not explicitly set
        if (string.IsNullOrEmpty(AriaLabel) && !string.IsNullOrEmpty(PlaceholderText))
        {
            // Writes into a parameter; once filled it is no longer empty, so a later
            // PlaceholderText change will not update it unless the parent passes AriaLabel again.
            AriaLabel = PlaceholderText;
        }

        // Clear previously resolved properties
        _valuePropertyInfo = null;
        _textPropertyInfo = null;

        // Property checks only run when there are items, so a bound list that starts empty reports
        // nothing until it has entries.
        if (Items is not null && Items.Any())
        {
            var itemType = typeof(TItem);

            if (ItemValueExpression is not null)
            {
                Expression body = ItemValueExpression.Body;
                // A value-type property selected as object or through a nullable TValue is wrapped
                // in a Convert node, e.g. x => (int?)x.Id; unwrapping it reaches the member
                // access.
                if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                    body = ((UnaryExpression)body).Operand;
                if (body is MemberExpression memberExpr)
                    _valuePropertyInfo = memberExpr.Member as PropertyInfo;
            }
            else if (!string.IsNullOrEmpty(ItemValueField))
            {
                _valuePropertyInfo = itemType.GetProperty(ItemValueField);
            }

            if (ItemTextExpression is not null)
            {
                Expression body = ItemTextExpression.Body;
                if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                    body = ((UnaryExpression)body).Operand;
                if (body is MemberExpression memberExpr)
                    _textPropertyInfo = memberExpr.Member as PropertyInfo;
            }
            else if (!string.IsNullOrEmpty(ItemTextField))
            {
                _textPropertyInfo = itemType.GetProperty(ItemTextField);
            }

            // Bodies such as x => x, x => x.ToString() or a converted parameter have no property
            // to resolve but still work through the compiled delegate, so they are not reported as
            // errors.
            bool valueReflectionLike = ItemValueExpression is not null && 
                                    (ItemValueExpression.Body.NodeType == ExpressionType.Parameter ||
                                    ItemValueExpression.Body is MethodCallExpression ||
                                    (ItemValueExpression.Body.NodeType == ExpressionType.Convert && ((UnaryExpression)ItemValueExpression.Body).Operand.NodeType == ExpressionType.Parameter)
                                    );
            bool textReflectionLike = ItemTextExpression is not null &&
                                    (ItemTextExpression.Body.NodeType == ExpressionType.Parameter ||
                                    ItemTextExpression.Body is MethodCallExpression ||
                                    (ItemTextExpression.Body.NodeType == ExpressionType.Convert && ((UnaryExpression)ItemTextExpression.Body).Operand.NodeType == ExpressionType.Parameter)
                                    );

            if (ItemValueExpression is not null && _valuePropertyInfo is null && !valueReflectionLike)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: Could not resolve property from '{nameof(ItemValueExpression)}' for value. Ensure the expression refers to a public property on '{itemType.Name}', or use '{nameof(ItemValueField)}'.");
            }
            else if (ItemValueExpression is null && !string.IsNullOrEmpty(ItemValueField) && _valuePropertyInfo is null)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: Could not find property '{ItemValueField}' for value on type '{itemType.Name}'.");
            }

            if (ItemTextExpression is not null && _textPropertyInfo is null && !textReflectionLike)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: Could not resolve property from '{nameof(ItemTextExpression)}' for text. Ensure the expression refers to a public property on '{itemType.Name}', or use '{nameof(ItemTextField)}'.");
            }
            else if (ItemTextExpression is null && !string.IsNullOrEmpty(ItemTextField) && _textPropertyInfo is null)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: Could not find property '{ItemTextField}' for text on type '{itemType.Name}'.");
            }

            // Either a resolved property or a compiled delegate is enough, because GetValue tries
            // the delegate first and reflection second.
            bool canGetItemValue = (_valuePropertyInfo is not null) || (_compiledItemValueExpression is not null);
            bool canGetItemText = (_textPropertyInfo is not null) || (_compiledItemTextExpression is not null);

            if (!canGetItemValue)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: 'Items' are provided, but neither 'ItemValueField' nor 'ItemValueExpression' is correctly configured to define the option value.");
            }
            if (!canGetItemText)
            {
                errorMessageBuilder.AppendLine($"TpcSelect Configuration Error: 'Items' are provided, but neither 'ItemTextField' nor 'ItemTextExpression' is correctly configured to define the option text.");
            }
        }

        // PlaceholderText alone counts as an option source, since the placeholder renders as an
        // option.
        if ((Items is null || !Items.Any()) && ChildContent is null && string.IsNullOrEmpty(PlaceholderText))
        {
            errorMessageBuilder.AppendLine("TpcSelect Configuration Error: No options source provided. Please supply 'Items', 'ChildContent', or 'PlaceholderText'.");
        }

        bool hasId = !string.IsNullOrEmpty(Id);
        bool hasAriaLabel = !string.IsNullOrEmpty(AriaLabel);
        bool hasTitle = !string.IsNullOrEmpty(Title);
        // A disabled select is skipped because it is not interactive; any one of Id, AriaLabel or
        // Title satisfies the check.
        if (!IsDisabled && !hasId && !hasAriaLabel && !hasTitle)
        {
            errorMessageBuilder.AppendLine("TpcSelect Accessibility Warning: Interactive element lacks an accessible name. Provide an 'Id' (for an associated <label>), an 'AriaLabel', or a 'Title' for screen readers.");
        }

        var knownSafeTypes = new HashSet<Type> { typeof(string), typeof(int), typeof(long), typeof(Guid) };
        var actualTargetType = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
        // Only types that would reach Convert.ChangeType in TryConvertValue are warned about; for
        // example decimal warns, while int, Guid and enums do not.
        if (!knownSafeTypes.Contains(actualTargetType) && !actualTargetType.IsEnum && typeof(IConvertible).IsAssignableFrom(actualTargetType))
        {
            string supportedTypesList = string.Join(", ", knownSafeTypes.Select(t => t.Name).Concat(new[] { "Enum" }));
            errorMessageBuilder.AppendLine($"P11Select AOT/Trimming Warning: The TValue type '{actualTargetType.Name}' is not explicitly handled by a direct parsing method. Parsing will fall back to 'Convert.ChangeType', which relies on reflection and may cause issues with AOT (Ahead-of-Time) compilation and trimming. Consider using one of the explicitly supported types ({supportedTypesList}) or implement explicit parsing logic for this type if AOT compatibility is critical.");
        }

        if (errorMessageBuilder.Length > 0)
        {
            // With SkipValidation the messages are gathered but dropped, so nothing is shown and
            // _hasConfigurationError keeps the value it was reset to above.
            if (!SkipValidation)
            {
                _hasConfigurationError = true;
                _configurationErrorMessage = errorMessageBuilder.ToString().Trim();
            }
        }
    }

    /// <inheritdoc />
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            _isFirstRender = false;
        }
    }

    /// <summary>
    /// Gets the string representation of the value property for a given item.
    /// Uses compiled expression if available, otherwise falls back to reflection.
    /// </summary>
    /// <param name="item">The item from the collection.</param>
    /// <returns>The string representation of the value, or an empty string if not found.</returns>
    protected string GetValue(TItem item)
    {
        // The compiled delegate wins over reflection, so an expression with no resolvable
        // property, such as x => x.ToString(), still produces a value.
        if (_compiledItemValueExpression is not null)
        {
            var value = _compiledItemValueExpression(item);
            // A null value becomes an empty string, which matches the default PlaceholderValue.
            return value?.ToString() ?? string.Empty;
        }

        if (_valuePropertyInfo is not null)
        {
            return _valuePropertyInfo.GetValue(item)?.ToString() ?? string.Empty;
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets the string representation of the text property for a given item.
    /// Uses compiled expression if available, otherwise falls back to reflection.
    /// </summary>
    /// <param name="item">The item from the collection.</param>
    /// <returns>The string representation of the text, or an empty string if not found.</returns>
    protected string GetText(TItem item)
    {
        if (_compiledItemTextExpression is not null)
        {
            return _compiledItemTextExpression(item) ?? string.Empty;
        }

        if (_textPropertyInfo is not null)
        {
            return _textPropertyInfo.GetValue(item)?.ToString() ?? string.Empty;
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets the CSS class list for the select element, incorporating validation state.
    /// </summary>
    protected string SelectClasses
    {
        get
        {
            // Order is base class, CssClass, validation state, then any "class" from
            // AdditionalAttributes; Trim drops the spaces added when pieces are missing.
            var sb = new StringBuilder("form-select"); // Start with base select class

            if (!string.IsNullOrWhiteSpace(CssClass))
            {
                sb.Append($" {CssClass}");
            }

            // Add validation class
            if (EditContext is not null && EditContext.GetValidationMessages(FieldIdentifier).Any())
            {
                sb.Append(" is-invalid");
            }

            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("class", out var additionalClassObj))
            {
                var additionalClass = additionalClassObj?.ToString();
                if (!string.IsNullOrWhiteSpace(additionalClass))
                {
                    sb.Append($" {additionalClass}");
                }
            }
            return sb.ToString().Trim();
        }
    }

    /// <inheritdoc />
    protected override bool TryParseValueFromString(string? value, out TValue result, out string? validationErrorMessage)
    {
        if (value is null)
        {
            // A null string gives default(TValue) with no message, leaving a Required attribute to
            // report the missing value.
            result = default!;
            validationErrorMessage = null; // No message for direct null to allow Required to work
            return true;
        }

        // Handle Nullable<T> explicitly
        if (typeof(TValue).IsGenericType && typeof(TValue).GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            Type underlyingType = Nullable.GetUnderlyingType(typeof(TValue))!;
            // For int?, Guid? and similar, an empty string (such as the default placeholder value)
            // means no selection and binds as null.
            if (string.IsNullOrEmpty(value) && underlyingType != typeof(string)) // Check if underlying is not string for null assignment
            {
                result = default!;
                validationErrorMessage = null;
                return true; // Allow empty to represent null for int?, Guid?, etc.
            }
            // Nullable<T> only accepts value types, so this branch is unreachable with string as
            // the underlying type.
            if (string.IsNullOrEmpty(value) && underlyingType == typeof(string)) // For string?, empty is valid and is string.Empty
            {
                result = (TValue)(object)string.Empty; // Convert string.Empty to TValue (string?)
                validationErrorMessage = null;
                return true;
            }
            return TryConvertValue(value, underlyingType, out result, out validationErrorMessage);
        }

        return TryConvertValue(value, typeof(TValue), out result, out validationErrorMessage);
    }

    private bool TryConvertValue(string value, Type targetType, out TValue result, out string? validationErrorMessage)
    {
        validationErrorMessage = null;
        result = default!;
        try
        {
            // An empty string on a non-nullable value type fails here with a message instead of
            // silently becoming 0 or an empty Guid.
            if (string.IsNullOrEmpty(value) && targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null)
            {
                // Non-nullable value types (int, DateTime, enum) cannot be empty string. Fails "Required" if not handled.
                validationErrorMessage = $"The value cannot be empty for type '{targetType.Name}'.";
                return false;
            }
            // If value is empty for reference types (like string or string?), it's valid as null or string.Empty
            // and should be handled by the caller or the BCL binder.

            // Explicit handling for common types
            if (targetType == typeof(string))
            {
                // Strings are taken as is, including empty, so a string-bound placeholder selects
                // an empty string rather than null.
                result = (TValue)(object)value;
                return true;
            }
            if (targetType == typeof(int))
            {
                // A failed TryParse leaves the if/else chain and reaches the generic "not valid"
                // message below.
                if (int.TryParse(value, out var intVal)) { result = (TValue)(object)intVal; return true; }
            }
            else if (targetType == typeof(long))
            {
                if (long.TryParse(value, out var longVal)) { result = (TValue)(object)longVal; return true; }
            }
            else if (targetType == typeof(Guid))
            {
                if (Guid.TryParse(value, out var guidVal)) { result = (TValue)(object)guidVal; return true; }
            }
            else if (targetType.IsEnum)
            {
                // Enum.Parse can throw, so TryParse is preferred if available or careful try-catch
                try { result = (TValue)Enum.Parse(targetType, value, ignoreCase: true); return true; }
                catch (ArgumentException) { /* Fall through */ }
            }
            // Fallback to Convert.ChangeType for IConvertible types
            else if (typeof(IConvertible).IsAssignableFrom(targetType))
            {
                // Uses the current culture, so decimal or double separators follow the server
                // culture; a failed parse is caught below as FormatException.
                result = (TValue)Convert.ChangeType(value, targetType);
                return true;
            }
            
            // If not IConvertible or known enum/specific type, and TValue was Nullable, 
            // but value was not empty, it's a failure.
            // If TValue was not Nullable, it's also a failure.
            result = default!;
            // Reached when a typed TryParse fails, an enum name is unknown, or the type is neither
            // a known type nor IConvertible.
            validationErrorMessage = $"The value '{value}' is not valid for type '{targetType.Name}'.";
            return false;
        }
        catch (FormatException) // From Convert.ChangeType
        {
            result = default!;
            validationErrorMessage = $"The value '{value}' is not in a correct format for type '{targetType.Name}'.";
            return false;
        }
        catch (InvalidCastException)
        {
            result = default!;
            validationErrorMessage = $"Cannot cast value '{value}' to type '{targetType.Name}'.";
            return false;
        }
        catch (Exception ex) // Catch-all for other conversion issues
        {
            result = default!;
            validationErrorMessage = $"An error occurred during value conversion: {ex.Message}";
            return false;
        }
    }
}
