/*
 * Blazor overlay component that shows its content through the UiUtilities script helpers and
 * closes it on Escape, on a call from script or on disposal. OnParametersSet records configuration
 * problems. OnAfterRenderAsync compares Visible with the value seen at the previous render, so the
 * show call runs only when the overlay turns visible. CloseOverlay hides the element, pushes false
 * back through the two-way binding and raises OnClose. The platform CSS class is picked from
 * NativeDevice.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using nortetix.UI.Services;

namespace nortetix.UI;

public partial class P11OverlayNative : ComponentBase, IAsyncDisposable
{
    [Inject] public IJSRuntime? JSRuntime { get; set; }

    [Parameter] public bool Visible { get; set; } = false;
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }
    
    [Parameter] public NativeDevice NativeDevice { get; set; } = NativeDevice.WEB;
    
    [Parameter] public string Title { get; set; } = "";
    [Parameter, AllowNull] public RenderFragment ChildContent { get; set; }
    [Parameter] public bool ShowHeaderSeparator { get; set; } = false;
    [Parameter] public string? CssClassHeader { get; set; }
    [Parameter] public string? CssClassContent { get; set; }
    [Parameter] public string? CloseButtonText { get; set; }
    [Parameter] public string? CloseButtonIconCss { get; set; }
    [Parameter] public bool ShowCloseButton { get; set; } = true;
    [Parameter] public System.Guid Id { get; set; } = System.Guid.Empty;

    private readonly System.Guid _internalId = System.Guid.NewGuid();
    /// <summary>
    /// Uses the caller's Id when one is set, otherwise a per-instance fallback: an empty Id yields
    /// "p11overlay_" followed by this instance's own Guid. The hide calls receive this string, not
    /// OverlayReference.
    /// </summary>
    protected string OverlayId => Id != System.Guid.Empty ? Id.ToString() : $"p11overlay_{_internalId}";

    protected ElementReference OverlayReference;
    [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;
    
    protected StringBuilder _configurationErrorMessages = new StringBuilder();
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;
    /// <summary>
    /// Visible as it was at the end of the last render, so OnAfterRenderAsync can detect the change
    /// to visible instead of showing again on every render while open.
    /// </summary>
    private bool _previousVisible = false;
    
    private DotNetObjectReference<P11OverlayNative>? _dotNetRef;

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Cleared first so the messages describe only the current parameters, not those of earlier
        // renders.
        _configurationErrorMessages.Clear();

        if (ChildContent == null)
            _configurationErrorMessages.AppendLine("'ChildContent' is missing. The overlay has no content to display.");
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _dotNetRef = DotNetObjectReference.Create(this);
        }

        // Only a false-to-true change triggers the show call. Since _previousVisible starts false,
        // an overlay first rendered with Visible true is shown on that first render.
        if (Visible && !_previousVisible)
        {
            await UiUtilities.ShowSimpleOverlay(JSRuntime, OverlayReference, true);
        }

        _previousVisible = Visible;
        await base.OnAfterRenderAsync(firstRender);
    }

    protected async Task HandleKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Escape")
        {
            await CloseOverlay();
        }
    }

    [JSInvokable("HandleEscapeKey")]
    public async Task HandleEscapeKey()
    {
        await CloseOverlay();
    }

    private async Task CloseOverlay()
    {
        await UiUtilities.HideSimpleOverlay(JSRuntime, OverlayId);
        Visible = false;
        // Visible is set and the binding notified before OnClose, so a parent reading its bound
        // value inside OnClose already sees false. StateHasChanged then rerenders with the closed
        // state.
        await VisibleChanged.InvokeAsync(false);
        await OnClose.InvokeAsync();
        StateHasChanged(); 
    }

    [JSInvokable("HandleOutsideClick")]
    public async Task HandleOutsideClick()
    {
        await Task.CompletedTask; 
    }

    // Zentrale Methode für die Plattform-Klassen
    private string GetPlatformClass() => NativeDevice switch
    {
        NativeDevice.IPHONE => "nortetix-overlay-ios",
        NativeDevice.ANDROID => "nortetix-overlay-android",
        NativeDevice.MAC => "nortetix-overlay-mac",
        _ => "nortetix-overlay-web"
    };

    public async ValueTask DisposeAsync()
    {
        // WICHTIG: Die Try-Finally Struktur schützt vor der
        // Microsoft.JSInterop.JSDisconnectedException beim Schließen des Tabs (Watchdog Timeout).
        try
        {
            // Only an overlay still visible at disposal is hidden through script.
            if (Visible)
            {
                await UiUtilities.HideSimpleOverlay(JSRuntime, OverlayId);
            }
        }
        catch (Exception)
        {
            // JS-Context ist verloren, schlucken. Server läuft sauber weiter.
        }
        finally
        {
            // Runs whether or not hiding failed. Nulling the field makes a repeated DisposeAsync
            // call skip the dispose.
            _dotNetRef?.Dispose();
            _dotNetRef = null;
        }
    }
}
