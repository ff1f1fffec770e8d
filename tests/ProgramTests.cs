using Bunit;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.AppState;
using Shared;
using Shared.Layout;
using Shared.Pages;
using Xunit;

public class ProgramTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("program-tests-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public void Routes_goes_through_the_loading_states_to_MainLayout_and_the_landing_page()
    {
        using var ctx = TestApp.NewContext(_dir);
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();

        var cut = ctx.Render<Routes>();
        cut.WaitForAssertion(() => Assert.Equal(APP_LOADING_STATUS.APP_READY, appState.AppLoadingStatus));
        cut.WaitForAssertion(() => Assert.Contains("/userhome", cut.FindComponent<Landing>().Find("h1 + a").GetAttribute("href")));
        cut.FindComponent<MainLayout>();
        Assert.True(appState.IsRootPageLoaded);
    }
}
