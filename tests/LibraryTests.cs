/*
 * Covers the library's services and its script: the toast and message box services shown through
 * their host components, chart options built from dotted paths, and a check that every script
 * function the C# sources invoke exists in the shipped script file. The script check reads the
 * sources next to this test project and runs Node, so Node has to be on the path.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Text.Json;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using nortetix.UI;
using nortetix.UI.Services;
using Xunit;

namespace Tests;

public class LibraryTests : BunitContext
{
    public LibraryTests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddScoped<IEventStateService, EventStateService>();
        Services.AddScoped<IToastService, ToastService>();
        Services.AddScoped<IMessageBoxService, MessageBoxService>();
    }

    [Fact]
    public async Task Toast_shows_a_toast_the_service_raised()
    {
        var cut = Render<P11Toast>();

        // Raising the error through the service makes the host component render a toast with the
        // given message and title.
        await cut.InvokeAsync(() => Services.GetRequiredService<IToastService>().ShowErrorAsync("Printer offline", "Kitchen"));

        var toast = cut.Find(".toast");
        Assert.Contains("Kitchen", toast.QuerySelector(".toast-header")!.TextContent);
        Assert.Equal("Printer offline", toast.QuerySelector(".toast-body")!.TextContent);
        Assert.Equal("alert", toast.GetAttribute("role"));
        Assert.NotNull(toast.QuerySelector(".btn-close"));
    }

    [Fact]
    public async Task MessageBox_input_dialog_returns_the_typed_text_and_null_on_Cancel()
    {
        var cut = Render<P11MessageBox>();
        Task<string?> result = null!;

        // A block body, so InvokeAsync does not wait for the dialog's result.
        await cut.InvokeAsync(() => { result = Services.GetRequiredService<IMessageBoxService>().InputAsync(title: "Table"); });
        // Change sets the input's text before Ok is clicked. Ok returns that text, and Cancel
        // later returns null.
        cut.Find("input").Change("Table 7");
        cut.FindAll("button").Single(b => b.TextContent == "Ok").Click();

        Assert.Equal("Table 7", await result.WaitAsync(TimeSpan.FromSeconds(5)));

        await cut.InvokeAsync(() => { result = Services.GetRequiredService<IMessageBoxService>().InputAsync(title: "Table"); });
        cut.FindAll("button").Single(b => b.TextContent == "Cancel").Click();
        Assert.Null(await result.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void Chart_options_set_by_dotted_paths_serialize_as_nested_json()
    {
        var config = P11ChartService.CreateQuickHorizontalBar("Sold", ["Soup"], [3], "#ffc107");
        // Each dotted path creates the nested objects it names, so the two paths under
        // scales.x.ticks share one ticks object.
        config.SetOption("scales.x.ticks.color", "#adb5bd");
        config.SetOption("scales.x.ticks.font.size", 13);
        // The easing enum serializes as its camel-case name.
        config.SetOption("animation.easing", P11ChartAnimationEasing.EaseInOutQuad);

        Assert.Equal("{\"indexAxis\":\"y\",\"scales\":{\"x\":{\"ticks\":{\"color\":\"#adb5bd\",\"font\":{\"size\":13}}}},\"animation\":{\"easing\":\"easeInOutQuad\"}}",
            JsonSerializer.Serialize(config.Options));
    }

    [Fact]
    public void Script_defines_every_p11Js_function_the_components_call()
    {
        string root = Path.GetDirectoryName(Path.GetDirectoryName(SourceFile()))!;
        // The pattern takes the first string argument of any Invoke call, generic or not, that
        // starts with p11Js.
        var names = Directory.GetFiles(Path.Combine(root, "nortetix.UI", "src"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Invoke\w*(?:<[^>]*>)?\(\s*""(p11Js\.[\w.]+)""").Select(m => m.Groups[1].Value))
            .Distinct().ToList();
        // The floor on the count keeps a pattern that stops matching from passing by finding
        // nothing.
        Assert.True(names.Count > 30);

        // Node loads the script with a bare window and document and prints each name that is no function.
        var node = new ProcessStartInfo("node") { RedirectStandardOutput = true, RedirectStandardError = true };
        node.ArgumentList.Add("-e");
        // window is aliased to the global object so the script's window properties can be reached,
        // and the document stub offers only addEventListener. Each name is walked key by key and
        // printed if it does not end at a function. Path and names are embedded as JSON literals,
        // so backslashes and quotes survive in the script text.
        node.ArgumentList.Add("global.window = global; global.document = { addEventListener() {} };"
            + $"require({JsonSerializer.Serialize(Path.Combine(root, "nortetix.UI", "wwwroot", "js", "nortetix.js"))});"
            + $"for (const n of {JsonSerializer.Serialize(names)}) if (typeof n.split('.').reduce((o, k) => o && o[k], window) !== 'function') console.log(n);");
        using var process = Process.Start(node)!;
        // Standard error is included, so a script that fails to load also leaves the output
        // non-empty.
        string missing = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
        process.WaitForExit();

        Assert.Equal("", missing.Trim());
    }

    /// <summary>
    /// CallerFilePath gives this source file's path at compile time; two levels up is the folder
    /// that holds the library's sources.
    /// </summary>
    private static string SourceFile([CallerFilePath] string path = "") => path;
}
