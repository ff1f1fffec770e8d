/*
 * Wraps a Bootstrap offcanvas panel whose open state is the two-way-bound IsOpen parameter, and
 * keeps the JS instance in step with it. OnInitialized fixes the element and title ids.
 * OnParametersSet copies backdrop and Escape settings into the pass-through attributes and checks
 * accessible naming. OnAfterRenderAsync creates the JS instance on the first render; after that it
 * shows or hides the panel whenever IsOpen differs from its value at the previous render. The
 * close button and the JS hidden event both set IsOpen to false and raise IsOpenChanged, so the
 * parent's binding follows. DisposeAsync tears down the JS side before releasing the
 * DotNetObjectReference that JS uses to reach OnBootstrapHidden.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace nortetix.UI
{
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public class P11Offcanvas : ComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] private IEventStateService EventState {  get; set; } = default!;

        /// <summary>
        /// Written inside the component as well, by CloseOffcanvas and OnBootstrapHidden, and each
        /// such change is reported through IsOpenChanged.
        /// </summary>
        [Parameter] public bool IsOpen { get; set; } = false;

        [Parameter] public EventCallback<bool> IsOpenChanged { get; set; }

        [Parameter] public OffcanvasPosition Position { get; set; } = OffcanvasPosition.Right;

        [Parameter] public string? Title { get; set; }

        [Parameter] public bool ShowCloseButton { get; set; } = true;

        [Parameter] public string? AriaLabel { get; set; }

        [Parameter] public string? AriaLabelledBy { get; set; }

        // Behavior Parameters
        [Parameter] public bool HasBackdrop { get; set; } = true;

        /// <summary>
        /// Reaches the DOM as data-bs-keyboard, written in OnParametersSet.
        /// </summary>
        [Parameter] public bool CloseOnEscape { get; set; } = true;

        /// <summary>
        /// When false, neither the configuration error alert nor the warning alert renders.
        /// </summary>
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;

        // Capture any parameters not explicitly defined above.
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object>? AdditionalAttributes { get; set; }

        // The content rendered inside the offcanvas body.
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Captured during rendering and passed to every JS show, hide and initialize call.
        /// </summary>
        protected ElementReference _offcanvasElementRef;
        /// <summary>
        /// Taken from a string "id" attribute when the caller supplies one; otherwise generated.
        /// </summary>
        protected string ElementId { get; set; } = string.Empty;
        protected string TitleId { get; set; } = string.Empty;
        /// <summary>
        /// Set on the first render; if initialization returns null, the initial show is skipped and
        /// DisposeAsync takes its fallback path.
        /// </summary>
        private IJSObjectReference? _bootstrapOffcanvasInstance;
        /// <summary>
        /// IsOpen as seen after the last render; a difference from the current value triggers a
        /// show or hide.
        /// </summary>
        private bool _previousIsOpen = false;

        /// <summary>
        /// Recomputed in every OnParametersSet, so a corrected configuration clears the alert.
        /// </summary>
        protected bool _hasConfigurationError = false;
        protected string? _showDevWarningMessage = null;

        /// <summary>
        /// Created in OnInitialized and given to the JS initialization, so JS can call
        /// OnBootstrapHidden.
        /// </summary>
        private DotNetObjectReference<P11Offcanvas>? _dotNetRef = null;

        // Calculates the final CSS class string based on the Position parameter.
        protected string CssClass
        {
            get
            {
                // Position Left gives "offcanvas-start" and Right gives "offcanvas-end"; any
                // unlisted value falls back to "offcanvas-end".
                var positionClass = Position switch
                {
                    OffcanvasPosition.Top => "offcanvas-top",
                    OffcanvasPosition.Bottom => "offcanvas-bottom",
                    OffcanvasPosition.Left => "offcanvas-start",
                    OffcanvasPosition.Right => "offcanvas-end",
                    _ => "offcanvas-end"
                };

                // Example: Left with IsOpen true gives "offcanvas offcanvas-start show"; Right
                // while closed gives "offcanvas offcanvas-end " with a trailing space.
                return $"offcanvas {positionClass} {(IsOpen ? "show" : "")}";
            }
        }

        // Determines the value for the aria-labelledby attribute based on fallback logic.
        protected string? ComputedAriaLabelledby =>
            !string.IsNullOrEmpty(AriaLabelledBy)
            ? AriaLabelledBy
            : string.IsNullOrEmpty(Title) ? null : TitleId;

        // OnInitialized: Sets up ID, trackers, etc., runs once before first render
        protected override void OnInitialized() // NOT async
        {
            // Determine ID robustly in case AdditionalAttributes is null or doesn't contain "id"
            ElementId = (AdditionalAttributes != null &&
                        AdditionalAttributes.TryGetValue("id", out var idObj) &&
                        idObj is string idStr)
                        ? idStr
                        : $"nortetix-offcanvas-{Guid.NewGuid():N}";

            // With no caller id, ElementId is "nortetix-offcanvas-" plus 32 hex digits; a
            // non-string id value is ignored. TitleId appends "-title" and is what aria-labelledby
            // falls back to when Title is set.
            TitleId = $"{ElementId}-title";

            if (AdditionalAttributes is null)
            {
                // Replaces a missing dictionary so the id and the data-bs attributes can be
                // written into it.
                AdditionalAttributes = new Dictionary<string, object>();
            }

            // Keeps the splatted id equal to ElementId, so the explicit id attribute and the
            // splatted one agree.
            AdditionalAttributes["id"] = ElementId;

            // Baseline for change detection, so a later render acts only when IsOpen really
            // changes.
            _previousIsOpen = IsOpen;
            _dotNetRef = DotNetObjectReference.Create(this);

            EventState.LogDebug(nameof(P11Offcanvas), "OnInitialized: Component assigned IDActivatePanel failed: {0}", ElementId);
        }

        protected override void OnParametersSet()
        {
            // 1. Always subscribe/sync the internal closing parameters to the DOM
            if (AdditionalAttributes is not null)
            {
                // Example: HasBackdrop false writes "false" here; this runs on every parameter
                // update, so later changes also reach the rendered attributes.
                AdditionalAttributes["data-bs-backdrop"] = HasBackdrop ? "true" : "false";
                AdditionalAttributes["data-bs-keyboard"] = CloseOnEscape ? "true" : "false";
            }

            _hasConfigurationError = false;
            _showDevWarningMessage = null;

            // 2. Strict Accessibility Enforcement
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(AriaLabel) && string.IsNullOrEmpty(AriaLabelledBy))
            {
                // A missing accessible name counts as an error rather than a warning.
                _hasConfigurationError = true;
                _showDevWarningMessage = "P11Offcanvas requires Title, AriaLabel, or AriaLabelledBy for accessibility.";

                EventState.LogDebug(nameof(P11Offcanvas), $"Configuration Error: {_showDevWarningMessage}", ElementId);
                // Returning early means the precedence warning below is never checked when the
                // error applies.
                return;
            }

            // 3. Standard Warnings
            if (!string.IsNullOrEmpty(AriaLabelledBy) && !string.IsNullOrEmpty(Title))
            {
                // Warning only; ComputedAriaLabelledby already prefers AriaLabelledBy over
                // TitleId.
                _showDevWarningMessage = "P11Offcanvas: Using both AriaLabelledBy and Title. AriaLabelledBy takes precedence.";
                EventState.LogDebug(nameof(P11Offcanvas), $"Warning: {_showDevWarningMessage}", ElementId);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (JSRuntime is null) return;

            if (firstRender)
            {
                await EventState.LogDebugAsync(nameof(P11Offcanvas), $"OnAfterRenderAsync (firstRender): Initializing JS for", ElementId);

                // Runs once; the instance receives the element and the .NET reference so JS can
                // report the panel being hidden.
                _bootstrapOffcanvasInstance = await UiUtilities.InitializeOffcanvas<P11Offcanvas>(JSRuntime, _offcanvasElementRef, _dotNetRef);

                if (IsOpen && _bootstrapOffcanvasInstance is not null)
                {
                    await EventState.LogDebugAsync(nameof(P11Offcanvas), "Initial state is OPEN. Calling ShowOffcanvas.", ElementId);
                    // A panel open from the start is shown at once; its class list already
                    // contains "show".
                    await UiUtilities.ShowOffcanvas(JSRuntime, _offcanvasElementRef);
                }
            }
            else if (IsOpen != _previousIsOpen)
            {
                // Example: the parent flips IsOpen from true to false, so this render sees false
                // against a stored true and calls HideOffcanvas.
                await EventState.LogDebugAsync(nameof(P11Offcanvas), $"IsOpen changed to {IsOpen}", ElementId);
                if (IsOpen)
                {
                    await UiUtilities.ShowOffcanvas(JSRuntime, _offcanvasElementRef);
                }
                else
                {
                    await UiUtilities.HideOffcanvas(JSRuntime, _offcanvasElementRef);
                }
            }
            // Updated after every render, the first included, so each change is acted on only
            // once.
            _previousIsOpen = IsOpen;
        }

        protected async Task CloseOffcanvas()
        {
            // Does nothing when already closed. Setting IsOpen locally and raising IsOpenChanged
            // lets the parent pass false back, and the next after-render then calls HideOffcanvas.
            if (IsOpen)
            {
                await EventState.LogDebugAsync(nameof(P11Offcanvas), $"Close button clicked. Current IsOpen: {IsOpen}", ElementId);
                IsOpen = false;
                await IsOpenChanged.InvokeAsync(IsOpen);
                await EventState.LogDebugAsync(nameof(P11Offcanvas), "IsOpen state updated to False", ElementId);
            }
        }

        /// <summary>
        /// Called from JS when the panel has been hidden there, for example by Escape or a backdrop
        /// click. The IsOpen guard skips a close the component already reported.
        /// </summary>
        [JSInvokable("OnBootstrapHidden")]
        public async Task OnBootstrapHidden()
        {
            if (IsOpen)
            {
                await EventState.LogDebugAsync(nameof(P11Offcanvas), "Received 'hidden' event from JS.", ElementId);
                IsOpen = false;
                await IsOpenChanged.InvokeAsync(IsOpen);
                // A method invoked from JS does not re-render on its own, so StateHasChanged is
                // needed to refresh the class list and let the after-render update
                // _previousIsOpen.
                StateHasChanged();
            }
        }

        public async ValueTask DisposeAsync()
        {
            await EventState.LogDebugAsync(nameof(P11Offcanvas), "Starting DisposeAsync.", ElementId);
            // Dispose the JS instance, then release the DotNetObjectReference.
            if (_dotNetRef is not null && _bootstrapOffcanvasInstance is not null)
            {
                // The panel is disposed by element id first, then the JS object reference itself;
                // a closed circuit or a cancellation is only logged.
                try
                {
                    await UiUtilities.DisposeOffcanvas(JSRuntime, ElementId);
                    await _bootstrapOffcanvasInstance.DisposeAsync();
                }
                catch (JSDisconnectedException)
                {
                    await EventState.LogDebugAsync(nameof(P11Offcanvas), "JSDisconnectedException during dispose (Circuit closed).", ElementId);
                    // Ignore
                }
                catch (OperationCanceledException)
                { 
                    await EventState.LogDebugAsync(nameof(P11Offcanvas), "OperationCanceledException during dispose.", ElementId);
                    // Ignore
                }
                catch (Exception ex)
                {
                    await EventState.LogDebugAsync(nameof(P11Offcanvas), $"Error during dispose: {ex.Message}", ElementId);
                }
                finally
                {
                    // Runs in finally so the .NET reference is released even when the JS teardown
                    // throws.
                    _dotNetRef.Dispose();
                    _dotNetRef = null;
                }
                // Returning here skips the fallback cleanup below.
                return;
            }

            // Fallback cleanup.
            if (_bootstrapOffcanvasInstance is not null)
            {
                await _bootstrapOffcanvasInstance.DisposeAsync();
                _bootstrapOffcanvasInstance = null;
            }

            if (_dotNetRef is not null)
            {
                _dotNetRef.Dispose();
                _dotNetRef = null;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The panel div is always rendered; whether it is visible depends on its classes and
            // on the JS show and hide calls.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", CssClass);
            __builder.AddAttribute(2, "tabindex", "-1");
            __builder.AddAttribute(3, "id", ElementId);
            // A null value leaves the attribute out, so aria-labelledby appears only when
            // AriaLabelledBy or Title is set.
            __builder.AddAttribute(4, "aria-labelledby", ComputedAriaLabelledby);
            __builder.AddAttribute(4, "aria-label", AriaLabel);
            // Splatted after the explicit attributes; it carries the id and the data-bs-backdrop
            // and data-bs-keyboard values.
            __builder.AddMultipleAttributes(5, AdditionalAttributes);
            __builder.AddElementReferenceCapture(6, __value => { _offcanvasElementRef = __value; });

            // Header
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "offcanvas-header");
            // With only AriaLabel set, an empty h5 still carries TitleId.
            if (!string.IsNullOrEmpty(Title))
            {
                __builder.OpenElement(9, "h5");
                __builder.AddAttribute(10, "class", "offcanvas-title");
                __builder.AddAttribute(11, "id", TitleId);
                __builder.AddContent(12, Title);
                __builder.CloseElement(); // h5
            }
            else if (!string.IsNullOrEmpty(AriaLabel))
            {
                __builder.OpenElement(13, "h5");
                __builder.AddAttribute(14, "class", "offcanvas-title");
                __builder.AddAttribute(15, "id", TitleId);
                __builder.CloseElement(); // h5
            }

            if (ShowCloseButton)
            {
                __builder.OpenElement(16, "button");
                __builder.AddAttribute(17, "type", "button");
                __builder.AddAttribute(18, "class", "btn-close text-reset");
                // The button has both Bootstrap's dismiss attribute and a Blazor click handler;
                // the handler updates IsOpen and the binding.
                __builder.AddAttribute(19, "data-bs-dismiss", "offcanvas");
                __builder.AddAttribute(20, "aria-label", "Close");
                __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseOffcanvas));
                __builder.CloseElement(); // button
            }
            __builder.CloseElement(); // div.offcanvas-header

            __builder.AddMarkupContent(22, "\r\n    ");

            // Body
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "offcanvas-body");
            // A null ChildContent renders an empty body.
            __builder.AddContent(25, ChildContent);
            __builder.CloseElement(); // div.offcanvas-body

            __builder.CloseElement(); // div.offcanvas

            // Development messages
            if (_hasConfigurationError && ShowDevelopmentErrors)
            {
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", "alert alert-danger mt-3");
                __builder.AddAttribute(28, "role", "alert");
                __builder.AddMarkupContent(29, "<strong>Konfigurationsfehler in P11Offcanvas:</strong> ");
                __builder.AddContent(30, _showDevWarningMessage);
                __builder.CloseElement(); // div.alert
            }
            else if (!string.IsNullOrEmpty(_showDevWarningMessage) && ShowDevelopmentErrors)
            {
                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "alert alert-warning mt-3");
                __builder.AddAttribute(33, "role", "alert");
                __builder.AddMarkupContent(34, "<strong>P11Offcanvas Warning:</strong> ");
                __builder.AddContent(35, _showDevWarningMessage);
                __builder.CloseElement(); // div.alert
            }
        }
    }
}
