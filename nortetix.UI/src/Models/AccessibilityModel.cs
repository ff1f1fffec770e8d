/*
 * Holds one user's accessibility choices as public mutable fields. Defaults are English, a
 * sans-serif font, line height 1.5, a white primary and black secondary color, and freshly built
 * font size and weight models.
 */
namespace nortetix.UI.Models;

public class AccessibilityModel
{
    public bool InitializeAccessibility;
    public bool IsOpenDropdownAccessibility;
    public bool IsActivatedMonochrome;
    /// <summary>
    /// Has no initializer, so spacing starts at 0.
    /// </summary>
    public double SelectedSpacingValue;
    public string SelectedLanguage = "EN";
    public string SelectedFontFamily = "sans-serif";
    public FontSizeModel SelectedFontSize = new();
    public FontWeightModel SelectedFontWeight = new();
    public double SelectedLineHeightValue = 1.5;
    public string SelectedPrimaryColor = "#ffffff";
    public string SelectedSecondaryColor = "#000000";
    public string cssDefault = CssColorThemeBootstrapAndMono.CssBootstrapColor;
    public string cssMono = CssColorThemeBootstrapAndMono.CssMonoColor;
}
