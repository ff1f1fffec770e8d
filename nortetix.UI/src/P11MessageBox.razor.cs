/*
 * Shows one service-driven message box at a time and reports the chosen result back to whoever
 * requested it. A show request from IMessageBoxService replaces the box's title, message, buttons
 * or custom content, then triggers a render. The first render after that registers a layer with
 * IEventStateService, and the next one installs the JS focus trap. Every way of closing (footer
 * buttons, the close button, the backdrop, script-driven back navigation, or custom content
 * calling the setter) ends in the same async setter. That setter releases the layer and trap,
 * hides the box and invokes the request's SetResultCallback.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Models;
using nortetix.UI.Services;

namespace nortetix.UI
{
    /// <summary>
    /// Tells the trimmer to keep every member of the type, including the JSInvokable method that
    /// script looks up by name.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class P11MessageBox : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Drives BuildRenderTree: true from a show request until a result is set, and nothing is
        /// rendered while false.
        /// </summary>
        protected bool _isVisible = false;
        protected string _currentTitle = string.Empty;
        protected string _currentMessage = string.Empty;
        private string _currentIconClass = string.Empty;
        /// <summary>
        /// Replaced by the request's list for plain messages and cleared for custom content, so the
        /// footer never mixes both modes.
        /// </summary>
        protected List<(string Text, MessageBoxResult Result)> _currentButtons = new();

        protected string _cssClassContent = string.Empty;

        protected DialogPurpose _currentPurpose = DialogPurpose.None;
        /// <summary>
        /// Receives the synchronous result setter, so custom markup can close the box with any
        /// object as the result.
        /// </summary>
        protected Func<Action<object>, RenderFragment>? _currentCustomContent = null;
        protected RenderFragment? _currentOptionalBody = null;

        /// <summary>
        /// Holds the request whose SetResultCallback receives the result; null means no box is
        /// pending.
        /// </summary>
        private MessageBoxRequest? _currentRequest = null;

        /// <summary>
        /// Set once the focus trap is installed, and used to decide whether ReleaseModal must run.
        /// </summary>
        private bool _jsInitializedForCurrentSession = false;
        private bool _isVisibleInternal = false; // Internal sync with EventStateService layer

        // Isolated layer id per shown dialog
        private Guid _currentLayerId = Guid.Empty;

        protected ElementReference _modalElementRef;
        /// <summary>
        /// Both ids derive from the request Id in "N" form, so each shown box gets unique DOM ids;
        /// before the first request they are empty.
        /// </summary>
        protected string _instanceId => _currentLayerId != Guid.Empty ? $"p11msg_{_currentLayerId:N}" : string.Empty;
        protected string _messageBoxMessageId => _currentLayerId != Guid.Empty ? $"p11msg_body_{_currentLayerId:N}" : string.Empty;

        [Inject] private IMessageBoxService MessageBoxService { get; set; } = default!;
        [Inject] private IEventStateService EventStateService { get; set; } = default!;
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// Created once per component and handed to script in RegisterModalCallback so it can call
        /// HandleNativeBack.
        /// </summary>
        private DotNetObjectReference<P11MessageBox>? _dotNetRef;

        // Result setters, also usable by fire-and-forget custom content
        protected Func<object, Task>? _unifiedResultSetterAsync;
        protected Action<object>? _unifiedResultSetter;

        protected override void OnInitialized()
        {
            MessageBoxService.ShowMessageBoxRequested += OnShowMessageBoxRequested;
            _dotNetRef = DotNetObjectReference.Create(this);

            // Releases the layer before hiding, and copies the callback into a local and clears
            // _currentRequest before invoking it, so the box no longer points at the finished
            // request when the caller resumes.
            _unifiedResultSetterAsync = async (result) =>
            {
                await ReleaseLayerAsync();

                _isVisible = false;

                var setResultCallback = _currentRequest?.SetResultCallback;
                _currentRequest = null;
                setResultCallback?.Invoke(result);

                await InvokeAsync(StateHasChanged);
            };

            // Lets custom content close the box without awaiting: the async setter runs through
            // InvokeAsync on the renderer's dispatcher, and the returned task is not awaited here.
            _unifiedResultSetter = (result) =>
            {
                InvokeAsync(async () =>
                {
                    if (_unifiedResultSetterAsync != null)
                    {
                        await _unifiedResultSetterAsync(result);
                    }
                });
            };
        }

        /// <summary>
        /// Drops the shown box's layer and its JS focus trap; the trap is only set up while the
        /// layer is registered. A failed JS release is logged and does not stop the caller.
        /// </summary>
        private async Task ReleaseLayerAsync()
        {
            // Makes release repeatable: it returns at once when no layer is registered, for
            // example when a result arrives before the after-render registration ran.
            if (!_isVisibleInternal) return;
            _isVisibleInternal = false;
            EventStateService.UnregisterLayer(_currentLayerId);

            if (_jsInitializedForCurrentSession)
            {
                try
                {
                    await UiUtilities.ReleaseModal(JSRuntime, _instanceId);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[P11MessageBox] JS Release failed: {ex.Message}");
                }
                // Cleared after the attempt whether or not it threw, so a failed release is not
                // retried.
                _jsInitializedForCurrentSession = false;
            }
        }

        /// <summary>
        /// A new request first releases the layer of any box still shown and then overwrites its
        /// state; the earlier request's callback is not invoked here.
        /// </summary>
        private async Task OnShowMessageBoxRequested(MessageBoxRequest request)
        {
            await ReleaseLayerAsync();

            _currentRequest = request;
            // The request Id becomes the layer key and the source of the DOM ids, so registration
            // and JS calls follow the current request.
            _currentLayerId = request.Id;
            _cssClassContent = request.CssClassContent;

            _currentTitle = request.Title;
            _currentPurpose = request.Purpose;
            _currentIconClass = request.IconClass;

            if (request.CustomContent != null)
            {
                _currentCustomContent = request.CustomContent;
                _currentMessage = string.Empty;
                _currentButtons.Clear();
            }
            else
            {
                _currentCustomContent = null;
                _currentMessage = request.Message;
                // A null button list becomes empty, which makes BuildRenderTree skip the footer.
                _currentButtons = request.Buttons ?? new List<(string, MessageBoxResult)>();
            }

            _currentOptionalBody = request.CustomOptionalBody;
            _isVisible = true;

            // Reset so OnAfterRenderAsync runs the focus-trap phase again for this request.
            _jsInitializedForCurrentSession = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Runs in two passes per request: the first render after showing registers the layer and
        /// asks for another render, and the next one installs the trap on the captured element.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Nur aktiv werden, wenn die Nachricht physikalisch sichtbar sein soll UND eine ID hält
            if (!_isVisible || _currentLayerId == Guid.Empty)
            {
                return;
            }

            // Phase 1: Layer-Registrierung (Einmalig für diese spezielle Layer-ID)
            if (_isVisible && !_isVisibleInternal)
            {
                // When the id is already registered the box stays shown, but no layer or trap is
                // set up by this component.
                if (EventStateService.IsLayerRegistered(_currentLayerId))
                {
                    return; 
                }

                _isVisibleInternal = true;
                EventStateService.RegisterLayer(_currentLayerId, UiLayerType.P11MessageBox);
                // Forces the extra render in which phase 2 runs.
                StateHasChanged();
                return;
            }

            // Phase 2: JS Focus-Trap initialisieren
            if (_isVisible && _isVisibleInternal && !_jsInitializedForCurrentSession)
            {
                // Set before the first await so a render that overlaps this one does not
                // initialize the trap twice.
                _jsInitializedForCurrentSession = true;
                try
                {
                    // Yields so the current render completes before the element reference is
                    // handed to script.
                    await Task.Yield();
                    await UiUtilities.RegisterModalCallback(JSRuntime, _dotNetRef);
                    await UiUtilities.FocusModalAndTrap(JSRuntime, _modalElementRef, _instanceId, null, true, true);
                }
                catch (Exception ex)
                {
                    // Rolls back both flags and the registration; _isVisible stays true, so a
                    // later render goes through phase 1 again.
                    _jsInitializedForCurrentSession = false;
                    _isVisibleInternal = false;
                    EventStateService.UnregisterLayer(_currentLayerId);
                    Console.WriteLine($"[P11MessageBox] JS Init failed: {ex.Message}");
                }
            }
        }

        protected async Task OnStandardButtonClick(MessageBoxResult result)
        {
            if (_unifiedResultSetterAsync != null)
            {
                await _unifiedResultSetterAsync(result);
            }
        }

        /// <summary>
        /// Script passes the id of the element it is closing, and only a match with this box's id
        /// closes it, so calls meant for other modals are ignored.
        /// </summary>
        [JSInvokable("HandleNativeBack")]
        public async Task HandleNativeBack(bool isHardwareBack, string elementId)
        {
            if (elementId == _instanceId)
            {
                await HandleModalClose();
            }
        }

        /// <summary>
        /// Closing without choosing a button reports MessageBoxResult.None.
        /// </summary>
        private async Task HandleModalClose()
        {
            if (_unifiedResultSetterAsync != null)
            {
                await _unifiedResultSetterAsync(MessageBoxResult.None);
            }
        }

        /// <summary>
        /// The trap flag is captured and cleared first, and the event is unsubscribed before any
        /// await, so no new request can reopen the box during disposal.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            bool shouldReleaseJs = _jsInitializedForCurrentSession;
            _jsInitializedForCurrentSession = false;

            MessageBoxService.ShowMessageBoxRequested -= OnShowMessageBoxRequested;

            // Unregisters the last layer id if any request was ever shown, whether or not it is
            // still registered.
            if (_currentLayerId != Guid.Empty)
            {
                EventStateService.UnregisterLayer(_currentLayerId);
            }

            try
            {
                if (shouldReleaseJs)
                {
                    await UiUtilities.ReleaseModal(JSRuntime, _instanceId);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[P11MessageBox] Dispose JS Release suppressed: {ex.Message}");
            }
            finally
            {
                _isVisibleInternal = false;
                if (_dotNetRef != null)
                {
                    _dotNetRef.Dispose();
                    _dotNetRef = null;
                }
            }
        }

        // Icon-Mapper basierend auf DialogPurpose (Bootstrap-Icons)
        protected string GetPurposeIconClass() => !string.IsNullOrEmpty(_currentIconClass) ? _currentIconClass : _currentPurpose switch
        {
            DialogPurpose.Information => "bi bi-info-circle-fill text-info",
            DialogPurpose.Warning => "bi bi-exclamation-triangle-fill text-warning",
            DialogPurpose.Error => "bi bi-x-circle-fill text-danger",
            DialogPurpose.Question => "bi bi-question-circle-fill text-primary",
            DialogPurpose.Success => "bi bi-check-circle-fill text-success",
            _ => string.Empty
        };

        /// <summary>
        /// Sequence numbers are fixed per source position, and the renderer's diffing relies on
        /// that; renders nothing while the box is hidden.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!_isVisible)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "nortetix-messagebox modal fade show d-block");
            builder.AddAttribute(2, "id", _instanceId);
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", _messageBoxMessageId);
            builder.AddAttribute(6, "aria-modal", "true");
            // The captured element is what phase 2 passes to FocusModalAndTrap.
            builder.AddElementReferenceCapture(7, element => _modalElementRef = element);

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "modal-dialog modal-dialog-centered");
            builder.AddAttribute(10, "role", "document");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", $"modal-content {_cssClassContent}");

            // Header
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-header");
            string iconClass = GetPurposeIconClass();
            // The Custom purpose suppresses the icon even when the request supplied an IconClass;
            // Warning with no IconClass renders "bi bi-exclamation-triangle-fill text-warning fs-3
            // me-2".
            if (_currentPurpose != DialogPurpose.Custom && !string.IsNullOrEmpty(iconClass))
            {
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", iconClass + " fs-3 me-2");
                builder.CloseElement();
            }
            builder.OpenElement(17, "h5");
            builder.AddAttribute(18, "class", "modal-title");
            builder.AddContent(19, _currentTitle);
            builder.CloseElement();
            // With no request the value falls back to true, so the close button shows by default.
            if (_currentRequest?.ShowCloseButton ?? true)
            {
                builder.OpenElement(20, "button");
                builder.AddAttribute(21, "type", "button");
                builder.AddAttribute(22, "class", "btn-close");
                builder.AddAttribute(23, "aria-label", "Close");
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleModalClose));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(25, "\r\n\r\n                ");

            // Body
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "modal-body");
            builder.AddAttribute(28, "id", _messageBoxMessageId);
            if (_currentCustomContent != null)
            {
                // The null-forgiving operator relies on OnInitialized having set the synchronous
                // setter before any render.
                builder.AddContent(29, _currentCustomContent(_unifiedResultSetter!));
            }
            else
            {
                builder.OpenElement(30, "p");
                builder.AddContent(31, _currentMessage);
                builder.CloseElement();
                if (_currentOptionalBody != null)
                {
                    builder.OpenElement(32, "div");
                    builder.AddContent(33, _currentOptionalBody);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            // Footer
            if (_currentCustomContent == null && _currentButtons.Count > 0)
            {
                // The footer appears only for plain messages that have at least one button.
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "modal-footer");
                foreach (var button in _currentButtons)
                {
                    // Ok and Yes get primary styling and all other results secondary; with Yes and
                    // No, Yes is blue and No grey.
                    bool isPrimary = button.Result == MessageBoxResult.Ok || button.Result == MessageBoxResult.Yes;
                    builder.OpenElement(36, "button");
                    builder.AddAttribute(37, "type", "button");
                    builder.AddAttribute(38, "class", isPrimary ? "btn btn-primary" : "btn btn-secondary");
                    // The foreach variable is fresh on each pass, so each handler reports its own
                    // button's result.
                    builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnStandardButtonClick(button.Result)));
                    builder.AddContent(40, button.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Backdrop
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "modal-backdrop fade show");
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // A request with ShowCloseButton false also makes backdrop clicks do nothing, so
                // only its buttons or custom content can close it.
                if (!(_currentRequest?.ShowCloseButton ?? true))
                {
                    return Task.CompletedTask;
                }
                return HandleModalClose();
            }));
            builder.CloseElement();
        }
    }
}
