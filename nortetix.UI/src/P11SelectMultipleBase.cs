/*
 * Backs a Blazor multi-select that binds a set of TValue values. OnInitialized makes sure the
 * bound collection is never null. OnParametersSet compiles the item expressions, resolves item
 * properties through ResolveProperty and collects configuration errors. While rendering, GetValue
 * and GetText turn each item into option strings. When the change event carries a string array,
 * OnChangeMultiple converts each entry with TryConvertSingleValue into a fresh set, then notifies
 * the EditContext and OnChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI;

/// <summary>
/// Base class for the P11SelectMultiple component. Contains logic for data binding,
/// configuration, validation, and state management for multi-select dropdowns.
/// </summary>
/// <typeparam name="TItem">
/// The type of objects within the <see cref="Items"/> collection.
/// </typeparam>
/// <typeparam name="TValue">
/// The type of values stored in the select. Typically <c>string</c>, <c>int</c>, or <c>Guid</c>.
/// </typeparam>
public class P11SelectMultipleBase<
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] TItem,
    TValue
> : InputBase<ICollection<TValue>>
{
    #region Parameters

    // ========= Data Source =========
    /// <summary>Collection of items to render as dropdown options (optional).</summary>
    [Parameter] public IEnumerable<TItem>? Items { get; set; }

    /// <summary>Expression to extract the property to be used as the Option value.</summary>
    [Parameter] public Expression<Func<TItem, TValue>>? ItemValueExpression { get; set; }

    /// <summary>Expression to extract the property shown as the Option text.</summary>
    [Parameter] public Expression<Func<TItem, string>>? ItemTextExpression { get; set; }

    /// <summary>Alternative: name of the value property (used if expression not provided).</summary>
    [Parameter] public string? ItemValueField { get; set; }

    /// <summary>Alternative: name of the text property (used if expression not provided).</summary>
    [Parameter] public string? ItemTextField { get; set; }

    // ========= Appearance & Metadata =========
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public bool IsDisabled { get; set; }
    [Parameter] public string? AriaLabel { get; set; }
    [Parameter] public string? Title { get; set; }
    [Parameter] public string? Label { get; set; }

    // ========= Inline Options =========
    [Parameter] public string? PlaceholderText { get; set; }
    [Parameter] public string PlaceholderValue { get; set; } = string.Empty;
    [Parameter] public bool PlaceholderIsDisabled { get; set; } = true;
    [Parameter] public string NoOptionsText { get; set; } = "No options available";
    [Parameter] public bool ShowCount { get; set; } = true;

    // ========= Static or Mixed Options =========
    [Parameter] public RenderFragment? ChildContent { get; set; }

    // ========= Validation / Diagnostics =========
    [Parameter] public bool SkipValidation { get; set; }

    /// <summary>Fires whenever the selection set changes.</summary>
    [Parameter] public EventCallback<ICollection<TValue>> OnChanged { get; set; }

    #endregion

    #region Internal State

    /// <summary>
    /// Set by OnParametersSet when validation finds problems and SkipValidation is false; the flag
    /// is reset at the start of every parameter pass.
    /// </summary>
    protected bool _hasConfigurationError;
    protected string? _configurationErrorMessage;

    /// <summary>Resolved PropertyInfo for values when using strings or reflection.</summary>
    protected PropertyInfo? _valuePropertyInfo;

    /// <summary>Resolved PropertyInfo for text when using strings or reflection.</summary>
    protected PropertyInfo? _textPropertyInfo;

    /// <summary>Compiled delegates from expressions for speed.</summary>
    private Func<TItem, TValue>? _compiledValueFunc;
    private Func<TItem, string>? _compiledTextFunc;

    #endregion

    #region Lifecycle

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // ensure EditContext-bound collection is never null
        if (CurrentValue == null)
        {
            // A HashSet gives the selection set semantics, so a value can appear only once and
            // order is not kept.
            ICollection<TValue> emptyCollection = new HashSet<TValue>();
            CurrentValue = emptyCollection;
        }
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        _hasConfigurationError = false;
        var sb = new StringBuilder();

        // Auto-label fallback
        if (string.IsNullOrEmpty(AriaLabel) && !string.IsNullOrEmpty(PlaceholderText))
        {
            // Written back into the parameter, so on later passes AriaLabel is already non-empty
            // and keeps this first placeholder text even if PlaceholderText changes.
            AriaLabel = PlaceholderText;
        }

        // Compile expressions
        _compiledValueFunc = ItemValueExpression?.Compile();
        // Recompiled on every parameter pass; a null expression leaves the delegate null, so
        // GetValue and GetText fall back to the resolved property.
        _compiledTextFunc = ItemTextExpression?.Compile();

        // Resolve properties
        _valuePropertyInfo = ResolveProperty(ItemValueExpression, ItemValueField);
        // An expression takes priority over a field name, but if the expression is not a property
        // access, ResolveProperty falls through to the field name.
        _textPropertyInfo = ResolveProperty(ItemTextExpression, ItemTextField);

        // Validation
        if (Items is not null && Items.Any())
        {
            // Only checks that some source is configured; an expression such as x =>
            // x.Code.ToUpper() resolves no property, yet it passes because its compiled delegate
            // supplies the value.
            if (_valuePropertyInfo == null && ItemValueExpression == null)
                sb.AppendLine("Missing ItemValueExpression or ItemValueField.");
            if (_textPropertyInfo == null && ItemTextExpression == null)
                sb.AppendLine("Missing ItemTextExpression or ItemTextField.");
        }

        // Reported only when there are no items, no ChildContent and no placeholder, since then
        // the select would have nothing to show.
        if ((Items is null || !Items.Any()) && ChildContent is null && string.IsNullOrEmpty(PlaceholderText))
        {
            sb.AppendLine("No source for options provided.");
        }

        // SkipValidation hides the error state, but the messages are still gathered.
        if (sb.Length > 0 && !SkipValidation)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = sb.ToString().Trim();
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Handles multiple-selection change events.
    /// </summary>
    protected async Task OnChangeMultiple(ChangeEventArgs e)
    {
        // Entries that fail conversion are dropped without error, and duplicates collapse in the
        // set.
        if (e.Value is string[] values)
        {
            var newSet = new HashSet<TValue>(values.Length);
            foreach (var v in values)
            {
                if (TryConvertSingleValue(v, typeof(TValue), out var converted, out _) && converted is not null)
                    newSet.Add(converted!);
            }

            // Assigning a new instance instead of changing the existing set lets the base class
            // see a different reference and treat it as a change.
            CurrentValue = newSet;
            EditContext?.NotifyFieldChanged(FieldIdentifier);

            if (OnChanged.HasDelegate)
                await OnChanged.InvokeAsync(CurrentValue);
        }
        else
        {
            // Any other payload, including null, clears the selection.
            CurrentValue = new HashSet<TValue>();
            EditContext?.NotifyFieldChanged(FieldIdentifier);

            if (OnChanged.HasDelegate)
                await OnChanged.InvokeAsync(CurrentValue);
        }
    }

    protected override bool TryParseValueFromString(string? value, out ICollection<TValue>? result, out string? validationErrorMessage)
    {
        // The collection is never parsed from one string; it is returned as it is, because
        // selection changes go through OnChangeMultiple.
        result = CurrentValue ?? new HashSet<TValue>();
        validationErrorMessage = null;
        return true;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Resolves a PropertyInfo either from a LambdaExpression or a string field name.
    /// </summary>
    protected PropertyInfo? ResolveProperty(LambdaExpression? expr, string? fieldName)
    {
        if (expr != null)
        {
            var body = expr.Body;
            // Unwraps a conversion node, e.g. x => (long)x.Count, so that the underlying Count
            // property is still found.
            if (body is UnaryExpression u && (u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.ConvertChecked))

                body = u.Operand;

            if (body is MemberExpression me && me.Member is PropertyInfo pi)
                return pi;
        }

        if (!string.IsNullOrEmpty(fieldName))
        {
            // Matches a public property by exact, case-sensitive name and returns null when none
            // exists.
            return typeof(TItem).GetProperty(fieldName);
        }

        return null;
    }

    /// <summary>
    /// Builds the option value string, using the compiled delegate first, then reflection; with
    /// neither, it returns an empty string.
    /// </summary>
    protected string GetValue(TItem item)
    {
        if (_compiledValueFunc != null)
        {
            var value = _compiledValueFunc(item);
            return value?.ToString() ?? string.Empty;
        }

        if (_valuePropertyInfo != null)
            return _valuePropertyInfo.GetValue(item)?.ToString() ?? string.Empty;

        return string.Empty;
    }

    protected string GetText(TItem item)
    {
        if (_compiledTextFunc != null)
            return _compiledTextFunc(item) ?? string.Empty;

        if (_textPropertyInfo != null)
            return _textPropertyInfo.GetValue(item)?.ToString() ?? string.Empty;

        return string.Empty;
    }

    /// <summary>
    /// Converts one submitted option value. Null or empty input returns true with default(TValue).
    /// Nullable targets are unwrapped to their underlying type. For int, "42" becomes 42; "abc"
    /// fails int.TryParse and reaches Convert.ChangeType, which throws, so the method returns false
    /// with the exception message.
    /// </summary>
    protected bool TryConvertSingleValue(
        string? value,
        Type targetType,
        [MaybeNullWhen(false)] out TValue result,
        [NotNullWhen(false)] out string? error)
    {
        result = default;
        error = null;

        if (string.IsNullOrEmpty(value))
            return true; // allow nulls

        try
        {
            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;

            if (underlying == typeof(string))
            {
                result = (TValue)(object)value;
                return true;
            }

            if (underlying == typeof(int) && int.TryParse(value, out var iv)) { result = (TValue)(object)iv; return true; }
            if (underlying == typeof(long) && long.TryParse(value, out var lv)) { result = (TValue)(object)lv; return true; }
            if (underlying == typeof(Guid) && Guid.TryParse(value, out var gv)) { result = (TValue)(object)gv; return true; }
            if (underlying == typeof(bool) && bool.TryParse(value, out var bv)) { result = (TValue)(object)bv; return true; }

            // Enum.Parse ignores case and throws on unknown names; the catch below turns that into
            // a false result.
            if (underlying.IsEnum)
            {
                result = (TValue)Enum.Parse(underlying, value, ignoreCase: true);
                return true;
            }

            // The fallback for types not listed above, such as decimal, relies on reflection-based
            // conversion; types it cannot convert throw and land in the catch.
            result = (TValue)Convert.ChangeType(value, underlying);
            return true;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// True only when an EditContext exists and holds at least one message for this field.
    /// </summary>
    protected bool IsInvalid =>
        EditContext?.GetValidationMessages(FieldIdentifier).Any() == true;

    protected string SelectClasses
    {
        get
        {
            // With CssClass "wide" on an invalid field, the result is "form-select
            // nortetix-select-multiple wide is-invalid".
            var classes = new List<string> { "form-select", "nortetix-select-multiple" };

            if (!string.IsNullOrEmpty(CssClass))
                classes.Add(CssClass);

            if (IsInvalid)
                classes.Add("is-invalid");

            return string.Join(" ", classes);
        }
    }
    #endregion
}
