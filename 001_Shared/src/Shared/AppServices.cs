using Microsoft.Extensions.DependencyInjection;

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
            return services;
        }
    }
}
