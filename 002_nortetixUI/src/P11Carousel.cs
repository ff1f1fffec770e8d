using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

public class P11Carousel<TItem> : ComponentBase
{
    [Parameter] public P11CarouselType Type { get; set; }
    [Parameter] public EventCallback<TItem> OnItemClick { get; set; }
    public event Action? OnMasterTick;
    public event Action? OnPauseRequested;
    public event Action? OnResumeRequested;
    public void NotifyStateChanged() => StateHasChanged();
}
