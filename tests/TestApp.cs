using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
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
        // bunit's stand-in authorization service gives way to the one AddAppServices registers.
        ctx.Services.RemoveAll<IAuthorizationService>();
        ctx.Services.AddAppServices();
        ctx.Services.AddScoped<IEventStateService, EventStateService>();
        ctx.Services.AddScoped<IToastService, ToastService>();
        ctx.Services.AddScoped<IMessageBoxService, MessageBoxService>();
        ctx.Services.AddScoped<IMsgBoxService, MsgBoxService>();
        ctx.Services.AddScoped<IThemeService, ThemeService>();
        return ctx;
    }
}
