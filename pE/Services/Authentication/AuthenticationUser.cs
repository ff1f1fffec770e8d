using pE.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace pE.Services.Authentication
{
    /// <summary>
    /// The signed-in user in the app state, taken from the user's own AuthUsersExtend row.
    /// </summary>
    internal static class AuthenticationUser
    {
        public static Task<ReadModel<AuthUsersExtendModel>> Read(IDamBase dam, string authUsers_UnixTS)
        {
            var request = new Dictionary<string, string>
            {
                { "@Case_", "SelectByAuthUsers_UnixTS>>AuthUsersExtend" },
                { "@AuthUsers_UnixTS", authUsers_UnixTS }
            };
            return dam.ReadData<AuthUsersExtendModel>(request);
        }

        public static async Task<ScalarModel> Save(IAppStateBase appState, IDamBase dam, AuthUsersExtendModel item)
        {
            item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? appState.GenerateUniqueId() : item.UnixTS;
            var request = new Dictionary<string, string>
            {
                { "@Case_", "Save>>AuthUsersExtend" },
                { "@UnixTS", item.UnixTS },
                { "@AuthUsers_UnixTS", item.AuthUsers_UnixTS },
                { "@DisplayName", item.DisplayName },
                { "@UserRole", item.UserRole },
                { "@imgJpegThumbnail", item.imgJpegThumbnail },
            };
            dam.SetMigrationFlags(ref request, STORAGE_LOCATION.Database);
            return await dam.Save(request);
        }

        /// <summary>
        /// Reads the user's row, or saves a first one (role "user", the e-mail's local part as
        /// DisplayName) so that the Admin page lists the user, and puts the user into the app
        /// state. Returns the error text, or null.
        /// </summary>
        public static async Task<string?> SignIn(IAppStateBase appState, IDamBase dam, string unixTS, string email)
        {
            var read = await Read(dam, unixTS);
            if (read.out_list == null) { return read.out_err; }

            var item = read.out_list.FirstOrDefault();
            if (item == null)
            {
                item = new AuthUsersExtendModel { AuthUsers_UnixTS = unixTS, DisplayName = email.Split('@')[0], UserRole = "user" };
                var saved = await Save(appState, dam, item);
                if (!string.IsNullOrEmpty(saved.out_err)) { return saved.out_err; }
            }

            Apply(appState, item);
            return null;
        }

        public static void Apply(IAppStateBase appState, AuthUsersExtendModel item)
        {
            appState.UpdateUser(item.AuthUsers_UnixTS, item.DisplayName, UserRoleOf(item.UserRole), true);
        }

        public static void SignOut(IAppStateBase appState)
        {
            appState.UpdateUser(string.Empty, string.Empty, UserRoleEnum.Guest.ToString(), false);
        }

        /// <summary>
        /// The roles the Admin page stores, as the UserRoleEnum names the menu compares.
        /// </summary>
        private static string UserRoleOf(string userRole) => (userRole switch
        {
            "admin" => UserRoleEnum.Admin,
            "manager" => UserRoleEnum.Settings,
            "kitchenstaff" or "cashier" => UserRoleEnum.App,
            "statusboard" => UserRoleEnum.Test,
            _ => UserRoleEnum.User
        }).ToString();
    }
}
