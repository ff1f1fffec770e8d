using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

/// <summary>
/// The slide unit that P11Carousel_alt drives: it shows one item at a time, cycles on its own
/// timer while AutoCycle is set, and reports every new position through OnIndexChanged.
/// </summary>
public partial class P11CarouselItem_alt<TItem> : ComponentBase, IDisposable
{
    [Parameter] public IEnumerable<TItem>? Items { get; set; }
    [Parameter] public RenderFragment<TItem>? Template { get; set; }
    [Parameter] public RenderFragment<TItem>? OverlayTemplate { get; set; }
    [Parameter] public P11AnimationType Animation { get; set; }
    /// <summary>
    /// Milliseconds a slide change takes.
    /// </summary>
    [Parameter] public int TransitionDuration { get; set; } = 600;
    /// <summary>
    /// Milliseconds between automatic slide changes.
    /// </summary>
    [Parameter] public int Interval { get; set; } = 5000;
    [Parameter] public bool AutoCycle { get; set; } = true;
    [Parameter] public EventCallback<int> OnIndexChanged { get; set; }

    private int _currentIndex = 0;
    /// <summary>
    /// -1 matches no slide, so no slide gets the exiting class before the first change.
    /// </summary>
    private int _lastIndex = -1;
    private System.Timers.Timer? _timer;

    private int Count => Items?.Count() ?? 0;

    protected override void OnParametersSet()
    {
        // Clamps a stale index after Items shrinks.
        if (_currentIndex >= Count) _currentIndex = 0;

        if (AutoCycle && Count > 1 && Interval > 0)
        {
            if (_timer == null)
            {
                _timer = new System.Timers.Timer(Interval) { AutoReset = true };
                _timer.Elapsed += (_, _) => InvokeAsync(Next);
            }
            // Start on a running timer changes nothing, so a re-render does not shorten the wait.
            _timer.Start();
        }
        else
        {
            _timer?.Stop();
        }
    }

    public Task Next() => Count == 0 ? Task.CompletedTask : MoveTo((_currentIndex + 1) % Count);

    public Task Previous() => Count == 0 ? Task.CompletedTask : MoveTo((_currentIndex - 1 + Count) % Count);

    /// <summary>
    /// Out-of-range indexes are ignored.
    /// </summary>
    public Task GoTo(int index) => index < 0 || index >= Count ? Task.CompletedTask : MoveTo(index);

    private async Task MoveTo(int index)
    {
        _lastIndex = _currentIndex;
        _currentIndex = index;
        // Restarting gives a full interval after every change, manual or timed.
        if (_timer?.Enabled == true)
        {
            _timer.Stop();
            _timer.Start();
        }
        await OnIndexChanged.InvokeAsync(_currentIndex);
        StateHasChanged();
    }

    public void Dispose()
    {
        _timer?.Stop();
        _timer?.Dispose();
    }
}
