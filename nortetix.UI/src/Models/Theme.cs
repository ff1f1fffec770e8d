/*
 * Stores light and dark theme colors as strings. Each primary hex color has a paired
 * comma-separated RGB string for the same color, for example #0d6efd and 13, 110, 253.
 */
namespace nortetix.UI.Models;

public class Theme
{
    /// <summary>
    /// Nothing links Primary to PrimaryRgb, so change both together.
    /// </summary>
    public string Primary { get; set; } = "#0d6efd";
    public string PrimaryRgb { get; set; } = "13, 110, 253";
    public string BodyBg { get; set; } = "#fff";
    public string BodyColor { get; set; } = "#212529";
    
    public string DarkPrimary { get; set; } = "#6f42c1";
    public string DarkPrimaryRgb { get; set; } = "111, 66, 193";
    public string DarkBodyBg { get; set; } = "#212529";
    public string DarkBodyColor { get; set; } = "#fff";
}
