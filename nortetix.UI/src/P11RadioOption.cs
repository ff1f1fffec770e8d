/*
 * Declares the CSS class appended to the option's form-check wrapper.
 */
using Microsoft.AspNetCore.Components;

namespace nortetix.UI
{
    public partial class P11RadioOption<TValue> : ComponentBase
    {
        [Parameter] public string CssClass { get; set; } = string.Empty;
    }
}
