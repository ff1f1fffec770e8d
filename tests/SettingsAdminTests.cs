/*
 * Tests the /settingsadmin page on an SQLite database in a temp directory. Each test seeds
 * categories and locations through the services, signs in through SignInTests.Login, drives the
 * article dialog or the location picture preview through DOM queries, and then reads the rows back
 * through the services to check what was written. The local functions look up the dialog again on
 * every call, so each lookup sees the latest render.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using pE.DbApp.Models;
using Shared.Pages;
using Shared.Services.Db;
using Xunit;

/// <summary>
/// The article dialog of /settingsadmin on a test database.
/// </summary>
public class SettingsAdminTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("settingsadmin-tests-").FullName;

    public void Dispose()
    {
        // Pooled SQLite connections can keep the database file open, so the pools are cleared
        // before the directory is deleted.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_dir, true);
    }

    [Fact]
    public async Task Saving_an_article_writes_its_category_and_location_links_and_editing_rewrites_them()
    {
        using var ctx = TestApp.NewContext(_dir);
        var soups = new CategoryModel { DisplayName = "Soups" };
        var mains = new CategoryModel { DisplayName = "Mains" };
        var centre = new LocationModel { DisplayName = "Centre" };
        await ctx.Services.GetRequiredService<CategoryService>().Save(soups);
        await ctx.Services.GetRequiredService<CategoryService>().Save(mains);
        await ctx.Services.GetRequiredService<LocationService>().Save(centre);
        // With register: true the account is created in this test's store and then signed in,
        // which the admin page needs.
        await SignInTests.Login(ctx, "max@example.org", "pw", register: true);
        var page = ctx.Render<SettingsAdmin>();
        IElement Dialog() => page.Find("#items [aria-labelledby='Article modal window']");
        // The label must equal the whole trimmed text of its .form-floating, so "Price" and
        // "Standard price" match different fields; Single throws if no field or two fields match.
        IElement Input(string label) => Dialog().QuerySelectorAll(".form-floating").Single(e => e.TextContent.Trim() == label).QuerySelector("input")!;
        // Here the checkbox's parent text must equal the label exactly, without trimming.
        IElement Check(string label) => Dialog().QuerySelectorAll("input[type=checkbox]").Single(e => e.ParentElement!.TextContent == label);
        async Task Save() => await Dialog().QuerySelectorAll("button").Single(b => b.TextContent.Contains("Save")).ClickAsync(new());

        // The page loads its data asynchronously, so the test waits until the Add article button
        // has rendered.
        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains("Add article")));
        await page.FindAll("button").Single(b => b.TextContent.Contains("Add article")).ClickAsync(new());
        Input("Name").Input("Tomato soup");
        Input("Standard price").Input("4");
        await Check("Soups").ChangeAsync(new() { Value = true });
        await Check("Centre").ChangeAsync(new() { Value = true });
        // The standard price (4) and the price at Centre (4.5) are different values, so the checks
        // below can tell which column each one was stored in.
        Input("Price").Input("4.5");
        await Save();

        var article = (await ctx.Services.GetRequiredService<ArticleService>().Select()).out_list!.Single();
        // The input "4" is stored as the standard price 4.0.
        Assert.Equal(("Tomato soup", 4.0), (article!.DisplayName, article.Price_std));
        // Exactly one category link must exist for the article, and it must point to the UnixTS of
        // the saved soups model.
        Assert.Equal(soups.UnixTS, (await ctx.Services.GetRequiredService<ArticleCategoryService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!.Single()!.Category_UnixTS);
        var price = (await ctx.Services.GetRequiredService<ArticleLocationService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!.Single();
        Assert.Equal((centre.UnixTS, 4.5), (price!.Location_UnixTS, price.Price));

        // A stored link to a location that is no longer listed does not keep the edit dialog from opening.
        await ctx.Services.GetRequiredService<ArticleLocationService>().Save(new ArticleLocationModel { Article_UnixTS = article.UnixTS, Location_UnixTS = "gone", Price = 1 });
        // The edit dialog opens with the stored links ticked; moving the article and repricing it rewrites them.
        await page.Find("#items button[aria-label=Edit]").ClickAsync(new()).WaitAsync(TimeSpan.FromSeconds(5));
        Assert.True(Check("Centre").HasAttribute("checked"));
        await Check("Soups").ChangeAsync(new() { Value = false });
        await Check("Mains").ChangeAsync(new() { Value = true });
        Input("Price").Input("5");
        await Save();

        // After the edit, Single requires exactly one category link, now to Mains, so the Soups
        // link was removed and not kept alongside the new one.
        Assert.Equal(mains.UnixTS, (await ctx.Services.GetRequiredService<ArticleCategoryService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!.Single()!.Category_UnixTS);
        // Single requires exactly one location row after the edit, so the rewrite leaves no row
        // for the extra "gone" link, and Centre's price is 5.
        Assert.Equal(5, (await ctx.Services.GetRequiredService<ArticleLocationService>().SelectByArticle_UnixTS(article.UnixTS)).out_list!.Single()!.Price);
    }

    [Fact]
    public async Task A_click_on_the_location_picture_opens_the_preview_with_the_full_picture_and_its_close_closes_it()
    {
        using var ctx = TestApp.NewContext(_dir);
        // The pictures are stored as bare base64 text, and the thumbnail text is what the
        // img[src$=thumb] lookup below finds.
        await ctx.Services.GetRequiredService<LocationService>().Save(new LocationModel { DisplayName = "Centre", imgJpeg = "/9j/full", imgJpegThumbnail = "/9j/thumb" });
        await SignInTests.Login(ctx, "max@example.org", "pw", register: true);
        var page = ctx.Render<SettingsAdmin>();
        // Returns null when no shown modal holds an img.img-fluid, and throws if two do.
        IElement? Preview() => page.FindAll("#locations .modal.show").SingleOrDefault(m => m.QuerySelector("img.img-fluid") != null);

        page.WaitForAssertion(() => page.Find("#locations button[aria-label=Location]"));
        await page.Find("#locations button[aria-label=Location]").ClickAsync(new());
        // Opening the location dialog alone does not show the preview.
        Assert.Null(Preview());
        await page.Find("#locations img[src$=thumb]").ClickAsync(new());

        // The preview shows the full picture, not the thumbnail, as a JPEG data URL built from the
        // stored base64.
        Assert.Equal("data:image/jpeg;base64,/9j/full", Preview()!.QuerySelector("img.img-fluid")!.GetAttribute("src"));
        Assert.Contains("Centre", Preview()!.QuerySelector(".modal-title")!.TextContent);
        await Preview()!.QuerySelector(".btn-close")!.ClickAsync(new());
        Assert.Null(Preview());
    }
}
