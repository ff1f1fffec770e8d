using Microsoft.Extensions.DependencyInjection;
using pE.Services.Dam;
using Shared.Services.App;

namespace Shared
{
    /// <summary>
    /// The app's service registrations, in one place for the program and the tests. Every service
    /// is scoped: one instance per user circuit.
    /// </summary>
    public static class AppServices
    {
        public static IServiceCollection AddAppServices(this IServiceCollection services)
        {
            // Data access on the SQLite file named by ConnectionStrings:pE.
            services.AddScoped<IDamBase, DamBase>();
            services.AddScoped<DrawerService>();
            return services;
        }
    }
}
