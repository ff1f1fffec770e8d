using Microsoft.AspNetCore.Components;

namespace nortetix.UI.Components;

public class P11InputBox : ComponentBase
{
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string DefaultValue { get; set; } = string.Empty;
    [Parameter] public string TextOk { get; set; } = string.Empty;
    [Parameter] public string TextCancel { get; set; } = string.Empty;
    [Parameter] public InputLabelDisplayMode InputLabelDisplayMode { get; set; }
    [Parameter] public string CssClassInput { get; set; } = string.Empty;
    [Parameter] public string CssClassButtons { get; set; } = string.Empty;
    [Parameter] public Action<string?>? OnResult { get; set; }
}
