/*
 * Turns toast requests from IToastService into Bootstrap toasts driven by script. Each request is
 * added to _toasts and _pending, and the component re-renders; the render captures an element for
 * each toast; OnAfterRenderAsync then initializes and shows every pending toast on its element.
 * Hiding goes the other way: Dismiss or the timer hides the toast in the browser, the script calls
 * OnToastHidden, and that method disposes the script state, removes the toast and re-renders. The
 * same toast Id is the key in _toasts, _elements and the DOM id.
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
    /// Host for IToastService: every request raised after initialization is rendered as a
    /// Bootstrap toast in a container for its position, then shown through p11Js.Toast. A
    /// DurationMs of 0 means the toast stays until it is dismissed. The script reports a hidden
    /// toast back through OnToastHidden, which removes it.
    /// </summary>
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class P11Toast : ComponentBase, IDisposable
    {
        [Inject] private IToastService ToastService { get; set; } = default!;
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// Every toast still on screen, in arrival order, which is also the order they render in
        /// within each position.
        /// </summary>
        private readonly List<ToastRequest> _toasts = new();
        /// <summary>
        /// Filled by the element capture during rendering and emptied in OnToastHidden, so an entry
        /// exists only while its toast is in the DOM.
        /// </summary>
        private readonly Dictionary<Guid, ElementReference> _elements = new();
        // Toasts rendered but not yet handed to the script.
        private readonly List<ToastRequest> _pending = new();
        /// <summary>
        /// Created in OnInitialized, handed to the script so it can call OnToastHidden, and
        /// released in Dispose.
        /// </summary>
        private DotNetObjectReference<P11Toast>? _dotNetRef;

        protected override void OnInitialized()
        {
            _dotNetRef = DotNetObjectReference.Create(this);
            // Only requests raised after this subscription are shown; Dispose removes it again.
            ToastService.ShowToastRequested += OnShowToastRequested;
        }

        private async Task OnShowToastRequested(ToastRequest request)
        {
            _toasts.Add(request);
            _pending.Add(request);
            // The request can arrive outside the renderer's context, so the re-render is sent
            // through InvokeAsync.
            await InvokeAsync(StateHasChanged);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The loop walks a copy because it removes items from _pending as it goes.
            foreach (var toast in _pending.ToList())
            {
                // Each toast is removed before the awaits, so a render that completes while these
                // calls run does not hand the same toast to the script twice.
                _pending.Remove(toast);
                // This relies on the toast having been rendered, so that the capture has filled
                // its element entry.
                var element = _elements[toast.Id];
                // A toast with DurationMs 5000 gets autohide true and delay 5000; with DurationMs
                // 0 it gets autohide false and stays until it is dismissed.
                await UiUtilities.InitializeToastAsync(JSRuntime, element, _dotNetRef!, ToastId(toast.Id),
                    new { autohide = toast.DurationMs > 0, delay = toast.DurationMs });
                await UiUtilities.ShowToastAsync(JSRuntime, element);
            }
        }

        private async Task Dismiss(Guid id)
        {
            // A toast that is already gone is ignored. The removal itself happens later, in
            // OnToastHidden, once the script reports that the toast is hidden.
            if (_elements.TryGetValue(id, out var element))
            {
                await UiUtilities.HideToastAsync(JSRuntime, element);
            }
        }

        /// <summary>
        /// Called by the script once a toast is hidden, whether by its timer or by the dismiss
        /// button.
        /// </summary>
        [JSInvokable]
        public async Task OnToastHidden(string toastId)
        {
            // The script reports the DOM id string, so the search rebuilds that string for each
            // toast; an id that matches none, such as a second report, does nothing.
            var toast = _toasts.FirstOrDefault(t => ToastId(t.Id) == toastId);
            if (toast == null)
            {
                return;
            }
            // The script state is disposed while the element is still in the DOM; only after that
            // is the toast removed and the page re-rendered.
            await UiUtilities.DisposeToastAsync(JSRuntime, _elements[toast.Id], toastId);
            _toasts.Remove(toast);
            _elements.Remove(toast.Id);
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The N format gives 32 hex digits with no hyphens, so the id is one plain token.
        /// </summary>
        private static string ToastId(Guid id) => $"p11toast_{id:N}";

        /// <summary>
        /// Both BottomEnd and any value not listed here fall to the bottom-right corner.
        /// </summary>
        private static string GetPositionClass(ToastPosition position) => position switch
        {
            ToastPosition.TopStart => "top-0 start-0",
            ToastPosition.TopCenter => "top-0 start-50 translate-middle-x",
            ToastPosition.TopEnd => "top-0 end-0",
            ToastPosition.MiddleStart => "top-50 start-0 translate-middle-y",
            ToastPosition.MiddleCenter => "top-50 start-50 translate-middle",
            ToastPosition.MiddleEnd => "top-50 end-0 translate-middle-y",
            ToastPosition.BottomStart => "bottom-0 start-0",
            ToastPosition.BottomCenter => "bottom-0 start-50 translate-middle-x",
            _ => "bottom-0 end-0"
        };

        /// <summary>
        /// A non-empty IconClass always wins; otherwise Type picks an icon, and a type not listed
        /// gets none, which drops the icon element.
        /// </summary>
        private static string GetIconClass(ToastRequest toast) => !string.IsNullOrEmpty(toast.IconClass) ? toast.IconClass : toast.Type switch
        {
            ToastType.Info => "bi bi-info-circle-fill text-info",
            ToastType.Success => "bi bi-check-circle-fill text-success",
            ToastType.Warning => "bi bi-exclamation-triangle-fill text-warning",
            ToastType.Error => "bi bi-x-circle-fill text-danger",
            _ => string.Empty
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Grouping gives one fixed container per position that is in use, so toasts at the
            // same position stack inside it.
            foreach (var group in _toasts.GroupBy(t => t.Position))
            {
                builder.OpenElement(0, "div");
                // Keys on the container and on each toast keep their DOM elements in place across
                // re-renders, which the script needs because it holds state on each toast element.
                builder.SetKey(group.Key);
                builder.AddAttribute(1, "class", $"toast-container position-fixed p-3 {GetPositionClass(group.Key)}");

                foreach (var toast in group)
                {
                    builder.OpenElement(2, "div");
                    builder.SetKey(toast.Id);
                    builder.AddAttribute(3, "id", ToastId(toast.Id));
                    builder.AddAttribute(4, "class", "toast");
                    // Assertive toasts get role alert; every other AriaLiveMode, including null,
                    // gets role status.
                    builder.AddAttribute(5, "role", toast.AriaLiveMode == "assertive" ? "alert" : "status");
                    builder.AddAttribute(6, "aria-live", toast.AriaLiveMode);
                    builder.AddAttribute(7, "aria-atomic", "true");
                    // The capture runs again on each render, keeping the stored element current
                    // for the Dismiss and OnToastHidden calls.
                    builder.AddElementReferenceCapture(8, element => _elements[toast.Id] = element);

                    builder.OpenElement(9, "div");
                    builder.AddAttribute(10, "class", "toast-header");
                    string iconClass = GetIconClass(toast);
                    if (!string.IsNullOrEmpty(iconClass))
                    {
                        builder.OpenElement(11, "i");
                        builder.AddAttribute(12, "class", iconClass + " me-2");
                        builder.AddAttribute(13, "aria-hidden", "true");
                        builder.CloseElement();
                    }
                    builder.OpenElement(14, "strong");
                    builder.AddAttribute(15, "class", "me-auto");
                    builder.AddContent(16, toast.Title);
                    builder.CloseElement();
                    if (toast.IsDismissible)
                    {
                        builder.OpenElement(17, "button");
                        builder.AddAttribute(18, "type", "button");
                        builder.AddAttribute(19, "class", "btn-close");
                        builder.AddAttribute(20, "aria-label", "Close");
                        // The lambda captures this toast's Id, so each close button hides only its
                        // own toast.
                        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Dismiss(toast.Id)));
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    builder.OpenElement(22, "div");
                    builder.AddAttribute(23, "class", "toast-body");
                    // CustomContent, when set, replaces Message entirely.
                    if (toast.CustomContent != null)
                    {
                        builder.AddContent(24, toast.CustomContent);
                    }
                    else
                    {
                        builder.AddContent(25, toast.Message);
                    }
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }
        }

        /// <summary>
        /// Unsubscribing stops requests from reaching a removed component, and disposing the
        /// reference stops the script from calling back into it.
        /// </summary>
        public void Dispose()
        {
            ToastService.ShowToastRequested -= OnShowToastRequested;
            _dotNetRef?.Dispose();
        }
    }
}
