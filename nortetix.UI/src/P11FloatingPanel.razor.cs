using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Services;
using System.Globalization;
using System.Text;

namespace nortetix.UI;

/// <summary>
/// Represents a Blazor component that implements a draggable, resizable floating panel (also known as a window) with Bootstrap styling.
/// The component handles its own positioning, dragging, and resizing via JS Interop, and registers itself with the <see cref="IEventStateService"/> for z-index management and escape-key handling.
/// This has a drag zone in the header, so the user can click on the title bar of the window to drag the window. Optionally resizing is supported via a dedicated handle in the bottom right corner.
/// It can also be closed by clicking on a dedicated close button in the panel header.
/// If no position is given, the panel uses the last click position recorded by the <see cref="IEventStateService"/> as soon as the bound Visible becomes true on parent.
/// </summary>
public class P11FloatingPanel : ComponentBase, IAsyncDisposable
{
    #region Dependencies

    /// <summary>
    /// Event and state management service. Injected for z-index handling, layer registration, click position tracking, and escape key support.
    /// </summary>
    [Inject]
    private IEventStateService EventStateService { get; set; } = default!;

    /// <summary>
    /// JS runtime abstraction. Used for drag-and-drop, resizing and focus management operations on JS.
    /// </summary>
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;
    #endregion

    #region Parameters

    /// <summary>
    /// Unique identifier for the floating panel. Required for reliable SSR/hydration and ID binding.
    /// Must be a stable Guid defined in the parent component, e.g. Id="@_panelId".
    /// </summary>
    [Parameter]
    public Guid Id { get; set; } = Guid.Empty;

    /// <summary>
    /// Top position in pixels. Updated automatically via drag & drop; can also be set manually before the panel is shown. If zero, the last recorded click/pointerdown position will be used instead.
    /// </summary>
    [Parameter]
    public double Top { get; set; } = 0;

    /// <summary>
    /// Left position in pixels. Updated automatically via drag & drop; can also be set manually before the panel is shown. If zero, the last recorded click/ pointerdown position will be used instead.
    /// </summary>
    [Parameter]
    public double Left { get; set; } = 0;

    /// <summary>
    /// Height in pixels. Updated automatically via resize; can also be set manually.
    /// </summary>
    [Parameter]
    public int Height { get; set; } = 300;

    /// <summary>
    /// Width in pixels. Updated automatically via resize; can also be set manually.
    /// </summary>
    [Parameter]
    public int Width { get; set; } = 400;

    /// <summary>
    /// Callback invoked after the panel has been resized via JS Interop. Returns the new width and height as a Tuple.
    /// </summary>
    [Parameter]
    public EventCallback<Tuple<int, int>> OnSizeUpdate { get; set; }

    /// <summary>
    /// Optional explicit z-index.
    /// </summary>
    [Parameter]
    public int? ZIndex { get; set; } = null;

#nullable disable annotations
    /// <summary>
    /// Controls panel visibility. The panel registers itself with <see cref="IEventStateService"/> when becoming visible, which also enables Escape-key handling.
    /// Use @bind-Visible for two-way binding.
    /// </summary>
    [Parameter]
    public bool Visible { get; set; } = true;
#nullable restore

    /// <summary>
    /// Callback invoked when the visibility changes (Visible attribute changes - also in a two-way binding).
    /// </summary>
    [Parameter]
    public EventCallback<bool> VisibleChanged { get; set; }

    /// <summary>
    /// Additional CSS class appended to the panel's base style (appended after "nortetix-floating-panel shadow-sm border rounded").
    /// </summary>
    [Parameter]
    public string CssClass { get; set; }

    /// <summary>
    /// Inline style that overrides or extends the default panel styles (e.g. border, background, shadow). Appended after the inline styles generated from Top, Left, Width, Height and ZIndex.
    /// </summary>
    [Parameter]
    public string Style { get; set; }

    /// <summary>
    /// Enables or disables drag-and-drop on the panel. Disabling the drag must be done on startup because L-Comps are NOT dynamic in the Razor page.
    /// </summary>
    [Parameter]
    public bool EnableDragDrop { get; set; } = true;

    /// <summary>
    /// Enables resizing via the built-in resize handle (bottom right corner). Disabling the resize must be done on startup because L-Comps are NOT dynamic in the Razor page.
    /// </summary>
    [Parameter]
    public bool EnableResize { get; set; } = true;

    /// <summary>
    /// Callback invoked after the panel has been dragged to a new position via JS Interop. Returns a Tuple containing the new top and left position in pixels.
    /// </summary>
    [Parameter]
    public EventCallback<Tuple<double, double>> OnPositionUpdate { get; set; }

    /// <summary>
    /// Callback invoked when the panel is closed by the user (e.g. via the close button). The callback is only invoked for internal close actions, not when <see cref="Visible"/> is set to false externally.
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// The panel title displayed in the header and used as the ARIA label.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = "Floating Panel";

    /// <summary>
    /// Explicit aria-label for the panel.
    /// </summary>
    [Parameter]
    public string AriaLabel { get; set; }

    /// <summary>
    /// Reference to an existing element (via its id) that labels the panel, as an alternative to AriaLabel.
    /// </summary>
    [Parameter]
    public string AriaLabelledby { get; set; }

    /// <summary>
    /// Accessibility label for the close button.
    /// </summary>
    [Parameter]
    public string AriaLabelClose { get; set; } = "Close panel";

    /// <summary>
    /// Content rendered inside the panel body.
    /// </summary>
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Shows development/configuration errors directly in the component UI. Useful during development to catch misconfiguration; disable in production.
    /// </summary>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;
    #endregion

    #region properties - read only

    /// <summary>
    /// Gets the current (clamped) top position in pixels after drag or JS or clamping/manual calculation from last click.
    /// </summary>
    public double CurrentTop => _currentTop;

    /// <summary>
    /// Gets the current (clamped) left position in pixels after drag or JS or clamping/manual calculation from last click.
    /// </summary>
    public double CurrentLeft => _currentLeft;
    #endregion

    #region Properties to use de/select

    /// <summary>
    /// Used as the category name in debug logs. Some log calls below pass the literal
    /// "FloatingPanel" instead.
    /// </summary>
    private string _componentName = "P11FloatingPanel";
    /// <summary>
    /// A copy of Id taken when the component initializes and again on each render. Every service
    /// registration, DOM id and JS release call uses this copy.
    /// </summary>
    private Guid _id;
    private string _internalStyle = "";
    private DotNetObjectReference<P11FloatingPanel>? _dotNetRef;
    /// <summary>
    /// True from the moment the layer is registered until CloseAsync or DisposeAsync runs. Compared
    /// with Visible, it separates "just shown" from "already shown" and "closed by the parent".
    /// </summary>
    private bool _isVisibleInternal;
    /// <summary>
    /// Reset on close, on dispose and on a failed init, so the next visible render initializes JS
    /// again.
    /// </summary>
    private bool _jsInitializedForCurrentSession;   // Speichert, ob die JS-Session lebendig ist
    /// <summary>
    /// Starts at 0 and is set only by ActivatePanel; until the panel is activated for the first
    /// time, the inline style uses ZIndex, or 0 when it is not set.
    /// </summary>
    protected int _zIndex;
    private double _currentTop;
    private double _currentLeft;
    /// <summary>
    /// Zero means no size has been taken yet; UpdateInternalStyles then falls back to Width and
    /// Height, and to "auto" when those are not positive.
    /// </summary>
    private int _currentWidth;
    private int _currentHeight;
    /// <summary>
    /// Captured during rendering and passed to JS. They hold valid elements only after a render in
    /// which Visible was true.
    /// </summary>
    protected ElementReference _ref, _refHeader, _refResize;

    /// <summary>
    /// StringBuilder to accumulate configuration error messages for development feedback. If any validation fails, messages are appended here and displayed in the component UI during development.
    /// </summary>
    protected StringBuilder _configurationErrorMessages = new();

    /// <summary>
    /// Indicates whether there are any configuration errors that should be displayed to the developer. If true, and <see cref="ShowDevelopmentErrors"/> is also true, the component will render a warning message in the UI.
    /// </summary>
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;
    /// <summary>
    /// Once the developer dismisses the warning it stays hidden for this instance, even if
    /// validation later reports new errors.
    /// </summary>
    private bool _showDevWarningMessage = true;

    #endregion
    #region Overrides

    /// <summary>
    /// Called when the component is initialized. Sets the internal ID and computes the initial inline styles.
    /// </summary>
    protected override void OnInitialized()
    {
        // The Id is copied here and copied again in OnAfterRenderAsync, so a changed Id parameter
        // takes effect after the next render.
        _id = Id;
        // Escape reaches the panel as the service's close request; DisposeAsync removes the handler.
        EventStateService.OnCloseRequested += HandleCloseRequest;
        // Computed at initialization so the first render already has a style string, even though
        // the position values are still 0.
        UpdateInternalStyles();

        if (_id != Guid.Empty)
            EventStateService.LogDebug(_componentName, "Initialized Component with Fixed ID: {0}", _id);
    }

    /// <summary>
    /// Called when parameters are set and again when they change.
    /// When the 'Visible' parameter is set to false while the component is currently visible, <see cref="CloseAsync"/> is invoked to ensure proper cleanup (e.g. unregistering the layer). Additionally, performs validation of configuration parameters.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // 1. Validierung bei jedem Parameter-Update
        PerformValidation();

        // Without a stable Id the panel cannot be registered or released, so the close logic is
        // skipped. The validation message reports the problem instead.
        if (_id == Guid.Empty)
            return;

        // 2. Falls extern auf false gestellt wird (z.B. über Parent-Binding @bind-Visible)
        if (!Visible && _isVisibleInternal)
        {
            // Calling CloseAsync with isInternalCall false avoids raising VisibleChanged back to a
            // parent that already set the value. Otherwise two-way binding could loop.
            await EventStateService.LogDebugAsync(_componentName, "Visibility set to FALSE by Parent. Triggering CloseAsync. ID: {0}", _id);
            await CloseAsync(isInternalCall: false);
        }
    }

    /// <summary>
    /// Overrride that handles visibility changes, position initialization and Service-based layer registration.
    /// When becoming visible, takes the last click position from the <see cref="IEventStateService"/> (if no position is given) and registers the panel as a <see cref="UiLayerType.P11FloatingPanel"/> via the Service, which triggers Escape-key handling.
    /// Unregistering the layer and releasing JS resources via <see cref="UiUtilities.ReleaseFloatingPanelAsync"/> is done in <see cref="CloseAsync"/> AND in <see cref="DisposeAsync()"/>.
    /// On subsequent renders (while visible), initializes drag, resize, and focus-trap JS features, passing the element references for header and resize handle.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // 0. Hidden isn't initialized
        if (!Visible && !_isVisibleInternal)
            return;

        // Refreshed on each render so registration and JS calls use the current Id.
        _id = Id;

        // Guid.Empty would make all panels share one layer key and one DOM id, so nothing is
        // registered for it.
        if (_id == Guid.Empty)
            return;

        // FALL A: Wird gerade sichtbar geschaltet
        if (Visible && !_isVisibleInternal)
        {
            // 1. Positionierung
            if (Top == 0 && Left == 0)
            {
                // Wir holen die Position, OHNE die Klick-Marker im Service zu löschen
                (double x, double y) = EventStateService.GetLastClickPosition();

                // Nur wenn tatsächlich Koordinaten vorhanden sind
                _currentTop = y > 0 ? y : 200;
                // Zero or negative click coordinates fall back to 200 from the top and 300 from
                // the left, so the panel never opens at the page origin.
                _currentLeft = x > 0 ? x : 300;
            }
            else
            {
                // Nonzero Top or Left values are used as given. An explicit position of exactly
                // (0, 0) cannot be requested, because it counts as "no position".
                _currentTop = Top;
                _currentLeft = Left;
            }

            // Size is taken from the parameters on each opening, so a resize from the last session
            // is not kept once the panel is hidden and shown again.
            _currentWidth = Width;
            _currentHeight = Height;

            // Must run before StateHasChanged below, so the first visible render already carries
            // the new position and size.
            UpdateInternalStyles(); // Styles vor dem ersten Rendern setzen!

            // 2. Service-Registrierung
            if (EventStateService.IsLayerRegistered(_id))
                return;

            // Set before registering and re-rendering, so the render this triggers goes into the
            // JS init branch (case B) and not into case A again.
            _isVisibleInternal = true;
            // Registering also enables Escape-key handling through the service. UnregisterLayer in
            // CloseAsync and DisposeAsync reverses it.
            EventStateService.RegisterLayer(_id, UiLayerType.P11FloatingPanel);

            // This second render is needed because JS init runs only in a later
            // OnAfterRenderAsync, after the element references exist.
            StateHasChanged();
        }
        // FALL B: JS-Initialisierung (Erster sichtbarer Render) docs: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/class-libraries?view=aspnetcore-10.0#dotnetobjectreference-instances
        else if (Visible && _isVisibleInternal && !_jsInitializedForCurrentSession)
        {
            // Set before the awaits so that a render happening during initialization does not
            // start a second JS init.
            _jsInitializedForCurrentSession = true;
            // A new reference is created on every visible session, but only DisposeAsync releases
            // it; CloseAsync leaves the earlier one in place.
            _dotNetRef = DotNetObjectReference.Create(this);

            try
            {
                // Wir warten darauf, dass der Browser das Element fest in den DOM-Tree einbaut (WASM / Inactive-Timer fix)
                await Task.Yield();

                await EventStateService.LogDebugAsync("FloatingPanel", "Initializing JS for ID: {0}", _id);
                // The resize element reference is passed even when EnableResize is false; in that
                // case it was never captured and is a default reference.
                await UiUtilities.InitializeFloatingPanelAsync(JSRuntime, _ref, _id.ToString(), _refHeader, _dotNetRef, _refResize);
                await EventStateService.LogDebugAsync("FloatingPanel", "JS Success. ID: {0}", _id);
            }
            catch (Exception ex)
            {
                // Resetting the flag lets the next visible render try initialization again.
                _jsInitializedForCurrentSession = false;
                await EventStateService.LogDebugAsync("FloatingPanel", "JS Init failed: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Renders the panel (header with drag zone and close button, content area and optional resize handle) while visible, and the development warning if configuration errors exist.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered while hidden, so the element references stay stale until the panel
        // is visible again.
        if (Visible)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", _id.ToString());
            builder.AddAttribute(2, "class", GetCssClass() + " d-flex flex-column");
            builder.AddAttribute(3, "style", _internalStyle);
            builder.AddAttribute(4, "role", "region");
            // Points at the header element, whose id is the panel id plus "header". It is omitted
            // when there is no title, because the header is then empty.
            builder.AddAttribute(5, "aria-labelledby", !string.IsNullOrWhiteSpace(Title) ? _id.ToString() + "header" : null);
            // Falls back to Title when no AriaLabel is given. AriaLabelledby is only validated
            // here and never rendered.
            builder.AddAttribute(6, "aria-label", string.IsNullOrWhiteSpace(AriaLabel) ? Title : AriaLabel);
            builder.AddElementReferenceCapture(7, value => _ref = value);

            // Kopfzeile mit Drag-Zone und Schließen-Button
            builder.OpenElement(8, "div");
            // The header element has no sequence number of its own; it is opened at 8 and its
            // class is set at 9.
            builder.AddAttribute(9, "class", "nortetix-floating-panel-header d-flex align-items-center justify-content-between border-bottom bg-light rounded-top");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "id", _id.ToString() + "header");
            builder.AddAttribute(12, "class", "nortetix-floating-panel-drag-zone flex-grow-1 py-1 px-3");
            builder.AddAttribute(13, "style", "cursor: grab; user-select: none;");
            // JS receives this zone as the drag handle, so only the title area starts a drag. The
            // close button sits outside it.
            builder.AddElementReferenceCapture(14, value => _refHeader = value);
            builder.OpenElement(15, "strong");
            builder.AddAttribute(16, "class", "nortetix-floating-panel-title");
            builder.AddContent(17, Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n\r\n            ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "nortetix-floating-panel-actions px-2");
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "class", "btn-close");
            builder.AddAttribute(24, "aria-label", AriaLabelClose);
            // The close button always goes through ClosePanel, which is an internal close and
            // notifies the parent.
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClosePanel));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n\r\n        ");

            // Inhalt
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "nortetix-floating-panel-content p-3 flex-grow-1");
            // The body scrolls by itself, so the panel's overflow: hidden does not cut off tall
            // content.
            builder.AddAttribute(29, "style", "overflow-y: auto; max-height: 100%;");
            builder.AddContent(30, ChildContent);
            builder.CloseElement();

            // Resize-Handle unten rechts
            if (EnableResize)
            {
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "nortetix-floating-panel-resize-handle");
                // Absolute positioning inside the panel relies on the panel's own "position:
                // fixed" to anchor this handle to its bottom-right corner.
                builder.AddAttribute(33, "style", "position: absolute; right: 0; bottom: 0; width: 15px; height: 15px; cursor: nwse-resize;");
                builder.AddElementReferenceCapture(34, value => _refResize = value);
                builder.AddMarkupContent(35, "<svg viewBox=\"0 0 24 24\" width=\"12\" height=\"12\" fill=\"currentColor\" style=\"position: absolute; bottom: 2px; right: 2px; color: #ccc;\"><path d=\"M22,22H20V20H22V22M22,18H20V16H22V18M18,22H16V20H18V22M18,18H16V16H18V18M14,22H12V20H14V22Z\"></path></svg>");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // The warning is rendered outside the panel element, so it also appears while the panel is
        // hidden.
        if (_hasConfigurationError && ShowDevelopmentErrors && _showDevWarningMessage)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "alert alert-danger nortetix-drawer-dev-warning");
            builder.AddAttribute(38, "role", "alert");

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex justify-content-between align-items-start");
            builder.AddMarkupContent(41, "<h5 class=\"alert-heading flex-grow-1\">P11FloatingPanel Configuration Error:</h5>\r\n            ");
            builder.OpenElement(42, "button");
            builder.AddAttribute(43, "type", "button");
            builder.AddAttribute(44, "class", "close ms-auto");
            builder.AddAttribute(45, "aria-label", AriaLabelClose);
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideDevWarningMessage));
            builder.AddMarkupContent(47, "<span aria-hidden=\"true\">&times;</span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(48, "\r\n        ");
            builder.OpenElement(49, "p");
            builder.AddContent(50, _configurationErrorMessages.ToString());
            builder.CloseElement();
            builder.AddMarkupContent(51, "\r\n        <hr>\r\n        ");
            builder.AddMarkupContent(52, "<p class=\"mb-0\">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
            builder.CloseElement();
        }
    }
    #endregion

    #region validation and logic Methods
    private void PerformValidation()
    {
        // Messages are rebuilt from scratch on every parameter update, so errors disappear once
        // the parameters are corrected.
        _configurationErrorMessages.Clear();

        // 1. Validierung nur wenn benötigt (Visible ist true)
        if (Visible)
        {
            // Fehlt der EventCallback?
            if (!VisibleChanged.HasDelegate)
            {
                // Without a VisibleChanged delegate, closing with the close button hides the panel
                // internally while the parent's Visible stays true.
                _configurationErrorMessages.AppendLine("- Missing @bind-Visible: The parent won't know when the modal closes.");
            }
        }

        // Fall: Guid.Empty (Der eigentliche Fehler)
        if (Id == Guid.Empty)
        {
            // An Id generated inline would change on every render, and the panel's registration
            // and JS state would then not match.
            _configurationErrorMessages.AppendLine("- Architecture: 'Id' is empty. Provide a stable Guid to ensure reliable SSR/WASM hydration.");
            _configurationErrorMessages.AppendLine("  -> Solution: Define 'private Guid _modalId = Guid.NewGuid();' in @code and use Id=\"@_modalId\".");
            _configurationErrorMessages.AppendLine("  -> Warning: Never use Id=\"@Guid.NewGuid()\" directly in the parameter!");
        }

        // Fall: Kein Titel/AriaLabel vorhanden
        if (string.IsNullOrWhiteSpace(Title) && string.IsNullOrWhiteSpace(AriaLabel) && string.IsNullOrWhiteSpace(AriaLabelledby))
        {
            _configurationErrorMessages.AppendLine("- Accessibility: Provide 'Title' or 'AriaLabel'.");
        }

        // Fall: Style überschreibt Position
        if (!string.IsNullOrWhiteSpace(Style))
        {
            // A plain substring check: it finds only these exact spellings, with a single space
            // after the colon and no other variant.
            if (Style.Contains("position: relative") || Style.Contains("position: absolute"))
            {
                _configurationErrorMessages.AppendLine("- Warning: Custom Style contains 'position'. FloatingPanel requires 'position: fixed' to function correctly.");
            }
        }
    }

    /// <summary>
    /// Computes the CSS class string for the panel's outer wrapper div, starting with the fixed base classes "nortetix-floating-panel shadow-sm border rounded" and appending any user-provided <see cref="CssClass"/>.
    /// </summary>
    protected string GetCssClass()
    {
        // The base classes always come first; a user class is appended only when it is not blank.
        var baseClasses = new List<string> { "nortetix-floating-panel shadow-sm border rounded" };

        if (!string.IsNullOrWhiteSpace(CssClass))
            baseClasses.Add(CssClass);

        return string.Join(" ", baseClasses);
    }

    /// <summary>
    /// Builds the inline style string for the panel's outer wrapper div. Combines position, size, z-index, background and overflow CSS properties, followed by any custom <see cref="Style"/> value appended at the end.
    /// </summary>
    private void UpdateInternalStyles()
    {
        // Zero or negative sizes fall through to the parameters and then to "auto". For example,
        // _currentWidth 0 with Width 400 gives "width: 400px".
        var styles = new List<string>
        {
            $"top: {_currentTop.ToString(CultureInfo.InvariantCulture)}px",
            $"left: {_currentLeft.ToString(CultureInfo.InvariantCulture)}px",
            $"width: {(_currentWidth > 0 ? _currentWidth + "px" : (Width > 0 ? Width + "px" : "auto"))}",
            $"height: {(_currentHeight > 0 ? _currentHeight + "px" : (Height > 0 ? Height + "px" : "auto"))}",
            $"z-index: {(_zIndex > 0 ? _zIndex : (ZIndex ?? 0))}",
            "position: fixed",
            "background: white",
            "overflow: hidden"
        };

        // Benutzerdefinierte Styles anhängen
        if (!string.IsNullOrWhiteSpace(Style))
            styles.Add(Style.Trim().TrimEnd(';'));

        // A trailing semicolon is stripped from the user Style before it is appended, and one
        // final ";" is added. For example, "color:red;" becomes "...; color:red;".
        _internalStyle = string.Join("; ", styles) + ";";
    }

    /// <summary>
    /// Hides the development configuration warning message displayed at the bottom of the component (controlled by the close button (X) in the warning panel).
    /// </summary>
    private void HideDevWarningMessage()
    {
        // The dev warning has no other way to reappear for this instance.
        _showDevWarningMessage = false;
    }

    /// <summary>
    /// Closes the panel via the close button. Ensures cleanup happens even if <see cref="Visible"/> is managed externally (e.g. from another component).
    /// This method is called when the user clicks the close button in the panel header. It calls <see cref="CloseAsync(bool)"/> with <paramref name="isInternalCall"/> set to true, which will unregister the layer, release JS resources, and notify the parent via <see cref="VisibleChanged"/> and <see cref="OnClose"/> callbacks.
    /// </summary>
    protected async Task ClosePanel()
    {
        // The close button path always notifies the parent, unlike a close started by the parent
        // through Visible.
        await EventStateService.LogDebugAsync(_componentName, "Close button clicked for Panel: {0}", _id);
        await CloseAsync(isInternalCall: true);
    }

    /// <summary>
    /// Event handler (async void) for close requests raised by the event state service, e.g. on Escape.
    /// </summary>
    private async void HandleCloseRequest(Guid id)
    {
        if (id == _id)
            await InvokeAsync(() => CloseAsync(isInternalCall: true));
    }

    /// <summary>
    /// Closes and releases the component. Implements idempotency via <see cref="_isVisibleInternal"/> to prevent infinite re-render loops.
    /// </summary>
    /// <param name="isInternalCall">
    /// Determines whether the callback chain should be triggered.<br/>
    /// True if the component was closed by its own close button (UI action). The component will notify the parent via <see cref="VisibleChanged"/> and <see cref="OnClose"/> callbacks.<br/>
    /// False if the component was closed from the outside (e.g. parent set <see cref="Visible"/> to false). No callbacks are invoked, as the parent already knows.
    /// </param>
    public async Task CloseAsync(bool isInternalCall = true)
    {
        // Idempotency check
        if (!_isVisibleInternal)
            return;

        // 1. Sofort intern schließen (Happy Path)
        _isVisibleInternal = false;

        // CloseAsync returns early when the panel is already closed internally, so a second call
        // does nothing. Clearing the flag first makes a re-entrant call from the callbacks below
        // return immediately.
        await EventStateService.LogDebugAsync(_componentName, "Executing CloseAsync logic. ID: {0}", _id);
        // Unregistering first removes the panel from Escape handling and z-index tracking, even if
        // the JS release below throws.
        EventStateService.UnregisterLayer(_id);

        // JS cleanup
        try
        {
            // The JS release runs only when initialization succeeded; otherwise there is nothing
            // in JS to remove.
            if (_jsInitializedForCurrentSession)
            {
                // Use the unified release method to clean up Drag, Resize, and Focus-Trap
                await UiUtilities.ReleaseFloatingPanelAsync(JSRuntime, _id.ToString());
                // Reset only after a successful release. If the release throws, the flag stays
                // true, so a later DisposeAsync tries the release again.
                _jsInitializedForCurrentSession = false;
                await EventStateService.LogDebugAsync(_componentName, "JS resources released.");
            }
        }
        catch (Exception ex)
        {
            // JS failures are logged and swallowed, so the parent is still notified below.
            await EventStateService.LogDebugAsync(_componentName, "JS Release failed: {0}", ex.Message);
        }

        if (isInternalCall)
        {
            // VisibleChanged is raised before OnClose, so OnClose handlers already see Visible set
            // to false.
            await VisibleChanged.InvokeAsync(false);
            if (OnClose.HasDelegate) await OnClose.InvokeAsync();
        }

        // Re-renders so the closed state is reflected even when the parent does not re-render.
        StateHasChanged();
    }

    /// <summary>
    /// Explicitly disposes the component and ensures layer/JS-Cleanup via <see cref="IEventStateService.UnregisterLayer"/> (idempotent). Handles cleanup in case the component is removed from the render tree via structural conditional rendering.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Wir sichern ab, ob JS überhaupt noch initialisiert ist
        bool wasInitialized = _jsInitializedForCurrentSession;
        // The flag is cleared before the await, so a concurrent CloseAsync does not release the
        // same JS resources a second time.
        _jsInitializedForCurrentSession = false; // Sofort sperren

        await EventStateService.LogDebugAsync(_componentName, "DisposeAsync called for ID: {0}", _id);
        EventStateService.OnCloseRequested -= HandleCloseRequest;
        // Unregistering runs without any check, so this must be harmless when CloseAsync has
        // already unregistered the layer.
        EventStateService.UnregisterLayer(_id);

        try
        {
            if (wasInitialized)
            {
                await UiUtilities.ReleaseFloatingPanelAsync(JSRuntime, _id.ToString());
            }
        }
        catch (Exception ex)
        {
            // Release errors are expected during dispose, for example after the JS circuit or the
            // page is gone, so they are only logged.
            await EventStateService.LogDebugAsync(_componentName, "DisposeAsync JS Release suppressed: {0}", ex.Message);
        }
        finally
        {
            // Runs in finally so the reference is freed even if the release threw.
            _dotNetRef?.Dispose();
            _dotNetRef = null;
            // Cleared so that any CloseAsync after dispose returns at its idempotency check.
            _isVisibleInternal = false;
        }
    }
    #endregion

    #region Js-Callbacks
    /// <summary>
    /// JS interop callback: invoked after the panel has been resized by the user via the resize handle. Updates the internal size, recomputes styles, and invokes <see cref="OnSizeUpdate"/> with the new width and height.<br/>
    /// Can also be manually called from the code behind.
    /// </summary>
    [JSInvokable("UpdateSize")]
    public async Task UpdateSize(int width, int height)
    {
        // This replaces the size only for the current session; the Width and Height parameters
        // stay unchanged, and the next opening resets the size from them.
        _currentWidth = width;
        _currentHeight = height;
        UpdateInternalStyles();

        await EventStateService.LogDebugAsync(_componentName, "Size synced from JS: W={0}, H={1}", width, height);

        // The parent is notified only after the local state is updated, so reading the size back
        // gives the new values.
        if (OnSizeUpdate.HasDelegate)
            await OnSizeUpdate.InvokeAsync(new Tuple<int, int>(width, height));

        // Re-renders with the new inline style, so the style Blazor holds matches what JS already
        // applied.
        StateHasChanged();
    }

    /// <summary>
    /// JS interop callback: invoked after the panel has been dragged to a new position by the user. Updates the internal position, recomputes styles, and invokes <see cref="OnPositionUpdate"/> with the new top and left coordinates. Can also be manually called from the code behind.
    /// </summary>
    [JSInvokable("UpdatePosition")]
    public async Task UpdatePosition(double top, double left)
    {
        // The drag result replaces the position for this session only; reopening the panel takes
        // Top and Left again, or the last click position.
        _currentTop = top;
        _currentLeft = left;
        UpdateInternalStyles();

        await EventStateService.LogDebugAsync(_componentName, "Position synced from JS: Top={0}, Left={1}", top, left);

        if (OnPositionUpdate.HasDelegate)
            await OnPositionUpdate.InvokeAsync(new Tuple<double, double>(top, left));

        // Without this re-render, the next unrelated render would restore the old top and left and
        // undo the drag.
        StateHasChanged();
    }
    #endregion

    #region Z-Index
    /// <summary>
    /// Bring panel to foreground by calling <see cref="IEventStateService.GetZIndex"/> and re-rendering.
    /// </summary>
    [JSInvokable("ActivatePanel")]
    public async Task ActivatePanel()
    {
        // This is called from JS, so exceptions are caught and logged to keep them from surfacing
        // on the JS side.
        try
        {
            await EventStateService.LogDebugAsync(_componentName, "ActivatePanel triggered. Current Component State: ID={0}, CurrentZIndex={1}", _id, _zIndex);

            // 1. Wir rufen den Wert vom Service ab
            int oldZIndex = _zIndex;
            // The service receives the current value and returns the new z-index; both the
            // stacking rule and the result are decided there.
            _zIndex = EventStateService.GetZIndex(_id, _zIndex);

            // 2. Wir loggen, falls der Z-Index unerwartet abgefallen ist
            if (_zIndex <= 1000 && oldZIndex > 1000)
            {
                // The value 1000 is used only to decide when this drop is logged.
                await EventStateService.LogDebugAsync(_componentName,
                    "!!! CRITICAL DROP !!! Z-Index fell from {0} to {1}. Checking Service status for ID {2}...",
                    oldZIndex, _zIndex, _id);
            }

            // 3. Rendering triggern
            UpdateInternalStyles();
            // Re-renders so the new z-index in the inline style takes effect.
            StateHasChanged();

            await EventStateService.LogDebugAsync(_componentName, "Panel activation finished. ID: {0}, Final Z-Index: {1}", _id, _zIndex);
        }
        catch (Exception ex)
        {
            await EventStateService.LogDebugAsync(_componentName, "ActivatePanel Exception: {0}", ex.Message);
        }
    }
    #endregion
}
