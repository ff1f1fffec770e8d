using System.Text.Json;
using nortetix.UI.Models;

namespace nortetix.UI.Services;

/// <summary>
/// Builds ready-to-style chart configs with one dataset, and converts enum members to the option
/// values Chart.js expects.
/// </summary>
public static class P11ChartService
{
    /// <summary>
    /// The camelCase form of an enum member's name, which is the value Chart.js expects.
    /// </summary>
    public static string ToChartJs(this Enum value) => JsonNamingPolicy.CamelCase.ConvertName(value.ToString());

    public static P11ChartConfig CreateQuickLine(string label, List<string> labels, List<double?> data, string color)
        => CreateQuick(P11ChartType.Line, label, labels, data, color);

    public static P11ChartConfig CreateQuickBar(string label, List<string> labels, List<double?> data, string color)
        => CreateQuick(P11ChartType.Bar, label, labels, data, color);

    /// <summary>
    /// A bar chart whose bars run along the x axis.
    /// </summary>
    public static P11ChartConfig CreateQuickHorizontalBar(string label, List<string> labels, List<double?> data, string color)
    {
        var config = CreateQuick(P11ChartType.Bar, label, labels, data, color);
        config.SetOption("indexAxis", "y");
        return config;
    }

    /// <summary>
    /// One color per segment, in the order of the labels.
    /// </summary>
    public static P11ChartConfig CreateQuickDoughnut(string label, List<string> labels, List<double?> data, List<string> colors)
        => CreateQuick(P11ChartType.Doughnut, label, labels, data, colors);

    private static P11ChartConfig CreateQuick(P11ChartType type, string label, List<string> labels, List<double?> data, object backgroundColor)
    {
        var config = new P11ChartConfig(type);
        config.Data.Labels = labels;
        var dataset = new P11Dataset { Label = label, Data = data };
        dataset.SetStyle(P11ChartProps.Dataset.BackgroundColor, backgroundColor);
        config.Data.Datasets.Add(dataset);
        return config;
    }
}
