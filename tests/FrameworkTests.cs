/*
 * Checks app-level pieces that need the app's service registrations inside a bUnit context: id
 * generation, a help page rendered through its shared help body, browser storage reads through the
 * platform service, and image type detection from base64 text. NewContext gives each test a fresh
 * context with loose JS interop.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using nortetix.UI.Services;
using pE.Services.AppState;
using pE.Utility;
using Shared;
using Shared.Pages.Help;
using Xunit;

public class FrameworkTests
{
    private static BunitContext NewContext()
    {
        var ctx = new BunitContext();
        // Nothing is in the browser's storage: every read gives null.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddAppServices();
        ctx.Services.AddScoped<IMessageBoxService, MessageBoxService>();
        return ctx;
    }

    [Fact]
    public void GenerateUniqueId_never_repeats()
    {
        using var ctx = NewContext();
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();
        // Makes 1000 ids back to back; any repeat would make the distinct count smaller than the
        // list.
        var ids = Enumerable.Range(0, 1000).Select(_ => appState.GenerateUniqueId()).ToList();
        Assert.Equal(ids.Count, ids.Distinct().Count());
    }

    [Fact]
    public void HelpAccount_renders_its_english_body_through_Help()
    {
        using var ctx = NewContext();
        var cut = ctx.Render<HelpAccount>();
        // The language is settled after the first render, so the test waits for it before checking
        // the body.
        cut.WaitForAssertion(() => Assert.Equal("EN", cut.Instance.Language));
        cut.WaitForAssertion(() =>
        {
            Assert.Equal("Logging out", cut.Find("div.help b").TextContent);
            Assert.Equal("_content/Shared/img/video_Account.gif", cut.Find("img").GetAttribute("src"));
            Assert.StartsWith("https://docs.example/", cut.Find("a").GetAttribute("href"));
        });
    }

    [Fact]
    public async Task Platform_GetAsync_gives_a_storage_failure_in_out_err_and_null_for_no_key()
    {
        using var ctx = NewContext();
        // Only a getItem call with the key broken throws; any other key falls to loose mode and
        // gets null.
        ctx.JSInterop.Setup<string?>("localStorage.getItem", "broken").SetException(new Microsoft.JSInterop.JSException("denied"));
        var platform = ctx.Services.GetRequiredService<Extensions.Services.Platform.IPlatform>();
        // GetAsync catches the script error and hands back its message in out_err instead of
        // throwing.
        Assert.Equal("denied", (await platform.GetAsync("broken"))!.out_err);
        Assert.Null(await platform.GetAsync("never_stored"));
    }

    [Fact]
    public void DetectMimeFromBase64_tells_jpeg_from_png()
    {
        // Each string encodes only a few leading bytes, and detection works from those alone.
        string jpeg = Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10 });
        string png = Convert.ToBase64String(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        Assert.Equal("image/jpeg", Appl.DetectMimeFromBase64(jpeg));
        Assert.Equal("image/png", Appl.DetectMimeFromBase64(png));
    }
}
