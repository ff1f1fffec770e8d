using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.LocalStorage;
using pE.Utility;

namespace pE.Services.GlobalState
{
    public interface IGlobalStateBase
    {
        LocalStorageKeys LocalStorage { get; }
        Task EnsureInitializedAsync();
    }

    public class GlobalStateBase : IGlobalStateBase
    {
        private readonly IServiceProvider _serviceProvider;
        private bool _initialized;

        public GlobalStateBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public LocalStorageKeys LocalStorage { get; } = new LocalStorageKeys();

        /// <summary>
        /// Takes the application's name from the configuration key "Appl:ApplicationName" (kept when the
        /// key is absent); a plain "ApplicationName" would be the web host's own applicationName,
        /// the program's assembly name. Later calls do nothing.
        /// </summary>
        public Task EnsureInitializedAsync()
        {
            if (!_initialized)
            {
                _initialized = true;
                Appl.ApplicationName = _serviceProvider.GetService<IConfiguration>()?["Appl:ApplicationName"] ?? Appl.ApplicationName;
            }
            return Task.CompletedTask;
        }
    }
}
