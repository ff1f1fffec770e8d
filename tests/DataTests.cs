/*
 * Runs the data services exactly as AddAppServices registers them, against a SQLite file made for
 * each test instance, so no test sees another's rows. The constructor builds a container whose
 * only configuration is a connection string for that file and opens one scope, and every lookup
 * goes through that scope. Dispose tears both down before deleting the file. SaveCatalog and
 * PlaceOrder build shared data through the same services the tests check, and assert each save's
 * out_err is null, so a failed write stops a test at its cause instead of at a later read.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using pE.DbApp.Models;
using pE.Models;
using pE.Services.Dam;
using pE.Services.SqlClient;
using Shared;
using Shared.Services.Db;
using Xunit;

namespace Tests;

/// <summary>
/// The Db services as the app registers them, on a database file made for each test.
/// </summary>
public sealed class DataTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the Guid gives every test its own empty
    /// database file in the temp folder.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"datatests-{Guid.NewGuid():N}.db");
    private readonly ServiceProvider _provider;
    /// <summary>
    /// One scope serves the whole test, and every Get resolves from it, so a scoped service changed
    /// in one step, such as the app state, is the same instance the later service calls read.
    /// </summary>
    private readonly IServiceScope _scope;

    public DataTests()
    {
        var services = new ServiceCollection();
        // This is the only configuration supplied: GetConnectionString("pE") yields a Data Source
        // pointing at the temp file.
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:pE"] = $"Data Source={_file}" })
            .Build());
        services.AddLogging();
        services.AddAppServices();
        _provider = services.BuildServiceProvider();
        _scope = _provider.CreateScope();
    }

    public void Dispose()
    {
        // The scope is disposed before the provider, so scoped services are released before the
        // singletons they may use.
        _scope.Dispose();
        _provider.Dispose();
        // Pooled SQLite connections can keep the file open after disposal, so the pools are
        // cleared first to keep the delete from meeting an open file.
        SqliteConnection.ClearAllPools();
        File.Delete(_file);
    }

    /// <summary>
    /// Resolves from the test's scope and throws if the type is not registered, so a missing
    /// registration fails the test at once.
    /// </summary>
    private T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();

    private Extensions.Services.AppState.IAppState AppState => Get<Extensions.Services.AppState.IAppState>();

    // A location with one article in one category at 4.5; returns (location, category, article).
    private async Task<(LocationModel, CategoryModel, ArticleModel)> SaveCatalog()
    {
        var location = new LocationModel { DisplayName = "Centre" };
        var category = new CategoryModel { DisplayName = "Soups" };
        var article = new ArticleModel { DisplayName = "Tomato soup", Details = "hot", Price_std = 4.5 };
        Assert.Null((await Get<LocationService>().Save(location)).out_err);
        Assert.Null((await Get<CategoryService>().Save(category)).out_err);
        Assert.Null((await Get<ArticleService>().Save(article, STORAGE_LOCATION.DB)).out_err);
        // The category and price links use the UnixTS values of the models saved above, so they
        // must come after those saves.
        Assert.Null((await Get<ArticleCategoryService>().Save(new ArticleCategoryModel { Article_UnixTS = article.UnixTS, Category_UnixTS = category.UnixTS }, STORAGE_LOCATION.DB)).out_err);
        Assert.Null((await Get<ArticleLocationService>().Save(new ArticleLocationModel { Article_UnixTS = article.UnixTS, Location_UnixTS = location.UnixTS, Price = 4.5 }, STORAGE_LOCATION.DB)).out_err);
        return (location, category, article);
    }

    // An order of `units` units of the article at the location, as the cart page places it.
    private async Task<OrdersModel> PlaceOrder(LocationModel location, ArticleModel article, int units, bool takeaway)
    {
        // The order is tied to the location by its UnixTS and starts in the enum's default status,
        // stored as its name.
        var order = new OrdersModel { DisplayName = "Ana", Takeaway = takeaway, DeliveryAddress = " ", OrderStatus = default(OrderStatusEnum).ToString(), Int__Location_UnixTS = location.UnixTS };
        Assert.Null((await Get<OrdersService>().Save(order)).out_err);
        // Finds the article-at-location row that SaveCatalog wrote; its UnixTS and Price feed each
        // cart line.
        var link = (await Get<ArticleLocationService>().SelectByArticleLocation_UnixTS(article.UnixTS, location.UnixTS)).out_list!.First();
        for (int i = 0; i < units; i++)
        {
            // Each loop pass saves one cart row carrying the full quantity and total. For 2 units
            // at 4.5 that gives two rows, each with Quantity 2 and PriceTotal 9.0, which the order
            // test reads back.
            var cart = new CartModel { ArticleLocation_UnixTS = link!.UnixTS, Orders_UnixTS = order.UnixTS, Quantity = units, CartStatus = default(CartStatusEnum).ToString(), PriceTotal = units * link.Price };
            Assert.Null((await Get<CartService>().Save(cart)).out_err);
        }
        return order;
    }

    [Fact]
    public async Task Catalog_saves_and_reads_back_with_its_links()
    {
        var (location, category, article) = await SaveCatalog();

        Assert.Equal("Centre", (await Get<LocationService>().SelectByUnixTS(location.UnixTS)).out_list!.Single().DisplayName);
        Assert.Equal("Soups", (await Get<CategoryService>().Select()).out_list!.Single().DisplayName);
        var shown = (await Get<CategoryService>().SelectArticleCategory()).out_list!.Single();
        Assert.Equal((category.UnixTS, article.UnixTS), (shown.CategoryUnixTS, shown.ArticleUnixTS));
        // The article query takes only a category and gets the location from the app state, so the
        // state is set first.
        AppState.UpdateLocation_UnixTS(location.UnixTS);
        var sold = (await Get<ArticleService>().SelectByCategory_UnixTSLocation_UnixTS(category.UnixTS)).out_list!.Single();
        Assert.Equal((article.UnixTS, 4.5), (sold!.UnixTS, sold.Int__Price));

        // A category without a display name is not written.
        await Get<CategoryService>().Save(new CategoryModel());
        Assert.Single((await Get<CategoryService>().Select()).out_list!);

        // Deleting the article deletes its category and price links too.
        Assert.Null((await Get<ArticleService>().Delete(article)).out_err);
        Assert.Empty((await Get<ArticleCategoryService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!);
        Assert.Empty((await Get<ArticleLocationService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!);
    }

    [Fact]
    public async Task Order_reads_back_and_moves_through_its_statuses()
    {
        var (location, _, article) = await SaveCatalog();
        var order = await PlaceOrder(location, article, 2, takeaway: true);

        AppState.UpdateLocation_UnixTS(location.UnixTS);
        // Returns one row per cart line, joined with its order and article; here that is two rows
        // from the two cart saves.
        var rows = (await Get<OrdersService>().SelectByLocation_UnixTS()).out_list!;
        Assert.Equal(2, rows.Count);
        // Both rows share the order key and show order number 1, the article's name, unit price
        // 4.5, line total 9.0 and the order still Open.
        Assert.All(rows, x => Assert.Equal((order.UnixTS, 1, true, "Tomato soup", 4.5, 9.0, OrderStatusEnum.Open), (x.UnixTS, x.OrderNo, x.Takeaway, x.ArticleDisplayName, x.Price, x.PriceTotal, x.OrderStatusEnum)));

        var line = rows[0];
        line.CartStatusEnum = CartStatusEnum.InWork;
        // Writes the cart line's new status; the read after it returns the status as the enum
        // name.
        Assert.Null((await Get<CartService>().UpdateCartStatus(line)).out_err);
        Assert.Equal(nameof(CartStatusEnum.InWork), (await Get<CartService>().SelectCartStatus(line)).out_value_str);

        // The orders page moves the order to Delayed; the status board reads it as InWork.
        var group = new OrderGroupModel { UnixTS = order.UnixTS, OrderStatusEnum = OrderStatusEnum.Delayed };
        Assert.Null((await Get<OrdersService>().UpdateOrderStatus(group)).out_err);
        var status = (await Get<OrdersService>().SelectOrderStatus(group)).out_value_str;
        Assert.Equal(OrderStatusEnum.InWork, Enum.Parse<OrderStatusEnum>(status!));
    }

    [Fact]
    public async Task Users_are_listed_by_role_and_all_with_an_empty_role()
    {
        var service = Get<AuthUsersExtendService>();
        // A successful save reports a value in out_value_str.
        var saved = await service.Save(new AuthUsersExtendModel { AuthUsers_UnixTS = "u1", DisplayName = "Ana", UserRole = "user" }, STORAGE_LOCATION.Database);
        Assert.NotNull(saved.out_value_str);
        await service.Save(new AuthUsersExtendModel { AuthUsers_UnixTS = "u2", DisplayName = "Ben", UserRole = "admin" }, STORAGE_LOCATION.Database);

        Assert.Equal("Ana", (await service.SelectByUserRole("user")).out_list!.Single()!.DisplayName);
        Assert.Equal(2, (await service.SelectByUserRole("")).out_list!.Count);
    }

    [Fact]
    public async Task Unknown_case_comes_back_in_out_err()
    {
        // The case key names the operation ExecQuery runs. For a name it does not know, the error
        // text brings that name back in out_err instead of throwing.
        var result = await Get<IDamBase>().ExecQuery(new() { { "@Case_", "Purge>>Category" } });

        Assert.Contains("Purge>>Category", result.out_err);
    }
}
