using System;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using System.Reflection;
using nortetix.UI.Models;
using nortetix.UI.Services;
using System.Collections.Generic;

namespace nortetix.UI.Services;

/// <summary>
/// Theme contract that applies CSS custom properties to the root container, and allows overrides
/// that are keyed first by scope name and then by variable name. Changes are announced through
/// OnChange.
/// </summary>
public interface IThemeService
{
    /// <summary>
    /// Subscribers re-render when this is raised, so the scoped blocks and variables they read stay
    /// current. The event is nullable and may have no listeners.
    /// </summary>
    event Action? OnChange;

    /// <summary>
    /// Changes the current theme by reading the CSS file from the disk and writing it into the root-container style as native CSS variables.
    /// </summary>
    Task SetThemeFromCssFileAsync(string cssFilePath);

    /// <summary>
    /// Changes the current theme by reading a CSS manifest resource from an assembly and writing it into the root-container style as native CSS variables.
    /// </summary>
    Task SetThemeFromManifestResourceAsync(Assembly containingAssembly, string resourceName);

    /// <summary>
    /// Gets the current theme CSS string.
    /// </summary>
    string GetCurrentThemeCss();

    /// <summary>
    /// Applies a theme from a CSS string manually (e.g. from the Remote Inspector codeblock editor).
    /// </summary>
    void SetCurrentThemeCss(string css);

    /// <summary>
    /// Clears any custom theme and reverts to the base framework CSS (P11Theme_Dark).
    /// </summary>
    void ClearCurrentTheme();

    /// <summary>
    /// Sets multiple scoped CSS variable overrides.
    /// </summary>
    void SetScopedVariables(string scopeName, Dictionary<string, string> variables);

    /// <summary>
    /// Removes a single scoped variable override.
    /// </summary>
    void RemoveScopedVariable(string scopeName, string variableName);

    /// <summary>
    /// Removes all scoped variables for a scope.
    /// </summary>
    void RemoveScoped(string scopeName);

    /// <summary>
    /// Returns all scoped CSS block overrides.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> GetScopedOverrides();

    /// <summary>
    /// Returns all blocks that should be rendered, containing main custom components and scoped CSS blocks.
    /// </summary>
    List<string> GetRenderableScopedBlocks();

    /// <summary>
    /// Shifts a specific scoped variable override value by an integer step and syncs immediately if needed.
    /// </summary>
    void ApplyOffsetToScoped(string scopeName, int offset);

    /// <summary>
    /// Gets the static default color tokens as defined in the base NORTETIX theme.
    /// </summary>
    Dictionary<string, string> GetStaticDefaults();

    /// <summary>
    /// Gets the current custom variable overrides.
    /// </summary>
    Dictionary<string, string> GetCurrentVariables();

    /// <summary>
    /// Converts a hex color string (#RRGGBB) into a "r,g,b" triple.
    /// </summary>
    string HexToRgb(string hexColor);

    /// <summary>
    /// Gets the active font header text letter-spacing ("0.25em" default, overriding via --nortetix-letter-spacing).
    /// </summary>
    string LetterSpacing { get; }
}
