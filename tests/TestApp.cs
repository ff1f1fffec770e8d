using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using nortetix.UI.Services;
using Shared;

/// <summary>
/// A bunit context with the app's registrations, on a database and an accounts file in the
/// directory of one test; a second context on the same directory is the next visit.
/// </summary>
public static class TestApp
{
    public static BunitContext NewContext(string dir)
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionStrings:pE"] = "Data Source=" + Path.Combine(dir, "pE.db"),
            ["SignIn:AccountsFile"] = Path.Combine(dir, "accounts.json"),
        }).Build());
        ctx.Services.AddAppServices();
        // bunit's placeholder comes first and wins over the app's TryAdd; pages with AuthorizeView need the real one.
        ctx.Services.AddTransient<IAuthorizationService, DefaultAuthorizationService>();
        ctx.Services.AddScoped<IEventStateService, EventStateService>();
        ctx.Services.AddScoped<IToastService, ToastService>();
        ctx.Services.AddScoped<IMessageBoxService, MessageBoxService>();
        ctx.Services.AddScoped<IMsgBoxService, MsgBoxService>();
        ctx.Services.AddScoped<IThemeService, ThemeService>();
        return ctx;
    }
}
