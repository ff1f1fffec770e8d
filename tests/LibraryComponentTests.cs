/*
 * Tests, one at a time, the library components that the app itself never renders. Each test drives
 * a component the way a caller would: it binds parameters to locals through Value/ValueChanged
 * pairs, fires DOM events, and then checks the bound local, the markup, the recorded JS interop
 * calls or the state of the shared services. The components and the tests resolve the same scoped
 * IEventStateService, IMsgBoxService and IThemeService from one context. Work that a component
 * does after its render without rendering again is awaited through Until or WaitForAssertion
 * before anything is asserted.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using nortetix.UI;
using nortetix.UI.Models;
using nortetix.UI.Services;
using Xunit;

namespace Tests;

/// <summary>
/// The library components the app does not render, each used as a caller would.
/// </summary>
public class LibraryComponentTests : BunitContext
{
    /// <summary>
    /// Each test gets a new BunitContext, so the scoped services and the recorded JS invocations
    /// start empty for every test.
    /// </summary>
    public LibraryComponentTests()
    {
        // Loose mode makes JS calls that have no setup return default results instead of throwing,
        // while bunit still records them for VerifyInvoke and Invocations.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // These are the services the tests read state back from: layer registration, message boxes
        // and theme variables.
        Services.AddScoped<IEventStateService, EventStateService>();
        Services.AddScoped<IMsgBoxService, MsgBoxService>();
        Services.AddScoped<IThemeService, ThemeService>();
    }

    /// <summary>
    /// Waits up to 2 s for what a component does after its render without rendering again.
    /// </summary>
    private static async Task Until(Func<bool> condition)
    {
        // Polls every 20 ms at most 100 times, so it waits about 2 s. On timeout it returns
        // without an error, and the assertion that follows reports the failure.
        for (int i = 0; i < 100 && !condition(); i++) await Task.Delay(20);
    }

    /// <summary>
    /// Evaluated anew on each access, so it always shows the latest variables the theme service
    /// holds for the ":root" scope.
    /// </summary>
    private Dictionary<string, string> Root => Services.GetRequiredService<IThemeService>().GetScopedOverrides()[":root"];

    /// <summary>
    /// A minimal carousel entity; the tests leave MediaUrl empty and only read AriaLabel back.
    /// </summary>
    public record Slide(string AriaLabel, string Category, string MediaUrl) : IP11CarouselEntity;

    [Fact]
    public void AccordionNative_renders_an_open_details_with_a_contrasting_header()
    {
        // ChildContent given as a string is rendered as markup, so the test can query the inner p
        // element.
        var cut = Render<P11AccordionNative>(ps => ps
            .Add(p => p.Title, "Allergens")
            .Add(p => p.ChildContent, "<p>Contains nuts</p>")
            .Add(p => p.IsInitiallyOpen, true)
            .Add(p => p.HeaderBackgroundVariant, BackgroundVariant.Primary)
            .Add(p => p.AutoTextColor, true));

        // IsInitiallyOpen maps to the open attribute of the native details element. The Primary
        // header background with AutoTextColor gives white text.
        Assert.True(cut.Find("details").HasAttribute("open"));
        var summary = cut.Find("summary");
        Assert.Contains("bg-primary", summary.ClassList);
        Assert.Contains("text-white", summary.ClassList);
        Assert.Equal("Contains nuts", cut.Find("details p").TextContent);
    }

    [Fact]
    public void Checkbox_switch_binds_its_checked_state()
    {
        // The component is generic over bool?, so it starts from null and the change event must
        // deliver a real true.
        bool? agreed = null;
        var cut = Render<P11Checkbox<bool?>>(ps => ps
            .Add(p => p.Label, "Agree")
            .Add(p => p.IsSwitch, true)
            .Add(p => p.Value, agreed)
            .Add(p => p.ValueChanged, v => agreed = v));

        // Change raises onchange with true, and the component passes it on through ValueChanged to
        // the local.
        cut.Find("input").Change(true);

        Assert.True(agreed);
        Assert.Contains("form-switch", cut.Find(".form-check").ClassList);
    }

    [Fact]
    public void Range_binds_the_slider_value()
    {
        int portions = 2;
        var cut = Render<P11Range<int>>(ps => ps
            .Add(p => p.Label, "Portions")
            .Add(p => p.Min, 1)
            .Add(p => p.Max, 10)
            .Add(p => p.Step, 1)
            .Add(p => p.Value, portions)
            .Add(p => p.ValueChanged, v => portions = v));

        // Input raises oninput with the string "4". The component parses it to int, binds 4 and
        // shows it in its output element. No .alert element appears, because Step 1 is valid.
        cut.Find("input[type=range]").Input("4");

        Assert.Equal(4, portions);
        Assert.Equal("4", cut.Find("output").TextContent);
        Assert.Empty(cut.FindAll(".alert"));

        // Without a Step the slider takes the browser's own; a Step of 0 is an error.
        Assert.Empty(Render<P11Range<int>>(ps => ps.Add(p => p.Label, "Portions")).FindAll(".alert"));
        // The alert text quotes the rejected value, here 0.
        Assert.Contains("'Step' value (0)", Render<P11Range<int>>(ps => ps.Add(p => p.Step, 0)).Find(".alert").TextContent);
    }

    [Fact]
    public void Pickers_bind_the_value_the_browser_sends()
    {
        DateTime? day = null, at = null;
        TimeSpan? time = null;
        string? color = null;
        // Each picker receives the string format the browser's native input sends: date,
        // datetime-local and time.
        Render<P11DatePicker>(ps => ps.Add(p => p.Value, day).Add(p => p.ValueChanged, v => day = v)).Find("input").Change("2025-06-18");
        Render<P11DateTimePicker>(ps => ps.Add(p => p.Value, at).Add(p => p.ValueChanged, v => at = v)).Find("input").Change("2025-06-18T19:30");
        Render<P11TimePicker>(ps => ps.Add(p => p.Value, time).Add(p => p.ValueChanged, v => time = v)).Find("input").Change("19:30");
        // The color picker binds on oninput rather than onchange, so it is driven with Input, and
        // the hex string passes through unchanged.
        Render<P11ColorPicker>(ps => ps.Add(p => p.Value, color).Add(p => p.ValueChanged, v => color = v)).Find("input").Input("#336699");

        Assert.Equal(new DateTime(2025, 6, 18), day);
        Assert.Equal(new DateTime(2025, 6, 18, 19, 30, 0), at);
        Assert.Equal(new TimeSpan(19, 30, 0), time);
        Assert.Equal("#336699", color);
    }

    [Fact]
    public void Week_and_month_pickers_bind_the_first_day_of_the_chosen_period()
    {
        DateTime? week = null, month = null;
        var weekPicker = Render<P11WeekPicker>(ps => ps.Add(p => p.Value, week).Add(p => p.ValueChanged, v => week = v));
        // A month value of the form year-month binds to the first day of that month.
        Render<P11MonthPicker>(ps => ps.Add(p => p.Value, month).Add(p => p.ValueChanged, v => month = v)).Find("input").Change("2025-04");

        // A week value binds to the Monday that starts that ISO week. The input then shows the
        // same week string again, so the value survives the round trip.
        weekPicker.Find("input").Change("2025-W25");

        Assert.Equal(new DateTime(2025, 6, 16), week);
        Assert.Equal("2025-W25", weekPicker.Find("input").GetAttribute("value"));
        Assert.Equal(new DateTime(2025, 4, 1), month);
    }

    [Fact]
    public void Dropdown_opens_with_its_bound_state_and_closes_on_an_outside_click()
    {
        bool open = false;
        var cut = Render<P11Dropdown>(ps => ps
            .Add(p => p.IsOpen, open)
            .Add(p => p.IsOpenChanged, v => open = v)
            .Add(p => p.ChildContent, "<button>Menu</button>")
            .Add(p => p.DropdownContent, "<a class=\"dropdown-item\">Logout</a>"));
        // The menu is closed while IsOpen is false, so it has no show class.
        Assert.DoesNotContain("show", cut.Find(".dropdown-menu").ClassList);

        // Rendering again with only IsOpen changes that one parameter and keeps the others, as a
        // parent's two-way binding would.
        cut.Render(ps => ps.Add(p => p.IsOpen, true));
        Assert.Contains("show", cut.Find(".dropdown-menu").ClassList);
        // The overlay covers the page behind the open menu. Clicking it stands for an outside
        // click: the component sets IsOpen to false and removes show.
        cut.Find(".nortetix-dropdown-overlay").Click();

        Assert.False(open);
        Assert.DoesNotContain("show", cut.Find(".dropdown-menu").ClassList);
    }

    [Fact]
    public void OverlayNative_shows_its_content_and_closes_through_its_header()
    {
        bool visible = true, closed = false;
        var cut = Render<P11OverlayNative>(ps => ps
            .Add(p => p.Title, "Menu")
            .Add(p => p.ChildContent, "<p>Soup</p>")
            .Add(p => p.Visible, visible)
            .Add(p => p.VisibleChanged, v => visible = v)
            .Add(p => p.OnClose, () => closed = true));
        Assert.Equal("Soup", cut.Find(".nortetix-overlay-body p").TextContent);
        // Showing the overlay calls into the script once it has rendered visible.
        JSInterop.VerifyInvoke("p11Js.Utility.showSimpleOverlay");

        cut.Find(".btn-close").Click();

        Assert.False(visible);
        Assert.True(closed);
        // Closing removes the whole wrapper from the markup instead of hiding it, and raises
        // VisibleChanged and OnClose.
        Assert.Empty(cut.FindAll(".nortetix-overlay-wrapper"));
    }

    [Fact]
    public void Offcanvas_opens_from_its_bound_state_and_closes_through_its_button()
    {
        bool open = true;
        var cut = Render<P11Offcanvas>(ps => ps
            .Add(p => p.Title, "Cart")
            .Add(p => p.Position, OffcanvasPosition.Left)
            .Add(p => p.IsOpen, open)
            .Add(p => p.IsOpenChanged, v => open = v)
            .Add(p => p.ChildContent, "<p>2 items</p>"));
        var panel = cut.Find(".offcanvas");
        Assert.Contains("offcanvas-start", panel.ClassList);
        Assert.Contains("show", panel.ClassList);
        // The panel's aria-labelledby points at its title element, whose id is the panel id
        // followed by "-title".
        Assert.Equal(panel.Id + "-title", panel.GetAttribute("aria-labelledby"));
        JSInterop.VerifyInvoke("p11Js.Offcanvas.initializeOffcanvas");

        cut.Find(".btn-close").Click();

        Assert.False(open);
        Assert.DoesNotContain("show", cut.Find(".offcanvas").ClassList);
    }

    [Fact]
    public async Task FloatingPanel_opens_as_a_layer_moves_and_closes()
    {
        var id = Guid.NewGuid();
        bool visible = true;
        Tuple<double, double>? moved = null;
        var cut = Render<P11FloatingPanel>(ps => ps
            .Add(p => p.Id, id)
            .Add(p => p.Title, "Notes")
            .Add(p => p.Visible, visible)
            .Add(p => p.VisibleChanged, v => visible = v)
            .Add(p => p.OnPositionUpdate, v => moved = v)
            .Add(p => p.ChildContent, "<p>Table 7</p>"));
        var eventState = Services.GetRequiredService<IEventStateService>();
        // The panel registers itself as a layer under its Id after rendering, not during it, so
        // the test retries until the registration shows up.
        cut.WaitForAssertion(() => Assert.True(eventState.IsLayerRegistered(id)));

        // UpdatePosition takes top first and then left. It reports both as a tuple through
        // OnPositionUpdate and places the panel at top 120px and left 80px.
        await cut.InvokeAsync(() => cut.Instance.UpdatePosition(120, 80));
        Assert.Equal(Tuple.Create(120.0, 80.0), moved);
        Assert.Contains("top: 120px; left: 80px", cut.Find(".nortetix-floating-panel").GetAttribute("style"));
        // The click position it opens at is in viewport coordinates.
        Assert.Contains("position: fixed", cut.Find(".nortetix-floating-panel").GetAttribute("style"));

        cut.Find(".nortetix-floating-panel-actions .btn-close").Click();
        // bunit does not feed bound values back, so the test passes the now-false visible back in,
        // as a parent's binding would. Only then is the panel removed and its layer unregistered.
        cut.Render(ps => ps.Add(p => p.Visible, visible));

        Assert.False(visible);
        Assert.Empty(cut.FindAll(".nortetix-floating-panel"));
        Assert.False(eventState.IsLayerRegistered(id));

        // Escape in the browser reaches the panel as the service's close request.
        cut.Render(ps => ps.Add(p => p.Visible, visible = true));
        // Reopening registers the layer again before the service can close it.
        cut.WaitForAssertion(() => Assert.True(eventState.IsLayerRegistered(id)));
        // The service closes the most recently registered layer, here the panel. The panel sets
        // Visible to false through its callback.
        await cut.InvokeAsync(() => eventState.TryCloseTopLayerAsync());
        Assert.False(visible);
    }

    [Fact]
    public async Task PageNative_closes_through_its_back_button_and_the_services_close_request()
    {
        var id = Guid.NewGuid();
        int closed = 0;
        var cut = Render<P11PageNative>(ps => ps
            .Add(p => p.Id, id)
            .Add(p => p.Title, "Privacy")
            .Add(p => p.NativeDevice, NativeDevice.ANDROID)
            .Add(p => p.BodyContent, "<p>Text</p>")
            .Add(p => p.OnClose, () => closed++));
        // The title element's id is derived from the page Id, so it is queried with an attribute
        // selector; an id that starts with a digit cannot be written as a plain #id selector.
        Assert.Equal("Privacy", cut.Find($"[id='{id}-title']").TextContent);

        cut.Find("button[aria-label=Back]").Click();
        Assert.Equal(1, closed);

        // The page registers as a layer after its first render (200 ms on); the app's hardware
        // back then closes the top layer through the service.
        var eventState = Services.GetRequiredService<IEventStateService>();
        // The page registers its layer on a delay, which WaitForAssertion would not wait for
        // without a render, so Until polls instead.
        await Until(() => eventState.IsLayerRegistered(id));
        await cut.InvokeAsync(() => eventState.TryCloseTopLayerAsync());
        Assert.Equal(2, closed);

        // The script's ready signal registers the swipe again with the same reference, which goes
        // with the page.
        await cut.InvokeAsync(eventState.NotifyJsReady);
        // The third argument of each swipe setup call is the DotNetObjectReference the script
        // calls back into. The first render and the ready signal give two calls.
        var refs = JSInterop.Invocations["p11Js.PageNative.initPageSwipe"].Select(i => i.Arguments[2]).ToList();
        Assert.Equal(2, refs.Count);
        Assert.Same(refs[0], refs[1]);
        await DisposeComponentsAsync();
        // Disposing the components also disposes that shared reference, so reading its Value
        // throws ObjectDisposedException.
        Assert.Throws<ObjectDisposedException>(() => ((DotNetObjectReference<P11PageNative>)refs[0]!).Value);
    }

    [Fact]
    public async Task Modal_closes_on_Escape_and_traps_again_after_a_failed_release()
    {
        var id = Guid.NewGuid();
        bool visible = true;
        // Every releaseModal call fails with a JSException. The modal must absorb this and still
        // trap focus when it is shown again.
        JSInterop.SetupVoid("p11Js.Modal.releaseModal", _ => true).SetException(new JSException("released already"));
        var cut = Render<P11Modal>(ps => ps
            .Add(p => p.Id, id)
            .Add(p => p.Title, "Accept order")
            .Add(p => p.BodyContent, "<p>Table 7</p>")
            .Add(p => p.Visible, visible)
            .Add(p => p.VisibleChanged, v => visible = v));
        // The focus trap is set up after render, so the test waits for the call to be recorded.
        cut.WaitForAssertion(() => JSInterop.VerifyInvoke("p11Js.Modal.focusModalAndTrap"));

        // Escape in the browser calls the modal through the reference it handed the script.
        var modal = Assert.IsType<DotNetObjectReference<P11Modal>>(JSInterop.VerifyInvoke("p11Js.Modal.focusModalAndTrap").Arguments.Last());
        // The last argument of the trap call is the modal's own reference. Calling HandleEscapeKey
        // on it stands for the script forwarding an Escape keypress, and it clears Visible.
        await cut.InvokeAsync(modal.Value.HandleEscapeKey);
        Assert.False(visible);

        cut.Render(ps => ps.Add(p => p.Visible, visible = true));
        // A second trap call proves the failed release left the modal able to open and trap again.
        cut.WaitForAssertion(() => JSInterop.VerifyInvoke("p11Js.Modal.focusModalAndTrap", 2));
    }

    [Fact]
    public async Task MsgBoxNative_returns_what_its_content_reports()
    {
        // The host component renders whatever the message box service shows, so it must be in the
        // tree before ShowCustomAsync is called.
        var cut = Render<P11MsgBoxNative>();
        Task<string> result = null!;

        // A block body, so InvokeAsync does not wait for the dialog's result.
        await cut.InvokeAsync(() =>
        {
            // The content factory receives a done callback and returns a RenderFragment. Calling
            // done completes the returned task with its argument.
            result = Services.GetRequiredService<IMsgBoxService>().ShowCustomAsync<string>(done => b =>
            {
                b.OpenElement(0, "button");
                // The onclick handler is a plain Action, so the button's click completes the
                // dialog with "Table 7".
                b.AddAttribute(1, "onclick", (Action)(() => done("Table 7")));
                b.AddContent(2, "Table 7");
                b.CloseElement();
            }, title: "Pick a table");
        });
        Assert.Equal("Pick a table", cut.Find(".modal-title").TextContent);
        cut.Find(".modal-body button").Click();

        // The timeout turns a result that never arrives into a failed test instead of a hang.
        Assert.Equal("Table 7", await result.WaitAsync(TimeSpan.FromSeconds(5)));
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".modal")));
    }

    [Fact]
    public void MonoMode_switch_applies_the_two_colors_as_theme_variables()
    {
        bool mono = false;
        var cut = Render<P11MonoMode>(ps => ps
            .Add(p => p.UseCssDefault, true)
            .Add(p => p.LabelSwitch, "Two colors")
            .Add(p => p.ValuePrimary, "#336699")
            .Add(p => p.ValueSecondary, "#112233")
            .Add(p => p.ValueSwitch, mono)
            .Add(p => p.ValueSwitchChanged, v => mono = v));

        cut.Find("input[type=checkbox]").Change(true);

        Assert.True(mono);
        // Switching mono on makes the theme service's current CSS the mono theme.
        Assert.Equal(CssColorThemeBootstrapAndMono.CssMonoColor, Services.GetRequiredService<IThemeService>().GetCurrentThemeCss());
        Assert.Equal("#336699 !important", Root["--nortetix-color-light"]);
        // The secondary color is also written as decimal RGB channels: hex 11, 22 and 33 become
        // 17, 34 and 51.
        Assert.Equal("17, 34, 51 !important", Root["--nortetix-color-dark-rgb"]);
    }

    [Fact]
    public void FontFamily_selection_sets_the_body_font()
    {
        string font = "";
        var cut = Render<P11FontFamily>(ps => ps
            .Add(p => p.Fonts, [new() { Font = "Arial", CssFontFamily = "Arial, sans-serif" }, new() { Font = "Georgia", CssFontFamily = "Georgia, serif" }])
            .Add(p => p.Value, font)
            .Add(p => p.ValueChanged, v => font = v));
        // With an empty bound value the first font in Fonts is applied at render, as the body font
        // variable.
        Assert.Equal("Arial, sans-serif !important", Root["--bs-body-font-family"]);

        cut.Find("select").Change("Georgia, serif");

        Assert.Equal("Georgia, serif", font);
        Assert.Equal("Georgia, serif !important", Root["--bs-headings-font-family"]);
    }

    [Fact]
    public async Task Font_step_controls_bind_the_new_step_and_write_its_theme_variable()
    {
        FontSizeModel size = new();
        FontWeightModel weight = new();
        double lineHeight = 1.5, spacing = 0;
        var theme = Services.GetRequiredService<IThemeService>();
        Render<P11FontSize>(ps => ps.Add(p => p.Value, size).Add(p => p.ValueChanged, v => size = v)).Find("button[title='Increase font size']").Click();
        var weights = Render<P11FontWeight>(ps => ps.Add(p => p.Value, weight).Add(p => p.ValueChanged, v => weight = v));
        // Three clicks on increase take the weight from its starting model to 500.
        for (int i = 0; i < 3; i++) weights.Find("button[title='Increase font weight']").Click();
        // These buttons are matched by the start of their title with the ^= selector, which also
        // matches any text that follows.
        Render<P11FontLineheight>(ps => ps.Add(p => p.Value, lineHeight).Add(p => p.ValueChanged, v => lineHeight = v)).Find("button[title^='Linienhöhe erhöhen']").Click();
        Render<P11FontSpacing>(ps => ps.Add(p => p.Value, spacing).Add(p => p.ValueChanged, v => spacing = v)).Find("button[title^='Abstand erhöhen']").Click();

        // The font size writes its variables 5 ms after the click.
        await Until(() => Root.GetValueOrDefault("--bs-body-font-size") == "1.05rem !important");

        // One increase moves the base from 1 rem to 1.05 rem. The precision of 3 allows for
        // floating-point error in that sum.
        Assert.Equal(1.05, size._1_rem, 3);
        Assert.Equal(500, weight._400);
        Assert.Equal(1.6, lineHeight);
        Assert.Equal(0.05, spacing);
        Assert.True(theme.GetScopedOverrides()[".toast"].ContainsKey("--bs-toast-font-size"));
        Assert.Equal("500 !important", Root["--bs-body-font-weight"]);
        Assert.Equal("1.6 !important", Root["--bs-body-line-height"]);
        Assert.Equal("0.05em !important", Root["--nortetix-letter-spacing"]);

        // A base outside MinBaseRem/MaxBaseRem is applied clamped, as the alert says.
        Render<P11FontSize>(ps => ps.Add(p => p.Value, new FontSizeModel { _1_rem = 3 }))
            .WaitForAssertion(() => Assert.Equal("1.5rem !important", Root["--bs-body-font-size"]));
    }

    [Fact]
    public void HoverEffect_marks_its_wrapper_while_hovered()
    {
        var states = new List<bool>();
        var cut = Render<P11HoverEffect>(ps => ps
            .Add(p => p.HoverEffectVariant, HoverEffectVariant.Scale)
            .Add(p => p.CustomHoverStyle, "cursor: pointer;")
            .Add(p => p.HoverStateChanged, v => states.Add(v))
            .Add(p => p.ChildContent, "<p>Soup</p>"));

        // While the pointer is inside, the wrapper gains the active class and carries
        // CustomHoverStyle as its inline style.
        cut.Find("div").MouseEnter();
        Assert.Contains("nortetix-hover-active", cut.Find("div").ClassList);
        Assert.Equal("cursor: pointer;", cut.Find("div").GetAttribute("style"));
        cut.Find("div").MouseLeave();

        // HoverStateChanged fires once on enter and once on leave, in that order. After leaving,
        // only the wrapper class and the variant class are left.
        Assert.Equal(new[] { true, false }, states);
        Assert.Equal("nortetix-hover-wrapper nortetix-effect-scale", cut.Find("div").ClassName);
    }

    [Fact]
    public async Task ProgressBars_show_the_share_of_the_maximum()
    {
        var bar = Render<P11ProgressBar>(ps => ps.Add(p => p.Value, 30).Add(p => p.Max, 60).Add(p => p.ShowLabel, true).Add(p => p.Color, ProgressBarColor.Success));
        var native = Render<P11ProgressBarNative>(ps => ps.Add(p => p.Value, 30).Add(p => p.Max, 60).Add(p => p.ColorVariant, LabelVariant.Success));

        // The width is Value over Max as a percentage: 30 of 60 gives 50%, and the label shows the
        // same figure.
        Assert.Equal("width: 50%;", bar.Find(".progress-bar").GetAttribute("style"));
        Assert.Contains("bg-success", bar.Find(".progress-bar").ClassList);
        Assert.Equal("50%", bar.Find(".progress-bar span").TextContent);
        Assert.Equal("30", native.Find("progress").GetAttribute("value"));
        // The native bar styles itself through JS after render, so the test polls until the call
        // is recorded. The call receives the bar's class and the color variable for Success.
        await Until(() => JSInterop.Invocations["p11Js.ProgressBar.setProgressBarStyles"].Count > 0);
        var styled = JSInterop.VerifyInvoke("p11Js.ProgressBar.setProgressBarStyles");
        Assert.Equal(native.Find("progress").ClassName, styled.Arguments[0]);
        Assert.Equal("var(--bs-success)", styled.Arguments[1]);
    }

    [Fact]
    public void SlotPlanner_accepts_the_slots_checked_under_an_hour()
    {
        List<int> slots = [];
        var cut = Render<P11SlotPlanner>(ps => ps
            .Add(p => p.ViewRangeStartHour, 8)
            .Add(p => p.ViewRangeEndHour, 12)
            .Add(p => p.OccupiedSlotIndices, slots)
            .Add(p => p.OccupiedSlotIndicesChanged, v => slots = v));
        // The view range from hour 8 to hour 12 gives one card per hour, 12 minus 8 makes 4.
        Assert.Equal(4, cut.FindAll(".nortetix-hour-card-btn").Count);

        // The second card opens the hour that starts at 9. Its second checkbox selects a
        // five-minute slot, and the plain .btn button accepts the selection into
        // OccupiedSlotIndicesChanged.
        cut.FindAll(".nortetix-hour-card-btn")[1].Click();
        cut.FindAll(".nortetix-a11y-chk")[1].Change(true);
        cut.Find("button.btn").Click();

        // 09:05-09:10 is slot 110 of the day's 288 five-minute slots.
        Assert.Equal(new[] { 110 }, slots);
    }

    [Fact]
    public async Task Carousel_unit_moves_on_request_and_reports_the_clicked_item()
    {
        Slide? clicked = null;
        var cut = Render<P11Carousel<Slide>>(ps => ps
            .Add(p => p.OnItemClick, s => clicked = s)
            .Add(p => p.ChildContent, b =>
            {
                b.OpenComponent<P11CarouselItem<Slide>>(0);
                b.AddAttribute(1, "Items", new List<Slide> { new("Soup", "Starters", ""), new("Pizza", "Mains", "") });
                b.AddAttribute(2, "AutoCycle", false);
                b.AddAttribute(3, "ItemTemplate", (RenderFragment<Slide>)(s => c => c.AddContent(0, s.AriaLabel)));
                b.CloseComponent();
            }));

        // Next is invoked on the item component through the dispatcher, as a caller holding a
        // reference to it would.
        await cut.InvokeAsync(cut.FindComponent<P11CarouselItem<Slide>>().Instance.Next);
        Assert.Equal("Pizza", cut.Find(".nortetix-slide.nortetix-active").TextContent);
        // A click on the unit container reports the slide that is active at that moment to the
        // carousel's OnItemClick.
        cut.Find(".nortetix-carousel-unit-container").Click();

        Assert.Equal("Pizza", clicked?.AriaLabel);
    }

    [Fact]
    public async Task Carousel_unit_on_the_master_ticks_starts_no_timer_of_its_own_on_a_manual_step()
    {
        int moves = 0;
        var cut = Render<P11Carousel<Slide>>(ps => ps
            .Add(p => p.Type, P11CarouselType.Slider)
            .Add(p => p.Interval, 60000)
            .Add(p => p.ChildContent, b =>
            {
                b.OpenComponent<P11CarouselItem<Slide>>(0);
                b.AddAttribute(1, "Items", new List<Slide> { new("Soup", "Starters", ""), new("Pizza", "Mains", ""), new("Cake", "Desserts", "") });
                b.AddAttribute(2, "Interval", 20);
                b.AddAttribute(3, "AsyncRandom", 0.0);
                b.AddAttribute(4, "OnIndexChanged", EventCallback.Factory.Create<int>(this, () => moves++));
                b.CloseComponent();
            }));
        // The unit's own Interval of 20 ms would tick many times during the 300 ms wait. The
        // master's 60000 ms interval never ticks within the test.
        var unit = cut.FindComponent<P11CarouselItem<Slide>>().Instance;

        await cut.InvokeAsync(unit.Next);
        await cut.InvokeAsync(unit.Previous);
        // If the manual steps had started a timer for the unit, moves would grow past 2 within
        // this wait.
        await Task.Delay(300);

        // Exactly the two manual steps are counted, so neither step started a timer of its own.
        Assert.Equal(2, moves);
    }

    [Fact]
    public async Task Carousel_alt_moves_by_its_arrows_and_indicators()
    {
        var cut = Render<P11Carousel_alt<string>>(ps => ps
            .Add(p => p.Items, new[] { "Soup", "Pizza", "Cake" })
            .Add(p => p.AutoCycle, false)
            .Add(p => p.BackgroundTemplate, s => $"<p>{s}</p>"));
        // The carousel renders once more when its script setup is done; clicks wait for that.
        cut.WaitForElement(".nortetix-initialized");

        // ClickAsync awaits the async click handler, so the active slide has changed before the
        // next assertion reads it.
        await cut.Find(".nortetix-carousel-control-next").ClickAsync(new());
        Assert.Equal("Pizza", cut.Find(".nortetix-slide.nortetix-active").TextContent.Trim());
        // The indicator labels count from 1, so "Go to slide 3" selects the third item.
        await cut.Find("[aria-label='Go to slide 3']").ClickAsync(new());
        Assert.Equal("Cake", cut.Find(".nortetix-slide.nortetix-active").TextContent.Trim());
        await cut.Find(".nortetix-carousel-control-prev").ClickAsync(new());

        Assert.Equal("Pizza", cut.Find(".nortetix-slide.nortetix-active").TextContent.Trim());
        Assert.Equal("true", cut.Find("[aria-label='Go to slide 2']").GetAttribute("aria-current"));
    }

    [Fact]
    public async Task Carousel_alt_without_AutoCycle_stays_on_the_slide_an_indicator_chose()
    {
        var cut = Render<P11Carousel_alt<string>>(ps => ps
            .Add(p => p.Items, new[] { "Soup", "Pizza", "Cake" })
            .Add(p => p.AutoCycle, false)
            .Add(p => p.Interval, 20)
            .Add(p => p.BackgroundTemplate, s => $"<p>{s}</p>"));
        cut.WaitForElement(".nortetix-initialized");

        await cut.Find("[aria-label='Go to slide 2']").ClickAsync(new());
        // At a 20 ms Interval, auto cycling would have moved the carousel several times in 200 ms.
        await Task.Delay(200);

        Assert.Equal("Pizza", cut.Find(".nortetix-slide.nortetix-active").TextContent.Trim());
    }

    [Fact]
    public void ButtonRadio_icon_option_named_by_its_Title_renders_its_button_with_its_id()
    {
        var cut = Render<P11ButtonRadio<string>>(ps => ps
            .Add(p => p.Name, "size")
            .Add(p => p.Value, "small")
            .Add(p => p.ChildContent, b =>
            {
                b.OpenComponent<P11ButtonRadioOption<string>>(0);
                b.AddAttribute(1, "Value", "Large");
                b.AddAttribute(2, "IconClass", "bi bi-cup-hot");
                b.AddAttribute(3, "Title", "Large");
                b.CloseComponent();
            }));

        var button = cut.Find("button[role=radio]");
        // The id joins Name and the option's Value, lowercased: "size" and "Large" give
        // "size-large". The option is not disabled even though the group's Value "small" matches
        // no option.
        Assert.Equal("size-large", button.Id);
        Assert.Equal("Large", button.GetAttribute("aria-label"));
        Assert.False(button.HasAttribute("disabled"));
    }
}
