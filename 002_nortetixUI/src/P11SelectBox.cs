using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

public class P11SelectBox : ComponentBase
{
    [Parameter] public List<string> ValueList { get; set; } = [];
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string PlaceholderText { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string DefaultSelection { get; set; } = string.Empty;
    [Parameter] public string TextOk { get; set; } = string.Empty;
    [Parameter] public string TextCancel { get; set; } = string.Empty;
    [Parameter] public bool LabelVertical { get; set; }
    [Parameter] public string CssClassInput { get; set; } = string.Empty;
    [Parameter] public string CssClassButtons { get; set; } = string.Empty;
    [Parameter] public Action<string?>? OnResult { get; set; }
}
