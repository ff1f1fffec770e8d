/*
 * Saves the extra profile data attached to a user account and lists users by role, through the
 * data-access layer in _dam. Each method builds a string dictionary with an "@Case_" operation
 * name, makes one _dam call, and reports exceptions as out_err text. Save generates an id with
 * _appState when the item has none.
 */
using Extensions.Services.AppState;
using pE.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;
using System;

namespace Shared.Services.Db
{
    public class AuthUsersExtendService
    {
        private readonly IAppState? _appState;
        private readonly IDamBase? _dam;


        public AuthUsersExtendService(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        public async Task<ScalarModel> Save(AuthUsersExtendModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // UserRole is the only field checked. A null or empty role returns an empty
            // ScalarModel, but an empty AuthUsers_UnixTS or DisplayName is still sent.
            if (item == null || string.IsNullOrEmpty(item.UserRole)) { return result; }

            try
            {
                // The generated id is written into the caller's item, so saving the same item
                // again targets the same row.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>AuthUsersExtend" },
                    { "@UnixTS", item.UnixTS },
                    { "@AuthUsers_UnixTS", item.AuthUsers_UnixTS },
                    { "@DisplayName", item.DisplayName },
                    { "@UserRole", item.UserRole },
                    { "@imgJpegThumbnail", item.imgJpegThumbnail },
                };

                // This request has no LastUpdateUnixTS or IsMigration step; any migration entries
                // come only from SetMigrationFlags, which may replace the dictionary because it is
                // passed by ref.
                _dam!.SetMigrationFlags(ref request, storagelocation);

                result = await _dam.Save(request);
                if (result != null && !string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                // The message of any exception is returned in out_err, and nothing is rethrown to
                // the caller.
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<AuthUsersExtendModel?>> SelectByUserRole(string userRole)
        {
            ReadModel<AuthUsersExtendModel?> result = new ReadModel<AuthUsersExtendModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByUserRole>>AuthUsersExtend" },
                    { "@UserRole", userRole }
                 };

                // ReadData maps the rows onto AuthUsersExtendModel, filtered by the role string
                // that was passed in. A null result from ReadData becomes an empty ReadModel.
                result = await _dam!.ReadData<AuthUsersExtendModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<AuthUsersExtendModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AuthUsersExtendModel?>();
        }

    }
}
