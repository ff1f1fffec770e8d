using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

public class P11CarouselItem_alt<TItem> : ComponentBase
{
    [Parameter] public IEnumerable<TItem>? Items { get; set; }
    [Parameter] public RenderFragment<TItem>? Template { get; set; }
    [Parameter] public RenderFragment<TItem>? OverlayTemplate { get; set; }
    [Parameter] public P11AnimationType Animation { get; set; }
    [Parameter] public int TransitionDuration { get; set; }
    [Parameter] public int Interval { get; set; }
    [Parameter] public bool AutoCycle { get; set; }
    [Parameter] public EventCallback<int> OnIndexChanged { get; set; }
    public Task GoTo(int index) => Task.CompletedTask;
    public Task Next() => Task.CompletedTask;
    public Task Previous() => Task.CompletedTask;
}
