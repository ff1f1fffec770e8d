using Microsoft.AspNetCore.Components;
using pE.Services.AppState;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Signs out and returns the app state to its signed-out values. With IsButtonHidden the
    /// caller triggers it through TriggerLogoutAsync.
    /// </summary>
    public partial class AuthenticationLogout : ComponentBase
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private ISignInService _signIn { get; set; } = default!;

        [Parameter] public bool IsButtonHidden { get; set; }

        /// <summary>
        /// The sign-in service keeps no session in native storage, so the native app signs out
        /// the same way as the browser.
        /// </summary>
        [Parameter] public bool UseNativeFeatures { get; set; }

        public async Task TriggerLogoutAsync()
        {
            // The app state goes first: the sign-out re-renders the AuthorizeViews, which then
            // read the Guest state.
            AuthenticationUser.SignOut(_appState);
            await _signIn.SignOutAsync();
        }
    }
}
