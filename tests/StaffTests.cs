/*
 * Tests the Orders page and the StatusBoard on an SQLite database in a temp directory, with bUnit
 * authorization set to a signed-in user. Catalog saves one location with its article links, and
 * Order saves an order with one cart line for each link. The tests then drive the pages and read
 * the statuses back through OrdersService or from the rendered badges.
 */
using Bunit;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using pE.DbApp.Models;
using pE.Services.SqlClient;
using Shared.Pages;
using Shared.Services.Db;
using Xunit;

/// <summary>The orders page and the status board on a test database, as a signed-in cashier.</summary>
public class StaffTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("staff-tests-").FullName;

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database file open, so the pools are cleared
        // before the directory is deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }

    private BunitContext NewContext()
    {
        var ctx = TestApp.NewContext(_dir);
        // Components see an authenticated user named "cashier".
        ctx.AddAuthorization().SetAuthorized("cashier");
        return ctx;
    }

    // A location with the named articles on sale there; returns it and the articles' links.
    private static async Task<(LocationModel, List<string>)> Catalog(IServiceProvider sp, params string[] articles)
    {
        var location = new LocationModel { DisplayName = "Centre", Details = "Main St 5" };
        await sp.GetRequiredService<LocationService>().Save(location);
        var links = new List<string>();
        foreach (var name in articles)
        {
            var article = new ArticleModel { DisplayName = name, Price_std = 4.5 };
            await sp.GetRequiredService<ArticleService>().Save(article, STORAGE_LOCATION.DB);
            var link = new ArticleLocationModel { Article_UnixTS = article.UnixTS, Location_UnixTS = location.UnixTS, Price = 4.5 };
            await sp.GetRequiredService<ArticleLocationService>().Save(link, STORAGE_LOCATION.DB);
            // The link's UnixTS is read after Save, which is why Order can refer to it.
            links.Add(link.UnixTS);
        }
        return (location, links);
    }

    // An order at the location with one unit of each linked article, in the given status.
    private static async Task<OrdersModel> Order(IServiceProvider sp, LocationModel location, List<string> links, OrderStatusEnum status)
    {
        // OrderStatus is stored as the enum's name, for example "Accepted".
        var order = new OrdersModel { DisplayName = "Ana", DeliveryAddress = " ", OrderStatus = status.ToString(), Int__Location_UnixTS = location.UnixTS };
        await sp.GetRequiredService<OrdersService>().Save(order);
        foreach (var link in links)
            await sp.GetRequiredService<CartService>().Save(new CartModel { ArticleLocation_UnixTS = link, Orders_UnixTS = order.UnixTS, Quantity = links.Count, CartStatus = "Open", PriceTotal = 4.5 * links.Count });
        return order;
    }

    [Fact]
    public async Task Orders_at_the_picked_location_become_Ready_once_every_line_is_Done()
    {
        using var ctx = NewContext();
        var (location, links) = await Catalog(ctx.Services, "Soup", "Bread");
        var order = await Order(ctx.Services, location, links, OrderStatusEnum.Accepted);

        var cut = ctx.Render<Orders>();
        // A location must be picked first: the "Location not loaded" button opens the choice, and
        // Centre is picked from it.
        await cut.FindAll("button").Single(b => b.TextContent.Contains("Location not loaded")).ClickAsync(new());
        await cut.FindAll("button").Single(b => b.TextContent.Contains("Centre")).ClickAsync(new());
        // The page shows the location's Details before its DisplayName, which gives "Main St 5 ,
        // Centre".
        Assert.Contains("Main St 5 , Centre", cut.Markup);

        // The Done buttons are looked up again for each click, so the second click sees the
        // re-render caused by the first.
        for (int i = 0; i < 2; i++)
            await cut.FindAll("button").Where(b => b.TextContent.Trim() == "Done").ElementAt(i).ClickAsync(new());

        var status = await ctx.Services.GetRequiredService<OrdersService>().SelectOrderStatus(new OrderGroupModel { UnixTS = order.UnixTS });
        // Only after both lines are Done does the stored status, parsed from its name, reach
        // Ready.
        Assert.Equal(OrderStatusEnum.Ready, Enum.Parse<OrderStatusEnum>(status.out_value_str!));
    }

    [Fact]
    public async Task StatusBoard_shows_Delayed_in_preparation_Ready_as_done_and_Open_in_neither()
    {
        using var ctx = NewContext();
        var (location, links) = await Catalog(ctx.Services, "Soup");
        await Order(ctx.Services, location, links, OrderStatusEnum.Delayed);
        await Order(ctx.Services, location, links, OrderStatusEnum.Ready);
        await Order(ctx.Services, location, links, OrderStatusEnum.Open);
        // StatusBoard shows the location held in app state, so that location is set before
        // rendering.
        ctx.Services.GetRequiredService<Extensions.Services.AppState.IAppState>().UpdateLocation_UnixTS(location.UnixTS);

        var cut = ctx.Render<StatusBoard>();

        // The Delayed order was saved first and the Ready order second, so their badges read "1"
        // and "2" in the two columns, and the third, Open order appears in neither.
        cut.WaitForAssertion(() => Assert.Equal(["1"], cut.FindAll(".col-5 .badge").Select(b => b.TextContent.Trim())));
        Assert.Equal(["2"], cut.FindAll(".col-7 .badge").Select(b => b.TextContent.Trim()));
    }
}
