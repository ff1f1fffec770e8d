using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Services;

namespace nortetix.UI;

[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
public partial class P11ModalNative : ComponentBase, IAsyncDisposable
{
    private Guid _id;
    private bool _isMaximized = false;
    private bool _isVisibleInternal = false;
    protected ElementReference _ref;
    private bool _jsInitializedForCurrentSession = false;

    [Inject] public IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] private IEventStateService EventStateService { get; set; } = default!;

    /// <summary>
    /// Controls whether the modal is visible.
    /// </summary>
    [Parameter] public bool Visible { get; set; }

    /// <summary>
    /// Appearance size of the modal (Small, Medium, Large).
    /// </summary>
    [Parameter] public Size Size { get; set; } = Size.Medium;

    /// <summary>
    /// Callback for two-way binding with BindVisible.
    /// </summary>
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

    /// <summary>
    /// Event triggered upon closure.
    /// </summary>
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>
    /// Hides the entire header area.
    /// </summary>
    [Parameter] public bool IsHeaderHide { get; set; } = false;

    /// <summary>
    /// Hides the footer area.
    /// </summary>
    [Parameter] public bool IsFooterHide { get; set; } = false;

    /// <summary>
    /// Plain text title. Used for aria-labelledby.
    /// </summary>
    [Parameter] public string? Title { get; set; }

    /// <summary>
    /// Optional custom content for the header area.
    /// </summary>
    [Parameter] public RenderFragment? HeaderContent { get; set; }

    /// <summary>
    /// Optional area next to the close button.
    /// </summary>
    [Parameter] public RenderFragment? HeaderAction { get; set; }

    /// <summary>
    /// Content within the modal-body.
    /// </summary>
    [Parameter] public RenderFragment? BodyContent { get; set; }

    /// <summary>
    /// Footer area, typically containing buttons.
    /// </summary>
    [Parameter] public RenderFragment? FooterContent { get; set; }

    /// <summary>
    /// Positioning: Fixed, Centered (vertically), Scrollable.
    /// </summary>
    [Parameter] public ModalPosition Position { get; set; } = ModalPosition.Fixed;

    /// <summary>
    /// Uses the full screen (Bootstrap fullscreen class).
    /// </summary>
    [Parameter] public bool IsFullScreen { get; set; } = false;

    /// <summary>
    /// Closes the modal when clicking outside of it.
    /// </summary>
    [Parameter] public bool CloseOnOutsideClick { get; set; } = false;

    /// <summary>
    /// Shows the maximize button in the header.
    /// </summary>
    [Parameter] public bool AllowMaximize { get; set; } = false;

    /// <summary>
    /// Optional ID of the element that should receive focus after closing.
    /// </summary>
    [Parameter] public string? RestoreFocusId { get; set; }

    /// <summary>
    /// Fallback Aria-Label if no AriaLabelledby is provided.
    /// </summary>
    [Parameter] public string? AriaLabel { get; set; }

    /// <summary>
    /// Explicit reference to an element ID for aria-labelledby.
    /// </summary>
    [Parameter] public string? AriaLabelledby { get; set; }

    /// <summary>
    /// Additional CSS classes for the modal-content.
    /// </summary>
    [Parameter] public string? CssClassContent { get; set; }

    /// <summary>
    /// Additional CSS classes for the modal-header.
    /// </summary>
    [Parameter] public string? CssClassHeader { get; set; }

    /// <summary>
    /// Additional CSS classes for the modal-body.
    /// </summary>
    [Parameter] public string? CssClassBody { get; set; }

    /// <summary>
    /// Additional CSS classes for the modal-footer.
    /// </summary>
    [Parameter] public string? CssClassFooter { get; set; }

    /// <summary>
    /// Adds the "nortetix-header-separator" class for a visible divider line.
    /// </summary>
    [Parameter] public bool ShowHeaderSeparator { get; set; } = true;

    /// <summary>
    /// Custom label for the close button.
    /// </summary>
    [Parameter] public string? CloseButtonText { get; set; }

    /// <summary>
    /// CSS classes for a custom close button icon.
    /// </summary>
    [Parameter] public string? CloseButtonIconCss { get; set; }

    /// <summary>
    /// Prevents background scrolling when the modal is open.
    /// </summary>
    [Parameter] public bool PreventScroll { get; set; } = true;

    /// <summary>
    /// Shows the standard close button ("X") in the top right corner of the header.
    /// </summary>
    [Parameter] public bool ShowCloseButton { get; set; } = true;

    /// <summary>
    /// Selected layout mode for the modal.
    /// </summary>
    [Parameter] public NativeDevice NativeDevice { get; set; } = NativeDevice.WEB;

    /// <summary>
    /// Indicates whether the modal should be displayed in fullscreen mode when used together with a native device
    /// (NativeDevice.IPHONE and NativeDevice.ANDROID).
    /// </summary>
    [Parameter] public bool IsNativeControlFullscreen { get; set; } = true;

    /// <summary>
    /// Unique ID of the modal, required when using multiple native modals
    /// simultaneously to avoid conflicts in JS Focus-Trap in the SPA context.
    /// </summary>
    [Parameter] public Guid Id { get; set; } = Guid.Empty;

    /// <summary>
    /// Displays configuration errors in the Blazor page during development and debugging.
    /// </summary>
    [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;

    /// <summary>
    /// Stores configuration or validation messages that should be displayed
    /// in the Blazor UI during development and debugging.
    /// </summary>
    protected StringBuilder _configurationErrorMessages  = new StringBuilder();
    /// <summary>
    /// Any message left by validation counts as an error; the markup shows the alert only when
    /// ShowDevelopmentErrors is also true.
    /// </summary>
    protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;


    /// <summary>
    /// Visibility follows only the Visible parameter. The internal flag does not hide the markup.
    /// </summary>
    protected string ModalCssClass => "modal fade " + (Visible ? "show d-block" : "");

    protected string ModalDialogCssClass
    {
        get
        {
            var classes = "modal-dialog";

            // Prefer FullScreen/Maximized if configured or required by NativeDevice
            if (IsFullScreen || _isMaximized || (IsNativeControlFullscreen &&
                (NativeDevice == NativeDevice.IPHONE || NativeDevice == NativeDevice.ANDROID)))
            {
                classes += " modal-fullscreen";
            }
            else
            {
                if (Size == Size.Large) classes += " modal-lg";
                if (Size == Size.Small) classes += " modal-sm";
                // Medium uses the Bootstrap default (fix/norm)

                if (Position == ModalPosition.Centered) classes += " modal-dialog-centered";
                if (Position == ModalPosition.Scrollable) classes += " modal-dialog-scrollable";
            }

            return classes;
        }
    }

    /// <summary>
    /// An empty AriaLabelledby becomes null, so the attribute is left off instead of rendered
    /// empty.
    /// </summary>
    protected string? ComputedAriaLabelledby =>
        string.IsNullOrEmpty(AriaLabelledby) ? null : AriaLabelledby;

    /// <summary>
    /// AriaLabel is used only when there is no AriaLabelledby, so the two attributes are never set
    /// together.
    /// </summary>
    protected string? ComputedAriaLabel =>
        (string.IsNullOrEmpty(AriaLabelledby) && !string.IsNullOrEmpty(AriaLabel)) ? AriaLabel : null;

    protected override void OnInitialized()
        {
            _id = Id;
            if (_id != Guid.Empty) 
                EventStateService.LogDebug("ModalNative", "Initialized Component with Fixed ID: {0}", _id);
        }

        /// <summary>
        /// Validation runs on every parameter update, before the Guid.Empty check, so a modal
        /// without an Id still shows its configuration warnings.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            PerformValidation();
            
            if (_id == Guid.Empty) return;

            // A parent that sets Visible to false closes the modal as an external close.
            // VisibleChanged and OnClose are not raised back to the parent that already knows.
            if (!Visible && _isVisibleInternal)
            {
                await this.EventStateService.LogDebugAsync("ModalNative", "Visibility set to FALSE by Parent. Triggering CloseAsync. ID: {0}", _id);
                await CloseAsync(isInternalCall: false);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The modal skips all JS work while it is hidden and not yet marked open internally.
            if (!Visible && !_isVisibleInternal) return;
            // The Id parameter is read again here so that a value supplied after initialization is
            // used. Without a Guid the layer and the focus trap are never set up.
            _id = this.Id;
            if (_id == Guid.Empty) return;
            
            if (Visible && !_jsInitializedForCurrentSession)
            {
                // If this Id is already registered as a layer, the focus trap is not set up again,
                // so two modals sharing one Guid do not both take it.
                if (EventStateService.IsLayerRegistered(_id)) return;

                // The flags are set before the first await. A render that runs during the JS call
                // then finds the session already started and does not register twice.
                _jsInitializedForCurrentSession = true;
                _isVisibleInternal = true;
                // Unsubscribing first keeps exactly one handler attached, even after several
                // open/close cycles on the same instance.
                this.EventStateService.OnCloseRequested -= HandleCloseRequest;
                this.EventStateService.OnCloseRequested += HandleCloseRequest;
                this.EventStateService.RegisterLayer(_id, UiLayerType.P11ModalNative);

                try
                {
                    // Yielding lets the current render finish before the JS call, so the element
                    // behind _ref is in place when the trap is set on it.
                    await Task.Yield();
                    await this.EventStateService.LogDebugAsync("ModalNative", "Initializing JS Focus Trap for ID: {0}", _id);
                    await UiUtilities.FocusModalAndTrapModalNative(JSRuntime, _ref, _id.ToString(), RestoreFocusId, PreventScroll);
                    await EventStateService.LogDebugAsync("ModalNative", "JS Focus Trap success. ID: {0}", _id);
                }
                catch (Exception ex)
                {
                    // On failure the state is rolled back, so the next render after a Visible
                    // change can try the setup again.
                    _jsInitializedForCurrentSession = false;
                    _isVisibleInternal = false;
                    EventStateService.UnregisterLayer(_id);
                    await EventStateService.LogDebugAsync("ModalNative", $"JS Init failed: {ex.Message}");
                }
            }
        }

    /// <summary>
    /// The handler is async void because the event needs a void delegate. InvokeAsync moves the
    /// close onto the renderer's context, since the event may be raised from anywhere.
    /// </summary>
    private async void HandleCloseRequest(Guid id)
    {
        // Every open modal gets each request, so only a matching Id closes this one.
        if (id == this._id)
        {
            await this.EventStateService.LogDebugAsync("ModalNative", $"CloseRequest received for this ID.");
            await InvokeAsync(async () => { await CloseAsync(isInternalCall: true); });
        }
    }
    
            // Internal JS accessor method to notify of the escape key.
    [JSInvokable]
    public async Task HandleEscapeKey()
    {
        await EventStateService.LogDebugAsync("ModalNative", $"Escape key pressed.");
        await CloseAsync(true);
    }

    [JSInvokable]
    public async Task HandleOutsideClick()
    {
        // Outside clicks reported from JS are ignored unless CloseOnOutsideClick is set.
        if (CloseOnOutsideClick) {
            await EventStateService.LogDebugAsync("ModalNative", $"Outside click detected.");
            await CloseAsync(true);
        }
    }

    protected async Task CloseByButton()
    {
        await EventStateService.LogDebugAsync("ModalNative", $"Close button clicked.");
        await CloseAsync(true);
    }

    /// <summary>
    /// With isInternalCall true (button, Escape, outside click, service request), the parent is
    /// told through VisibleChanged and OnClose. With false, the parent started the close and is not
    /// called back.
    /// </summary>
    public async Task CloseAsync(bool isInternalCall = true)
    {
        // Clearing the flag before any await makes the method idempotent. A second close, for
        // example Escape together with a parent update, returns here.
        if (!_isVisibleInternal) return;

        _isVisibleInternal = false;

        await EventStateService.LogDebugAsync("ModalNative", "Executing CloseAsync logic. InternalCall: {0}", isInternalCall);

        // The layer is removed before the JS release, so it is gone even if the release throws.
        EventStateService.UnregisterLayer(_id);

        try
        {
            // JS is released only if the trap was set up. A JS failure is logged and does not stop
            // the callbacks to the parent.
            if (_jsInitializedForCurrentSession)
            {
                await UiUtilities.ReleaseModalFocusModalNative(JSRuntime, _id.ToString());
                _jsInitializedForCurrentSession = false;
                await EventStateService.LogDebugAsync("ModalNative", $"JS resources released.");
            }
        }
        catch (Exception ex)
        {
            await EventStateService.LogDebugAsync("ModalNative", "JS Release failed: {0}", ex.Message);
        }

        if (isInternalCall)
        {
            await VisibleChanged.InvokeAsync(false);
            await OnClose.InvokeAsync();
        }
        
        // The render runs after the callbacks so that it picks up the parent's new Visible value.
        StateHasChanged();
    }

    /// <summary>
    /// Maximizing only changes the dialog class to modal-fullscreen; size and position classes are
    /// dropped while it is active.
    /// </summary>
    protected void ToggleMaximize()
    {
        _isMaximized = !_isMaximized;
        EventStateService.LogDebug("ModalNative", "Maximized state toggled to: {0}", _isMaximized);
    }

    protected async Task HandleBackdropClick()
    {
        if (CloseOnOutsideClick) {
            await EventStateService.LogDebugAsync("ModalNative", $"Backdrop clicked.");
            await CloseAsync(true);
        }
    }

    /// <summary>
    /// This check is rebuilt from scratch on every parameter set, so fixed settings make the alert
    /// disappear on the next render.
    /// </summary>
    private void PerformValidation()
    {
        _configurationErrorMessages.Clear();

        if (BodyContent == null) {
            _configurationErrorMessages.AppendLine("- 'BodyContent' is missing. A modal needs content.");
        }
        
        // Two-way binding is checked only while the modal is open. A closed modal without a
        // VisibleChanged delegate gives no warning.
        if (Visible && !VisibleChanged.HasDelegate) {
            _configurationErrorMessages.AppendLine("- Missing @bind-Visible: The parent won't know when the modal closes.");
        }

        if (Id == Guid.Empty) {
            _configurationErrorMessages.AppendLine("- Architecture: 'Id' is empty. Provide a stable Guid to ensure reliable SSR/WASM hydration.");
            _configurationErrorMessages.AppendLine("  -> Solution: Define 'private Guid _modalId = Guid.NewGuid();' in @code and use Id=\"@_modalId\".");
            _configurationErrorMessages.AppendLine("  -> Warning: Never use Id=\"@Guid.NewGuid()\" directly in the parameter!");
        }

        // A HeaderContent fragment alone is enough to pass this check.
        if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(AriaLabel) && HeaderContent == null) {
            _configurationErrorMessages.AppendLine("- Accessibility: Provide 'Title' or 'AriaLabel'.");
        }
    }

    /// <summary>
    /// The trap state is read and cleared before any await, so a close that runs at the same time
    /// does not release the trap a second time.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        bool wasInitialized = _jsInitializedForCurrentSession;
        _jsInitializedForCurrentSession = false;

        await EventStateService.LogDebugAsync("ModalNative", "DisposeAsync called for ID: {0}", _id);
        
        // The service holds this handler, so it is detached here; otherwise the service would keep
        // calling into a disposed instance.
        EventStateService.OnCloseRequested -= HandleCloseRequest;
        EventStateService.UnregisterLayer(_id);
        
        try
        {
            if (wasInitialized)
            {
                await UiUtilities.ReleaseModalFocusModalNative(JSRuntime, _id.ToString());
            }
        }
        catch (Exception ex)
        {
            // JS release errors during dispose are logged and swallowed, for example when the
            // browser connection is already gone.
            await EventStateService.LogDebugAsync("ModalNative", "DisposeAsync JS Release suppressed: {0}", ex.Message);
        }
        finally
        {
            _isVisibleInternal = false;
        }
    }
}
