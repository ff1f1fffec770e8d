// STAND-IN for the outside sign-in service, which is not part of this project and is not rebuilt
// here. It keeps accounts (an e-mail and a hashed password, each with a stable id) in a JSON file on
// this machine (configuration key SignIn:AccountsFile, default signin-accounts.json), holds the
// signed-in account of one user circuit, and is the AuthenticationStateProvider that AuthorizeView
// reads. The pE components reach it only through pE.Services.Authentication.ISignInService.
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using pE.Services.Authentication;
using pE.Services.SqlClient;

namespace SignIn
{
    public class SignInStandIn : AuthenticationStateProvider, ISignInService
    {
        public class Account
        {
            public string Id { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string PasswordHash { get; set; } = string.Empty;
        }

        // One lock for the whole process: every circuit reads and rewrites the same file.
        private static readonly SemaphoreSlim _fileLock = new(1, 1);
        private readonly PasswordHasher<Account> _hasher = new();
        private readonly string _accountsFile;
        private Account? _signedIn;

        // Without a configuration (a host that registers none) the default file is used: the
        // cascading authentication state asks for this provider on every render.
        public SignInStandIn(IConfiguration? configuration = null)
        {
            _accountsFile = configuration?["SignIn:AccountsFile"] ?? "signin-accounts.json";
        }

        public string? Email => _signedIn?.Email;

        public override Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var identity = _signedIn == null
                ? new ClaimsIdentity()
                : new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.NameIdentifier, _signedIn.Id),
                    new Claim(ClaimTypes.Name, _signedIn.Email),
                    new Claim(ClaimTypes.Email, _signedIn.Email),
                }, nameof(SignInStandIn));
            return Task.FromResult(new AuthenticationState(new ClaimsPrincipal(identity)));
        }

        public async Task<ScalarModel> RegisterAsync(string email, string password)
        {
            await _fileLock.WaitAsync();
            try
            {
                var accounts = Load();
                if (accounts.Any(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase)))
                {
                    return new ScalarModel { out_err = "An account with this e-mail exists already." };
                }

                // The id is the registration time in Unix milliseconds, moved on past the newest
                // account so that it never repeats.
                long id = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                if (accounts.Count > 0) { id = Math.Max(id, accounts.Max(a => long.Parse(a.Id)) + 1); }

                var account = new Account { Id = id.ToString(), Email = email };
                account.PasswordHash = _hasher.HashPassword(account, password);
                accounts.Add(account);
                Store(accounts);
                return new ScalarModel { out_value_str = account.Id };
            }
            finally
            {
                _fileLock.Release();
            }
        }

        public async Task<ScalarModel> SignInAsync(string email, string password)
        {
            Account? account;
            await _fileLock.WaitAsync();
            try
            {
                account = Load().FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
            }
            finally
            {
                _fileLock.Release();
            }

            if (account == null || _hasher.VerifyHashedPassword(account, account.PasswordHash, password) == PasswordVerificationResult.Failed)
            {
                return new ScalarModel { out_err = "Wrong e-mail or password." };
            }

            _signedIn = account;
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
            return new ScalarModel { out_value_str = account.Id };
        }

        public Task SignOutAsync()
        {
            _signedIn = null;
            NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
            return Task.CompletedTask;
        }

        public async Task<ScalarModel> ChangePasswordAsync(string password, string newPassword)
        {
            if (_signedIn == null) { return new ScalarModel { out_err = "You are not signed in." }; }

            await _fileLock.WaitAsync();
            try
            {
                var accounts = Load();
                var account = accounts.First(a => a.Id == _signedIn.Id);
                if (_hasher.VerifyHashedPassword(account, account.PasswordHash, password) == PasswordVerificationResult.Failed)
                {
                    return new ScalarModel { out_err = "Wrong password." };
                }

                account.PasswordHash = _hasher.HashPassword(account, newPassword);
                Store(accounts);
                _signedIn = account;
                return new ScalarModel { out_value_str = account.Id };
            }
            finally
            {
                _fileLock.Release();
            }
        }

        private List<Account> Load()
        {
            if (!File.Exists(_accountsFile)) { return new List<Account>(); }
            return JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(_accountsFile)) ?? new List<Account>();
        }

        private void Store(List<Account> accounts)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_accountsFile))!);
            File.WriteAllText(_accountsFile, JsonSerializer.Serialize(accounts));
        }
    }
}
