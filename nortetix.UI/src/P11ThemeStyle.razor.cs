/*
 * Emits one style element built from the theme service: the current theme CSS, then a :root block
 * holding the static defaults, the current variables and LetterSpacing, and then the scoped
 * blocks. The component subscribes to the service's OnChange in OnInitialized and unsubscribes in
 * Dispose, so each change re-renders the whole stylesheet.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using nortetix.UI.Services;
using System;

namespace nortetix.UI
{
    public class P11ThemeStyle : ComponentBase, IDisposable
    {
        [Inject] private IThemeService ThemeService { get; set; } = default!;
        [Inject] protected IThemeService _themeService { get; set; } = default!;

        protected override void OnInitialized()
        {
            _themeService.OnChange += StateHasChanged;
        }

        public void Dispose()
        {
            _themeService.OnChange -= StateHasChanged;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "style");

            if (!string.IsNullOrEmpty(ThemeService.GetCurrentThemeCss()))
            {
                __builder.AddContent(1, new MarkupString(ThemeService.GetCurrentThemeCss()));
            }

            __builder.AddMarkupContent(2, "\r\n    :root {\r\n");

            foreach (var defaultVariable in ThemeService.GetStaticDefaults())
            {
                // Each entry is written as raw "key: value;" markup without escaping.
                __builder.AddContent(3, new MarkupString($"{defaultVariable.Key}: {defaultVariable.Value};"));
            }

            // These come after the defaults, so a current variable with the same key as a default
            // wins by CSS order.
            foreach (var themeVariable in ThemeService.GetCurrentVariables())
            {
                __builder.AddContent(4, new MarkupString($"{themeVariable.Key}: {themeVariable.Value};"));
            }

            __builder.AddContent(5, ThemeService.LetterSpacing);
            __builder.AddMarkupContent(6, "\r\n    }\r\n\r\n\r\n");

            foreach (var scopedBlock in ThemeService.GetRenderableScopedBlocks())
            {
                __builder.AddContent(7, new MarkupString(scopedBlock));
            }

            __builder.CloseElement();
        }
    }
}
