/*
 * Renders the select for P11SelectBase. An error alert comes first when the base reports a
 * configuration problem, then the select with its attributes. The options come from, in order of
 * choice, the placeholder if it has text, then Items, then ChildContent, then a single disabled
 * NoOptionsText option. Changes flow back through CurrentValueAsString, which the base converts.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI;

/// <summary>
/// The markup half of P11SelectBase: a select bound to CurrentValueAsString. Options come from
/// Items when there are any, otherwise from ChildContent.
/// </summary>
public class P11Select<TItem, TValue> : P11SelectBase<TItem, TValue>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The alert is drawn above the select, not in its place, so the select still renders even
        // when the configuration is wrong.
        if (_hasConfigurationError)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "alert alert-danger");
            builder.AddAttribute(2, "role", "alert");
            builder.AddContent(3, _configurationErrorMessage);
            builder.CloseElement();
        }

        builder.OpenElement(4, "select");
        // "class" is left out here because SelectClasses already holds it.
        builder.AddMultipleAttributes(5, AdditionalAttributes?.Where(attr => attr.Key != "class"));
        builder.AddAttribute(6, "class", SelectClasses);
        builder.AddAttribute(7, "id", Id);
        builder.AddAttribute(8, "name", Name);
        builder.AddAttribute(9, "title", Title);
        builder.AddAttribute(10, "aria-label", AriaLabel);
        builder.AddAttribute(11, "disabled", IsDisabled);
        builder.AddAttribute(12, "value", CurrentValueAsString);
        // On change the browser's string is written to CurrentValueAsString, and the base turns it
        // into the typed value; the third argument is the value the binder shows at first.
        builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder<string?>(this, value => CurrentValueAsString = value, CurrentValueAsString));
        builder.SetUpdatesAttributeName("value");

        // The placeholder option appears only when PlaceholderText has text, and
        // PlaceholderIsDisabled decides whether the user can pick it back.
        if (!string.IsNullOrEmpty(PlaceholderText))
        {
            builder.OpenElement(14, "option");
            builder.AddAttribute(15, "value", PlaceholderValue);
            builder.AddAttribute(16, "disabled", PlaceholderIsDisabled);
            builder.AddContent(17, PlaceholderText);
            builder.CloseElement();
        }

        // Items take priority over ChildContent. An empty Items list counts as none, so
        // ChildContent is used; for example, Items = [] with ChildContent set renders the child
        // options.
        if (Items is not null && Items.Any())
        {
            foreach (var item in Items)
            {
                builder.OpenElement(18, "option");
                builder.AddAttribute(19, "value", GetValue(item));
                builder.AddContent(20, GetText(item));
                builder.CloseElement();
            }
        }
        else if (ChildContent is not null)
        {
            builder.AddContent(21, ChildContent);
        }
        else
        {
            // When there are no options from either source, one disabled option shows
            // NoOptionsText, so the list is never blank.
            builder.OpenElement(22, "option");
            builder.AddAttribute(23, "disabled", true);
            builder.AddContent(24, NoOptionsText);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
