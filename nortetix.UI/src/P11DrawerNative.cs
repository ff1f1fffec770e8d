using System.Diagnostics.CodeAnalysis;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Rendering;
using nortetix.UI.Services;

namespace nortetix.UI;

/// <summary>
/// A CSS-animated Drawer component that uses native browser APIs for focus management and layering.
/// </summary>
[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
public class P11DrawerNative : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Service for state management and logging. Injected by Blazor.
    /// </summary>
    [Inject]
    private IEventStateService EventStateService { get; set; } = null!;

    /// <summary>
    /// JSRuntime instance for interop calls. Injected by Blazor.
    /// </summary>
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    /// <summary>
    /// Reference to the root div element for focus trapping.
    /// </summary>
    protected ElementReference _ref;
    
    /// <summary>
    /// Unique ID of the title element, used for aria-labelledby.
    /// </summary>
    protected string _titleId = Guid.NewGuid().ToString("N");

    /// <summary>
    /// DotNetObjectReference for callbacks from JS.
    /// Created once and disposed in DisposeAsync.
    /// </summary>
    private DotNetObjectReference<P11DrawerNative>? _dotNetRef;
    
    /// <summary>
    /// Internal unique ID for the component instance.
    /// Stored as Guid to match IEventStateService.
    /// </summary>
    private Guid _id;
    private bool _isVisibleInternal;
    private bool _jsInitializedForCurrentSession;




    /// <summary>
    /// Gets or sets the position of the drawer. Defaults to Left.
    /// </summary>
    [Parameter]
    public DrawerPosition Position { get; set; } = DrawerPosition.Left;

    /// <summary>
    /// Gets or sets whether the drawer is visible.
    /// Intended for two-way binding (@bind-Visible); when the drawer closes itself,
    /// the parent is notified via <see cref="VisibleChanged"/>.
    /// </summary>
    [Parameter]
    public bool Visible { get; set; }

    /// <summary>
    /// Event callback for manual two-way binding (@bind-visible).
    /// </summary>
    [Parameter]
    public EventCallback<bool> VisibleChanged { get; set; }

    /// <summary>
    /// Callback invoked when the drawer is closed (ESC, Overlay, or Close Button).
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Gets or sets the actual drawer Content.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Event callback fired on overlay click.
    /// </summary>
    [Parameter]
    public EventCallback OnOverlayClick { get; set; }

    /// <summary>
    /// Gets or sets the title for better accessibility.
    /// The component automatically renders this in a &lt;h5&gt; element with aria-labelledby.
    /// </summary>
    [Parameter]
    public string? Title { get; set; }

    /// <summary>
    /// Gets or sets the ARIA label for better accessibility.
    /// Alternative to Title - provides a direct aria-label attribute.
    /// Note: Optional when AriaLabelledby is provided for the accessible name.
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets the ARIA labelledby for better accessibility.
    /// Use this when you implement your own title element to get proper ARIA linking.
    /// You should add a unique ID attribute to each drawer separately for this to work properly.
    ///
    /// Example:
    /// @unique_guid_value = 12345
    /// @_unique_drawer_title_id = 12345_drawer-title
    /// <P11DrawerNative AriaLabelledby="@_unique_drawer_title_id" Id="@_unique_guid_value">
    ///     <h5 id="@_unique_drawer_title_id">Custom Modal Title</h5>
    ///     <p>Content here</p>
    /// </P11DrawerNative>
    /// </summary>
    [Parameter]
    public string? AriaLabelledby { get; set; }

    /// <summary>
    /// Gets or sets whether to show a close button in the top-right corner.
    /// </summary>
    [Parameter]
    public bool ShowCloseButton { get; set; }

    /// <summary>
    /// Gets or sets the text for the close button (used for accessibility).
    /// </summary>
    [Parameter]
    public string TextCloseButton { get; set; } = "Close";

    /// <summary>
    /// Gets or sets whether to show a semi-transparent overlay behind the drawer.
    /// </summary>
    [Parameter]
    public bool HasOverlay { get; set; } = true;

    /// <summary>
    /// Gets or sets additional CSS classes to inject into the drawer's root element.
    /// </summary>
    [Parameter]
    public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets whether the drawer should cover the entire screen.
    /// </summary>
    [Parameter]
    public bool IsFullScreen { get; set; }

    /// <summary>
    /// Additional HTML attributes to be applied to the root HTML element when this component is rendered
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Gets or sets the custom size (width for left/right, height for top/bottom) in pixels.
    /// Has no effect if 0 or less.
    /// </summary>
    [Parameter]
    public int CustomSize { get; set; } = 0;

    /// <summary>
    /// Gets or sets to prevent background scrolling when the drawer is open.
    /// </summary>
    [Parameter]
    public bool PreventScroll { get; set; } = true;

    /// <summary>
    /// Gets or sets to enable focus trapping inside the drawer (accessibility feature).
    /// </summary>
    [Parameter]
    public bool EnableFocusTrap { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether the drawer closes on clicking the backdrop.
    /// </summary>
    [Parameter]
    public bool CloseOnOutsideClick { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether to show development error messages for invalid parameters.
    /// </summary>
    [Parameter]
    public bool ShowDevelopmentErrors { get; set; } = true;

    /// <summary>
    /// Gets or sets the unique identifier for the component.
    /// </summary>
    [Parameter]
    public Guid Id { get; set; } = Guid.Empty;

    /// <summary>
    /// Stores the ID of the element to focus upon closing.
    /// </summary>
    [Parameter]
    public string? RestoreFocusId { get; set; }

    private bool _showDevWarningMessage = true;
    // We use a similar name throughout the entire application to see the source of the error in the debugging
    private string _componentName = "P11DrawerNative";

    /// <summary>
    /// Combines validation errors for display and development logging.
    /// This is a StringBuilder to avoid constant processing in the Blazor rendering loop.
    /// </summary>
    protected StringBuilder _configurationErrorMessages = new StringBuilder();
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

    // --- ANCHOR 1: OnInitialized - Lifecycle Logic ---
    protected override void OnInitialized()
    {
        // Id is copied once here; OnAfterRenderAsync copies it again, so a later Id change only
        // takes effect after a render.
        _id = Id;

        if (_id != Guid.Empty)
        {
            EventStateService.LogDebug(_componentName, "Initialized Component with Fixed ID: {0}", _id);
        }
    }
    // --- END ANCHOR 1 ---

    // --- ANCHOR 2: OnParametersSet - Logic and Backbone for Two-Way Binding & Validation ---
    protected override async Task OnParametersSetAsync()
    {
        PerformValidation();

        // Without an Id the drawer cannot register a layer, so parent-driven closing is skipped
        // entirely.
        if (_id == Guid.Empty)
        {
            return;
        }

        // Only a parent switching Visible from true to false triggers this. isInternalCall false
        // avoids calling VisibleChanged back to a parent that already set false.
        if (!Visible && _isVisibleInternal)
        {
            await EventStateService.LogDebugAsync(_componentName, "Visibility set to FALSE by Parent. Triggering CloseAsync. ID: {0}", _id);
            await CloseAsync(isInternalCall: false);
        }
    }
    // --- END ANCHOR 2 ---

    // --- ANCHOR 3: OnAfterRenderAsync - Logic, for setting the internal variable + non-blocking JS initialization ---
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Store here the entire logic for setting the internal variable + non-blocking JS initialization
        if (!Visible && !_isVisibleInternal)
        {
            // Nothing to do while the drawer is closed and has no open state left to clean up.
            return;
        }

        _id = Id;
        if (_id == Guid.Empty)
        {
            return;
        }

        // Phase B: Server-Side Registration (SYNCHRONOUS)
        // We only set the visibility and register the layer on the Server.
        if (Visible && !_isVisibleInternal)
        {
            //AlreadyRegistered
            if (EventStateService.IsLayerRegistered(_id))
            {
                return;
            }

            //Set visibility internally
            _isVisibleInternal = true;

            // Unsubscribe first so repeated openings never leave two handlers attached to the same
            // event.
            EventStateService.OnCloseRequested -= HandleCloseRequest;
            EventStateService.OnCloseRequested += HandleCloseRequest;

            EventStateService.RegisterLayer(_id, UiLayerType.P11DrawerNative);
            // Opening takes two renders: this one adds the open CSS class and overlay, and the
            // next pass initializes JS against the rendered element.
            StateHasChanged();
            return;
        }

        if (Visible && _isVisibleInternal && !_jsInitializedForCurrentSession)
        {
            // Initialize the DotNetObjectReference late (Blazor Best Practice)
            _dotNetRef ??= DotNetObjectReference.Create(this);
            try
            {
                // Set before the awaits so a render during them does not start a second
                // initialization; reset below on failure so a later render retries.
                _jsInitializedForCurrentSession = true;

                // Brief yield to ensure render tree is flushed
                await Task.Yield();

                await EventStateService.LogDebugAsync(_componentName, "Initializing JS Focus Trap for ID: {0}", _id);

                // Pass DotNetObjectReference for JS callbacks; Position passed as string
                await UiUtilities.FocusDrawerAndTrapNative(
                    JSRuntime,
                    _ref,
                    _id.ToString(),
                    Position.ToString().ToLowerInvariant(),
                    PreventScroll,
                    EnableFocusTrap,
                    _dotNetRef
                );

                await EventStateService.LogDebugAsync(_componentName, "JS Focus Trap success. ID: {0}", _id);
            }
            catch (Exception ex)
            {
                // Allows the next render to try the JS setup again.
                _jsInitializedForCurrentSession = false;
                await EventStateService.LogDebugAsync(_componentName, "JS Init failed: " + ex.Message);
            }
        }
    }
    // --- END ANCHOR 3 ---

    /// <summary>
    /// Validates configuration and populates the _configurationErrorMessages StringBuilder. No logging occurs here,
    /// adhering to the component validation best practices.
    /// </summary>
    private void PerformValidation()
    {
        _configurationErrorMessages.Clear();

        if (Visible)
        {
            if (!VisibleChanged.HasDelegate)
            {
                // Without a VisibleChanged delegate a self-close cannot update the parent's flag,
                // so the next true from the parent may not reopen it.
                _configurationErrorMessages.AppendLine("- Missing @bind-Visible: The parent won't know when the modal closes.");
            }
        }

        if (Id == Guid.Empty)
        {
            // The Id keys the layer registration, close requests and the JS instance, so it must
            // stay the same across renders.
            _configurationErrorMessages.AppendLine("- Architecture: 'Id' is empty. Provide a stable Guid to ensure reliable SSR/WASM hydration.");
            _configurationErrorMessages.AppendLine("  -> Solution: Define 'private Guid _modalId = Guid.NewGuid();' in @code and use Id=\"@_modalId\".");
            _configurationErrorMessages.AppendLine("  -> Warning: Never use Id=\"@Guid.NewGuid()\" directly in the parameter!");
        }

        // The check passes when any one of the three names is given.
        if (string.IsNullOrWhiteSpace(Title) && string.IsNullOrWhiteSpace(AriaLabel) && string.IsNullOrWhiteSpace(AriaLabelledby))
        {
            _configurationErrorMessages.AppendLine("- Accessibility: Provide 'Title' or 'AriaLabel'.");
        }
    }

    /// <summary>
    /// Gets the computed ARIA labelledby value, considering both parameter and auto-generated values
    /// PROPER ARIA IMPLEMENTATION: Explicit aria-labelledby only (auto-generated Title always points to _titleId)
    /// </summary>
    protected string? ComputedAriaLabelledby
    {
        get
        {
            // If explicitly set by the developer, use that
            if (!string.IsNullOrEmpty(AriaLabelledby))
                return AriaLabelledby;

            // Auto-generated Title always uses _titleId, so no aria-labelledby needed
            // when Title is set, unless developer explicitly overrides with AriaLabelledby
            return null;
        }
    }

    /// <summary>
    /// Gets the computed ARIA label value, considering both parameter and auto-generated values
    /// PROPER ARIA IMPLEMENTATION: AriaLabel only when no accessible name exists
    /// </summary>
    protected string? ComputedAriaLabel
    {
        get
        {
            // Explicit labelledby always takes precedence
            if (!string.IsNullOrEmpty(AriaLabelledby))
                return null;

            // AriaLabel as fallback when no title or labelledby
            return string.IsNullOrEmpty(AriaLabel) ? null : AriaLabel;
        }
    }

    /// <summary>
    /// Gets the computed ARIA labelledby value, considering both parameter and auto-generated values
    /// </summary>
    protected string? _computedAriaLabelledby
    {
        get
        {
            // Without a Title, use the value set by the developer
            if (string.IsNullOrWhiteSpace(Title))
            {
                return AriaLabelledby;
            }

            // Otherwise, auto-generate from Title ID (only if Title is provided)
            return _titleId;
        }
    }

    /// <summary>
    /// Generates the CSS class string for the drawer container.
    /// </summary>
    protected string GetCssClass()
    {
        var classes = new List<string> { "nortetix-drawer" };

        if (IsFullScreen)
        {
            classes.Add("nortetix-drawer--fullscreen");
        }
        else
        {
            classes.Add($"nortetix-drawer--{Position.ToString().ToLowerInvariant()}");
        }

        // The open class follows the internal state, so it appears one render after Visible
        // becomes true and leaves when CloseAsync runs.
        if (_isVisibleInternal)
        {
            // A single CSS class triggers the transition onto the screen.
            classes.Add("nortetix-drawer--open");
        }

        if (!string.IsNullOrWhiteSpace(CssClass))
        {
            classes.Add(CssClass);
        }

        return string.Join(" ", classes);
    }

    /// <summary>
    /// Generates the inline style string to control the drawer size and anchoring edge.
    /// </summary>
    protected string? GetInlineStyle
    {
        get
        {
            var styles = new List<string>();
            // Width applies to left and right drawers and height to top and bottom; zero or
            // negative adds nothing.
            if (CustomSize > 0)
            {
                string dimension = (Position == DrawerPosition.Left || Position == DrawerPosition.Right)
                    ? "width"
                    : "height";

                styles.Add($"{dimension}: {CustomSize}px !important;");
            }

            // Each side pins its own edge and releases the opposite one so a single shared drawer
            // class can be anchored to any side.
            switch (Position)
            {
                case DrawerPosition.Right:
                    styles.Add($"left: auto !important;");
                    styles.Add($"right: 0 !important;");
                    break;
                case DrawerPosition.Left:
                    styles.Add($"right: auto !important;");
                    styles.Add($"left: 0 !important;");
                    break;
                case DrawerPosition.Bottom:
                    styles.Add($"top: auto !important;");
                    styles.Add($"bottom: 0 !important;");
                    break;
                case DrawerPosition.Top:
                    styles.Add($"bottom: auto !important;");
                    styles.Add($"top: 0 !important;");
                    break;
            }

            return styles.Count > 0 ? string.Join(" ", styles) : null;
        }
    }



    /// <summary>
    /// Hides the development warning message.
    /// </summary>
    private void HideDevWarningMessage()
    {
        _showDevWarningMessage = false;
    }

    /// <summary>
    /// Event handler (async void) for close requests raised by the event state service.
    /// </summary>
    private async void HandleCloseRequest(Guid id)
    {
        // The service raises this event for all subscribers, so only a matching Id closes this
        // drawer.
        if (id == _id)
        {
            await EventStateService.LogDebugAsync(_componentName, "CloseRequest received for this ID.");

            // Explicitly marshal back to the component's synchronization context.
            await InvokeAsync(() => CloseAsync(isInternalCall: true));
        }
    }

    /// <summary>
    /// Invoked by JS when the Escape key is pressed.
    /// </summary>
    [JSInvokable("HandleEscapeKey")]
    public async Task HandleEscapeKey()
    {
        await EventStateService.LogDebugAsync(_componentName, "Escape key pressed.");
        await CloseAsync(isInternalCall: true);
    }

    /// <summary>
    /// Invoked by JS when a pointerdown occurs outside the drawer.
    /// </summary>
    [JSInvokable("HandleOutsideClick")]
    public async Task HandleOutsideClick()
    {
        // JS may report outside clicks regardless of the setting; the decision is made here.
        if (CloseOnOutsideClick)
        {
            await EventStateService.LogDebugAsync(_componentName, "Outside click detected.");
            await CloseAsync(isInternalCall: true);
        }
    }

    /// <summary>
    /// Invoked by JS when a swipe gesture toward the closing edge is detected.
    /// </summary>
    [JSInvokable("HandleSwipeClose")]
    public async Task HandleSwipeClose()
    {
        await EventStateService.LogDebugAsync(_componentName, "Swipe close gesture detected.");
        await CloseAsync(isInternalCall: true);
    }

    /// <summary>
    /// Explicitly closes the drawer from the UI (Button click).
    /// </summary>
    protected async Task CloseByButton()
    {
        await EventStateService.LogDebugAsync(_componentName, "Close button clicked.");
        await CloseAsync(isInternalCall: true);
    }

    /// <summary>
    /// Centralized closing logic. Prevents event bubbling and notifies parent.
    /// </summary>
    /// <param name="isInternalCall">Indicates if the close action originated from within the drawer UI (Button/Overlay).</param>
    public async Task CloseAsync(bool isInternalCall = true)
    {
        // Makes closing idempotent: Escape, swipe, button and parent changes arriving together
        // close only once.
        if (!_isVisibleInternal)
        {
            return;
        }
        // Cleared before any await so a concurrent close call returns at the check above.
        _isVisibleInternal = false;


        await EventStateService.LogDebugAsync(_componentName, "Executing CloseAsync logic. InternalCall: {0}", isInternalCall);

        // The layer is removed even if the JS release below fails.
        EventStateService.UnregisterLayer(_id);
        
        try
        {
            if (_jsInitializedForCurrentSession)
            {
                // JS is only released when it was initialized for this opening, so a failed setup
                // is not released.
                await UiUtilities.ReleaseDrawerNative(JSRuntime, _id.ToString());
                _jsInitializedForCurrentSession = false;
                await EventStateService.LogDebugAsync(_componentName, "JS resources released.");
            }
        }
        catch (Exception ex)
        {
            await EventStateService.LogDebugAsync(_componentName, "JS Release failed: {0}", ex.Message);
        }

        // Only self-closes notify the parent; a close driven by the parent does not echo back.
        if (isInternalCall)
        {
            await VisibleChanged.InvokeAsync(false);
            await OnClose.InvokeAsync();
        }
        StateHasChanged();
    }

    protected async Task HandleBackdropClick()
    {
        if (CloseOnOutsideClick)
        {
            await EventStateService.LogDebugAsync(_componentName, "Backdrop clicked.");
            await CloseAsync(isInternalCall: true);
        }
    }

    /// <summary>
    /// Blazor Lifecycle: Cleanup on component destruction.
    /// Ensures Server-Side state and JavaScript event listeners are fully released.
    /// IMPORTANT for Blazor Server: Even if the component was not visible, we ensure 
    /// that JavaScript event listeners (e.g., Escape-Key) and Server-Side state are 
    /// unregistered and released. This prevents listeners from remaining active, say,
    /// on a different page or after navigation.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // 1. Capture state for cleanup and immediately disable the flag 
        //    to prevent mid-disposal re-renders.
        bool wasInitialized = _jsInitializedForCurrentSession;
        // Cleared before the awaits so nothing started during disposal releases the JS instance a
        // second time.
        _jsInitializedForCurrentSession = false;

        await EventStateService.LogDebugAsync(_componentName, "DisposeAsync called for ID: {0}", _id);

        // 2. Immediate state unregistration (prevents server-side memory leaks)
        EventStateService.OnCloseRequested -= HandleCloseRequest;
        // Done even when the drawer never opened, so no subscription or layer outlives the
        // component.
        EventStateService.UnregisterLayer(_id);

        // 3. JS cleanup (only if JS was initialized)
        try
        {
            if (wasInitialized)
            {
                await UiUtilities.ReleaseDrawerNative(JSRuntime, _id.ToString());
            }
        }
        catch (Exception ex)
        {
            // Logging is optional but helpful for debugging WASM disconnects
            await EventStateService.LogDebugAsync(_componentName, "DisposeAsync JS Release suppressed: {0}", ex.Message);
        }
        finally
        {
            // 4. Critical Cleanup: Dispose of .NET interop reference if it exists
            _dotNetRef?.Dispose();
            _dotNetRef = null;
            _isVisibleInternal = false;
        }
    }


    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // The element id is the Guid's default string form, the same form passed to the JS calls
        // as the drawer identifier.
        __builder.AddAttribute(1, "id", _id.ToString());
        // Attributes added later with the same name, such as class and style, replace those from
        // AdditionalAttributes.
        __builder.AddMultipleAttributes(2, AdditionalAttributes);
        __builder.AddAttribute(3, "class", GetCssClass());
        __builder.AddAttribute(4, "style", GetInlineStyle);
        __builder.AddAttribute(5, "aria-modal", "true");
        __builder.AddAttribute(6, "role", "dialog");
        __builder.AddAttribute(7, "tabindex", "-1");
        __builder.AddAttribute(8, "aria-labelledby", _computedAriaLabelledby);
        __builder.AddAttribute(9, "aria-label", ComputedAriaLabel);
        __builder.AddAttribute(10, "data-nortetix-drawer", "true");
        // Captured on each render; JS initialization uses it only after the element exists.
        __builder.AddElementReferenceCapture(11, __value => _ref = __value);
        __builder.OpenElement(12, "div");
        __builder.AddAttribute(13, "class", "nortetix-drawer-content");
        if (!string.IsNullOrWhiteSpace(Title))
        {
            __builder.OpenElement(14, "h5");
            __builder.AddAttribute(15, "id", _titleId);
            __builder.AddAttribute(16, "class", "nortetix-drawer-title");
            __builder.AddContent(17, Title);
            __builder.CloseElement();
        }
        if (ShowCloseButton)
        {
            __builder.OpenElement(18, "button");
            __builder.AddAttribute(19, "type", "button");
            __builder.AddAttribute(20, "class", "nortetix-drawer-close-btn");
            __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseByButton));
            __builder.AddAttribute(22, "aria-label", TextCloseButton);
            __builder.AddMarkupContent(23, "<span aria-hidden=\"true\">&times;</span>");
            __builder.CloseElement();
        }
        __builder.AddContent(24, ChildContent);
        __builder.CloseElement();
        __builder.CloseElement();
        // The overlay carries no click handler here; outside clicks arrive from JS through
        // HandleOutsideClick.
        if (HasOverlay && _isVisibleInternal && !IsFullScreen)
        {
            __builder.AddMarkupContent(25, "<div class=\"nortetix-drawer-overlay\"></div>");
        }
        // The warning can be dismissed for the component's lifetime; validation still runs every
        // time.
        if (_hasConfigurationError && ShowDevelopmentErrors && _showDevWarningMessage)
        {
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "alert alert-danger nortetix-drawer-dev-warning");
            __builder.AddAttribute(28, "role", "alert");
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "d-flex justify-content-between align-items-start");
            __builder.AddMarkupContent(31, "<h5 class=\"alert-heading flex-grow-1\">P11DrawerNative Configuration Error:</h5>\r\n            ");
            __builder.OpenElement(32, "button");
            __builder.AddAttribute(33, "type", "button");
            __builder.AddAttribute(34, "class", "close ms-auto");
            __builder.AddAttribute(35, "aria-label", TextCloseButton);
            __builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideDevWarningMessage));
            __builder.AddMarkupContent(37, "<span aria-hidden=\"true\">&times;</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(38, "\r\n        ");
            __builder.OpenElement(39, "p");
            __builder.AddContent(40, _configurationErrorMessages);
            __builder.CloseElement();
            __builder.AddMarkupContent(41, "\r\n        <hr>\r\n        ");
            __builder.AddMarkupContent(42, "<p class=\"mb-0\">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
            __builder.CloseElement();
        }
    }
}
