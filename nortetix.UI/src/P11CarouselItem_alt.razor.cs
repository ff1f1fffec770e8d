using Microsoft.AspNetCore.Components;

namespace nortetix.UI;

/// <summary>
/// The slide unit that P11Carousel_alt drives: P11CarouselItem with P11Carousel_alt's parameters
/// mapped onto it, so the slides and their timer stand in one place. It cycles without the random
/// delay and reports every new position through OnIndexChanged.
/// </summary>
public partial class P11CarouselItem_alt<TItem> : ComponentBase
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

    private P11CarouselItem<Entry>? _unit;
    private List<Entry> _entries = new();

    protected override void OnParametersSet() => _entries = Items?.Select(item => new Entry(item)).ToList() ?? new();

    public Task Next() => _unit?.Next() ?? Task.CompletedTask;

    public Task Previous() => _unit?.Previous() ?? Task.CompletedTask;

    public Task GoTo(int index) => _unit?.GoTo(index) ?? Task.CompletedTask;

    /// <summary>
    /// P11CarouselItem takes only IP11CarouselEntity items. A class, not a record, so equal items
    /// stay separate slides; the empty AriaLabel gives P11CarouselItem's "Item n of m".
    /// </summary>
    private class Entry(TItem item) : IP11CarouselEntity
    {
        public TItem Item => item;
        public string AriaLabel => "";
        public string Category => "";
        public string MediaUrl => "";
    }
}
