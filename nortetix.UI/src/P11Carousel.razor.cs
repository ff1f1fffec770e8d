using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

/// <summary>
/// Parent of P11CarouselItem units. It cascades itself to them and, unless Type is Independent,
/// drives them with one master timer so they change in step. Hovering pauses every unit.
/// </summary>
public partial class P11Carousel<TItem> : ComponentBase, IDisposable
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public P11CarouselType Type { get; set; }
    [Parameter] public EventCallback<TItem> OnItemClick { get; set; }
    /// <summary>
    /// Milliseconds between master ticks.
    /// </summary>
    [Parameter] public int Interval { get; set; } = 5000;
    [Parameter] public bool AutoCycle { get; set; } = true;
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? AriaLabel { get; set; }

    public event Action? OnMasterTick;
    public event Action? OnPauseRequested;
    public event Action? OnResumeRequested;

    private System.Timers.Timer? _timer;

    protected override void OnInitialized()
    {
        // Units of an Independent carousel run their own timers.
        if (AutoCycle && Type != P11CarouselType.Independent && Interval > 0)
        {
            _timer = new System.Timers.Timer(Interval) { AutoReset = true };
            _timer.Elapsed += (_, _) => OnMasterTick?.Invoke();
            _timer.Start();
        }
    }

    private void Pause()
    {
        _timer?.Stop();
        OnPauseRequested?.Invoke();
    }

    private void Resume()
    {
        OnResumeRequested?.Invoke();
        _timer?.Start();
    }

    /// <summary>
    /// Called by a unit after its position changed.
    /// </summary>
    public void NotifyStateChanged() => InvokeAsync(StateHasChanged);

    public void Dispose()
    {
        _timer?.Stop();
        _timer?.Dispose();
    }
}
