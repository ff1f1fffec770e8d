/*
 * Renders one label element with the given CSS class and text. Both parameters are optional and
 * are passed through as they are, with no default text or class added.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace nortetix.UI
{
    /// <summary>
    /// A plain text label.
    /// </summary>
    public class P11Label : ComponentBase
    {
        [Parameter] public string? Text { get; set; }
        [Parameter] public string? CssClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", CssClass);
            builder.AddContent(2, Text);
            builder.CloseElement();
        }
    }
}
