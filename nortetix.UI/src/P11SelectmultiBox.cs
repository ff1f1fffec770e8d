/*
 * Builds a multi-select dialog body. A label and a multiple select over ValueList are stacked or
 * placed side by side by LabelVertical, followed by a description and the shared Ok/Cancel row.
 * The chosen values live in _selected, which starts as a copy of DefaultSelections and is replaced
 * whole on every change; Ok reports that list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI;

/// <summary>
/// Content of MessageBoxService's multi-select dialog: a multiple select over ValueList and
/// Ok/Cancel buttons. Ok reports the selected values through OnResult, Cancel reports null.
/// </summary>
public class P11SelectmultiBox : ComponentBase
{
    [Parameter] public List<string> ValueList { get; set; } = [];
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string PlaceholderText { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public List<string> DefaultSelections { get; set; } = [];
    [Parameter] public string TextOk { get; set; } = "Ok";
    [Parameter] public string TextCancel { get; set; } = "Cancel";
    [Parameter] public bool LabelVertical { get; set; }
    [Parameter] public string CssClassInput { get; set; } = string.Empty;
    [Parameter] public string CssClassButtons { get; set; } = string.Empty;
    [Parameter] public Action<ICollection<string>?>? OnResult { get; set; }

    /// <summary>
    /// A per-instance id ties the label to the select, so several dialogs never share an id.
    /// </summary>
    private readonly string _selectId = $"p11selectmultibox_{Guid.NewGuid():N}";
    private List<string> _selected = [];

    protected override void OnInitialized()
    {
        // ToList makes a copy, so the user's choices never change the caller's DefaultSelections
        // list.
        _selected = DefaultSelections.ToList();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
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
        builder.AddAttribute(11, "multiple", true);
        // With no visible placeholder in a multiple select, PlaceholderText serves only as the
        // accessible name.
        builder.AddAttribute(12, "aria-label", PlaceholderText);
        // The browser reports every selected option as a string array, so each change replaces
        // _selected whole rather than adding or removing one entry.
        builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder<string[]>(this, values => _selected = values.ToList(), _selected.ToArray()));
        foreach (var value in ValueList)
        {
            builder.OpenElement(14, "option");
            builder.AddAttribute(15, "value", value);
            // There is no value attribute on the select; instead each option is marked selected
            // when its value is in _selected. For example, ValueList [a, b, c] with _selected [b]
            // renders only b as selected.
            builder.AddAttribute(16, "selected", _selected.Contains(value));
            builder.AddContent(17, value);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "form-text");
        builder.AddContent(20, Description);
        builder.CloseElement();

        // Ok passes the dialog's own _selected list, which may be empty if nothing is chosen;
        // Cancel reports null.
        Components.P11DialogButtons.Render(builder, 21, this, CssClassButtons, TextOk, () => OnResult?.Invoke(_selected), TextCancel, () => OnResult?.Invoke(null));
    }
}
