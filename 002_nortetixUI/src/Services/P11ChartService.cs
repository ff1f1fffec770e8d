using System.Text.Json;
using nortetix.UI.Models;

namespace nortetix.UI.Services;

public static class P11ChartService
{
    /// <summary>
    /// The camelCase form of an enum member's name, which is the value Chart.js expects.
    /// </summary>
    public static string ToChartJs(this Enum value) => JsonNamingPolicy.CamelCase.ConvertName(value.ToString());
}
