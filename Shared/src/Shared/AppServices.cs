using Microsoft.Extensions.DependencyInjection;
using nortetix.UI.Services;
using pE.Services.Dam;
using Shared.Services.App;
using Shared.Services.Db;
using SignIn;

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
            // Each pair of interfaces answers with the same instance of the circuit.
            services.AddScoped<Extensions.Services.AppState.AppState>();
            services.AddScoped<Extensions.Services.AppState.IAppState>(sp => sp.GetRequiredService<Extensions.Services.AppState.AppState>());
            services.AddScoped<pE.Services.AppState.IAppStateBase>(sp => sp.GetRequiredService<Extensions.Services.AppState.AppState>());
            services.AddScoped<Extensions.Services.GlobalState.GlobalState>();
            services.AddScoped<Extensions.Services.GlobalState.IGlobalState>(sp => sp.GetRequiredService<Extensions.Services.GlobalState.GlobalState>());
            services.AddScoped<pE.Services.GlobalState.IGlobalStateBase>(sp => sp.GetRequiredService<Extensions.Services.GlobalState.GlobalState>());
            services.AddScoped<Extensions.Services.Platform.Platform>();
            services.AddScoped<Extensions.Services.Platform.IPlatform>(sp => sp.GetRequiredService<Extensions.Services.Platform.Platform>());
            services.AddScoped<pE.Services.Platform.IPlatformBase>(sp => sp.GetRequiredService<Extensions.Services.Platform.Platform>());
            // Data access on the SQLite file named by ConnectionStrings:pE, and the app's Db services.
            services.AddScoped<IDamBase, DamBase>();
            services.AddScoped<CategoryService>();
            services.AddScoped<LocationService>();
            services.AddScoped<ArticleService>();
            services.AddScoped<ArticleCategoryService>();
            services.AddScoped<ArticleLocationService>();
            services.AddScoped<AuthUsersExtendService>();
            services.AddScoped<CartService>();
            services.AddScoped<OrdersService>();
            services.AddScoped<DrawerService>();
            // Sign-in through the stand-in (stubs/SignIn): accounts, AuthenticationStateProvider
            // and the cascading authentication state.
            services.AddSignInStandIn();
            return services;
        }

        /// <summary>
        /// The nortetix.UI services the components inject, scoped like the app's own.
        /// </summary>
        public static IServiceCollection AddNortetixServices(this IServiceCollection services)
        {
            services.AddScoped<IEventStateService, EventStateService>();
            services.AddScoped<IToastService, ToastService>();
            services.AddScoped<IMessageBoxService, MessageBoxService>();
            services.AddScoped<IMsgBoxService, MsgBoxService>();
            services.AddScoped<IThemeService, ThemeService>();
            return services;
        }
    }
}
