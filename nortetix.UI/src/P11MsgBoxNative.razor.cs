/*
 * Shows one message box at a time when the message-box service raises a request, and reports the
 * result through that request's OnResult callback. HandleShowRequest replaces any box already
 * shown. Rendering then takes two passes: the first after-render registers the layer with the
 * event-state service and re-renders, and the second registers the JS back callback and focus
 * trap. The header close button, the OK button, the backdrop, the JS back callback and the
 * content's result setter all end in CloseAsync. CloseAsync unregisters the layer, releases JS,
 * clears the request and invokes the callback. The flags _isVisible, _isVisibleInternal and
 * _jsInitialized track this sequence and are reset together for each new request.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Rendering;
using nortetix.UI.Services;
using System.Diagnostics.CodeAnalysis;
using nortetix.UI.Models;

namespace nortetix.UI
{
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class P11MsgBoxNative : ComponentBase, IAsyncDisposable
    {
        #region Services

        [Inject] private IMsgBoxService MsgBoxService { get; set; } = default!;
        [Inject] private IEventStateService EventStateService { get; set; } = default!;
        [Inject] private IJSRuntime? JSRuntime { get; set; }

        #endregion

        #region State

        /// <summary>
        /// True while the box markup should render; set by a show request and cleared first thing
        /// in CloseAsync.
        /// </summary>
        private bool _isVisible;
        /// <summary>
        /// True once the layer is registered with EventStateService; it decides whether a new
        /// request, or disposal, must unregister the layer.
        /// </summary>
        private bool _isVisibleInternal;
        /// <summary>
        /// True once JS setup has been attempted, even if it failed, so ReleaseJsAsync knows a
        /// release is due.
        /// </summary>
        private bool _jsInitialized;

        /// <summary>
        /// The request being shown; null after close, which also drops the title, content and
        /// footer from the render.
        /// </summary>
        private MsgBoxRequest? _currentRequest;
        /// <summary>
        /// Guid.Empty means no box has been shown yet. The element ids derive from this value, and
        /// CloseAsync does not reset it, so the ids stay valid while JS is released.
        /// </summary>
        private Guid _currentLayerId = Guid.Empty;

        // Für JS-Interop
        private ElementReference _modalElementRef;
        /// <summary>
        /// Created once in OnInitialized, handed to JS when each box is set up, and disposed only
        /// in DisposeAsync.
        /// </summary>
        private DotNetObjectReference<P11MsgBoxNative>? _dotNetRef;

        // Universal-Result-Closure (no generics!)
        private Action<object?>? _unifiedResultSetter = null;

        /// <summary>
        /// Id used for the JS focus trap, for the release and for matching HandleNativeBack calls;
        /// the N format gives 32 hex digits without hyphens, so the id is "tpcnative_" followed by
        /// those digits.
        /// </summary>
        protected string _instanceId => (_currentLayerId != Guid.Empty) ? $"tpcnative_{_currentLayerId:N}" : string.Empty;
        protected string _messageBoxMessageId => (_currentLayerId != Guid.Empty) ? $"tpcnative_body_{_currentLayerId:N}" : string.Empty;
        /// <summary>
        /// An empty title suppresses the whole header, including its close button.
        /// </summary>
        private string _currentTitle => _currentRequest?.Title ?? string.Empty;

        #endregion

        #region Lifecycle Methods

        protected override void OnInitialized()
        {
            // Unsubscribed in DisposeAsync; until then every service request reaches
            // HandleShowRequest.
            MsgBoxService.OnShowMsgBoxRequested += HandleShowRequest;
            _dotNetRef = DotNetObjectReference.Create(this);

            // One setter is shared by every request and passed to its Content fragment, so custom
            // content can close the box with any result value.
            _unifiedResultSetter = async (result) =>
            {
                await CloseAsync(result);
            };
        }

        private async Task HandleShowRequest(MsgBoxRequest request)
        {
            // When a box is already registered, its layer is removed before the new one is shown.
            // The old request's OnResult is not invoked.
            if (_isVisibleInternal)
            {
                EventStateService.UnregisterLayer(_currentLayerId);
            }
            await ReleaseJsAsync();

            _currentRequest = request;
            _currentLayerId = request.Id;
            _isVisible = true;
            // Resetting both flags makes the next after-render register the new layer and run JS
            // setup again.
            _isVisibleInternal = false;
            _jsInitialized = false;

            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the service
            // event may be raised outside it.
            await InvokeAsync(StateHasChanged);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!_isVisible || _currentLayerId == Guid.Empty) return;

            if (!_isVisibleInternal)
            {
                // If the id is still registered, this pass does nothing and registration waits for
                // a later render.
                if (EventStateService.IsLayerRegistered(_currentLayerId)) return;

                _isVisibleInternal = true;

                EventStateService.RegisterLayer(_currentLayerId, UiLayerType.P11MessageBox);

                // Forces a second render; that pass's after-render reaches the JS setup below.
                StateHasChanged();
                return;
            }

            if (!_jsInitialized)
            {
                // Set before the try so a failing setup is not retried on every later render,
                // while a release is still attempted on close.
                _jsInitialized = true;
                try
                {
                    // Yields once to the dispatcher before the JS calls.
                    await Task.Yield();
                    await UiUtilities.RegisterNativeMsgBoxCallback(JSRuntime, _dotNetRef!);

                    // Traps focus inside the element captured during rendering, identified by
                    // _instanceId.
                    await UiUtilities.FocusModalAndTrap(JSRuntime, _modalElementRef, _instanceId, null, true, true);
                }
                catch (Exception ex)
                {
                    // Failsafe: If JS fails, we must ensure the UI state remains consistent.
                    // We do NOT trigger CloseAsync() here, because then the window would never display.
                    Console.WriteLine($"[P11MsgBoxNative] JS Init failed: {ex.Message}");
                }
            }
        }

        #endregion

        #region Close

        /// <summary>
        /// Releases the shown box's JS focus trap and Escape key; a failed release is logged and
        /// does not stop the caller.
        /// </summary>
        private async Task ReleaseJsAsync()
        {
            // Nothing to release when setup was never attempted.
            if (!_jsInitialized) return;
            try
            {
                await UiUtilities.ReleaseModal(JSRuntime, _instanceId);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[P11MsgBoxNative] JS Release failed: {ex.Message}");
            }
            // Cleared even after a failed release, so the release is not repeated.
            _jsInitialized = false;
        }

        private async Task CloseAsync(object? result)
        {
            // Clearing _isVisible first makes any second close, such as a backdrop click racing
            // the OK button, return here without invoking the callback twice.
            if (!_isVisible) return;

            _isVisible = false;
            _isVisibleInternal = false;

            // Uses the unchanged _currentLayerId; ReleaseJsAsync below still needs the same id
            // through _instanceId.
            EventStateService.UnregisterLayer(_currentLayerId);

            // Clean up the Escape key.
            await ReleaseJsAsync();

            // Execute callback.
            var callback = _currentRequest?.OnResult;
            // The request is cleared before the callback runs, so a callback that opens a new box
            // right away does not have its new request wiped afterwards.
            _currentRequest = null;
            callback?.Invoke(result);

            // With _isVisible false, this render removes the modal and backdrop.
            await InvokeAsync(StateHasChanged);
        }

        #endregion

        #region JS Callbacks

        [JSInvokable("HandleNativeBack")]
        public async Task HandleNativeBack(bool isHardwareBack, string elementId)
        {
            // Calls for any other element id are ignored, so only the box now shown can be
            // cancelled this way.
            if (elementId == _instanceId)
            {
                // Close with "null" (Cancel)
                await HandleModalClose();
            }
        }

        /// <summary>
        /// Every built-in control, the OK button included, closes with a null result.
        /// </summary>
        private Task HandleModalClose() => CloseAsync(null);

        #endregion

        #region Cleanup

        public async ValueTask DisposeAsync()
        {
            // Unsubscribing first stops a new request from arriving during teardown.
            MsgBoxService.OnShowMsgBoxRequested -= HandleShowRequest;

            if (_isVisibleInternal)
            {
                EventStateService.UnregisterLayer(_currentLayerId);
            }

            // Release errors are swallowed here, because the JS side may already be gone during
            // disposal.
            try
            {
                if (_jsInitialized)
                {
                    await UiUtilities.ReleaseModal(JSRuntime, _instanceId);
                }
            }
            catch { }
            // Released after the JS release, so JS holds no reference to a disposed object.
            if (_dotNetRef is not null) { _dotNetRef.Dispose(); _dotNetRef = null; }
        }
        #endregion

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Renders nothing while hidden; a fixed sequence number belongs to each element and
            // attribute.
            if (_isVisible)
            {
                // Open the builder tag
                __builder.OpenElement(0, "div");

                // Attributes
                __builder.AddAttribute(1, "class", "nortetix-msgbox-native nortetix-messagebox modal fade show d-block");
                __builder.AddAttribute(2, "id", _instanceId);
                __builder.AddAttribute(3, "tabindex", "-1");
                __builder.AddAttribute(4, "role", "dialog");
                __builder.AddAttribute(5, "aria-modal", "true");

                // The captured reference is what FocusModalAndTrap receives.
                __builder.AddElementReferenceCapture(6, __value => { _modalElementRef = __value; });

                // Modal Dialog Div
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "class", "modal-dialog modal-dialog-centered");
                __builder.AddAttribute(9, "role", "document");

                // Modal Content Div
                __builder.OpenElement(10, "div");
                __builder.AddAttribute(11, "class", "modal-content");

                // --- Header (Conditional) ---
                if (!string.IsNullOrEmpty(_currentTitle))
                {
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "modal-header");

                    __builder.OpenElement(14, "h5");
                    __builder.AddAttribute(15, "class", "modal-title");
                    __builder.AddContent(16, _currentTitle);
                    __builder.CloseElement(); // h5

                    __builder.AddMarkupContent(17, @"
                        ");

                    __builder.OpenElement(18, "button");
                    __builder.AddAttribute(19, "type", "button");
                    __builder.AddAttribute(20, "class", "btn-close");
                    __builder.AddAttribute(21, "aria-label", "Close");
                    // The header close button cancels with a null result.
                    __builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleModalClose));
                    __builder.CloseElement(); // button

                    __builder.CloseElement(); // div.modal-header
                }

                // --- Body ---
                __builder.OpenElement(23, "div");
                __builder.AddAttribute(24, "class", "modal-body");
                __builder.AddAttribute(25, "id", _messageBoxMessageId);
                if (_currentRequest?.Content != null)
                {
                    // The content fragment receives the shared setter and can close the box with a
                    // result value of its own.
                    __builder.AddContent(26, _currentRequest.Content(_unifiedResultSetter));
                }
                __builder.CloseElement(); // div.modal-body

                // --- Footer (Conditional: Only if ShowDefaultOkButton is true) ---
                if (_currentRequest != null && _currentRequest.ShowDefaultOkButton)
                {
                    __builder.OpenElement(27, "div");
                    __builder.AddAttribute(28, "class", "modal-footer");

                    __builder.OpenElement(29, "button");
                    __builder.AddAttribute(30, "type", "button");
                    __builder.AddAttribute(31, "class", "btn btn-primary");
                    __builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleModalClose));
                    __builder.AddContent(33, _currentRequest.OkButtonText);
                    __builder.CloseElement(); // button

                    __builder.CloseElement(); // div.modal-footer
                }

                // Done with closing
                __builder.CloseElement();// div.modal-content
                __builder.CloseElement();// div.modal-dialog
                __builder.CloseElement();// div.modal

                // Backdrop
                __builder.OpenElement(34, "div");
                // The backdrop is a sibling of the modal div, and clicking it cancels as well.
                __builder.AddAttribute(35, "class", "modal-backdrop fade show");
                __builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleModalClose));
                __builder.CloseElement(); // div
            }
        }

        #endregion
    }
}
