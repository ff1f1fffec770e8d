using Bunit;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using nortetix.UI;
using pE.DbApp.Models;
using pE.Services.SqlClient;
using Shared.Pages;
using Shared.Services.Db;
using Xunit;

/// <summary>
/// The customer's path through UserHome, Location, Category, Article and Cart on a test database.
/// </summary>
public class CustomerTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("customer-tests-").FullName;

    public void Dispose()
    {
        SqliteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }

    // Two locations and one category whose article is priced at the first location only, at 1.1,
    // so that three units sum to 3.3000000000000003 unless the total is rounded.
    private static async Task<LocationModel> SaveCatalog(BunitContext ctx)
    {
        var centre = new LocationModel { DisplayName = "Centre", Details = "Main St 5" };
        var category = new CategoryModel { DisplayName = "Soups" };
        var article = new ArticleModel { DisplayName = "Tomato soup", Price_std = 4 };
        await ctx.Services.GetRequiredService<LocationService>().Save(centre);
        await ctx.Services.GetRequiredService<LocationService>().Save(new LocationModel { DisplayName = "Harbour" });
        await ctx.Services.GetRequiredService<CategoryService>().Save(category);
        await ctx.Services.GetRequiredService<ArticleService>().Save(article, STORAGE_LOCATION.DB);
        await ctx.Services.GetRequiredService<ArticleCategoryService>().Save(new ArticleCategoryModel { Article_UnixTS = article.UnixTS, Category_UnixTS = category.UnixTS }, STORAGE_LOCATION.DB);
        await ctx.Services.GetRequiredService<ArticleLocationService>().Save(new ArticleLocationModel { Article_UnixTS = article.UnixTS, Location_UnixTS = centre.UnixTS, Price = 1.1 }, STORAGE_LOCATION.DB);
        return centre;
    }

    // Clicks the location card and answers the save question; returns the message box host. Its
    // buttons are found and clicked in one turn of the renderer, as the box renders again once shown.
    private static async Task<IRenderedComponent<P11MessageBox>> PickCentre<T>(BunitContext ctx, IRenderedComponent<T> page, string answer) where T : Microsoft.AspNetCore.Components.IComponent
    {
        var box = ctx.Render<P11MessageBox>();
        var pick = page.WaitForElement("button[aria-label=Location]").ClickAsync(new());
        box.WaitForElement("button");
        await box.InvokeAsync(() => box.FindAll("button").Single(b => b.TextContent == answer).Click());
        await pick;
        return box;
    }

    [Fact]
    public async Task A_user_picks_a_location_adds_an_article_and_the_order_is_written_with_a_cart_row_per_unit()
    {
        using var ctx = TestApp.NewContext(_dir);
        await SaveCatalog(ctx);
        await SignInTests.Login(ctx, "gina@example.org", "pw", register: true);

        var home = ctx.Render<UserHome>();
        var box = await PickCentre(ctx, home, "No");
        var add = home.WaitForElement("button[aria-label=Cart]");
        await add.ClickAsync(new());
        await home.Find("button[aria-label=Cart]").ClickAsync(new());
        await home.Find("button[aria-label=Cart]").ClickAsync(new());
        // UserHome's two cart drawers, one hidden at each width, open without a focus trap.
        var traps = ctx.JSInterop.Invocations["p11Js.DrawerNative.focusDrawerAndTrapNative"];
        Assert.NotEmpty(traps);
        Assert.All(traps, t => Assert.Equal(false, t.Arguments[4]));

        var cart = ctx.Render<Cart>();
        var order = cart.FindAll("button").Single(b => b.TextContent == "Order").ClickAsync(new());
        box.WaitForAssertion(() => Assert.Contains("Order has been sent", box.Markup));
        await box.InvokeAsync(() => box.FindAll("button").Single(b => b.TextContent == "Ok").Click());
        await order;

        var rows = (await ctx.Services.GetRequiredService<OrdersService>().SelectByLocation_UnixTS()).out_list!;
        Assert.Equal(3, rows.Count);
        Assert.All(rows, r => Assert.Equal((1, "gina", 3.3, "Tomato soup"), (r.OrderNo, r.OrdersDisplayName, r.PriceTotal, r.ArticleDisplayName)));
        Assert.Empty(ctx.Services.GetRequiredService<Shared.Services.App.DrawerService>().ListArticle);
        // No stores the empty string, so the question is not asked again.
        Assert.Equal(new object[] { "location__" + pE.Utility.Appl.ApplicationName, "" }, ctx.JSInterop.VerifyInvoke("localStorage.setItem").Arguments);
    }

    [Fact]
    public async Task Answering_yes_stores_the_location_and_the_next_start_restores_it()
    {
        string key = "location__" + pE.Utility.Appl.ApplicationName;
        string stored;
        using (var first = TestApp.NewContext(_dir))
        {
            var centre = await SaveCatalog(first);
            await PickCentre(first, first.Render<Shared.Pages.Forms.Location>(), "Yes");
            Assert.Equal(new object[] { key, centre.UnixTS }, first.JSInterop.VerifyInvoke("localStorage.setItem").Arguments);
            stored = centre.UnixTS;
        }

        using var ctx = TestApp.NewContext(_dir);
        ctx.JSInterop.Setup<string?>("localStorage.getItem", key).SetResult(stored);
        var appState = ctx.Services.GetRequiredService<Extensions.Services.AppState.IAppState>();
        var startup = ctx.Render<Startup>();
        startup.WaitForAssertion(() => Assert.Equal((stored, "Main St 5 , Centre"), (appState.Location_UnixTS, appState.LocationInfo)));
    }
}
