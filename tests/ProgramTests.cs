/*
 * Tests render Routes in a bUnit context built by TestApp.NewContext on a temp directory of their
 * own, and follow it through app loading to the landing page, through a failed storage read during
 * startup, and through a legal page and its close button. Each test reads IAppStateBase from the
 * same service provider the rendered components use, so its AppLoadingStatus and flags show what
 * rendering did to them.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using pE.Services.AppState;
using pE.Utility;
using Shared;
using Shared.Layout;
using Shared.Pages;
using Xunit;

public class ProgramTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty directory, and
    /// Dispose removes it with its contents.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("program-tests-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void Routes_goes_through_the_loading_states_to_MainLayout_and_the_landing_page()
    {
        using var ctx = TestApp.NewContext(_dir);
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();

        var cut = ctx.Render<Routes>();
        // Loading runs asynchronously across several renders, so the check is retried until the
        // status reaches APP_READY.
        cut.WaitForAssertion(() => Assert.Equal(APP_LOADING_STATUS.APP_READY, appState.AppLoadingStatus));
        cut.WaitForAssertion(() => Assert.Contains("/userhome", cut.FindComponent<Landing>().Find("h1 + a").GetAttribute("href")));
        // Assert.Equal compares the sequences in order, so the three links must appear in the
        // document as imprint, privacy, terms.
        Assert.Equal(new[] { "/imprint", "/privacy", "/terms" }, cut.FindComponent<Landing>().FindAll("p a").Select(a => a.GetAttribute("href")));
        cut.FindComponent<MainLayout>();
        Assert.True(appState.IsRootPageLoaded);
    }

    [Fact]
    public void A_storage_error_while_Startup_runs_shows_a_message_box_whose_Ok_goes_on_to_the_landing_page()
    {
        using var ctx = TestApp.NewContext(_dir);
        // The matcher limits the exception to the read of the key "location__" followed by
        // Appl.ApplicationName.
        ctx.JSInterop.Setup<string?>("localStorage.getItem", i => (string)i.Arguments[0]! == "location__" + Appl.ApplicationName)
            .SetException(new JSException("storage blocked"));
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();

        var cut = ctx.Render<Routes>();
        cut.WaitForAssertion(() => Assert.Contains("storage blocked", cut.Find(".modal-body").TextContent));
        // While the message box is open the status stays at APP_READY_STARTUP; only the Ok click
        // moves it on to APP_READY.
        Assert.Equal(APP_LOADING_STATUS.APP_READY_STARTUP, appState.AppLoadingStatus);

        cut.FindAll("button").Single(b => b.TextContent == "Ok").Click();
        cut.WaitForAssertion(() => cut.FindComponent<Landing>());
        Assert.Equal(APP_LOADING_STATUS.APP_READY, appState.AppLoadingStatus);
    }

    [Fact]
    public void A_legal_page_shows_its_title_once_and_its_close_ends_on_the_landing_page()
    {
        using var ctx = TestApp.NewContext(_dir);
        var navigation = ctx.Services.GetRequiredService<NavigationManager>();
        const string title = "Terms and Conditions";
        // Navigating before the render makes Routes start on /terms instead of the landing page.
        navigation.NavigateTo("/terms");

        var cut = ctx.Render<Routes>();
        cut.WaitForAssertion(() => Assert.Equal(title, cut.Find(".nortetix-page-native-container .nortetix-modal-title-text").TextContent));
        // Counting leaf elements whose trimmed text is the title checks that the title is rendered
        // once, not a second time in another header.
        Assert.Single(cut.FindAll("*"), e => e.ChildElementCount == 0 && e.TextContent.Trim() == title);

        cut.Find(".nortetix-page-native-container .nortetix-header-right button").Click();
        cut.WaitForAssertion(() => Assert.EndsWith("/landing", navigation.Uri), TimeSpan.FromSeconds(5));
    }
}
