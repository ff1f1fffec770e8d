/*
 * Resolves the global state base service from a new DI scope and awaits its
 * EnsureInitializedAsync. The scope, along with any disposable services it created, is disposed
 * only after that await completes.
 */
using Microsoft.Extensions.DependencyInjection;
using pE.Services.GlobalState;

namespace Extensions.Services.GlobalStateInitializer
{
    public class GlobalStateInitializer
    {
        private readonly IServiceProvider _provider;

        public GlobalStateInitializer(IServiceProvider provider)
        {
            _provider = provider;
        }
        public async Task InitializeAsync()
        {
            using var scope = _provider.CreateScope();

            var initializer = scope.ServiceProvider
                .GetRequiredService<IGlobalStateBase>();

            await initializer.EnsureInitializedAsync();
        }
    }
}
