using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using nortetix.UI.Services;
using System.Runtime;

namespace nortetix.UI;

public partial class P11MonoMode : ComponentBase
{
  [Inject]
  private IThemeService ThemeService { get; set; } = null!; // Inject the theme service

  // --- Component Parameters ---
  [Parameter]
  public bool ValueSwitch { get; set; } = false;

  [Parameter]
  public string ValuePrimary { get; set; } = string.Empty;

  [Parameter]
  public string ValueSecondary { get; set; } = string.Empty;


  /// <summary>
  /// Gets or sets a callback that is invoked when the mono mode checkbox value changes.
  /// </summary>
  [Parameter]
  public EventCallback<bool> ValueSwitchChanged { get; set; }
  /// <summary>
  /// Gets or sets a callback that is invoked when the primary color selection changes.
  /// </summary>
  [Parameter]
  public EventCallback<string> ValuePrimaryChanged { get; set; }
  /// <summary>
  /// Gets or sets a callback that is invoked when the secondary color selection changes.
  /// </summary>
  [Parameter]
  public EventCallback<string> ValueSecondaryChanged { get; set; }

  [Parameter]
  public bool UseCssDefault { get; set; } = false; // Default value

  [Parameter]
  public string CssCustomerDefault { get; set; } = null!;

  [Parameter]
  public string CssCustomerMono { get; set; } = null!;

  [Parameter]
  public string CssVariableLight { get; set; } = null!;

  [Parameter]
  public string CssVariableLightRGB { get; set; } = null!;

  [Parameter]
  public string CssVariableDark { get; set; } = null!;

  [Parameter]
  public string CssVariableDarkRGB { get; set; } = null!;


  [Parameter]
  public string CssClassContainer { get; set; } = null!;

  [Parameter]
  public string CssClassPrimary { get; set; } = null!;

  [Parameter]
  public string CssClassSecondary { get; set; } = null!;

  [Parameter]
  public string LabelSwitch { get; set; } = null!;

  [Parameter]
  public string LabelPrimary { get; set; } = null!;

  [Parameter]
  public string DescriptionPrimary { get; set; } = null!;

  [Parameter]
  public string LabelSecondary { get; set; } = null!;

  [Parameter]
  public string DescriptionSecondary { get; set; } = null!;

  [Parameter]
  public string AriaLabelPrimary { get; set; } = "Select primary color";

  [Parameter]
  public string AriaLabelSecondary { get; set; } = "Select Secondary color";

  [Parameter]
  public bool IsSwitch { get; set; } = true;

  [Parameter]
  public ButtonOrientation ButtonOrientation { get; set; } = ButtonOrientation.Horizontal;

  [Parameter]
  public bool Hide { get; set; }

  [Parameter]
  public bool HideColorsSelection { get; set; }

  [Parameter]
  public bool ShowHexValuePrimary { get; set; } = true;

  [Parameter]
  public bool ShowHexValueSecondary { get; set; } = true;

  [Parameter]
  public int GapSize { get; set; } = 2; // Default gap size, can be overridden by the parent component.

  [Parameter]
  public bool ClearCurrentCssTheme { get; set; } = true; // Default behavior is to clear existing theme

  // --- Private State Fields ---
  // Track configuration errors
  protected bool _hasConfigurationError = false;
  protected string? _configurationErrorMessage = null;

  /// <summary>
  /// Tracks which state properties changed to avoid unnecessary re-renders or logic execution.
  /// </summary>
  private bool _lastValueSwitch;

  private string _lastPrimary = null!;

  private string _lastSecondary = null!;

  private bool _lastUseCssDefault;

  private string? _lastCssCustomerDefault;

  private string? _lastCssCustomerMono;

  private string? _lastCssVariableLight;

  private string? _lastCssVariableLightRGB;

  private string? _lastCssVariableDark;

  private string? _lastCssVariableDarkRGB;


  /// <summary>
  /// Compares current parameter values with the last known values.
  /// </summary>
  /// <returns>True if any relevant parameter has changed.</returns>
  private bool HasChanges()
  {
    // On the first call this is always true, because _lastPrimary and _lastSecondary start null
    // while the colour parameters default to empty strings.
    return _lastValueSwitch != ValueSwitch ||
           _lastPrimary != ValuePrimary ||
           _lastSecondary != ValueSecondary ||
           _lastUseCssDefault != UseCssDefault ||
           _lastCssCustomerDefault != CssCustomerDefault ||
           _lastCssCustomerMono != CssCustomerMono ||
           _lastCssVariableLight != CssVariableLight ||
           _lastCssVariableLightRGB != CssVariableLightRGB ||
           _lastCssVariableDark != CssVariableDark ||
           _lastCssVariableDarkRGB != CssVariableDarkRGB;
  }

  /// <summary>
  /// Lifecycle method called when parameters are set or changed. Validates configuration
  /// and updates the theme if necessary.
  /// </summary>
  protected override async Task OnParametersSetAsync()
  {
    // Errors are rebuilt from scratch on every parameter set, so a corrected configuration clears
    // the banner and shows the controls again.
    List<string> configErrors = new();
    // 1. Validate Inputs
    _hasConfigurationError = false;
    _configurationErrorMessage = null;

    // Validate CSS parameters first, as they are independent of the switch state
    if (!UseCssDefault)
    {
      // Both customer sheets are required whenever the built-in CSS is not used, even while mono
      // mode is off, because the switch handler can apply either one later.
      if (string.IsNullOrWhiteSpace(CssCustomerDefault) || string.IsNullOrWhiteSpace(CssCustomerMono))
      {
        configErrors.Add("Customer css data (default and mono) are missing.");
      }
    }
    // Validate color parameters only if ValueSwitch is true
    if (ValueSwitch)
    {
      // Colours are only required while mono mode is on; an empty colour with the switch off is
      // accepted.
      if (string.IsNullOrWhiteSpace(ValuePrimary))
      {
        configErrors.Add("Primary color is missing.");
      }
      if (string.IsNullOrWhiteSpace(ValueSecondary))
      {
        configErrors.Add("Secondary color is missing.");
      }
    }
    // Handle validation errors
    if (configErrors.Count > 0)
    {
      _hasConfigurationError = true;
      _configurationErrorMessage = string.Join(" | ", configErrors);
      // Returning before the snapshot below leaves the last-known values untouched, so once the
      // parameters are corrected HasChanges reports a change and the theme is applied.
      return; // Don't proceed with theme logic if misconfigured
    }

    // Check if a relevant parameter has actually changed
    if (HasChanges())
    {
      // Only the mono theme is applied from parameters; with ValueSwitch false nothing is applied
      // here, but the snapshot still records the new state.
      if (ValueSwitch)
        ApplyMonoMode();

      // Update last known state AFTER applying changes
      _lastValueSwitch = ValueSwitch;
      // Recorded only after validation passes, so the next call compares against the last accepted
      // state.
      _lastPrimary = ValuePrimary;
      _lastSecondary = ValueSecondary;
      _lastUseCssDefault = UseCssDefault;
      _lastCssCustomerDefault = CssCustomerDefault;
      _lastCssCustomerMono = CssCustomerMono;
      _lastCssVariableLight = CssVariableLight;
      _lastCssVariableLightRGB = CssVariableLightRGB;
      _lastCssVariableDark = CssVariableDark;
      _lastCssVariableDarkRGB = CssVariableDarkRGB;
    }
    // No work is awaited; this keeps the async override free of the missing-await warning.
    await Task.CompletedTask;
  }

  /// <summary>
  /// Applies the mono mode (single link color) theme or reverts to default.
  /// </summary>
  private void ApplyMonoMode()
  {
    // An error set by ApplyDefaultTheme or ApplyMonoTheme stays until the next
    // OnParametersSetAsync resets it, so switch and picker changes are ignored until then.
    if (_hasConfigurationError) return; // Don't apply if config error exists

    // A blank colour falls back to the default theme rather than building a mono theme with a
    // missing value.
    if (!ValueSwitch || string.IsNullOrWhiteSpace(ValuePrimary) || string.IsNullOrWhiteSpace(ValueSecondary))
    {
      ApplyDefaultTheme();
    }
    else
    {
      ApplyMonoTheme(ValuePrimary, ValueSecondary);
    }
  }

  /// <summary>
  /// Applies the standard default theme defined by <see cref="CssCustomerDefault"/>.
  /// </summary>
  private void ApplyDefaultTheme()
  {  
    // The built-in sheet needs no customer CSS; only the customer path can fail here.
    if (!UseCssDefault && string.IsNullOrWhiteSpace(CssCustomerDefault))
    {
      _hasConfigurationError = true;
      _configurationErrorMessage = "Customer default CSS is missing.";
      // _hasConfigurationError = true will cause BuildRenderTree to show the error
      return;
    }

    // The built-in sheet always replaces the current theme; a customer sheet only does so when
    // ClearCurrentCssTheme is set.
    if (ClearCurrentCssTheme == true || UseCssDefault == true)
    {
      ThemeService.ClearCurrentTheme(); // e.g. when switching to default colors from mono.
    }
    // Apply the default theme.
    if (UseCssDefault == true)
    {
      ThemeService.SetCurrentThemeCss(CssColorThemeBootstrapAndMono.CssBootstrapColor);
    }
    else
    {
      ThemeService.SetCurrentThemeCss(CssCustomerDefault);
    }
  }

  /// <summary>
  /// Applies the mono mode theme based on the provided primary color.
  /// </summary>
  private void ApplyMonoTheme(string primary, string secondary) // Capture state at time of call
  {
    if (!UseCssDefault && string.IsNullOrWhiteSpace(CssCustomerMono))
    {
      _hasConfigurationError = true;
      _configurationErrorMessage = "Customer mono CSS is missing.";
      // _hasConfigurationError = true will cause BuildRenderTree to show the error
      return;
    }

    if (ClearCurrentCssTheme == true || UseCssDefault == true)
    {
      ThemeService.ClearCurrentTheme(); // e.g. when switching to mono colors from default.
    }

    if (UseCssDefault == true)
    {
      // Blank variable names fall back to the --nortetix-color-* names. Each value carries !important,
      // e.g. primary "#336699" gives "--nortetix-color-light" = "#336699 !important"; the RGB entries
      // take HexToRgb's result with the same suffix.
      ThemeService.SetCurrentThemeCss(CssColorThemeBootstrapAndMono.CssMonoColor);

      // Assign by "CSS Variable name" = "variable = value"
      Dictionary<string, string> vars = new()
      {
        { string.IsNullOrWhiteSpace(CssVariableLight) ? "--nortetix-color-light" : CssVariableLight, primary + " !important" },
        { string.IsNullOrWhiteSpace(CssVariableLightRGB) ? "--nortetix-color-light-rgb" : CssVariableLightRGB, ThemeService.HexToRgb(primary) + " !important" },
        { string.IsNullOrWhiteSpace(CssVariableDark) ? "--nortetix-color-dark" : CssVariableDark, secondary + " !important" },
        { string.IsNullOrWhiteSpace(CssVariableDarkRGB) ? "--nortetix-color-dark-rgb" : CssVariableDarkRGB, ThemeService.HexToRgb(secondary) + " !important" }
      };

      // Written on :root so the variables apply to the whole document. The customer mono path
      // writes no variables, so the picked colours take effect only with the built-in sheet.
      ThemeService.SetScopedVariables(":root", vars);
    }
    else
    {
      ThemeService.SetCurrentThemeCss(CssCustomerMono);
    }
  }

  /// <summary>
  /// Handles the change event for the mono mode checkbox.
  /// </summary>
  private async Task OnSwitchChanged(bool value)
  {
    // The local value is set before the callback so the theme applied below uses it even if the
    // parent does not bind it back.
    ValueSwitch = value;
    await ValueSwitchChanged.InvokeAsync(value);
    if(ValueSwitch)
      ApplyMonoMode();
    else
      ApplyDefaultTheme();
  }

  /// <summary>
  /// Handles the change event for the primary color picker.
  /// </summary>
  private async Task OnPrimaryChanged(string value)
  {
    ValuePrimary = value;
    await ValuePrimaryChanged.InvokeAsync(value);
    // Apply changes immediately if mono mode is active
    if (ValueSwitch)
      ApplyMonoMode(); // This will use the new primary color
  }

  /// <summary>
  /// Handles the change event for the secondary color picker.
  /// </summary>
  private async Task OnSecondaryChanged(string value)
  {
    ValueSecondary = value;
    await ValueSecondaryChanged.InvokeAsync(value);
    // Apply changes immediately if mono mode is active
    if (ValueSwitch)
      ApplyMonoMode(); // This will use the new secondary color
  }

  /// <summary>
  /// Gets the CSS classes for the container based on the ButtonOrientation and GapSize.
  /// </summary>
  protected string ContainerClasses
  {
    get
    {
      // A custom container class replaces the computed flex and gap classes entirely.
      if (!string.IsNullOrWhiteSpace(CssClassContainer))
        return CssClassContainer;

      string flexClass = ButtonOrientation switch
      {
        ButtonOrientation.Vertical => "flex-column", // Stack buttons vertically
        _ => "justify-content-between"               // Horizontal layout
      };
      // E.g. GapSize 7 gives "gap-5" and -1 gives "gap-0"; the defaults produce "d-flex
      // justify-content-between gap-2".
      string gapClass = $"gap-{Math.Clamp(GapSize, 0, 5)}"; // Ensure gapSize is within valid range (0-5)
      return $"d-flex {flexClass} {gapClass}"; // Combine classes for flexbox layout
    }
  }
}
