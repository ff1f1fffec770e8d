/*
 * Code-behind for a generic Blazor carousel that checks its parameters, tracks the current slide
 * index and hands navigation to a hero unit. On first render it creates a .NET object reference
 * and passes it, with the element and a unique instance id, to
 * UiUtilities.InitializeCarouselAsync. It then waits briefly, marks itself initialized and
 * rerenders. Next and Previous can be called from JavaScript, and all three navigation methods do
 * nothing while _heroUnit is null. Dispose releases the reference and asks the script side to
 * dispose the instance by its id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace nortetix.UI;

public partial class P11Carousel_alt<TItem> : ComponentBase, IDisposable
{
    private DotNetObjectReference<P11Carousel_alt<TItem>>? _dotNetRef;
    private ElementReference _carouselElement;
    private P11CarouselItem_alt<TItem>? _heroUnit;

    #region ---------------- Parameters ----------------
    [Parameter] public string Height { get; set; } = "500px";
    [Parameter] public P11CarouselType Type { get; set; } = P11CarouselType.Hero;
    [Parameter] public IEnumerable<TItem>? Items { get; set; }
    [Parameter] public RenderFragment<TItem>? BackgroundTemplate { get; set; }
    [Parameter] public RenderFragment<TItem>? OverlayTemplate { get; set; }
    [Parameter] public bool IsFullScreen { get; set; } = false;
    [Parameter] public P11Orientation Orientation { get; set; } = P11Orientation.Horizontal;
    [Parameter] public bool AutoCycle { get; set; } = true;
    [Parameter] public int Interval { get; set; } = 5000;
    [Parameter] public int TransitionDuration { get; set; } = 600;
    /// <summary>
    /// Left unset, OnParametersSet fills this in: false for Hero, true for every other type.
    /// </summary>
    [Parameter] public bool? EnableTouch { get; set; }
    [Parameter] public bool ShowNavigationArrows { get; set; } = true;
    [Parameter] public bool ShowNavigationIndicators { get; set; } = true;
    [Parameter] public string IconClassPrevious { get; set; } = "bi bi-chevron-left fs-1";
    [Parameter] public string IconClassNext { get; set; } = "bi bi-chevron-right fs-1";
    [Parameter] public bool PauseOnHover { get; set; } = true;
    [Parameter] public string? AriaLabel { get; set; }
    [Parameter] public bool SkipValidation { get; set; } = false;
    [Parameter] public P11AnimationType Animation { get; set; } = P11AnimationType.CrossFade;
    [Parameter] public bool ShowProgressBar { get; set; } = false;
    #endregion

    [Inject] protected IJSRuntime JSRuntime { get; set; } = default!;

    protected bool _hasConfigurationError;
    protected string? _configurationErrorMessage;
    protected int _currentIndex = 0;
    protected bool _isPaused = false;
    protected bool _isInitialized = false;
    /// <summary>
    /// The GUID in N format has no hyphens, giving a unique id that names this carousel to script
    /// both at initialization and at dispose.
    /// </summary>
    protected string _instanceId = $"nortetix-carousel-{Guid.NewGuid():N}";

    #region ---------------- Event Handlers ----------------

    /// <summary>
    /// With PauseOnHover false, entering the carousel leaves _isPaused false.
    /// </summary>
    private void OnMouseEnter() => _isPaused = PauseOnHover;
    private void OnMouseLeave() => _isPaused = false;

    private void HandleIndexChanged(int newIndex)
    {
        _currentIndex = newIndex;
        StateHasChanged();
    }
    #endregion

    #region ---------------- Lifecycle ----------------

    protected override void OnParametersSet()
    {
        try
        {
            base.OnParametersSet();
            ValidateConfiguration();

            if (Items != null)
            {
                // Count() enumerates the sequence. If the index is 4 and Items shrinks to 3
                // entries, it resets to 0. An empty sequence keeps the old index.
                int count = Items.Count();
                if (count > 0 && _currentIndex >= count) _currentIndex = 0;
            }

            if (!EnableTouch.HasValue)
                EnableTouch = Type != P11CarouselType.Hero;
        }
        catch (Exception) { throw; }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            try
            {
                _dotNetRef = DotNetObjectReference.Create(this);
                await UiUtilities.InitializeCarouselAsync(JSRuntime, _carouselElement, _instanceId, _dotNetRef);

                // Waits 500 ms for KenBurns and 50 ms for any other animation before the carousel
                // is flagged initialized.
                await Task.Delay(Animation == P11AnimationType.KenBurns ? 500 : 50);

                _isInitialized = true;
                StateHasChanged();
            }
            catch (Exception) { }
        }
    }

    private void ValidateConfiguration()
    {
        if (SkipValidation) return;
        // The flag is cleared on each pass, so a corrected configuration stops reporting an error.
        _hasConfigurationError = false;
        var errors = new System.Text.StringBuilder();

        if (Items == null || !Items.Any())
            errors.AppendLine("The 'Items' parameter is missing or empty. Please provide a data source.");

        if (BackgroundTemplate == null)
            errors.AppendLine("The 'BackgroundTemplate' is required to render the visual layer.");

        // This fires only when Height differs from the default. For example, IsFullScreen with
        // "300px" adds this warning, and because the text makes errors non-empty, it also sets the
        // error flag.
        if (IsFullScreen && !string.IsNullOrEmpty(Height) && Height != "500px")
            errors.AppendLine("Warning: 'IsFullScreen' is active. The 'Height' parameter will be ignored.");

        if (errors.Length > 0)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = errors.ToString();
        }
    }
    #endregion

    #region ---------------- Public API ----------------

    public async Task SetIndex(int index)
    {
        // Out-of-range indexes are ignored. With 3 items, indexes 0 to 2 are accepted and 3
        // returns at once.
        if (Items == null || index < 0 || index >= Items.Count()) return;

        if (_heroUnit != null)
            await _heroUnit.GoTo(index);
    }

    [JSInvokable]
    public async Task Next()
    {
        if (_heroUnit != null)
        {
            await _heroUnit.Next();
        }
    }

    [JSInvokable]
    public async Task Previous()
    {
        if (_heroUnit != null)
        {
            await _heroUnit.Previous();
        }
    }

    public void Dispose()
    {
        _dotNetRef?.Dispose();
        // The call is discarded and not awaited, so Dispose returns without waiting for script
        // cleanup.
        _ = JSRuntime.InvokeVoidAsync("p11Js.Carousel.dispose", _instanceId);
    }
    #endregion
}
