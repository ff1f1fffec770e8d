/*
 * Builds a select dialog body. A label and a single select over ValueList appear stacked or side
 * by side depending on LabelVertical, followed by a description and the shared Ok/Cancel row. The
 * chosen value lives in _selected, which starts from DefaultSelection and is updated by the change
 * binder; Ok reads it at click time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI;

/// <summary>
/// Content of MessageBoxService's select dialog: a select over ValueList and Ok/Cancel buttons.
/// Ok reports the selected value through OnResult, Cancel reports null.
/// </summary>
public class P11SelectBox : ComponentBase
{
    [Parameter] public List<string> ValueList { get; set; } = [];
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string PlaceholderText { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string DefaultSelection { get; set; } = string.Empty;
    [Parameter] public string TextOk { get; set; } = "Ok";
    [Parameter] public string TextCancel { get; set; } = "Cancel";
    [Parameter] public bool LabelVertical { get; set; }
    [Parameter] public string CssClassInput { get; set; } = string.Empty;
    [Parameter] public string CssClassButtons { get; set; } = string.Empty;
    [Parameter] public Action<string?>? OnResult { get; set; }

    /// <summary>
    /// A per-instance id ties the label to the select, so two dialogs open at once never share an
    /// id.
    /// </summary>
    private readonly string _selectId = $"p11selectbox_{Guid.NewGuid():N}";
    private string _selected = string.Empty;

    protected override void OnInitialized()
    {
        // DefaultSelection is copied only here, so later parameter changes do not undo the user's
        // choice.
        _selected = DefaultSelection;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // An empty class string leaves the stacked layout unstyled; otherwise label and select
        // share one Bootstrap row.
        builder.AddAttribute(1, "class", LabelVertical ? "" : "row align-items-center");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "for", _selectId);
        builder.AddAttribute(4, "class", LabelVertical ? "form-label" : "col-auto col-form-label");
        builder.AddContent(5, Label);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", LabelVertical ? "" : "col");

        builder.OpenElement(8, "select");
        builder.AddAttribute(9, "id", _selectId);
        builder.AddAttribute(10, "class", $"form-select {CssClassInput}");
        // With the starting empty _selected, the select shows the placeholder option, whose value
        // is also empty, until the user picks something.
        builder.AddAttribute(11, "value", _selected);
        builder.AddAttribute(12, "onchange", EventCallback.Factory.CreateBinder<string>(this, value => _selected = value, _selected));
        builder.SetUpdatesAttributeName("value");
        // The placeholder is disabled, so once the user picks a value they cannot select the
        // placeholder again.
        builder.OpenElement(13, "option");
        builder.AddAttribute(14, "value", "");
        builder.AddAttribute(15, "disabled", true);
        builder.AddContent(16, PlaceholderText);
        builder.CloseElement();
        // Each value is both the option's value and its text, so duplicates in ValueList show up
        // as separate options that report the same string.
        foreach (var value in ValueList)
        {
            builder.OpenElement(17, "option");
            builder.AddAttribute(18, "value", value);
            builder.AddContent(19, value);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "form-text");
        builder.AddContent(22, Description);
        builder.CloseElement();

        // Ok with nothing chosen reports an empty string, not null. For example, DefaultSelection
        // "" followed by an immediate Ok gives OnResult(""), while Cancel gives OnResult(null).
        Components.P11DialogButtons.Render(builder, 23, this, CssClassButtons, TextOk, () => OnResult?.Invoke(_selected), TextCancel, () => OnResult?.Invoke(null));
    }
}
