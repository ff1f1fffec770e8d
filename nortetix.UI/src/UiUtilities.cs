/*
 * Wraps calls from Blazor components into JavaScript functions under the global p11Js object, and
 * picks a readable label colour for a background. Each wrapper forwards its arguments, in the
 * order given, to one named JS function. Most go through InvokeVoidSafeAsync, which swallows every
 * failure. The rest call IJSRuntime directly, so their exceptions reach the caller. Components
 * usually pass a DotNetObjectReference so the JS side can call back into .NET, and they pair each
 * initialize, focus or show call with the matching release, hide or dispose call, keyed by the
 * same element id or instance id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;


namespace nortetix.UI
{
    public static class UiUtilities
    {
        #region Core kernel & wrappers
        /// <summary>
        /// Fire-and-forget form of InvokeVoidAsync used by most wrappers here. It returns normally
        /// whether or not the JS call succeeded, so callers cannot tell a failed call from a
        /// completed one. The args array is handed on as is, so the JS function gets the same
        /// positional arguments.
        /// </summary>
        public static async ValueTask InvokeVoidSafeAsync(this IJSRuntime jsRuntime, string identifier, params object?[] args)
        {
            // A null runtime is treated as "nothing to do" rather than an error, so wrappers can
            // be called before injection or after teardown without a NullReferenceException.
            if (jsRuntime == null) { return; }
            // The specific catches cover a lost circuit, a renderer going away, and a disposed
            // runtime. The final catch of Exception also absorbs anything else, including errors
            // thrown inside the JS function.
            try
            {
                await jsRuntime.InvokeVoidAsync(identifier, args);
            }
            catch (JSDisconnectedException) { }
            catch (TaskCanceledException ex) when (ex.Message.Contains("browser renderer with ID")) { }
            catch (ObjectDisposedException) { }
            catch (Exception) { }
        }

        #region contrast

        /// <summary>
        /// Returns the label variant to draw on a given background. forceHighContrast wins over the
        /// background. A null background, or any value not listed, yields null, so callers must
        /// handle the no-choice case.
        /// </summary>
        public static LabelVariant? GetContrastingLabelVariant(BackgroundVariant? backgroundVariant, bool forceHighContrast)
        {
            // With forceHighContrast set, the result is Dark even for a Dark background, since the
            // switch below is never reached.
            if (forceHighContrast) return LabelVariant.Dark;
            // Primary, Secondary, Success, Danger and Dark get White labels; every other listed
            // background, including all *_Subtle ones and Transparent, gets Dark. For example,
            // Warning gives Dark, Primary gives White, and null falls to the discard arm and gives
            // null.
            return backgroundVariant switch
            {
                BackgroundVariant.Primary => LabelVariant.White,
                BackgroundVariant.Secondary => LabelVariant.White,
                BackgroundVariant.Success => LabelVariant.White,
                BackgroundVariant.Danger => LabelVariant.White,
                BackgroundVariant.Dark => LabelVariant.White,
                BackgroundVariant.Info => LabelVariant.Dark,
                BackgroundVariant.Warning => LabelVariant.Dark,
                BackgroundVariant.Light => LabelVariant.Dark,
                BackgroundVariant.White => LabelVariant.Dark,
                BackgroundVariant.Body => LabelVariant.Dark,
                BackgroundVariant.Body_Secondary => LabelVariant.Dark,
                BackgroundVariant.Body_Tertiary => LabelVariant.Dark,
                BackgroundVariant.Transparent => LabelVariant.Dark,
                BackgroundVariant.Primary_Subtle => LabelVariant.Dark,
                BackgroundVariant.Secondary_Subtle => LabelVariant.Dark,
                BackgroundVariant.Success_Subtle => LabelVariant.Dark,
                BackgroundVariant.Danger_Subtle => LabelVariant.Dark,
                BackgroundVariant.Warning_Subtle => LabelVariant.Dark,
                BackgroundVariant.Info_Subtle => LabelVariant.Dark,
                BackgroundVariant.Light_Subtle => LabelVariant.Dark,
                BackgroundVariant.Dark_Subtle => LabelVariant.Dark,
                _ => null,
            };
        }

        #endregion
        #endregion



        #region Native modal features
        /// <summary>
        /// Sets up the native modal layer for a component by first registering its .NET reference
        /// and then applying the swipe setting. Both steps use the safe invoke, so this completes
        /// even if the JS side is missing or disconnected.
        /// </summary>
        public static async Task InitializeP11Navigation<T>(IJSRuntime jsRuntime, DotNetObjectReference<T> dotNetRef, bool enableSwipe, bool isAndroid)
            where T : class
        {
            // Registration is awaited before the swipe setting is sent, so the JS side already
            // holds the callback reference when swipe handling is switched on.
            await RegisterEventStateService(jsRuntime, dotNetRef);
            await SetSwipeEnabled(jsRuntime, enableSwipe);

            _ = isAndroid;
        }

        /// <summary>
        /// Registers the component with the event state service.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "registerEventStateService")]
        public static async ValueTask RegisterEventStateService<T>(IJSRuntime jsRuntime, DotNetObjectReference<T> dotNetRef)
            where T : class
        {
            await jsRuntime.InvokeVoidSafeAsync("p11Js.ModalNative.registerEventStateService", dotNetRef);
        }

        /// <summary>
        /// Allows global toggling of edge-swipe detection.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "setSwipeEnabled")]
        public static ValueTask SetSwipeEnabled(IJSRuntime jsRuntime, bool enabled)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.ModalNative.setSwipeEnabled", enabled);

        /// <summary>
        /// Uses InvokeVoidAsync directly, unlike its neighbours, so a missing function or lost
        /// circuit throws to the caller here.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "forceReset")]
        public static ValueTask ClearAllModals(IJSRuntime jsRuntime)
            => jsRuntime.InvokeVoidAsync("p11Js.ModalNative.forceReset");

        /// <summary>
        /// The config object is serialized to JSON by the runtime, so its public property names are
        /// what the JS function receives.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "updateConfiguration")]
        public static ValueTask SyncSwipeConfig(IJSRuntime jsRuntime, object config)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.ModalNative.updateConfiguration", config);
        #endregion


        #region Free...
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "setDebugMode")]
        public static ValueTask SetJsDebugMode(IJSRuntime jsRuntime, bool enabled)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.Utility.setDebugMode", enabled);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "clearBodyStyles")]
        public static ValueTask ClearBodyStyles(IJSRuntime jsRuntime)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.Utility.clearBodyStyles");
        #endregion

        #region Drawer
        /// <summary>
        /// Passes the element, its id, the position string, both flags and the drawer's .NET
        /// reference. It calls the runtime directly, so failures propagate; the matching
        /// ReleaseDrawerNative below uses the safe form and passes only the id.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.DrawerNative", "focusDrawerAndTrapNative")]
        public static ValueTask FocusDrawerAndTrapNative(IJSRuntime jsRuntime, ElementReference element, string elementId, string position, bool preventScroll, bool enableFocusTrap, DotNetObjectReference<P11DrawerNative> dotNetCompRef)
            => jsRuntime.InvokeVoidAsync("p11Js.DrawerNative.focusDrawerAndTrapNative", element, elementId, position, preventScroll, enableFocusTrap, dotNetCompRef);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.DrawerNative", "releaseDrawerNative")]
        public static ValueTask ReleaseDrawerNative(IJSRuntime jsRuntime, string elementId)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.DrawerNative.releaseDrawerNative", elementId);
        #endregion
        #region Floating Panel
        /// <summary>
        /// The resizeHandle parameter is the last argument, but header comes before the .NET
        /// reference. Keep this order matched to the JS function's signature, since arguments are
        /// positional.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.FloatingPanel", "initializeFloatingPanel")]
        public static ValueTask InitializeFloatingPanelAsync(IJSRuntime jsRuntime, ElementReference element, string elementId, ElementReference header, DotNetObjectReference<P11FloatingPanel> dotNetCompRef, ElementReference resizeHandle) =>
            jsRuntime.InvokeVoidAsync("p11Js.FloatingPanel.initializeFloatingPanel", element, elementId, header, dotNetCompRef, resizeHandle);

        /// <summary>
        /// Calls the runtime directly, so releasing after the circuit is gone throws rather than
        /// being ignored.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.FloatingPanel", "releaseFloatingPanel")]
        public static ValueTask ReleaseFloatingPanelAsync(IJSRuntime jsRuntime, string elementId) =>
            jsRuntime.InvokeVoidAsync("p11Js.FloatingPanel.releaseFloatingPanel", elementId);
        #endregion Floating Panel

        #region ProgressBar
        /// <summary>
        /// Sends the styling values as plain strings, passed through unchanged, together with the
        /// animation flag to the JS function, targeting elements by the given class name.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ProgressBar", "setProgressBarStyles")]
        public static ValueTask SetProgressBarStylesAsync(IJSRuntime jsRuntime, string elementClass, string color,
            string height, string radius, string trackColor, bool isAnimated) =>
            jsRuntime.InvokeVoidAsync("p11Js.ProgressBar.setProgressBarStyles", elementClass, color, height, radius, trackColor, isAnimated);
        #endregion ProgressBar


        #region Modal
        /// <summary>
        /// Native modal focus: takes the element, its id, an id whose element is passed for focus
        /// restoring, and a scroll flag. No .NET reference is sent, and failures propagate; the
        /// paired release below swallows them.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "focusModalAndTrapModalNative")]
        public static ValueTask FocusModalAndTrapModalNative(IJSRuntime jsRuntime, ElementReference element, string elementId, string restoreFocusId, bool preventScroll)
            => jsRuntime.InvokeVoidAsync("p11Js.ModalNative.focusModalAndTrapModalNative", element, elementId, restoreFocusId, preventScroll);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.ModalNative", "releaseModalNative")]
        public static ValueTask ReleaseModalFocusModalNative(IJSRuntime jsRuntime, string elementId)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.ModalNative.releaseModalNative", elementId);
        #endregion Modal


        #region Focus trap modal
        /// <summary>
        /// Same JS function as FocusModalAndTrap in the overlay region, but this form adds
        /// closeOnOutsideClick and the P11Modal reference as a sixth argument.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Modal", "focusModalAndTrap")]
        public static ValueTask FocusModalAndTrapAsync(IJSRuntime jsRuntime, ElementReference element, string elementId, string restoreFocusId, bool preventScroll, bool closeOnOutsideClick, DotNetObjectReference<P11Modal> dotNetCompRef) =>
            jsRuntime.InvokeVoidAsync("p11Js.Modal.focusModalAndTrap", element, elementId, restoreFocusId, preventScroll, closeOnOutsideClick, dotNetCompRef);

        /// <summary>
        /// Calls the same JS function as ReleaseModal below; both call the runtime directly.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Modal", "releaseModal")]
        public static ValueTask ReleaseModalAsync(IJSRuntime jsRuntime, string elementId) =>
            jsRuntime.InvokeVoidAsync("p11Js.Modal.releaseModal", elementId);
        #endregion Focus trap modal


        #region Toast
        /// <summary>
        /// The options object is serialized by the runtime. The toastId passed here should be
        /// reused for DisposeToastAsync, which sends the element together with that id.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Toast", "initializeToast")]
        public static ValueTask InitializeToastAsync(IJSRuntime jsRuntime, ElementReference element, DotNetObjectReference<P11Toast> dotNetRef, string toastId, object options) =>
            jsRuntime.InvokeVoidAsync("p11Js.Toast.initializeToast", element, dotNetRef, toastId, options);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Toast", "showToast")]
        public static ValueTask ShowToastAsync(IJSRuntime jsRuntime, ElementReference element) =>
            jsRuntime.InvokeVoidAsync("p11Js.Toast.showToast", element);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Toast", "hideToast")]
        public static ValueTask HideToastAsync(IJSRuntime jsRuntime, ElementReference element) =>
            jsRuntime.InvokeVoidAsync("p11Js.Toast.hideToast", element);

        /// <summary>
        /// Calls the runtime directly, so disposing during circuit teardown can throw; callers in a
        /// dispose path need their own handling.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Toast", "disposeToast")]
        public static ValueTask DisposeToastAsync(IJSRuntime jsRuntime, ElementReference element, string toastId) =>
            jsRuntime.InvokeVoidAsync("p11Js.Toast.disposeToast", element, toastId);
        #endregion Toast


        #region Focus
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "focusElement")]
        public static ValueTask FocusElementAsync(IJSRuntime jsRuntime, ElementReference element)
            => jsRuntime.InvokeVoidAsync("p11Js.Utility.focusElement", element);

        /// <summary>
        /// Forwards the whole KeyboardEventArgs, serialized, with the container element, so the JS
        /// function sees the key and modifier fields.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "handleTabTrap")]
        public static ValueTask HandleTabTrapAsync(IJSRuntime jsRuntime, KeyboardEventArgs args, ElementReference element)
            => jsRuntime.InvokeVoidAsync("p11Js.Utility.handleTabTrap", args, element);

        #endregion Focus


        #region Offcanvas
        /// <summary>
        /// The only wrapper returning a value. The IJSObjectReference it yields is IAsyncDisposable
        /// and belongs to the caller. ShowOffcanvas and HideOffcanvas take an object target, which
        /// can be that reference.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Offcanvas", "initializeOffcanvas")]
        public static ValueTask<IJSObjectReference> InitializeOffcanvas<T>(IJSRuntime jsRuntime, ElementReference element, DotNetObjectReference<T> dotNetObjectRef)
            where T : class =>
            jsRuntime.InvokeAsync<IJSObjectReference>("p11Js.Offcanvas.initializeOffcanvas", element, dotNetObjectRef);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Offcanvas", "showOffcanvas")]
        public static ValueTask ShowOffcanvas(IJSRuntime jsRuntime, object offcanvasTarget)
            => jsRuntime.InvokeVoidAsync("p11Js.Offcanvas.showOffcanvas", offcanvasTarget);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Offcanvas", "hideOffcanvas")]
        public static ValueTask HideOffcanvas(IJSRuntime jsRuntime, object offcanvasTarget)
            => jsRuntime.InvokeVoidAsync("p11Js.Offcanvas.hideOffcanvas", offcanvasTarget);

        /// <summary>
        /// Dispose takes the element id rather than the object reference, and uses the safe form so
        /// teardown never throws.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Offcanvas", "disposeOffcanvas")]
        public static ValueTask DisposeOffcanvas(IJSRuntime jsRuntime, string elementId)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.Offcanvas.disposeOffcanvas", elementId);
        #endregion Offcanvas




        #region OVERLAY
        /// <summary>
        /// Show takes the element reference, while hide below takes only an id, so the element must
        /// carry that id for the pair to match.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "showSimpleOverlay")]
        public static ValueTask ShowSimpleOverlay(IJSRuntime jsRuntime, ElementReference element, bool preventScroll) =>
            jsRuntime.InvokeVoidAsync("p11Js.Utility.showSimpleOverlay", element, preventScroll);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "hideSimpleOverlay")]
        public static ValueTask HideSimpleOverlay(IJSRuntime jsRuntime, string elementId) =>
            jsRuntime.InvokeVoidAsync("p11Js.Utility.hideSimpleOverlay", elementId);

        /// <summary>
        /// Five-argument call to the JS modal trap without a .NET reference. closeOnOutsideClick
        /// defaults to true when omitted.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Modal", "focusModalAndTrap")]
        public static ValueTask FocusModalAndTrap(IJSRuntime jsRuntime, ElementReference element, string elementId, string restoreFocusId, bool preventScroll, bool closeOnOutsideClick = true)
            => jsRuntime.InvokeVoidAsync("p11Js.Modal.focusModalAndTrap", element, elementId, restoreFocusId, preventScroll, closeOnOutsideClick);

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Modal", "releaseModal")]
        public static ValueTask ReleaseModal(IJSRuntime jsRuntime, string elementId)
            => jsRuntime.InvokeVoidAsync("p11Js.Modal.releaseModal", elementId);
        #endregion OVERLAY

        #region CUSTOM JS CODE
        /// <summary>
        /// Both this and RegisterNativeMsgBoxCallback send to the same JS function,
        /// p11Js.Modal.registerEventStateService, differing only in the .NET reference type.
        /// RegisterEventStateService above targets p11Js.ModalNative instead.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Modal", "registerEventStateService")]
        public static ValueTask RegisterModalCallback(IJSRuntime jsRuntime, DotNetObjectReference<P11MessageBox> dotNetRef)
            => jsRuntime.InvokeVoidAsync("p11Js.Modal.registerEventStateService", dotNetRef);

        /// <summary>
        /// Unlike the others, this attribute names the .NET type P11MsgBoxNative, so the trimmer
        /// keeps all of that type's members reachable.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(P11MsgBoxNative))]
        public static ValueTask RegisterNativeMsgBoxCallback(IJSRuntime jsRuntime, DotNetObjectReference<P11MsgBoxNative> dotNetRef)
            => jsRuntime.InvokeVoidAsync("p11Js.Modal.registerEventStateService", dotNetRef);
        #endregion CUSTOM JS CODE


        #region Diagnostics
        /// <summary>
        /// Plain data holder for a base z-index plus named layer values.
        /// </summary>
        public class UiConfigResponse
        {
            public int BaseZIndex { get; set; }
            /// <summary>
            /// Initialized to an empty dictionary, so a newly constructed instance has an empty
            /// Layers rather than a null one.
            /// </summary>
            public Dictionary<string, int> Layers { get; set; } = new();
        }
        #endregion

        #region SWIPE
        /// <summary>
        /// Page swipe setup and release both use the safe form, so either can run after disconnect
        /// without throwing; they are matched by elementId.
        /// </summary>
        public static ValueTask InitPageSwipeAsync(IJSRuntime jsRuntime, ElementReference elementRef, string elementId, DotNetObjectReference<P11PageNative> dotNetHelper)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.PageNative.initPageSwipe", elementRef, elementId, dotNetHelper);

        public static ValueTask ReleasePageSwipeAsync(IJSRuntime jsRuntime, string elementId)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.PageNative.releasePageSwipe", elementId);
        #endregion


        #region Carousel
        // --- Lifecycle ---

        public static async ValueTask InitializeCarouselAsync<T>(
            IJSRuntime jsRuntime,
            ElementReference element,
            string instanceId,
            DotNetObjectReference<T> dotNetRef)
            where T : class
        {
            // Awaiting the safe call means initialization never throws; a failed setup goes
            // unnoticed here.
            await jsRuntime.InvokeVoidSafeAsync(
                "p11Js.Carousel.initialize", element, instanceId, dotNetRef);
        }

        public static async ValueTask DisposeCarouselAsync(
            IJSRuntime jsRuntime, string instanceId)
        {
            await jsRuntime.InvokeVoidSafeAsync(
                "p11Js.Carousel.dispose", instanceId);
        }

        // --- Querying ---

        public static async ValueTask<int> GetWindowWidthAsync(
            IJSRuntime jsRuntime)
        {
            // Not routed through the safe form, since a value is needed. A disconnect throws, and
            // the JS result must deserialize to an int.
            return await jsRuntime.InvokeAsync<int>(
                "p11Js.Carousel.getWindowWidth");
        }

        /// <summary>
        /// Passes the direction string and the before and after item counts unchanged; any
        /// validation of them is left to the JS side.
        /// </summary>
        public static async ValueTask RotateCarouselSelectionAsync(
            IJSRuntime jsRuntime,
            ElementReference element,
            string direction,
            int itemsBefore,
            int itemsAfter)
        {
            await jsRuntime.InvokeVoidSafeAsync(
                "p11Js.Carousel.rotateSelection", element, direction, itemsBefore, itemsAfter);
        }
        #endregion

        #region CHART
        /// <summary>
        /// Chart lifecycle calls are keyed by instanceId; initialize, updateData and dispose must
        /// use the same id.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Chart", "initialize")]
        public static ValueTask InitializeChartAsync<T>(
            IJSRuntime jsRuntime,
            ElementReference canvas,
            string instanceId,
            DotNetObjectReference<T> dotNetRef,
            nortetix.UI.Models.P11ChartConfig config)
            where T : class
        {
            // The argument order sent is instanceId, canvas, config, dotNetRef, not the parameter
            // order. The JS function receives them positionally, so keep this order matched to its
            // signature.
            return jsRuntime.InvokeVoidSafeAsync("p11Js.Chart.initialize", instanceId, canvas, config, dotNetRef);
        }

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Chart", "updateData")]
        public static ValueTask UpdateChartDataAsync(
            IJSRuntime jsRuntime,
            string instanceId,
            nortetix.UI.Models.P11ChartConfig config)
        {
            return jsRuntime.InvokeVoidSafeAsync("p11Js.Chart.updateData", instanceId, config);
        }

        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Chart", "dispose")]
        public static ValueTask DisposeChartAsync(
            IJSRuntime jsRuntime,
            string instanceId)
        {
            return jsRuntime.InvokeVoidSafeAsync("p11Js.Chart.dispose", instanceId);
        }

        /// <summary>
        /// Targets a function directly on p11Js rather than a sub-object, and calls the runtime
        /// directly, so failures propagate.
        /// </summary>
        public static ValueTask SetChartEventRef<T>(IJSRuntime js, DotNetObjectReference<T> dotNetRef) where T: class
            => js.InvokeVoidAsync("p11Js.setChartEventRef", dotNetRef);
        #endregion
        #region Misc.

        /// <summary> Toggles a class on document.body. </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, "p11Js.Utility", "toggleBodyClass")]
        public static ValueTask ToggleBodyClass(IJSRuntime jsRuntime, string className, bool force)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.Utility.toggleBodyClass", className, force);

        /// <summary>
        /// Hands the EventStateService reference to a top-level p11Js function through the safe
        /// form, so registration quietly does nothing when no circuit is available.
        /// </summary>
        public static ValueTask SetEventStateRef(IJSRuntime jsRuntime, DotNetObjectReference<Services.EventStateService> dotNetRef)
            => jsRuntime.InvokeVoidSafeAsync("p11Js.setEventStateRef", dotNetRef);
        #endregion
    }
}
