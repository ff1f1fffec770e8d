using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Shared;

/// <summary>
/// A bunit context with the program's registrations (AddAppServices, AddNortetixServices), on a
/// database and an accounts file in the directory of one test; a second context on the same
/// directory is the next visit.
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
        // bunit's placeholder would stand before the real service that AddAuthorizationCore adds.
        ctx.Services.RemoveAll<IAuthorizationService>();
        ctx.Services.AddAppServices();
        ctx.Services.AddNortetixServices();
        return ctx;
    }
}
