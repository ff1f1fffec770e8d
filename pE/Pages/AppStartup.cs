using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;

namespace pE.Pages
{
    /// <summary>
    /// Boot screen. After its first render it initialises global state and the language and moves
    /// the status to APP_READY_STARTUP (the app's Startup runs next); shown again once that Startup
    /// has set SUCCESS, it moves the status to APP_READY. Each step re-renders the root.
    /// </summary>
    public class AppStartup : ComponentBase
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private IGlobalStateBase _globalState { get; set; } = default!;
        [Inject] private IPlatformBase _platform { get; set; } = default!;

        /// <summary>
        /// The app's assembly, as the root passes it; the start-up steps need nothing from it.
        /// </summary>
        [Parameter] public Assembly? Assembly { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-content-center align-items-center vh-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "spinner-border text-secondary");
            builder.AddAttribute(4, "role", "status");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "visually-hidden");
            builder.AddContent(7, _appState.T("Loading..."));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (_appState.AppLoadingStatus == APP_LOADING_STATUS.SUCCESS)
            {
                _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.APP_READY);
                _appState.RoutesStateHasChanged();
            }
            else if (firstRender)
            {
                await _globalState.EnsureInitializedAsync();

                // The stored language, "EN" when none is stored or it cannot be read.
                var res = await _platform.GetAsync(_globalState.LocalStorage.language + Appl.ApplicationName);
                if (res != null && !string.IsNullOrEmpty(res.out_err))
                    await _appState.Error("[AppStartup] language: " + res.out_err);
                _appState.UpdateSelectedLanguage(string.IsNullOrEmpty(res?.out_value_str) ? "EN" : res.out_value_str);

                _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.APP_READY_STARTUP);
                _appState.RoutesStateHasChanged();
            }
        }
    }
}
