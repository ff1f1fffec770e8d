/*
 * Tests the admin page, each test in a fresh temporary directory. One places two orders and checks
 * every chart's data. The other changes a user's role through the Role dialog and reads it back
 * from the service.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using pE.DbApp.Models;
using pE.Models;
using pE.Services.SqlClient;
using Shared.Pages;
using Shared.Services.Db;
using Xunit;

namespace Tests;

public sealed class AdminTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own directory, which Dispose
    /// deletes recursively.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("admin-tests-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public async Task Charts_show_orders_income_units_and_takeaway_of_the_placed_orders()
    {
        using var ctx = TestApp.NewContext(_dir);
        await SignInTests.Login(ctx, "admin@example.org", "pw", register: true);
        var s = ctx.Services;
        var location = new LocationModel { DisplayName = "Centre" };
        var article = new ArticleModel { DisplayName = "Soup", Price_std = 1.1 };
        await s.GetRequiredService<LocationService>().Save(location);
        await s.GetRequiredService<ArticleService>().Save(article, STORAGE_LOCATION.DB);
        await s.GetRequiredService<ArticleLocationService>().Save(new ArticleLocationModel { Article_UnixTS = article.UnixTS, Location_UnixTS = location.UnixTS, Price = 1.1 }, STORAGE_LOCATION.DB);
        var link = (await s.GetRequiredService<ArticleLocationService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!.Single()!;
        // Places two orders: a takeaway order with two cart rows and an eat-in order with one.
        // Each row carries its order's total, 2 × 1.1 = 2.2 or 1.1.
        foreach (var (units, takeaway) in new[] { (2, true), (1, false) })
        {
            var order = new OrdersModel { DisplayName = "admin", Takeaway = takeaway, OrderStatus = "Open", Int__Location_UnixTS = location.UnixTS };
            await s.GetRequiredService<OrdersService>().Save(order);
            for (int i = 0; i < units; i++)
                await s.GetRequiredService<CartService>().Save(new CartModel { ArticleLocation_UnixTS = link.UnixTS, Orders_UnixTS = order.UnixTS, Quantity = units, CartStatus = "Open", PriceTotal = units * 1.1 });
        }

        var cut = ctx.Render<Admin>();

        // Each chart carries its points in its hidden data table: one row per label.
        var today = DateTime.Today.ToString("dd.MM");
        // Expected points: 2 orders today; income 2.2 + 1.1 = 3.3, because each order counts once;
        // 3 units of Soup from 3 cart rows; and one order of each takeaway kind.
        cut.WaitForAssertion(() => Assert.Equal(
            new[] { $"{today}:2", $"{today}:3.3", "Soup:3", "For here:1", "Takeaway:1" },
            cut.FindAll(".nortetix-chart-container tbody tr").Select(tr => tr.QuerySelector("th")!.TextContent + ":" + tr.QuerySelector("td")!.TextContent)));
    }

    [Fact]
    public async Task Saving_a_role_in_the_Role_dialog_stores_it()
    {
        // A first context registers another account and is disposed. The second context on the
        // same directory then finds that account in the role list.
        using (var first = TestApp.NewContext(_dir)) { await SignInTests.Login(first, "ben@example.org", "pw", register: true); }
        using var ctx = TestApp.NewContext(_dir);
        await SignInTests.Login(ctx, "admin@example.org", "pw", register: true);
        var cut = ctx.Render<Admin>();

        await cut.FindAll("button").First(b => b.TextContent.Contains("Role")).ClickAsync(new());
        var ben = () => cut.FindAll("tbody tr").Single(tr => tr.TextContent.Contains("ben"));
        cut.WaitForAssertion(() => ben());
        // IsResponsive: the table sits in Bootstrap's wrapper and scrolls sideways on a phone.
        Assert.NotNull(cut.Find(".table-responsive > table"));
        await ben().QuerySelector("button[title=Edit]")!.ClickAsync(new());
        // Edit turns the row into edit mode with a role select, and choosing cashier and saving
        // must write the role to the store.
        await ben().QuerySelector("select")!.ChangeAsync(new() { Value = "cashier" });
        await ben().QuerySelector("button[title=Save]")!.ClickAsync(new());

        // Read back by role, so exactly one user may hold cashier.
        var saved = (await ctx.Services.GetRequiredService<AuthUsersExtendService>().SelectByUserRole("cashier")).out_list!;
        Assert.Equal("ben", Assert.Single(saved)!.DisplayName);
    }
}
