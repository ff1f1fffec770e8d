/*
 * Backs the profile editor markup with injected app state and data access, result callbacks, and
 * load and save steps that call AuthenticationUser. Errors from either step become translated text
 * in _message, which a successful save clears. Load runs once when the editor opens and again each
 * time app state raises the reload event.
 */
using Microsoft.AspNetCore.Components;
using pE.Models;
using pE.Services.AppState;
using pE.Services.Dam;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Edits the signed-in user's own AuthUsersExtend row: the alias (DisplayName) and the
    /// picture. Delete clears both and saves, keeping the row and its role. The row is read when
    /// the editor opens and again on IAppStateBase.ParametersSetAuthenticationExtend; Cancel reads
    /// it again, dropping the edits.
    /// </summary>
    public partial class AuthenticationExtend : ComponentBase, IDisposable
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private IDamBase _dam { get; set; } = default!;

        [Parameter] public EventCallback<AuthUsersExtendModel> OnClickSave { get; set; }
        [Parameter] public EventCallback OnClickDelete { get; set; }
        [Parameter] public bool IsCancelButtonHidden { get; set; }

        private AuthUsersExtendModel? _item;
        private string? _message;

        protected override async Task OnInitializedAsync()
        {
            _appState.OnParametersSetAuthenticationExtend += Reload;
            await Load();
        }

        private void Reload()
        {
            // The event may arrive outside the renderer's context, so loading and re-rendering go
            // through InvokeAsync; the returned task is deliberately discarded.
            _ = InvokeAsync(async () =>
            {
                await Load();
                StateHasChanged();
            });
        }

        private async Task Load()
        {
            var read = await AuthenticationUser.Read(_dam, _appState.UnixTS);
            // A message appears only when the read returns no list; an empty list leaves _item
            // null with no message.
            _message = read.out_list == null ? _appState.T(read.out_err ?? "") : null;
            _item = read.out_list?.FirstOrDefault();
        }

        private async Task Save()
        {
            if (await Store())
            {
                // The parent hears about the save only after it has succeeded, and receives the
                // saved item.
                await OnClickSave.InvokeAsync(_item);
            }
        }

        private async Task Delete()
        {
            // Delete expects a loaded item and empties both fields before the same Store path
            // runs.
            _item!.DisplayName = string.Empty;
            _item.imgJpegThumbnail = string.Empty;
            if (await Store())
            {
                await OnClickDelete.InvokeAsync();
            }
        }

        private async Task<bool> Store()
        {
            // On failure _item keeps its edits and app state is left unchanged, so the user can
            // correct the entry and try again.
            var saved = await AuthenticationUser.Save(_appState, _dam, _item!);
            if (!string.IsNullOrEmpty(saved.out_err))
            {
                _message = _appState.T(saved.out_err);
                return false;
            }
            _message = null;
            // App state is updated only after the save succeeded, so it never shows values the
            // store rejected.
            AuthenticationUser.Apply(_appState, _item!);
            return true;
        }

        public void Dispose()
        {
            // Removing the handler stops reloads reaching an editor that has been closed.
            _appState.OnParametersSetAuthenticationExtend -= Reload;
        }
    }
}
