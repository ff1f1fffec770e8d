/*
 * Renders a parent-controlled Bootstrap-style modal that supports two-way binding of Visible. Once
 * Visible is true and Id is set, one render registers a layer with IEventStateService under that
 * Id. The next render installs a JS focus trap and passes a DotNetObjectReference so script can
 * call HandleEscapeKey and HandleOutsideClick. Every user-driven close goes through CloseAsync,
 * which unregisters the layer, releases the trap and tells the parent via VisibleChanged and
 * OnClose. When the parent itself sets Visible to false, CloseAsync runs without raising those
 * callbacks. Parameters are validated on every set, and any problems are shown in a development
 * panel above the modal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI
{
    /// <summary>
    /// Keeps all members for the trimmer, including the JSInvokable methods that script calls by
    /// name.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class P11Modal : ComponentBase, IAsyncDisposable
    {
        [Inject] public IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] private IEventStateService EventStateService { get; set; } = default!;

        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public EventCallback OnClose { get; set; }

        [Parameter] public string? Title { get; set; }
        [Parameter] public RenderFragment? HeaderContent { get; set; }
        [Parameter] public RenderFragment? BodyContent { get; set; }
        [Parameter] public RenderFragment? FooterContent { get; set; }

        [Parameter] public Size Size { get; set; } = Size.Medium;
        [Parameter] public ModalPosition Position { get; set; } = ModalPosition.Default;
        [Parameter] public bool IsFullScreen { get; set; } = false;

        /// <summary>
        /// Checked both for backdrop clicks and for outside-click calls from script, and also
        /// passed to the focus-trap setup.
        /// </summary>
        [Parameter] public bool CloseOnOutsideClick { get; set; } = true;
        [Parameter] public bool PreventScroll { get; set; } = true;
        [Parameter] public bool ShowCloseButton { get; set; } = true;
        /// <summary>
        /// Passed to the focus-trap setup as the element to restore focus to.
        /// </summary>
        [Parameter] public string? RestoreFocusId { get; set; }
        [Parameter] public string? AriaLabel { get; set; }
        [Parameter] public string? AriaLabelledby { get; set; }
        [Parameter] public string? CssClassContent { get; set; }
        [Parameter] public string? CssClassHeader { get; set; }
        [Parameter] public string? CssClassBody { get; set; }
        [Parameter] public string? CssClassFooter { get; set; }

        /// <summary>
        /// Controls both the configuration error panel and the null-body hint.
        /// </summary>
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;
        /// <summary>
        /// Key for layer registration, the DOM id and all JS calls; while it is empty the modal
        /// never registers or traps focus.
        /// </summary>
        [Parameter] public Guid Id { get; set; } = Guid.Empty;

        /// <summary>
        /// Copied from Id in OnInitialized and refreshed on every after-render that reaches the
        /// sync step; OnParametersSetAsync reads this copy.
        /// </summary>
        private Guid _id;
        /// <summary>
        /// True from layer registration until CloseAsync or disposal, and distinct from Visible,
        /// which is only the parent's wish.
        /// </summary>
        private bool _isVisibleInternal;
        protected ElementReference _ref;
        private bool _jsInitializedForCurrentSession = false;
        private DotNetObjectReference<P11Modal>? _dotNetRef;
        /// <summary>
        /// Rebuilt by PerformValidation on every parameter set, and any text in it counts as a
        /// configuration error.
        /// </summary>
        protected StringBuilder _configurationErrorMessages = new();
        protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

        /// <summary>
        /// With Visible false only "modal fade " remains, which leaves the element hidden under
        /// Bootstrap's modal styles while it stays in the DOM.
        /// </summary>
        protected string ModalCssClass =>
            @$"modal fade {(Visible ? "show d-block" : "")}";

        /// <summary>
        /// Full screen overrides size and position; Size Large with Position Centered gives
        /// "modal-dialog modal-lg modal-dialog-centered".
        /// </summary>
        protected string ModalDialogCssClass
        {
            get
            {
                string css = "modal-dialog";
                if (IsFullScreen) css += " modal-fullscreen";
                else
                {
                    if (Size == Size.Large) css += " modal-lg";
                    if (Size == Size.Small) css += " modal-sm";
                    if (Position == ModalPosition.Centered) css += " modal-dialog-centered";
                    if (Position == ModalPosition.Scrollable) css += " modal-dialog-scrollable";
                }
                return css;
            }
        }

        /// <summary>
        /// The caller's AriaLabelledby wins; otherwise a Title without AriaLabel yields
        /// "{_id}-title"; otherwise null, which leaves the attribute out.
        /// </summary>
        protected string? ComputedAriaLabelledby =>
            !string.IsNullOrEmpty(AriaLabelledby) ? AriaLabelledby
            : !string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(AriaLabel) ? $"{_id}-title" : null;

        /// <summary>
        /// Emits AriaLabel only when no AriaLabelledby is given; together with the property above,
        /// the two attributes are never both set.
        /// </summary>
        protected string? ComputedAriaLabel =>
            !string.IsNullOrEmpty(AriaLabelledby) || string.IsNullOrEmpty(AriaLabel) ? null : AriaLabel;

        protected override void OnInitialized()
        {
            _id = Id;
            if (_id != Guid.Empty)
            {
                EventStateService.LogDebug("P11Modal", "Initialized with fixed ID: {0}", _id);
            }
        }

        /// <summary>
        /// With an empty id nothing beyond validation happens; when the parent hides a registered
        /// modal, closing skips the callbacks because the parent already knows.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            PerformValidation();

            if (_id == Guid.Empty) return;

            if (!Visible && _isVisibleInternal)
            {
                await EventStateService.LogDebugAsync("P11Modal", "Visibility set to FALSE by Parent. Triggering CloseAsync. ID: {0}", _id);
                await CloseAsync(isInternalCall: false);
            }
        }

        /// <summary>
        /// Returns when neither the parent wants the modal shown nor a layer is still registered,
        /// so hidden modals do no after-render work.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!Visible && !_isVisibleInternal) return;

            // Sync with dynamic Id property
            _id = Id;
            if (_id == Guid.Empty) return;

            // Phase 1: Layer-Registrierung (Sobald _id gültig ist)
            if (Visible && !_isVisibleInternal)
            {
                // An id already registered elsewhere stops this modal from registering, and this
                // is checked again on each later render.
                if (EventStateService.IsLayerRegistered(_id)) return;

                _isVisibleInternal = true;
                EventStateService.RegisterLayer(_id, UiLayerType.P11Modal);
                StateHasChanged();
                return; // Warten auf den nächsten Render-Zyklus für den JS-Trap mit gültigem _ref
            }

            // Phase 2: JS-Init (Gecoacht für DOM-Stabilität durch Task.Yield)
            if (Visible && _isVisibleInternal && !_jsInitializedForCurrentSession)
            {
                // Set before any await so an overlapping render does not install the trap twice.
                _jsInitializedForCurrentSession = true;
                try
                {
                    // Task.Yield zwingt den Call-Stack in einen asynchronen Microtask, der den Render-Kernel
                    // vollständig abschließen lässt, bevor wir den ElementReference im JS-Interop anfassen.
                    await Task.Yield();

                    // The reference lets the script call HandleEscapeKey on this modal.
                    _dotNetRef ??= DotNetObjectReference.Create(this);
                    // The reference is created once and reused for later openings until disposal.
                    await UiUtilities.FocusModalAndTrapAsync(JSRuntime, _ref, _id.ToString(), RestoreFocusId, PreventScroll, CloseOnOutsideClick, _dotNetRef);
                    await EventStateService.LogDebugAsync("P11Modal", "JS Focus Trap success. ID: {0}", _id);
                }
                catch (Exception ex)
                {
                    // Only the JS flag is rolled back; the layer stays registered, so the next
                    // render tries phase 2 again.
                    _jsInitializedForCurrentSession = false;
                    await EventStateService.LogDebugAsync("P11Modal", "JS Init failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Script-driven escape uses the default internal close, so the parent is notified.
        /// </summary>
        [JSInvokable("HandleEscapeKey")]
        public async Task HandleEscapeKey() => await CloseAsync();

        /// <summary>
        /// Outside-click calls are checked again here, so the parameter applies on the .NET side as
        /// well.
        /// </summary>
        [JSInvokable("HandleOutsideClick")]
        public async Task HandleOutsideClick()
        {
            if (CloseOnOutsideClick)
                await CloseAsync();
        }

        protected async Task CloseByButton() => await CloseAsync();

        protected async Task HandleBackdropClick()
        {
            if (CloseOnOutsideClick)
                await CloseAsync();
        }

        /// <summary>
        /// Returns at once when no layer is registered, so repeated closes are harmless. The
        /// default isInternalCall is true and notifies the parent, while false is used when the
        /// parent started the close.
        /// </summary>
        public async Task CloseAsync(bool isInternalCall = true)
        {
            if (!_isVisibleInternal) return;

            _isVisibleInternal = false;
            EventStateService.UnregisterLayer(_id);

            try
            {
                // JS release runs only when the trap was installed; a release failure is logged
                // and closing continues. The flag is cleared first, so a failed release does not
                // keep the next opening from installing the trap again.
                if (_jsInitializedForCurrentSession)
                {
                    _jsInitializedForCurrentSession = false;
                    await UiUtilities.ReleaseModalAsync(JSRuntime, _id.ToString());
                }
            }
            catch (Exception ex)
            {
                await EventStateService.LogDebugAsync("P11Modal", "JS Release failed: {0}", ex.Message);
            }

            if (isInternalCall)
            {
                // VisibleChanged runs before OnClose, so bound state is false by the time OnClose
                // handlers run.
                await VisibleChanged.InvokeAsync(false);
                await OnClose.InvokeAsync();
            }

            StateHasChanged();
        }

        /// <summary>
        /// For example, Visible true without VisibleChanged, an empty Id and no BodyContent produce
        /// three message lines.
        /// </summary>
        private void PerformValidation()
        {
            _configurationErrorMessages.Clear();

            if (BodyContent == null)
                _configurationErrorMessages.AppendLine("- 'BodyContent' is missing.");

            if (Visible)
            {
                if (!VisibleChanged.HasDelegate)
                    _configurationErrorMessages.AppendLine("- Missing @bind-Visible: The parent won't be notified of state changes.");
            }

            if (Id == Guid.Empty)
                _configurationErrorMessages.AppendLine("- Architecture: 'Id' is empty. Provide a stable Guid for SSR stability.");

            // HeaderContent alone also satisfies the accessibility check.
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(AriaLabel) && HeaderContent == null)
                _configurationErrorMessages.AppendLine("- Accessibility: Provide 'Title' or 'AriaLabel'.");
        }

        /// <summary>
        /// Unregisters the current id whether or not it was registered, then releases the trap only
        /// if it had been installed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            bool wasInitialized = _jsInitializedForCurrentSession;
            _jsInitializedForCurrentSession = false;

            await EventStateService.LogDebugAsync("P11Modal", "DisposeAsync called for ID: {0}", _id);

            EventStateService.UnregisterLayer(_id);

            try
            {
                if (wasInitialized)
                {
                    await UiUtilities.ReleaseModalAsync(JSRuntime, _id.ToString());
                    await EventStateService.LogDebugAsync("P11Modal", "JS resources released.");
                }
            }
            catch (Exception ex)
            {
                await EventStateService.LogDebugAsync("P11Modal", "DisposeAsync JS Release suppressed: {0}", ex.Message);
            }
            finally
            {
                _isVisibleInternal = false;
                _dotNetRef?.Dispose();
            }
        }

        /// <summary>
        /// The modal element is always rendered, even when hidden, so the element reference exists
        /// before the first registration.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Development hint for misconfigured parameters
            if (_hasConfigurationError && ShowDevelopmentErrors)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "alert alert-danger m-3");
                builder.AddAttribute(2, "role", "alert");
                builder.AddAttribute(3, "style", "z-index: 10000; position: relative;");
                builder.AddMarkupContent(4, "<h5 class=\"alert-heading\"><i class=\"bi bi-exclamation-triangle-fill me-2\"></i>\r\n            P11Modal Configuration Error:\r\n        </h5>\r\n        ");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "style", "white-space: pre-line;");
                builder.AddContent(7, _configurationErrorMessages.ToString());
                builder.CloseElement();
                builder.AddMarkupContent(8, "\r\n        <hr>\r\n        ");
                builder.AddMarkupContent(9, "<p class=\"mb-0 small\">\r\n            This warning is only visible during development.\r\n            Please correct the parameters or set <code>ShowDevelopmentErrors=\"false\"</code>.\r\n        </p>");
                builder.CloseElement();
            }

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "id", _id.ToString());
            builder.AddAttribute(12, "class", ModalCssClass);
            builder.AddAttribute(13, "tabindex", "-1");
            builder.AddAttribute(14, "role", "dialog");
            builder.AddAttribute(15, "aria-modal", "true");
            builder.AddAttribute(16, "aria-labelledby", ComputedAriaLabelledby);
            builder.AddAttribute(17, "aria-label", ComputedAriaLabel);
            builder.AddElementReferenceCapture(18, element => _ref = element);

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", ModalDialogCssClass);

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", $"modal-content {CssClassContent} nortetix-shadow-layer");

            // Header
            if (HeaderContent != null || !string.IsNullOrEmpty(Title) || ShowCloseButton)
            {
                // The header appears when there is custom header content, a title or a close
                // button.
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", $"modal-header {CssClassHeader}");
                if (!string.IsNullOrEmpty(Title))
                {
                    builder.OpenElement(25, "h5");
                    builder.AddAttribute(26, "class", "modal-title");
                    // The title id is the caller's AriaLabelledby; with none given and no AriaLabel,
                    // a generated id lets the title name the dialog.
                    builder.AddAttribute(27, "id", ComputedAriaLabelledby);
                    builder.AddContent(28, Title);
                    builder.CloseElement();
                }
                builder.AddContent(29, HeaderContent);
                if (ShowCloseButton)
                {
                    builder.OpenElement(30, "button");
                    builder.AddAttribute(31, "type", "button");
                    builder.AddAttribute(32, "class", "btn-close");
                    builder.AddAttribute(33, "aria-label", "Close");
                    builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseByButton));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Body
            if (BodyContent != null)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", $"modal-body {CssClassBody}");
                builder.AddContent(37, BodyContent);
                builder.CloseElement();
            }
            else if (ShowDevelopmentErrors)
            {
                // Shown only when BodyContent is null; validation reports the same problem in the
                // panel above.
                builder.AddMarkupContent(38, "<div class=\"modal-body text-danger\"><i class=\"bi bi-bug\"></i> Developer Hint: BodyContent is null.\r\n                </div>");
            }

            // Footer
            if (FooterContent != null)
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", $"modal-footer {CssClassFooter}");
                builder.AddContent(41, FooterContent);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Backdrop
            if (Visible)
            {
                // The backdrop exists only while Visible is true, and its click still depends on
                // CloseOnOutsideClick.
                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "modal-backdrop fade show d-block");
                builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleBackdropClick));
                builder.AddAttribute(45, "aria-hidden", "true");
                builder.CloseElement();
            }
        }
    }
}
