using pE.Services.SqlClient;

namespace pE.Services.Authentication
{
    /// <summary>
    /// The sign-in service behind the authentication components: accounts of an e-mail and a
    /// password. A refusal comes back in out_err as an English text to translate; a successful
    /// register or sign-in returns the account's stable id in out_value_str.
    /// </summary>
    public interface ISignInService
    {
        /// <summary>
        /// The signed-in account's e-mail; null while nobody is signed in.
        /// </summary>
        string? Email { get; }

        Task<ScalarModel> RegisterAsync(string email, string password);

        Task<ScalarModel> SignInAsync(string email, string password);

        Task SignOutAsync();

        Task<ScalarModel> ChangePasswordAsync(string password, string newPassword);
    }
}
