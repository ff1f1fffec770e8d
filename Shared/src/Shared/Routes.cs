/*
 * Chooses the app's root content from the loading status in the injected app state. Once the app
 * is ready it shows the router with theme, toast and message box. While waiting to restart it
 * shows a reload spinner. During startup it shows the Startup page with a message box, and in any
 * other state it shows AppStartup. The component re-renders whenever the state raises
 * OnRoutesStateHasChanged, subscribing on init and unsubscribing on dispose, and it appends a
 * JSlogger after whichever branch runs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using nortetix.UI;
using pE.Pages;
using pE.Services.AppState;

namespace Shared
{
    public class Routes : ComponentBase, IDisposable
    {
        [Inject]
        private NavigationManager _navigationManager { get; set; } = default!;

        [Inject]
        private IAppStateBase _appState { get; set; } = default!;

        /// <summary>
        /// Subscribing here means each later OnRoutesStateHasChanged re-runs BuildRenderTree, which
        /// is how a status change switches the branch shown.
        /// </summary>
        protected override void OnInitialized()
        {
            if (_appState != null)
                _appState.OnRoutesStateHasChanged += HandleStateChange;
        }

        /// <summary>
        /// InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the event may be
        /// raised from outside that context.
        /// </summary>
        private void HandleStateChange() => InvokeAsync(StateHasChanged);

        /// <summary>
        /// Removes the same handler that OnInitialized added, so the state service stops holding a
        /// reference to this component and no longer calls it after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_appState != null)
                _appState.OnRoutesStateHasChanged -= HandleStateChange;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (_appState.AppLoadingStatus == APP_LOADING_STATUS.APP_READY)
            {
                // For a matched route, the page renders through RouteView with MainLayout as the
                // default layout. FocusOnNavigate then moves focus to the first h1 after each
                // navigation.
                RenderFragment<RouteData> found = routeData => inner =>
                {
                    inner.OpenComponent<RouteView>(3);
                    inner.AddComponentParameter(4, "RouteData", routeData);
                    inner.AddComponentParameter(5, "DefaultLayout", typeof(Layout.MainLayout));
                    // Keying by SelectedLanguage gives the RouteView a new key whenever the
                    // language changes, so it is discarded and rebuilt rather than diffed, which
                    // re-creates the current page.
                    inner.SetKey(_appState.SelectedLanguage);
                    inner.CloseComponent();

                    inner.OpenComponent<FocusOnNavigate>(6);
                    inner.AddComponentParameter(7, "RouteData", routeData);
                    inner.AddComponentParameter(8, "Selector", "h1");
                    inner.CloseComponent();
                };

                RenderFragment notFound = inner =>
                {
                    inner.OpenComponent<LayoutView>(9);
                    inner.AddComponentParameter(10, "Layout", typeof(Layout.MainLayout));
                    // Rendering this content calls NavigateTo("/") with forceLoad and replace set
                    // to false. Any unmatched URL therefore goes to the root through client-side
                    // navigation and adds a history entry.
                    inner.AddAttribute(11, "ChildContent", (RenderFragment)(_ =>
                    {
                        _navigationManager.NavigateTo("/", false, false);
                    }));
                    inner.CloseComponent();
                };

                // Sequence numbers stay hard-coded so the renderer can match frames between
                // renders. Theme and toast exist only in the ready state, the message box also
                // while Startup runs.
                builder.OpenComponent<Router>(0);
                builder.AddComponentParameter(1, "AppAssembly", typeof(Layout.MainLayout).Assembly);
                builder.AddAttribute(2, "Found", found);
                builder.AddAttribute(12, "NotFound", notFound);
                builder.CloseComponent();

                // Theme
                builder.OpenComponent<P11ThemeStyle>(13);
                builder.CloseComponent();
                // Toaster
                builder.OpenComponent<P11Toast>(14);
                builder.CloseComponent();
                // MessageBox
                builder.OpenComponent<P11MessageBox>(15);
                builder.CloseComponent();
            }
            else if (_appState.AppLoadingStatus == APP_LOADING_STATUS.READY_TO_RESTART)
            {
                // Shown while the status is READY_TO_RESTART: a full-screen centered spinner with
                // a visually hidden label and a visible reloading message.
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "d-flex justify-content-center align-items-center vh-100 bg-light");

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "text-center");

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "spinner-border text-secondary");
                builder.AddAttribute(22, "role", "status");
                builder.AddAttribute(23, "style", "width: 3rem; height: 3rem;");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "visually-hidden");
                builder.AddContent(26, _appState.T("Loading..."));
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "mt-3 text-secondary fw-semibold");
                builder.AddContent(29, _appState?.T("Reloading application..."));
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
            else if (_appState.AppLoadingStatus == APP_LOADING_STATUS.APP_READY_STARTUP)
            {
                builder.OpenComponent<Pages.Startup>(30);
                builder.CloseComponent();
                // Startup awaits its error box, which needs a host to ever close.
                builder.OpenComponent<P11MessageBox>(31);
                builder.CloseComponent();
            }
            else
            {
                // Every status not matched above renders AppStartup and passes it this assembly.
                builder.OpenComponent<AppStartup>(32);
                builder.AddComponentParameter(33, "Assembly", typeof(Routes).Assembly);
                builder.CloseComponent();
            }

            // Placed after all the branches, so JSlogger renders in every loading state. Its
            // sequence number 34 is not used by any branch.
            builder.OpenComponent<JSlogger>(34);
            builder.CloseComponent();
        }
    }
}
