/*
 * Validates the two password fields, asks the sign-in service to change the password and turns the
 * outcome into a translated message. On success both fields are cleared, so the form is empty
 * again.
 */
using Microsoft.AspNetCore.Components;
using pE.Services.AppState;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Manages the signed-in account: shows its e-mail and changes its password.
    /// </summary>
    public partial class AuthenticationForm : ComponentBase
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private ISignInService _signIn { get; set; } = default!;

        [Parameter] public EventCallback OnClickCancel { get; set; }

        private string? _password;
        private string? _newPassword;
        private string? _message;
        private bool _changed;

        private async Task ChangePassword()
        {
            // Reset first, so an incomplete or failed attempt never leaves an earlier success
            // showing.
            _changed = false;
            if (string.IsNullOrEmpty(_password) || string.IsNullOrEmpty(_newPassword))
            {
                _message = _appState.T("Please enter the password and the new password.");
                return;
            }

            var result = await _signIn.ChangePasswordAsync(_password, _newPassword);
            // An empty or null error counts as success. Otherwise the service's error text itself
            // is passed to T as the message.
            _changed = string.IsNullOrEmpty(result.out_err);
            _message = _appState.T(_changed ? "The password has been changed." : result.out_err!);
            if (_changed)
            {
                _password = null;
                _newPassword = null;
            }
        }
    }
}
