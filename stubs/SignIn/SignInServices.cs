// Registrations of the sign-in STAND-IN (see SignInStandIn.cs): the account store, the
// AuthenticationStateProvider and the cascading authentication state for the whole app.
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.Authentication;

namespace SignIn
{
    public static class SignInServices
    {
        public static IServiceCollection AddSignInStandIn(this IServiceCollection services)
        {
            services.AddAuthorizationCore();
            services.AddCascadingAuthenticationState();
            services.AddScoped<SignInStandIn>();
            services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<SignInStandIn>());
            services.AddScoped<ISignInService>(sp => sp.GetRequiredService<SignInStandIn>());
            return services;
        }
    }
}
