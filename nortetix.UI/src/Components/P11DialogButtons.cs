/*
 * Renders a Bootstrap row with a primary Ok button and a secondary Cancel button into a caller's
 * render tree. Each click runs the given Action, with the receiver component as the event target.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace nortetix.UI.Components;

/// <summary>
/// The Ok/Cancel row of MessageBoxService's input and select dialogs.
/// </summary>
internal static class P11DialogButtons
{
    public static void Render(RenderTreeBuilder builder, int sequence, object receiver, string cssClass,
        string textOk, Action onOk, string textCancel, Action onCancel)
    {
        // The region lets the inner sequence numbers 0 to 11 start over, so they never clash with
        // the caller's own numbers; the caller spends just one sequence number on the whole row.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "type", "button");
        builder.AddAttribute(4, "class", "btn btn-primary");
        // Binding the callback to the receiver makes that component re-render after the Action
        // runs, so state the Action changes shows up at once.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(receiver, onOk));
        builder.AddContent(6, textOk);
        builder.CloseElement();
        builder.OpenElement(7, "button");
        builder.AddAttribute(8, "type", "button");
        builder.AddAttribute(9, "class", "btn btn-secondary");
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(receiver, onCancel));
        builder.AddContent(11, textCancel);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
