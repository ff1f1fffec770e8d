/*
 * Runs once, on first render, to restore the saved location. It reads a stored value from the
 * platform under a key built from the application name, puts it in the app state, and then looks
 * up that location to store its details and display name. Unless an exception is thrown, it then
 * marks app loading as successful and refreshes the routes.
 */
using Microsoft.AspNetCore.Components;
using pE.Services.AppState;
using pE.Services.SqlClient;
using pE.DbApp.Models;

namespace Shared.Pages
{

    public partial class Startup : ComponentBase
    {
        [Inject] private Extensions.Services.AppState.IAppState _appState { get; set; }
        [Inject] private nortetix.UI.Services.IMessageBoxService _messageBoxService { get; set; }
        [Inject] private pE.Services.Platform.IPlatformBase _platform { get; set; }

        [Inject] private Shared.Services.Db.LocationService _locationService { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender) 
        {
            try
            {
                if (firstRender)
                {
                    ScalarModel res = await _platform.GetAsync("location__" + pE.Utility.Appl.ApplicationName);
                    // This branch runs only when there is a non-empty value and no error text. A
                    // null result, or an empty value with no error, skips straight to the
                    // loading-status update without showing a message.
                    if (res != null && (String.IsNullOrEmpty(res.out_err) == true && !string.IsNullOrEmpty(res.out_value_str) == true))
                    {
                        _appState.UpdateLocation_UnixTS(res.out_value_str);

                        ReadModel<LocationModel> _res = await _locationService.SelectByUnixTS(res.out_value_str);
                        if (_res != null && _res.out_list != null && _res.out_list.Count() > 0)
                        {
                            // Only the first matching row is used, joined as Details, then " , ",
                            // then DisplayName.
                            _appState.UpdateLocationInfo(_res.out_list.First().Details + " , " + _res.out_list.First().DisplayName);
                        }
                    }
                    else if (res != null && !String.IsNullOrEmpty(res.out_err))
                    {
                        await _messageBoxService.ShowOkAsync(_appState?.T("Error") ?? "Error", _appState?.T(pE.Utility.Appl.DefaultErrorText) + " " + res.out_err);
                    }

                    // To get the Appstate change
                    _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.SUCCESS);
                    _appState.RoutesStateHasChanged();
                }
            }
            catch (System.Exception e)
            {
                // If an exception is thrown, the loading-status update and the route refresh are
                // skipped, and only this message box is shown.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText) + " " + pE.Utility.ErrorHelper.GetErrorContext(e.Message, "OnAfterRenderAsync", "C:\\Users\\devuser\\source\\repos\\pFoodGo\\Shared\\Pages\\Startup.razor", 50)); 
            }
        }
    }
}
