/*
 * Collects e-mail and password either to sign in or to register, calls the sign-in service, and
 * sends every outcome through SignedIn. Registering is followed by a sign-in with the same
 * credentials. A successful sign-in is kept only once the user could be put into the app state;
 * otherwise the service sign-in is undone and the error is shown. Visibility is a two-way binding:
 * the parent's Visible is copied in, and every local change is reported through VisibleChanged.
 */
using Microsoft.AspNetCore.Components;
using nortetix.UI;
using pE.Services.AppState;
using pE.Services.Dam;

namespace pE.Services.Authentication
{
    /// <summary>
    /// The login dialog: a sign-in section and a register section, each with e-mail and password.
    /// A refusal or an empty field shows its message and keeps the dialog open; success puts the
    /// user into the app state and closes the dialog.
    /// </summary>
    public partial class AuthenticationLogin : ComponentBase
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private IDamBase _dam { get; set; } = default!;
        [Inject] private ISignInService _signIn { get; set; } = default!;

        [Parameter] public EventCallback OnClose { get; set; }
        [Parameter] public bool IsOpenButtonHidden { get; set; }
        [Parameter] public string? CssClassContent { get; set; }
        [Parameter] public string? CssClassHeader { get; set; }
        [Parameter] public string? CssClassBody { get; set; }
        [Parameter] public string? CssClassFooter { get; set; }
        [Parameter] public string? CssClassButton { get; set; }
        [Parameter] public BackgroundVariant? AccordionHeaderBackgroundVariant1 { get; set; }
        [Parameter] public BackgroundVariant? AccordionHeaderBackgroundVariant2 { get; set; }
        [Parameter] public string? LoginText { get; set; }
        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

        private readonly Guid _id = Guid.NewGuid();
        private bool _visible;
        private string? _message;
        private string? _signInEmail;
        private string? _signInPassword;
        private string? _registerEmail;
        private string? _registerPassword;

        protected override void OnParametersSet()
        {
            // Runs on every parameter update, so the parent's Visible overrides a local open or
            // close as soon as the parent re-renders with it.
            _visible = Visible;
        }

        private async Task Open()
        {
            await OnVisibleChanged(true);
        }

        private async Task OnVisibleChanged(bool visible)
        {
            _visible = visible;
            await VisibleChanged.InvokeAsync(visible);
        }

        private async Task SignIn()
        {
            // The e-mail needs a non-blank character, but the password only has to be non-empty. A
            // password made of spaces passes and is sent as typed.
            if (string.IsNullOrWhiteSpace(_signInEmail) || string.IsNullOrEmpty(_signInPassword))
            {
                _message = _appState.T("Please enter e-mail and password.");
                return;
            }
            // The trimmed e-mail goes both to the service and to the app state, and out_value_str
            // of the result is handed on as the user's Unix timestamp.
            var result = await _signIn.SignInAsync(_signInEmail.Trim(), _signInPassword);
            await SignedIn(result.out_err, result.out_value_str, _signInEmail.Trim());
        }

        private async Task Register()
        {
            if (string.IsNullOrWhiteSpace(_registerEmail) || string.IsNullOrEmpty(_registerPassword))
            {
                _message = _appState.T("Please enter e-mail and password.");
                return;
            }
            var email = _registerEmail.Trim();
            var result = await _signIn.RegisterAsync(email, _registerPassword);
            // A refused registration skips the sign-in, so its own error reaches SignedIn and is
            // shown.
            if (string.IsNullOrEmpty(result.out_err))
            {
                result = await _signIn.SignInAsync(email, _registerPassword);
            }
            await SignedIn(result.out_err, result.out_value_str, email);
        }

        private async Task SignedIn(string? err, string? unixTS, string email)
        {
            if (string.IsNullOrEmpty(err))
            {
                err = await AuthenticationUser.SignIn(_appState, _dam, unixTS!, email);
                // The app state could not take the user: the sign-in is undone.
                if (!string.IsNullOrEmpty(err)) { await _signIn.SignOutAsync(); }
            }
            if (!string.IsNullOrEmpty(err))
            {
                _message = _appState.T(err);
                return;
            }

            // Success clears any earlier message and closes the dialog through the same path as a
            // local close, so the parent's binding follows. Only then is OnClose raised.
            _message = null;
            await OnVisibleChanged(false);
            await OnClose.InvokeAsync();
        }
    }
}
