/*
 * Tests registration, sign-in, role mapping, logout, the alias and password forms, and the Media
 * picture component, each in bUnit contexts on one temp directory per test. A second context
 * opened on the same directory after the first one is disposed acts as a later visit, so anything
 * the first context wrote (account, role, alias, password) must come back from storage. Login
 * drives the two details sections of AuthenticationLogin and is also used by the other test
 * classes. SetRole rewrites a user's AuthUsersExtend row directly through IDamBase, without going
 * through a form.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using nortetix.UI.Services;
using pE.Models;
using pE.Services.AppState;
using pE.Services.Authentication;
using pE.Services.Dam;
using Shared;
using Xunit;

public class SignInTests : IDisposable
{
    // Accounts and database of one test; a second context on the same files is the next visit.
    private readonly string _dir = Directory.CreateTempSubdirectory("signin-tests-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private BunitContext NewContext() => TestApp.NewContext(_dir);

    /// <summary>Fills one section of the login dialog and presses its button; returns the dialog.</summary>
    internal static async Task<IRenderedComponent<AuthenticationLogin>> Login(BunitContext ctx, string email, string password, bool register = false, Action? closed = null)
    {
        // Visible and IsOpenButtonHidden open the dialog without its open button, and closed runs
        // only when the dialog reports itself hidden.
        var cut = ctx.Render<AuthenticationLogin>(p => p
            .Add(x => x.Visible, true)
            .Add(x => x.LoginText, "Start in browser")
            .Add(x => x.IsOpenButtonHidden, true)
            .Add(x => x.VisibleChanged, (bool v) => { if (!v) closed?.Invoke(); }));
        // The first details section signs in and the second registers; in each one, the first
        // input takes the e-mail and the second the password.
        var section = cut.FindAll("details")[register ? 1 : 0];
        section.QuerySelectorAll("input")[0].Input(email);
        section.QuerySelectorAll("input")[1].Input(password);
        // The section is looked up again because the inputs may have caused a re-render that
        // replaced the element found above.
        await cut.FindAll("details")[register ? 1 : 0].QuerySelector("button")!.ClickAsync(new());
        return cut;
    }

    private static async Task SetRole(BunitContext ctx, string unixTS, string role)
    {
        var dam = ctx.Services.GetRequiredService<IDamBase>();
        // The row is picked in memory by AuthUsers_UnixTS; Single throws if the user has no row or
        // more than one.
        var row = (await dam.ReadData<AuthUsersExtendModel>(new() { ["@Case_"] = "SelectByUserRole>>AuthUsersExtend", ["@UserRole"] = "" })).out_list!
            .Single(r => r.AuthUsers_UnixTS == unixTS);
        // Every column of the row is passed back, and only @UserRole changes, so the display name
        // and thumbnail are kept.
        await dam.Save(new()
        {
            ["@Case_"] = "Save>>AuthUsersExtend", ["@UnixTS"] = row.UnixTS, ["@AuthUsers_UnixTS"] = row.AuthUsers_UnixTS,
            ["@DisplayName"] = row.DisplayName, ["@UserRole"] = role, ["@imgJpegThumbnail"] = row.imgJpegThumbnail,
        });
    }

    [Fact]
    public async Task Register_signs_in_as_User_with_a_user_row_and_closes_the_dialog()
    {
        using var ctx = NewContext();
        bool closed = false;
        await Login(ctx, "anna@example.org", "secret-1", register: true, () => closed = true);

        var appState = ctx.Services.GetRequiredService<IAppStateBase>();
        // Registration signs the user in and hides the dialog, so VisibleChanged fires with false.
        Assert.True(closed);
        Assert.True(appState.IsAuthenticated);
        Assert.Equal("User", appState.UserRole);
        Assert.Equal("anna", appState.Alias);
        var auth = await ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();
        Assert.True(auth.User.Identity!.IsAuthenticated);
        // The stored role is "user" in lower case, while the app state reports "User".
        var rows = await ctx.Services.GetRequiredService<IDamBase>().ReadData<AuthUsersExtendModel>(new() { ["@Case_"] = "SelectByUserRole>>AuthUsersExtend", ["@UserRole"] = "user" });
        Assert.Equal(appState.UnixTS, Assert.Single(rows.out_list!).AuthUsers_UnixTS);
    }

    [Fact]
    public async Task An_empty_field_or_a_wrong_password_shows_its_message_and_keeps_the_dialog_open()
    {
        // This context only registers the account and is disposed before the sign-in attempts
        // below.
        using (var first = NewContext()) { await Login(first, "ben@example.org", "right", register: true); }

        using var ctx = NewContext();
        bool closed = false;
        var cut = await Login(ctx, "ben@example.org", "", closed: () => closed = true);
        Assert.Equal("Please enter e-mail and password.", cut.Find(".alert-danger").TextContent);

        cut = await Login(ctx, "ben@example.org", "wrong", closed: () => closed = true);
        Assert.Equal("Wrong e-mail or password.", cut.Find(".alert-danger").TextContent);
        // Neither failed attempt hid the dialog, so closed was never called.
        Assert.False(closed);
        Assert.False(ctx.Services.GetRequiredService<IAppStateBase>().IsAuthenticated);
    }

    [Fact]
    public async Task A_kitchenstaff_row_signs_in_as_App_and_logout_returns_to_Guest()
    {
        using (var first = NewContext())
        {
            await Login(first, "cook@example.org", "pw", register: true);
            // The role is changed in storage after sign-in, so it takes effect only on the next
            // sign-in in the new context.
            await SetRole(first, first.Services.GetRequiredService<IAppStateBase>().UnixTS, "kitchenstaff");
        }

        using var ctx = NewContext();
        await Login(ctx, "cook@example.org", "pw");
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();
        // A row with the role "kitchenstaff" signs in with the app role "App".
        Assert.Equal("App", appState.UserRole);

        var logout = ctx.Render<AuthenticationLogout>(p => p.Add(x => x.IsButtonHidden, true));
        // TriggerLogoutAsync runs through InvokeAsync so that it executes on the renderer's
        // dispatcher.
        await logout.InvokeAsync(() => logout.Instance.TriggerLogoutAsync());
        Assert.Equal("Guest", appState.UserRole);
        Assert.False(appState.IsAuthenticated);
        // Logout resets UnixTS and Alias to empty strings, not to null.
        Assert.Equal("", appState.UnixTS);
        Assert.Equal("", appState.Alias);
        var auth = await ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();
        Assert.False(auth.User.Identity!.IsAuthenticated);
    }

    [Fact]
    public async Task AuthenticationExtend_saves_the_alias_that_the_next_sign_in_reads()
    {
        using (var first = NewContext())
        {
            await Login(first, "dora@example.org", "pw", register: true);
            AuthUsersExtendModel? saved = null;
            var cut = first.Render<AuthenticationExtend>(p => p
                .Add(x => x.IsCancelButtonHidden, true)
                .Add(x => x.OnClickSave, (AuthUsersExtendModel m) => saved = m));
            cut.WaitForElement(".form-floating input").Input("Dora the cook");
            await cut.FindAll("button").First(b => b.TextContent.Contains("Save")).ClickAsync(new());
            // Saving the alias keeps the stored role at "user".
            Assert.Equal("user", saved!.UserRole);
        }

        using var ctx = NewContext();
        await Login(ctx, "dora@example.org", "pw");
        Assert.Equal("Dora the cook", ctx.Services.GetRequiredService<IAppStateBase>().Alias);
    }

    [Fact]
    public async Task AuthenticationForm_changes_the_password_so_that_only_the_new_one_signs_in()
    {
        using (var first = NewContext())
        {
            await Login(first, "eva@example.org", "old-pw", register: true);
            var form = first.Render<AuthenticationForm>();
            // The form shows the e-mail of the user who is signed in.
            Assert.Contains("eva@example.org", form.Markup);
            // The first input takes the current password and the second the new one.
            form.FindAll("input")[0].Input("old-pw");
            form.FindAll("input")[1].Input("new-pw");
            await form.FindAll("button").First(b => b.TextContent.Contains("Change password")).ClickAsync(new());
            Assert.Equal("The password has been changed.", form.Find(".alert-success").TextContent);
        }

        using var ctx = NewContext();
        var appState = ctx.Services.GetRequiredService<IAppStateBase>();
        await Login(ctx, "eva@example.org", "old-pw");
        // After the change, the old password no longer signs in.
        Assert.False(appState.IsAuthenticated);
        await Login(ctx, "eva@example.org", "new-pw");
        Assert.True(appState.IsAuthenticated);
    }

    [Fact]
    public async Task Media_hands_the_scaled_picture_and_thumbnail_back_as_base64()
    {
        using var ctx = NewContext();
        // The module import is mocked, and scaleImage returns the image and thumbnail as base64
        // strings.
        var module = ctx.JSInterop.SetupModule("./_content/pE/js/media.js");
        module.Setup<string?[]?>("scaleImage", _ => true).SetResult(new[] { "/9j/image", "/9j/thumb" });
        string? image = null, thumbnail = null;
        var cut = ctx.Render<pE.Services.Media.Media>(p => p
            .Add(x => x.ImageSize, 300).Add(x => x.CropToSquare, true).Add(x => x.ThumbnailSize, 64).Add(x => x.ImageQuality, 65)
            .Add(x => x.ImageDataUrlChanged, (string v) => image = v)
            .Add(x => x.ThumbnailDataUrlChanged, (string v) => thumbnail = v));

        // A change event on the file input starts the scaling call.
        await cut.Find("input[type=file]").ChangeAsync(new() { Value = "photo.png" });

        // The arguments after the first must be, in order, the image size, the crop flag, the
        // thumbnail size and the quality, as set on the component.
        Assert.Equal(new object?[] { 300, true, 64, 65 }, module.VerifyInvoke("scaleImage").Arguments.Skip(1));
        Assert.Equal("/9j/image", image);
        Assert.Equal("/9j/thumb", thumbnail);
    }
}
