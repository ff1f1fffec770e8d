/*
 * Blazor page component that registers itself as a layer with IEventStateService and attaches
 * swipe handling to its container through UiUtilities, passing a .NET reference so script can call
 * CloseFromJS. Setup runs after the first render, following a 200 ms delay, and again whenever the
 * service raises OnJsReady while the container exists. Closing from the back action, from script
 * or from a service close request for this page's id all goes through HandleBackAction. That
 * method releases the swipe listeners, then either invokes OnClose or asks the service for global
 * back navigation. DisposeAsync unsubscribes, unregisters the layer and releases the listeners.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using nortetix.UI.Services;

namespace nortetix.UI;

[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
public partial class P11PageNative : ComponentBase, IAsyncDisposable
{
    [Inject] public IJSRuntime? JSRuntime { get; set; }
    [Inject] private IEventStateService EventStateService { get; set; } = null!;

    /// <summary>
    /// Copied from Id once in OnInitialized. It is the key for layer registration, swipe setup and
    /// release, and close-request matching, so later changes to the Id parameter do not affect it.
    /// </summary>
    private System.Guid _id;
    protected ElementReference _ref;
    /// <summary>
    /// Set before the script call, so it is true even when InitPageSwipeAsync throws.
    /// HandleBackAction and DisposeAsync use it to decide whether to release.
    /// </summary>
    private bool _jsInitializedForCurrentSession = false; // Lokaler Status-Flag für Dispose
    /// <summary>
    /// One reference for every swipe registration of this page; disposed in DisposeAsync.
    /// </summary>
    private DotNetObjectReference<P11PageNative>? _dotNetRef;

    [Parameter] public string? Title { get; set; }
    [Parameter] public RenderFragment? HeaderContent { get; set; }
    [Parameter] public RenderFragment? HeaderAction { get; set; } 
    [Parameter] public RenderFragment? BodyContent { get; set; }
    [Parameter] public RenderFragment? FooterContent { get; set; }
    [Parameter] public string? CssClassBody { get; set; }
    [Parameter] public string? CssClassFooter { get; set; }
    [Parameter] public bool ShowHeaderSeparator { get; set; } = true;
    [Parameter] public NativeDevice NativeDevice { get; set; } = NativeDevice.WEB;
    [Parameter] public System.Guid Id { get; set; } = System.Guid.Empty;

    [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;
    [Parameter] public bool ShowNativeHeader { get; set; } = true;

    [Parameter] public string? AriaLabel { get; set; }
    [Parameter] public string? AriaLabelledby { get; set; }
    [Parameter] public string? CloseButtonText { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }

    protected StringBuilder _configurationErrorMessages = new StringBuilder();
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;
    /// <summary>
    /// Built as _id plus "-title". Pages left without an Id therefore all produce the same value.
    /// </summary>
    protected string ComputedAriaLabelledby => $"{_id}-title";

    protected override void OnInitialized()
    {
        _id = Id;
        // Both handlers are removed in DisposeAsync. Until then the service's events keep a
        // reference to this component.
        EventStateService.OnJsReady += HandleJsReady;
        EventStateService.OnCloseRequested += HandleCloseRequest;
        if (_id != System.Guid.Empty) EventStateService.LogDebug("PageNative", "Initialized Page with Fixed ID: {0}", _id);
    }

    protected override async Task OnParametersSetAsync()
    {
        PerformValidation();
        if (_id == System.Guid.Empty) return;
        await Task.CompletedTask;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Setup waits 200 ms after the first render. HandleJsReady repeats the setup later
            // when the service signals that script is ready.
            await Task.Delay(200);
            await InitializeSwipeInternal();
        }
    }

    private async Task InitializeSwipeInternal()
    {
        // A default ElementReference has no Context, meaning the @ref was never bound. In that
        // case setup is skipped and only logged.
        if (_ref.Context == null)
        {
            await EventStateService.LogDebugAsync("PageNative", "Container reference missing!");
            return;
        }

        try
        {
            _jsInitializedForCurrentSession = true; // Merken, dass wir Listener angehängt haben
            EventStateService.RegisterLayer(_id, UiLayerType.P11PageNative);
            // ??= keeps the first reference when setup runs again from HandleJsReady.
            _dotNetRef ??= DotNetObjectReference.Create(this);
            await UiUtilities.InitPageSwipeAsync(JSRuntime, _ref, _id.ToString(), _dotNetRef);
            
            await EventStateService.LogDebugAsync("PageNative", "InitPageSwipeAsync");
        }
        catch (Exception ex)
        {
            // Errors are only logged. The flag stays true, so release is still attempted later.
            await EventStateService.LogDebugAsync("PageNative", "Error", ex.Message);
        }
    }

    protected async Task HandleBackAction()
    {
        await EventStateService.LogDebugAsync("PageNative", "Back action triggered. Releasing JS and notifying Navigation.");
        
        // Nativen Swipe-Listener zuerst entfernen
        if (_jsInitializedForCurrentSession)
        {
            // Skipped when setup never reached the script call. The flag is not cleared here, so
            // DisposeAsync issues the release call again later.
            await UiUtilities.ReleasePageSwipeAsync(JSRuntime, _id.ToString());
        }

        // A bound OnClose takes precedence. The service's global back navigation is used only when
        // no handler is attached.
        if (OnClose.HasDelegate) await OnClose.InvokeAsync();
        else await EventStateService.NotifyGlobalBackNavigationAsync();
    }

    private async void HandleCloseRequest(System.Guid id)
    {
        // The service broadcasts close requests to every subscribed page, and only the page whose
        // _id matches reacts. InvokeAsync runs the back action on the component's dispatcher.
        if (id == _id) await InvokeAsync(HandleBackAction);
    }

    [JSInvokable]
    public async Task CloseFromJS() => await HandleBackAction();

    private async void HandleJsReady()
    {
        await InvokeAsync(async () =>
        {
            // Reruns setup only if the container has been rendered. This registers the layer again
            // and calls InitPageSwipeAsync again with the same .NET reference.
            if (_ref.Context != null) { await InitializeSwipeInternal(); StateHasChanged(); }
        });
    }

    private void PerformValidation()
    {
        _configurationErrorMessages.Clear();
        if (BodyContent == null) _configurationErrorMessages.AppendLine("- 'BodyContent' is missing.");
        // Checks the Id parameter rather than _id, and only reports the problem.
        if (Id == System.Guid.Empty) _configurationErrorMessages.AppendLine("- Architecture: 'Id' is empty. Pages need a stable Guid for Layer-Registration.");
    }

    public async ValueTask DisposeAsync()
    {
        // The flag is captured and cleared before the first await, so a second DisposeAsync call
        // sees false and skips the release.
        bool wasInitialized = _jsInitializedForCurrentSession;
        _jsInitializedForCurrentSession = false; // Verhindert Doppel-Ausführung

        await EventStateService.LogDebugAsync("PageNative", "DisposeAsync called for ID: {0}", _id);
        EventStateService.OnCloseRequested -= HandleCloseRequest;
        EventStateService.OnJsReady -= HandleJsReady;
        // Unsubscribing and unregistering happen before the script call, so they complete even if
        // the release throws.
        EventStateService.UnregisterLayer(_id);

        try
        {
            if (wasInitialized)
            {
                await UiUtilities.ReleasePageSwipeAsync(JSRuntime, _id.ToString());
                await EventStateService.LogDebugAsync("PageNative", "JS Swipe listeners released for ID: {0}", _id);
            }
        }
        catch (Exception ex) 
        {
            // Fehler nur auf Debug-Ebene protokollieren
            await EventStateService.LogDebugAsync("PageNative", "DisposeAsync JS Release suppressed: {0}", ex.Message);
        }
        finally
        {
            _jsInitializedForCurrentSession = false;
            // Disposed whether or not the release succeeded.
            _dotNetRef?.Dispose();
        }
    }
}
