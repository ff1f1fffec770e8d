/*
 * Builds an input dialog body. The label sits before, after or beside a text field depending on
 * InputLabelDisplayMode, a description line follows, and the shared Ok/Cancel row comes last. The
 * field's text lives in _value, which starts from DefaultValue and is updated by the change
 * binder; the buttons read it only when clicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI.Components;

/// <summary>
/// Content of MessageBoxService's input dialog: a text field and Ok/Cancel buttons. Ok reports
/// the text through OnResult, Cancel reports null.
/// </summary>
public class P11InputBox : ComponentBase
{
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string DefaultValue { get; set; } = string.Empty;
    [Parameter] public string TextOk { get; set; } = "Ok";
    [Parameter] public string TextCancel { get; set; } = "Cancel";
    [Parameter] public InputLabelDisplayMode InputLabelDisplayMode { get; set; }
    [Parameter] public string CssClassInput { get; set; } = string.Empty;
    [Parameter] public string CssClassButtons { get; set; } = string.Empty;
    [Parameter] public Action<string?>? OnResult { get; set; }

    /// <summary>
    /// A per-instance id ties the label's "for" to the input, so two boxes open at once never share
    /// an id.
    /// </summary>
    private readonly string _inputId = $"p11inputbox_{Guid.NewGuid():N}";
    private string _value = string.Empty;

    protected override void OnInitialized()
    {
        // DefaultValue is copied only here, so a later change to the parameter does not reset text
        // the user has already typed.
        _value = DefaultValue;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Every branch uses its own sequence numbers, so switching mode between renders never
        // makes the diff confuse one layout's elements with another's; any mode not named below
        // falls to the plain stacked layout.
        switch (InputLabelDisplayMode)
        {
            case InputLabelDisplayMode.FloatingLabel:
                // The input comes before its label, as Bootstrap's floating label requires.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "form-floating");
                builder.AddContent(2, RenderInput);
                builder.AddContent(3, RenderLabel("form-label"));
                builder.CloseElement();
                break;
            case InputLabelDisplayMode.Horizontal:
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "row align-items-center");
                builder.AddContent(6, RenderLabel("col-auto col-form-label"));
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "col");
                builder.AddContent(9, RenderInput);
                builder.CloseElement();
                builder.CloseElement();
                break;
            default:
                builder.AddContent(10, RenderLabel("form-label"));
                builder.AddContent(11, RenderInput);
                break;
        }

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "form-text");
        builder.AddContent(14, Description);
        builder.CloseElement();

        // Ok hands over the last committed text, which may be an empty string, while Cancel always
        // reports null. This lets a caller tell an empty answer from no answer.
        P11DialogButtons.Render(builder, 15, this, CssClassButtons, TextOk, () => OnResult?.Invoke(_value), TextCancel, () => OnResult?.Invoke(null));
    }

    private void RenderInput(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "id", _inputId);
        builder.AddAttribute(3, "class", $"form-control {CssClassInput}");
        // A floating label needs a placeholder to tell an empty field from a filled one.
        builder.AddAttribute(4, "placeholder", Label);
        // The value attribute and the binder below form a two-way binding: the binder writes the
        // browser's text into _value on change, and the next render writes it back.
        builder.AddAttribute(5, "value", _value);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => _value = value, _value));
        // This marks "value" as changed by the browser itself, so a re-render does not overwrite
        // what the user has typed.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }

    /// <summary>
    /// The label is returned as a fragment so each layout can place it before or after the input
    /// and give it its own CSS class.
    /// </summary>
    private RenderFragment RenderLabel(string cssClass) => builder =>
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "for", _inputId);
        builder.AddAttribute(2, "class", cssClass);
        builder.AddContent(3, Label);
        builder.CloseElement();
    };
}
