using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using nortetix.UI;

namespace pE.Services.AppState
{
    public interface IAppStateBase
    {
        event Action OnLanguageHasChanged;
        event Action OnRoutesStateHasChanged;
        /// <summary>Raised for every log line; JSlogger forwards it to the browser console.</summary>
        event Action<string, AppLogLevel> OnLogWritten;
        /// <summary>Raised by ParametersSetAuthenticationExtend; the profile editor reloads on it.</summary>
        event Action OnParametersSetAuthenticationExtend;

        string? T(string key);

        string SelectedLanguage { get; }
        bool HasSelectedLanguage();
        void UpdateSelectedLanguage(string language);

        APP_LOADING_STATUS AppLoadingStatus { get; }
        void UpdateAppLoadingStatus(APP_LOADING_STATUS appLoadingStatus);
        void RoutesStateHasChanged();

        NativeDevice NativeDeviceType { get; }
        bool? IsNativeApp { get; }
        bool IsPhone { get; }
        bool IsRootPageLoaded { get; }
        void UpdateIsRootPageLoaded(bool isRootPageLoaded);

        string UnixTS { get; }
        string Alias { get; }
        string UserRole { get; }
        bool IsAuthenticated { get; }
        /// <summary>Set by sign-in and sign-out; sign-out passes "", "", "Guest", false.</summary>
        void UpdateUser(string unixTS, string alias, string userRole, bool isAuthenticated);

        string GenerateUniqueId();

        Task Log(string message);
        Task Error(string message);

        void ParametersSetAuthenticationExtend();
        void OpenAboutHome();
        Task ReloadAsync();
    }

    /// <summary>
    /// The app state of one user circuit. This web program runs in a browser, so it is never a
    /// native app nor a phone app.
    /// </summary>
    public class AppStateBase : IAppStateBase
    {
        private static long _lastUniqueId;

        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger _logger;
        private string _selectedLanguage = string.Empty;

        public AppStateBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            _logger = serviceProvider.GetRequiredService<ILogger<AppStateBase>>();
        }

        public event Action? OnLanguageHasChanged;
        public event Action? OnRoutesStateHasChanged;
        public event Action<string, AppLogLevel>? OnLogWritten;
        public event Action? OnParametersSetAuthenticationExtend;

        /// <summary>
        /// Keys are English text. No translation table ships, so every key comes back unchanged,
        /// whatever SelectedLanguage is.
        /// </summary>
        public string? T(string key) => key;

        public string SelectedLanguage => _selectedLanguage;
        public bool HasSelectedLanguage() => !string.IsNullOrEmpty(_selectedLanguage);
        public void UpdateSelectedLanguage(string language)
        {
            if (_selectedLanguage == language)
                return;
            _selectedLanguage = language;
            OnLanguageHasChanged?.Invoke();
        }

        public APP_LOADING_STATUS AppLoadingStatus { get; private set; } = APP_LOADING_STATUS.APP_INIT;
        public void UpdateAppLoadingStatus(APP_LOADING_STATUS appLoadingStatus) => AppLoadingStatus = appLoadingStatus;
        public void RoutesStateHasChanged() => OnRoutesStateHasChanged?.Invoke();

        public NativeDevice NativeDeviceType => NativeDevice.Desktop;
        public bool? IsNativeApp => false;
        public bool IsPhone => false;
        public bool IsRootPageLoaded { get; private set; }
        public void UpdateIsRootPageLoaded(bool isRootPageLoaded) => IsRootPageLoaded = isRootPageLoaded;

        public string UnixTS { get; private set; } = string.Empty;
        public string Alias { get; private set; } = string.Empty;
        public string UserRole { get; private set; } = UserRoleEnum.Guest.ToString();
        public bool IsAuthenticated { get; private set; }
        public void UpdateUser(string unixTS, string alias, string userRole, bool isAuthenticated)
        {
            UnixTS = unixTS;
            Alias = alias;
            UserRole = userRole;
            IsAuthenticated = isAuthenticated;
        }

        /// <summary>
        /// Unix time in milliseconds; when that was already handed out (same millisecond, or the
        /// clock went back), the last id plus one. Shared by all circuits, so no id repeats.
        /// </summary>
        public string GenerateUniqueId()
        {
            long last, next;
            do
            {
                last = Interlocked.Read(ref _lastUniqueId);
                next = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), last + 1);
            }
            while (Interlocked.CompareExchange(ref _lastUniqueId, next, last) != last);
            return next.ToString();
        }

        public Task Log(string message)
        {
            LogVoid(message, AppLogLevel.Info);
            return Task.CompletedTask;
        }

        public Task Error(string message)
        {
            LogVoid(message, AppLogLevel.Error);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes to the server log and hands the line to JSlogger for the browser console.
        /// </summary>
        public void LogVoid(string message, AppLogLevel level)
        {
            if (level == AppLogLevel.Error)
                _logger.LogError("{Message}", message);
            else
                _logger.LogInformation("{Message}", message);
            OnLogWritten?.Invoke(message, level);
        }

        public void ParametersSetAuthenticationExtend() => OnParametersSetAuthenticationExtend?.Invoke();

        /// <summary>
        /// The About view lives on the landing page.
        /// </summary>
        public void OpenAboutHome() => _serviceProvider.GetRequiredService<NavigationManager>().NavigateTo("/landing");

        /// <summary>
        /// Re-renders the root, so the pages read the state (e.g. the selected location) anew.
        /// </summary>
        public Task ReloadAsync()
        {
            RoutesStateHasChanged();
            return Task.CompletedTask;
        }
    }
}
