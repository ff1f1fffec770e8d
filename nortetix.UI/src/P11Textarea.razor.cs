/*
 * Renders a labelled Bootstrap textarea that two-way binds Value. It reports edits to a cascaded
 * EditContext and shows validation feedback for the field named by ValidationFor. OnInitialized
 * fixes the FieldIdentifier once. Each OnParametersSet then splits the extra attributes between
 * the wrapper div and the textarea, collects configuration messages and recomputes the CSS
 * classes. Keystrokes flow through the oninput binder into CurrentValue, which raises ValueChanged
 * and notifies the EditContext, while change, focus and blur events are only forwarded to the
 * caller's callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI
{
    public class P11Textarea<TValue> : ComponentBase
    {
        [CascadingParameter] private EditContext EditContext { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Description { get; set; }
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValidationFor { get; set; }
        [Parameter] public int Rows { get; set; } = 3;
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> AdditionalAttributes { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public bool Disabled { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public int? MaxLength { get; set; }
        [Parameter] public EventCallback<FocusEventArgs> OnFocus { get; set; }
        [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }
        [Parameter] public EventCallback<ChangeEventArgs> OnChange { get; set; }
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;

        /// <summary>
        /// One GUID per instance in "N" format (32 hex digits, no dashes) ties the label's for, the
        /// textarea id and the help div id (with a "-help" suffix) together.
        /// </summary>
        protected string _elementId = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Derived from the builder's length, so it becomes false again as soon as OnParametersSet
        /// clears the messages.
        /// </summary>
        protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;
        protected StringBuilder _configurationErrorMessages = new StringBuilder();

        protected string CalculatedContainerCssClass { get; set; } = string.Empty;
        protected string CalculatedInputCssClass { get; set; } = string.Empty;

        protected Dictionary<string, object> AdditionalAttributesExceptClass { get; set; }
        protected Dictionary<string, object> InputAttributes { get; set; }

        private FieldIdentifier? _fieldIdentifier;

        protected TValue CurrentValue
        {
            get { return Value; }
            set
            {
                // Only a real change raises ValueChanged and a field notification; writing back
                // the value already held does nothing.
                if (!EqualityComparer<TValue>.Default.Equals(Value, value))
                {
                    // Value is updated locally before the parent hears about it, so the new text
                    // is kept even before the parent re-renders; the ValueChanged task is not
                    // awaited.
                    Value = value;
                    _ = ValueChanged.InvokeAsync(Value);
                    // After OnInitialized _fieldIdentifier always has a value, so in practice this
                    // only checks for an EditContext; without ValidationFor it notifies the
                    // placeholder field.
                    if (EditContext != null && _fieldIdentifier.HasValue)
                    {
                        EditContext.NotifyFieldChanged(_fieldIdentifier.Value);
                    }
                }
            }
        }

        /// <summary>
        /// False with no EditContext; otherwise messages are looked up for the stored field, and
        /// the placeholder field from OnInitialized yields none.
        /// </summary>
        protected bool HasValidationErrors =>
            EditContext?.GetValidationMessages(_fieldIdentifier!.GetValueOrDefault()).Any() ?? false;

        protected override void OnInitialized()
        {
            if (EditContext != null && ValidationFor != null)
            {
                // FieldIdentifier.Create needs a lambda that reads a field or property, such as ()
                // => model.Notes, and throws for other expression shapes.
                _fieldIdentifier = FieldIdentifier.Create(ValidationFor);
            }
            else
            {
                // A field on a fresh object that no EditContext holds messages for, which lets
                // later code use _fieldIdentifier without a null check.
                _fieldIdentifier = new FieldIdentifier(new object(), string.Empty);
            }
        }

        protected override void OnParametersSet()
        {
            _configurationErrorMessages.Clear();
            ExtractAdditionalAttributes();
            PerformValidation();
            GenerateCssClasses();
        }

        private void ExtractAdditionalAttributes()
        {
            if (AdditionalAttributes != null)
            {
                // The wrapper div receives every extra attribute except class, with names compared
                // case-insensitively.
                AdditionalAttributesExceptClass = AdditionalAttributes
                    .Where(attr => !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase))
                    .ToDictionary(attr => attr.Key, attr => attr.Value);

                // The textarea gets a narrower set, because the component writes id, rows,
                // placeholder, maxlength, disabled and value itself. Any other attribute, e.g.
                // data-x, lands on both the div and the textarea.
                InputAttributes = AdditionalAttributes
                    .Where(attr =>
                        !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "id", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "rows", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "placeholder", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "maxlength", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "disabled", StringComparison.OrdinalIgnoreCase) &&
                        !string.Equals(attr.Key, "value", StringComparison.OrdinalIgnoreCase)
                        )
                    .ToDictionary(attr => attr.Key, attr => attr.Value);
            }
            else
            {
                AdditionalAttributesExceptClass = null;
                InputAttributes = null;
            }
        }

        private void PerformValidation()
        {
            // Nullable.GetUnderlyingType returns null for types that are not Nullable<T>, so
            // string maps to itself, while int? maps to int and is reported.
            if ((Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue)) != typeof(string))
            {
                _configurationErrorMessages.AppendLine(
                    $"P11Textarea Configuration Error: TValue for P11Textarea must be 'string' or 'string?'. Current TValue is '{typeof(TValue).Name}'. " +
                    "Using other types may lead to unexpected behavior or AOT/Trimming issues as parsing relies on 'Convert.ChangeType'.");
            }

            // The type message above is added whatever ShowDevelopmentErrors is, and only its
            // display is gated later. This warning is added only when ShowDevelopmentErrors is on
            // and a label or description is present.
            if (EditContext != null && ValidationFor == null && ShowDevelopmentErrors)
            {
                if (!string.IsNullOrWhiteSpace(Label) || !string.IsNullOrWhiteSpace(Description))
                {
                    _configurationErrorMessages.AppendLine(
                        "P11Textarea Configuration Warning: An EditContext is available, but 'ValidationFor' parameter is null. " +
                        "Validation messages will not be displayed for this component unless 'ValidationFor' is provided. " +
                        "Consider adding 'ValidationFor' or setting 'ShowDevelopmentErrors = false' for this instance if validation is not intended.");
                }
            }
        }

        private void GenerateCssClasses()
        {
            var containerClassBuilder = new StringBuilder();
            // With no CssClass the wrapper div gets an empty class attribute.
            if (!string.IsNullOrEmpty(CssClass))
            {
                _ = containerClassBuilder.Append($" {CssClass}");
            }
            CalculatedContainerCssClass = containerClassBuilder.ToString().Trim();

            var inputClassBuilder = new StringBuilder("form-control");
            // HasValidationErrors is read while parameters are set, so is-invalid reflects the
            // messages present at the parent's last re-render.
            if (HasValidationErrors)
            {
                _ = inputClassBuilder.Append(" is-invalid");
            }
            if (Disabled)
            {
                _ = inputClassBuilder.Append(" disabled");
            }
            CalculatedInputCssClass = inputClassBuilder.ToString().Trim();
        }

        protected async Task OnFocusInternal(FocusEventArgs e)
        {
            if (OnFocus.HasDelegate)
            {
                await OnFocus.InvokeAsync(e);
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

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CalculatedContainerCssClass);
            __builder.AddMultipleAttributes(2, AdditionalAttributesExceptClass);

            if (!string.IsNullOrWhiteSpace(Label))
            {
                __builder.OpenElement(3, "label");
                __builder.AddAttribute(4, "for", _elementId);
                __builder.AddAttribute(5, "class", "form-label");
                __builder.AddContent(6, Label);
                __builder.CloseElement();
            }

            __builder.OpenElement(7, "textarea");
            __builder.AddAttribute(8, "id", _elementId);
            __builder.AddAttribute(9, "class", CalculatedInputCssClass);
            __builder.AddAttribute(10, "rows", Rows);
            __builder.AddAttribute(11, "placeholder", Placeholder);
            // Blazor drops an attribute whose value is null, so no placeholder or maxlength
            // appears when those parameters are null.
            __builder.AddAttribute(12, "maxlength", MaxLength);
            __builder.AddMultipleAttributes(13, InputAttributes);
            // These three handlers only forward events; the value itself comes from oninput below,
            // so CurrentValue changes on every keystroke, not only on change.
            __builder.AddAttribute(14, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeInternal));
            __builder.AddAttribute(15, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusInternal));
            __builder.AddAttribute(16, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlurInternal));
            // A boolean false value omits the attribute, so disabled appears only when Disabled is
            // true.
            __builder.AddAttribute(17, "disabled", Disabled);
            // The help id is referenced when there is a description or a validation error;
            // otherwise null removes the attribute.
            __builder.AddAttribute(18, "aria-describedby", (string.IsNullOrWhiteSpace(Description) && !HasValidationErrors ? null : _elementId + "-help"));
            __builder.AddAttribute(19, "value", BindConverter.FormatValue(CurrentValue));
            // CreateBinder converts the typed text to TValue and assigns it through CurrentValue,
            // starting from the current value.
            __builder.AddAttribute(20, "oninput", EventCallback.Factory.CreateBinder(this, __value => CurrentValue = __value, CurrentValue));
            // Marks value as changed by the browser itself, so the renderer keeps its copy in step
            // with what the user typed.
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(Description))
            {
                __builder.OpenElement(21, "div");
                __builder.AddAttribute(22, "id", _elementId + "-help");
                __builder.AddAttribute(23, "class", "form-text");
                __builder.AddContent(24, Description);
                __builder.CloseElement();
            }

            if (HasValidationErrors)
            {
                __builder.OpenElement(25, "div");
                __builder.AddAttribute(26, "class", "invalid-feedback");

                // ValidationMessage is given the same ValidationFor expression and is rendered
                // only while messages exist for the field.
                __builder.OpenComponent<ValidationMessage<TValue>>(27);
                __builder.AddComponentParameter(28, "For", ValidationFor);
                __builder.CloseComponent();

                __builder.CloseElement();
            }

            // ShowDevelopmentErrors is checked here because the type message is collected even
            // when it is false.
            if (_hasConfigurationError && ShowDevelopmentErrors)
            {
                __builder.OpenElement(29, "div");
                __builder.AddAttribute(30, "class", "alert alert-danger mt-2");
                __builder.AddAttribute(31, "role", "alert");
                __builder.AddMarkupContent(32, "<h5 class=\"alert-heading\">P11Textarea Configuration Error:</h5>\r\n            ");
                __builder.OpenElement(33, "p");
                __builder.AddContent(34, _configurationErrorMessages);
                __builder.CloseElement();
                __builder.AddMarkupContent(35, "\r\n            <hr>\r\n            ");
                __builder.AddMarkupContent(36, "<p class=\"mb-0\">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
