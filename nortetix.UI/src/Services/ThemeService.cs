using System.Globalization;
using Microsoft.Extensions.Logging;

namespace nortetix.UI.Services;

/// <summary>
/// Provides functionality to manage and apply themes using embedded resources.
/// </summary>
/// <remarks>This service is responsible for loading CSS themes, managing theme states, and allowing scoped 
/// variable overrides for dynamic theme modifications. It also provides methods to handle changes in the
/// theme, reset themes, and transform color values within themes.</remarks>
public class ThemeService : IThemeService
{
    #region Fields und Events
    /// <summary>
    /// Used for success, warning and error reports while loading themes.
    /// </summary>
    private readonly ILogger<ThemeService> _logger;

    /// <summary>
    /// CSS of the current selected theme for cascaded app (as defined by the route)
    /// AppRoot.razor is responsible for setting the content, in CascadingValue/"ApplicationTheme"
    /// </summary>
    private string? _currentThemeCss;

    #endregion
    #region Public - Properties
    /// <summary>
    /// CSS that binds the visible text elements to the letter-spacing CSS variable.
    /// </summary>
    /// <value>Returns the CSS text with the letter-spacing variable and its selectors.</value>
    public string LetterSpacing { get; } = """
/* * DEFINITIVE LISTE FÜR DIE GLOBALE LETTER-SPACING STEUERUNG (Bootstrap 5)
 * Diese Selektoren binden alle sichtbaren Text-Elemente an die CSS-Variable
 * --nortetix-letter-spacing, die zur Laufzeit über Blazor aktualisiert wird.
 */
:root {
    --nortetix-letter-spacing: normal;
    /* --nortetix-line-height: 1.5; Ist gelöst mit '--bs-body-line-height' */
}

h1, h2, h3, h4, h5, h6, 
p, a, span, div, li, 
td, th, label, legend, 
small, strong, em, 
blockquote, cite, mark, 
caption, figcaption,

/* Bootstrap Typografie und Utilities */
.h1, .h2, .h3, .h4, .h5, .h6, 
.display-1, .display-2, .display-3, .display-4, .display-5, .display-6, 
.lead, .text-muted, .blockquote-footer, .initialism,

/* Interaktive und Formular-Elemente */
button, input, textarea, select, option, 
.btn, .form-control, .form-select, .form-label, 
.form-check-label, .input-group-text, ::placeholder,

/* Bootstrap Komponenten-Text */
.navbar-brand, .nav-link, .dropdown-item, .dropdown-header, 
.breadcrumb-item, .page-link, 
.alert, .alert-heading, .alert-link, 
.badge, 
.card-title, .card-subtitle, .card-text, .card-header, .card-footer, 
.modal-title, .modal-body, .modal-footer, 
.toast-header, .toast-body, 
.list-group-item, 
.tooltip-inner, .popover-header, .popover-body, 
.accordion-button, .accordion-header,
.offcanvas-title, .offcanvas-body {
    letter-spacing: var(--nortetix-letter-spacing) !important;
    /* line-height: var(--nortetix-line-height) !important; Ist gelöst mit '--bs-body-line-height' */
}   
""";
    #endregion
    #region Public - Constructors
    /// <summary>
    /// Default constructor for the Theme Service.
    /// </summary>
    public ThemeService(ILogger<ThemeService> logger)
    {
        // No theme is loaded at construction; GetCurrentThemeCss returns null until a set method
        // runs.
        _logger = logger;
    }

    #endregion
    #region Public - Services

    /// <summary>
    /// Event that is triggered when settings are changed.
    /// AppRoot.razor is responsible for calling StateHasChanged() when this event is triggered.
    /// </summary>
    /// <remarks>
    /// This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.
    /// </remarks>
    public event Action? OnChange;


    /// <summary>
    /// Loads the CSS file from the specified file path and assigns it to the CSS property for the specified theme
    /// AppRoot.razor is responsible for setting the content, in CascadingValue/"ApplicationTheme"
    /// When there is no CSS file or it cannot be read, the current theme is cleared.
    /// </summary>
    /// <param name="cssFilePath">The path to the CSS file to be loaded</param>
    /// <remarks>
    /// This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.
    /// </remarks>
    public async Task SetThemeFromCssFileAsync(string cssFilePath)
    {
        // Any read failure clears the theme instead of propagating, so callers never see an
        // exception from this method.
        try
        {
            // A missing file is not an error: the theme is cleared and only a warning is logged.
            if (File.Exists(cssFilePath))
            {
                // The whole file is read into memory and stored without validation.
                string cssContent = await File.ReadAllTextAsync(cssFilePath);
                // Stored before notifying so subscribers see the new CSS when OnChange fires.
                _currentThemeCss = cssContent;
                // Logged only after the content is stored.
                _logger.LogInformation("Successfully loaded theme from: {CssFilePath}", cssFilePath);
            }
            else
            {
                // The previous theme is dropped rather than kept when the path does not exist.
                _logger.LogWarning("CSS file not found at: {CssFilePath}", cssFilePath);
                // Null tells consumers there is no active theme.
                _currentThemeCss = null;
            }
        }
        catch (Exception ex)
        {
            // The exception is logged and swallowed; OnChange still fires below.
            _logger.LogError(ex, "Error loading CSS file from: {CssFilePath}", cssFilePath);
            // Cleared so a partial or failed load never leaves stale CSS active.
            _currentThemeCss = null;
        }

        // OnChange ausfösen, damit AppRoot.razor die geladene CSS bindet.
        OnChange?.Invoke();
    }

    /// <summary>
    /// Loads a CSS file embedded as a manifest resource from the specified assembly and assigns its content to the current theme.
    /// AppRoot.razor is responsible for setting the content, in CascadingValue/"ApplicationTheme"
    /// When there is no such resource or it cannot be read, the current theme is cleared.
    /// </summary>
    /// <remarks>This method reads the CSS content from an embedded resource file located in the specified
    /// assembly. The resource must be properly embedded in the assembly for this method to succeed. This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.</remarks>
    /// <param name="containingAssembly">The assembly containing the embedded resource file. This value cannot be <see langword="null"/>.</param>
    /// <param name="resourceName">The full name of the embedded resource file to load, including its directory structure.</param>
    public async Task SetThemeFromManifestResourceAsync(System.Reflection.Assembly containingAssembly, string resourceName)
    {
        // All failures, including the argument checks, end in the catch, which logs and clears the
        // theme.
        try
        {
            // Assembly-Objekt muss vom Aufrufer übergeben werden!
            // Prüfen, ob der Assembly-Parameter null ist
            if (containingAssembly is null)
            {
                // Thrown only to reach the shared catch; it never leaves the method.
                throw new ArgumentNullException(nameof(containingAssembly), "The assembly parameter cannot be null.");
            }

            using Stream? stream = containingAssembly.GetManifestResourceStream(resourceName);
            // A null stream means the name did not match; names are case-sensitive and include the
            // namespace path.
            if (stream is null)
            {
                // The list of available names goes into the logged message to help find the
                // correct resource name.
                var allResources = containingAssembly.GetManifestResourceNames();
                // An assembly without resources produces an empty list in the message.
                string resourceList = string.Join(", ", allResources);
                // Cleared here and again in the catch; either way the theme ends as null.
                _currentThemeCss = null;
                // Caught below, so the caller only sees the log entry and the OnChange
                // notification.
                throw new FileNotFoundException($"Embedded resource not found: {resourceName}. Available resources: {resourceList}");
            }

            // Disposed before the stream, which is declared first.
            using var reader = new StreamReader(stream);
            // The entire resource is read before the theme is replaced.
            string cssContent = await reader.ReadToEndAsync();
            // Replaces the theme only after a complete read.
            _currentThemeCss = cssContent;
        }
        catch (Exception ex)
        {
            // Failures are logged with the resource name and not rethrown.
            _logger.LogError(ex, "Error loading CSS file from: {resourceName}", resourceName);
            // Any failure leaves no active theme.
            _currentThemeCss = null;
        }

        // OnChange ausfösen, damit AppRoot.razor die geladene CSS bindet.
        OnChange?.Invoke(); // Notify observers about the change

    }

    /// <summary>
    /// Sets the current theme's CSS to the provided value without notifying observers.
    /// AppRoot.razor is responsible for setting the content, in CascadingValue/"ApplicationTheme"
    /// </summary>
    /// <param name="css">The CSS string to set as the current theme.</param>
    /// <remarks>This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.</remarks>
    public void SetCurrentThemeCss(string css)
    {
        // No OnChange is raised, so rendered components keep the old CSS until another change
        // notification.
        _currentThemeCss = css;
    }

    /// <summary>
    /// After the first OnChange notification, all rendering components can evaluate the current theme.
    /// The theme remains active until it is cleared or changed.
    /// </summary>
    /// <returns>String containing the current CSS</returns>
    /// <remarks>This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.</remarks>
    public string? GetCurrentThemeCss()
    {
        // Null means no theme has been loaded or it was cleared.
        return _currentThemeCss;
    }

    /// <summary>
    /// Sets the current theme to null, clearing any selected theme settings and notifying observers of the change.
    /// </summary>
    /// <remarks>Call this method to remove the current theme selection. Any observers subscribed to theme
    /// change notifications will be informed, allowing them to respond to the cleared state. This method does not cancel
    /// or prevent further theme changes; new themes can be set after clearing.
    /// The service does not perform validity checks on the values read from databases and/or files.</remarks>
    public void ClearCurrentTheme()
    {
        // Subscribers are notified before logging, so they see null on the next render.
        _currentThemeCss = null;
        // Observers must tolerate a null theme after this call.
        OnChange?.Invoke();
        // Logged after notification.
        _logger.LogInformation("Current theme has been cleared.");
    }
    #endregion

    #region CSS Variables Scoping
    /// <summary>
    /// Dictionary to store scoped CSS overrides, mapping scope names to dictionaries of variable name-value pairs.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, string>> _scopedOverrides = [];

    /// <summary>
    /// Sets CSS variables for a specific scope, allowing scoped overrides of global themes.
    /// When the styles are used they must be placed in the DOM with the given selector.
    /// </summary>
    /// <param name="scopeName">The name of the scope (e.g. "auth-switch", "dashboard")</param>
    /// <param name="variables">Dictionary of CSS variables (full property name as written in CSS, e.g. --nortetix-x or font-size; value with CSS syntax)</param>
    /// <remarks>This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.</remarks>
    public void SetScopedVariables(string scopeName, Dictionary<string, string> variables)
    {
        // Scopes are created on first use; existing scopes are merged, not replaced.
        if (!_scopedOverrides.ContainsKey(scopeName))
        {
            // A new empty dictionary is created so the merge below has a target.
            _scopedOverrides[scopeName] = [];
        }

        // Variablen im Scope hinzufügen/überschreiben
        foreach (var kvp in variables)
        {
            // Existing keys are overwritten and other keys in the scope are kept; an empty input
            // still creates the scope.
            _scopedOverrides[scopeName][kvp.Key] = kvp.Value;
        }

        // OnChange fires even when variables is empty.
        OnChange?.Invoke();
        // Logged after observers are notified.
        _logger.LogInformation("Scoped variables set for scope: {ScopeName}", scopeName);
    }
    /// <summary>
    /// Applies a color offset to all color variables in the specified scope, automatically deriving lighter variations.
    /// </summary>
    /// <param name="scopeName">The name of the scope containing the color variables to update.</param>
    /// <param name="offset">The amount to add to each RGB component of color values (positive values lighten, negative values darken)</param>
    /// <remarks>
    /// <para>This method is particularly useful for creating lighter variations of all colors in a scope,
    /// maintaining color relationships while shifting the overall color palette.
    /// Colors are clamped to valid CSS range (#000000 to #FFFFFF) after applying the offset.
    /// </para>
    /// <para>
    /// This method:
    /// 1. Finds all variables in the scope that contain valid hex colors
    /// 2. Adds the offset to each RGB component of these colors
    /// 3. Updates both the regular color and its corresponding -rgb variant
    /// </para>
    /// <para>This service belongs to the open standard framework. 
    /// The service does not perform validity checks on the values read from databases and/or files.</para>
    /// </remarks>
    public void ApplyOffsetToScoped(string scopeName, int offset)
    {
        // Unknown scopes are ignored without notification.
        if (!_scopedOverrides.TryGetValue(scopeName, out var variables))
        {
            // No scope, nothing to adjust.
            return; // Scope nicht gefunden
        }
        // A zero offset would change nothing, so no notification is raised.
        if (offset == 0)
        {
            // Returns before any copy or notification.
            return; // Keine Änderung
        }
        // Alle Variablen im Scope finden, die Farbwerte haben
        var colorVariables = new Dictionary<string, string>(variables);
        // Changes are collected separately so the scope is not modified while it is enumerated.
        var updatedVariables = new Dictionary<string, string>();

        // Only values of the form #RRGGBB qualify; #RGB shorthand, rgb() or var() values are
        // skipped.
        foreach (var kvp in colorVariables.Where(v => v.Value.StartsWith("#") && v.Value.Length == 7))
        {
            // Aktuellen Farbwert holen und neuen Wert berechnen
            string currentColor = kvp.Value;
            // Example: "#F0A010" with offset 32 becomes "#FFC030", each channel clamped at 255.
            string adjustedColor = AdjustColor(currentColor, offset);

            // Neuen Wert setzen
            updatedVariables[kvp.Key] = adjustedColor;

            // RGB-Variante anpassen falls vorhanden
            string rgbKey = kvp.Key + "-rgb";
            // The -rgb variant is updated only when the scope already defines it; none is created.
            if (colorVariables.ContainsKey(rgbKey))
            {
                // Example: "#FFC030" becomes "255, 192, 48" for the -rgb key.
                updatedVariables[rgbKey] = HexToRgb(adjustedColor);
            }
        }

        // Neue Werte setzen
        SetScopedVariables(scopeName, updatedVariables);
        // SetScopedVariables above already raised OnChange, even if no color variables matched.
        _logger.LogInformation("Applied color offset of {Offset} to scoped variables for: {ScopeName}", offset, scopeName);
    }
    /// <summary>
    /// Removes a specific variable from a scope.
    /// </summary>
    /// <param name="scopeName">The name of the scope</param>
    /// <param name="variableName">The name of the variable to remove (without the --nortetix- prefix)</param>
    public void RemoveScopedVariable(string scopeName, string variableName)
    {
        // Unknown scopes are ignored without notification.
        if (_scopedOverrides.TryGetValue(scopeName, out var variables))
        {
            // Removing a missing variable still triggers OnChange below.
            variables.Remove(variableName);
            // Clean up empty scopes
            if (variables.Count == 0)
            {
                // Empty scopes are removed so they render no empty CSS block.
                _scopedOverrides.Remove(scopeName);
            }
            // Notification happens only when the scope existed.
            OnChange?.Invoke();
            // Logged after observers are notified.
            _logger.LogInformation("Scoped variable '{VariableName}' removed from scope: {ScopeName}", variableName, scopeName);
        }
    }
    /// <summary>
    /// Completely removes a scope and all its overrides.
    /// </summary>
    /// <param name="scopeName">The name of the scope to remove</param>
    public void RemoveScoped(string scopeName)
    {
        // Removing an unknown scope is a no-op, but OnChange still fires.
        _scopedOverrides.Remove(scopeName);
        // Observers are notified whether or not the scope existed.
        OnChange?.Invoke();
        // Logged after notification.
        _logger.LogInformation("Complete scope '{ScopeName}' removed.", scopeName);
    }
    /// <summary>
    /// Returns all active scopes and their variables for debugging purposes.
    /// </summary>
    /// <returns>Dictionary of all active scopes and their variables</returns>
    public Dictionary<string, Dictionary<string, string>> GetScopedOverrides()
    {
        // Returns the live dictionary; changes made through it skip OnChange.
        return _scopedOverrides;
    }
    /// <summary>
    /// Generates CSS blocks for all active scopes.
    /// </summary>
    /// <returns>List of CSS blocks for all active scopes</returns>
    public List<string> GetRenderableScopedBlocks()
    {
        // One block per scope, in dictionary enumeration order.
        var cssBlocks = new List<string>();

        // The scope name is used directly as the CSS selector, so it must be a valid selector.
        foreach (var scope in _scopedOverrides)
        {
            // Keys are written as stored; they must already carry the full custom-property name
            // for the CSS to apply.
            var blockContent = string.Join("\n",
                scope.Value.Select(v => $"{v.Key}: {v.Value};"));

            // Example: scope ".dash" with {"--nortetix-x":"1"} yields ".dash {\n--nortetix-x: 1;\n}".
            var cssBlock = $"{scope.Key} {{\n{blockContent}\n}}";
            // Empty scopes would give an empty block, but RemoveScopedVariable removes them.
            cssBlocks.Add(cssBlock);
        }

        // An empty list means no scopes are active.
        return cssBlocks;
    }

    #endregion
    #region Private - Services
    /// <summary>
    /// Adjusts a hex color by applying an offset to each RGB component.
    /// </summary>
    /// <param name="hexColor">The base color in hex format (#RRGGBB)</param>
    /// <param name="offset">The amount to add to each RGB component</param>
    /// <returns>The adjusted color in hex format</returns>
    private static string AdjustColor(string hexColor, int offset)
    {
        // Only #RRGGBB is accepted; other formats are returned unchanged.
        if (string.IsNullOrEmpty(hexColor) || hexColor.Length != 7 || !hexColor.StartsWith("#"))
        {
            // Unchanged input lets callers pass through non-hex values.
            return hexColor; // Ungültiges Format
        }

        // Hex zu RGB konvertieren
        int r = int.Parse(hexColor.Substring(1, 2), NumberStyles.HexNumber);
        // Non-hex digits after '#' make int.Parse throw FormatException.
        int g = int.Parse(hexColor.Substring(3, 2), NumberStyles.HexNumber);
        // Each channel is 0 to 255 from two hex digits.
        int b = int.Parse(hexColor.Substring(5, 2), NumberStyles.HexNumber);

        // Offset hinzufügen (mit Begrenzung auf 0-255)
        r = Math.Clamp(r + offset, 0, 255);
        // Clamping keeps each channel within 0 to 255, so large offsets saturate at white or
        // black.
        g = Math.Clamp(g + offset, 0, 255);
        // Example: channel 0x10 with offset -32 clamps to 0.
        b = Math.Clamp(b + offset, 0, 255);

        // Wieder zu Hex konvertieren
        return $"#{r:X2}{g:X2}{b:X2}";
    }

    /// <summary>
    /// Converts a hex color to RGB format (comma-separated).
    /// Used to compute the scaled accent color in the Default Settings.
    /// </summary>
    /// <param name="hexColor">The color in hex format (#RRGGBB)</param>
    /// <returns>The color in RGB format (R, G, B)</returns>
    public string HexToRgb(string hexColor)
    {
        // Invalid formats return an empty string rather than throwing.
        if (string.IsNullOrEmpty(hexColor) || hexColor.Length != 7 || !hexColor.StartsWith("#"))
        {
            // An empty string as the -rgb value makes that variable empty in the CSS.
            return ""; // Ungültiges Format
        }

        // Non-hex digits throw FormatException.
        int r = int.Parse(hexColor.Substring(1, 2), NumberStyles.HexNumber);
        // Example: "#1A2B3C" gives 26, 43, 60.
        int g = int.Parse(hexColor.Substring(3, 2), NumberStyles.HexNumber);
        // The blue channel comes from the last two digits.
        int b = int.Parse(hexColor.Substring(5, 2), NumberStyles.HexNumber);

        // Comma-separated output matches the form used inside rgba(var(...), alpha).
        return $"{r}, {g}, {b}";
    }

    #endregion
    #region Static Values
    /// <summary>
    /// Provides a dictionary of static CSS variables that serve as default values for various UI components.
    /// </summary>
    /// <remarks>These default values are used only at protocol level, outside of CSS. Each theme should overwrite each these values.
    /// The standard values correspond to those used in the included sample themes.
    /// The dictionary includes keys for accordion, drawer and panel styling.</remarks>
    /// <returns>A dictionary where each key represents a CSS variable name, and its value is the corresponding default CSS value.</returns>
    public Dictionary<string, string> GetStaticDefaults()
    {
        // A new dictionary on each call, so callers may modify it without affecting later calls.
        return new Dictionary<string, string>
        {
            // Accordion defaults
            ["--nortetix-base-zindex"] = "1",
            ["--nortetix-accordion-border-color"] = "var(--bs-border-color)",
            ["--nortetix-accordion-border-radius"] = "0.25rem",
            ["--nortetix-accordion-shadow"] = "none",
            ["--nortetix-accordion-header-bg"] = "var(--bs-light)",
            ["--nortetix-accordion-header-color"] = "var(--bs-body-color)",
            ["--nortetix-accordion-header-padding"] = "1rem",
            ["--nortetix-accordion-title-font-weight"] = "bold",
            ["--nortetix-accordion-title-font-size"] = "1rem",
            ["--nortetix-accordion-content-bg"] = "white",
            ["--nortetix-accordion-content-color"] = "var(--bs-body-color)",
            ["--nortetix-accordion-content-padding"] = "1rem",
            ["--nortetix-accordion-icon-color"] = "var(--bs-body-color)",

            // Drawer defaults
            ["--nortetix-drawer-bg"] = "var(--bs-offcanvas-bg, #fff)",
            ["--nortetix-drawer-shadow"] = "var(--bs-offcanvas-box-shadow, 0 0.125rem 0.25rem rgba(0, 0, 0, 0.075))",
            ["--nortetix-drawer-transition-duration"] = "0.3s",
            ["--nortetix-drawer-width"] = "300px",
            ["--nortetix-drawer-height"] = "250px",
            ["--nortetix-drawer-padding"] = "1rem",
            ["--nortetix-drawer-title-font-size"] = "1.25rem",
            ["--nortetix-drawer-title-font-weight"] = "500",
            ["--nortetix-drawer-close-color"] = "var(--bs-secondary-color, #6c757d)",
            ["--nortetix-drawer-close-hover-opacity"] = "0.75",
            ["--nortetix-drawer-close-top-offset"] = "1rem",
            ["--nortetix-drawer-close-right-offset"] = "1rem",
            ["--nortetix-drawer-overlay-bg"] = "var(--bs-offcanvas-backdrop-bg, rgba(0, 0, 0, 0.5))",

            // Panel defaults
            ["--nortetix-panel-bg"] = "#ffffde",
            ["--nortetix-panel-border"] = "3px solid #bdbdbd",
            ["--nortetix-panel-shadow"] = "0 4px 8px rgba(0, 0, 0, 0.2)",
            ["--nortetix-panel-min-width"] = "250px",
            ["--nortetix-panel-border-radius"] = "5px",
            ["--nortetix-panel-header-bg"] = "#00007b",
            ["--nortetix-panel-header-color"] = "#fff",
            ["--nortetix-panel-header-radius"] = "4px",
            ["--nortetix-panel-header-padding"] = "3px 10px",
            ["--nortetix-panel-title-weight"] = "bold",
            ["--nortetix-panel-title-size"] = "1.1em",
            ["--nortetix-panel-close-color"] = "#fff",
            ["--nortetix-panel-close-hover-color"] = "#bdbdbd",
            ["--nortetix-panel-close-margin-left"] = "10px",
            ["--nortetix-panel-content-bg"] = "white",
            ["--nortetix-panel-content-color"] = "#333",
            ["--nortetix-panel-content-size"] = "0.9em",
            ["--nortetix-panel-content-padding"] = "10px 7px 5px 7px",
        };
    }
    /// <summary>
    /// Gets the CSS variables for the current theme.
    /// This is useful for debugging and understanding the current theme state.
    /// </summary>
    /// <remarks>
    /// This method provides access to the current CSS variables, which is useful for debugging
    /// and understanding the current theme state. It returns a dictionary where the keys are
    /// the CSS variable names and the values are their corresponding CSS values.
    /// </remarks>
    /// <returns>References the CSS variables of the current theme.</returns>
    private Dictionary<string, string> _currentVariables = [];
    /// <summary>
    /// Returns the live dictionary, so changes through it are shared and raise no OnChange.
    /// </summary>
    public Dictionary<string, string> GetCurrentVariables()
    {
        // Nothing in this class fills this dictionary, so it stays empty unless a caller adds
        // entries.
        return _currentVariables;
    }

    #endregion
}
