using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI.Models;
using nortetix.UI.Services;
using System.Globalization;

namespace nortetix.UI;

/// <summary>
/// A Blazor component that provides controls for adjusting and resetting the base font size of the application.
/// The component communicates with a NORTETIX Theme Service to apply font size changes and updates its parameters.
/// Displays an error message if configuration errors are detected.
/// </summary>
public class P11FontSize : ComponentBase
{
    /// <summary>
    /// The font size model containing the rem values for different text elements of the application's base font size setting.
    /// </summary>
    [Parameter] 
    public FontSizeModel Value { get; set; } = new FontSizeModel();
    /// <summary>
    /// The minimum allowed value for the base REM font size. Default is 0.8.
    /// </summary>
    [Parameter] 
    public double MinBaseRem { get; set; } = 0.8;  
    /// <summary>
    /// The maximum allowed value for the base REM font size. Default is 1.5.
    /// </summary>
    [Parameter] 
    public double MaxBaseRem { get; set; } = 1.5;
    /// <summary>
    /// The step value by which the base font size is increased or decreased. Default is 0.05.
    /// </summary>
    [Parameter] 
    public double OffsetFontSize { get; set; } = 0.05; 
    /// <summary>
    /// Default increase button icon CSS class.
    /// </summary>
    [Parameter] 
    public string IconClassIncrease { get; set; } = "bi bi-plus-lg";
    /// <summary>
    /// Default reduce button icon CSS class.
    /// </summary>
    [Parameter] 
    public string IconClassReduce { get; set; } = "bi bi-dash-lg";
    /// <summary>
    /// Default reset button icon CSS class.
    /// </summary>
    [Parameter] 
    public string IconClassReset { get; set; } = "bi bi-arrow-clockwise";
    /// <summary>
    /// Title for readiing the increase fonts button.
    /// </summary>
    [Parameter] 
    public string TitleIncrease { get; set; } = "Increase font size";
    /// <summary>
    /// Title for reading the reduce fonts button.
    /// </summary>
    [Parameter] 
    public string TitleReduce { get; set; } = "Reduce font size";
    /// <summary>
    /// Text for screen readers and fallback display for the increase fonts button.
    /// </summary>
    [Parameter]
    public string TextIncrease { get; set; } = string.Empty;
    /// <summary>
    /// Text for screen readers and fallback display for the reduce fonts button.
    /// </summary>
    [Parameter]
    public string TextReduce { get; set; } ="";
    /// <summary>
    /// Default reset button title.
    /// </summary>
    [Parameter] 
    public string TitleReset { get; set; } = "Reset font sizes";
    /// <summary>
    /// Size variant of the buttons, e.g. Small, Medium, or Large.
    /// </summary>
    [Parameter] 
    public Size Size { get; set; } = Size.Medium;
    /// <summary>
    /// Color variant of the buttons, e.g. Light, Primary, Secondary, Success, Warning, or Danger.
    /// </summary>
    [Parameter] 
    public ButtonVariant ButtonVariant { get; set; } 
    /// <summary>
    /// Button variant for the reset button.
    /// </summary>
    [Parameter] 
    public ButtonVariant ButtonVariantReset { get; set; } 
    /// <summary>
    /// Layout orientation of the buttons. Default is Horizontal.
    /// </summary>
    [Parameter] 
    public ButtonOrientation ButtonOrientation { get; set; } 
    /// <summary>
    /// Size of the gap between the controls. Default is 2 (0.5rem).
    /// </summary>
    [Parameter] 
    public int GapSize { get; set; } = 2; // Gap between controls
    /// <summary>
    /// Additional CSS class(es) for custom styling.
    /// </summary>
    [Parameter] 
    public string CssClass { get; set; }                                 
    /// <summary>
    /// Hides the component. Default is false.
    /// </summary>
    [Parameter] 
    public bool Hide { get; set; } 
    /// <summary>
    /// Theme Service. Injected via DI.
    /// </summary>
    [Inject] 
    private IThemeService ThemeService { get; set; }
    /// <summary>
    /// Callback function to notify when font is changed.
    /// </summary>
    [Parameter]
    public EventCallback<FontSizeModel> ValueChanged { get; set; }

    protected bool _hasConfigurationError = false;
    protected string _configurationErrorMessage;
    private const double DefaultBaseRem = 1.0;

    /// <summary>
    /// Merged CSS classes for the component based on Size, Color, and custom CssClass.
    /// </summary>
    protected string ContainerClasses
    {
        get
        {
            // A non-empty CssClass replaces the generated classes entirely, so ButtonOrientation
            // and GapSize no longer have any effect.
            if (!string.IsNullOrWhiteSpace(CssClass))
                return CssClass;

            // Unknown enum values fall back to the horizontal layout.
            string border = ButtonOrientation switch
            {
                ButtonOrientation.Horizontal => $"justify-content-between",
                ButtonOrientation.Vertical => $"flex-column",
                _ => $"justify-content-between"
            };
            // Bootstrap defines gap utilities only from gap-0 to gap-5. A GapSize of 9 becomes
            // gap-5, and -1 becomes gap-0.
            var clampedGapSize = Math.Clamp(GapSize, 0, 5); // Ensure GapSize is within valid range
            var gap = $"gap-{clampedGapSize}";
            string flex = $"d-flex {border} {gap}";

            return flex;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden instance renders nothing, not even the configuration alert.
        if (Hide)
            return;

        // When a parameter check has failed, only this alert is rendered and the buttons are
        // omitted. ResetFonts and ChangeFonts also return early on the same flag, so no font
        // change can start from a rejected configuration.
        if (_hasConfigurationError)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "alert alert-danger border-2");
            builder.AddAttribute(2, "role", "alert");
            builder.AddMarkupContent(3, "<h6 class=\"alert-heading\">P11FontSize Configuration Error</h6>");
            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "class", "mb-1");
            builder.AddContent(6, _configurationErrorMessage);
            builder.CloseElement();
            builder.AddMarkupContent(7, "<hr>");
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "mb-0 small");
            builder.AddContent(10, "Please correct the parameter(s) (e.g., ");
            builder.OpenElement(11, "code");
            builder.AddContent(12, "Value");
            builder.CloseElement();
            builder.AddContent(13, ", ");
            builder.OpenElement(14, "code");
            builder.AddContent(15, "ButtonOrientation");
            builder.CloseElement();
            builder.AddContent(16, ").");
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // The ErrorBoundary replaces the buttons with a warning when its child content throws, so
        // the rest of the page keeps rendering.
        builder.OpenComponent<ErrorBoundary>(17);
        // Sequence numbers are fixed literals, which Blazor's diffing relies on. The gaps at 29
        // and 38 are harmless, but numbers must never be reused or computed.
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", ContainerClasses);

            // Reduce button
            content.OpenComponent<P11Button>(21);
            content.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeFonts(false)));
            content.AddAttribute(23, "IconClass", IconClassReduce);
            content.AddAttribute(24, "Text", TextReduce);
            content.AddAttribute(25, "Size", Size);
            content.AddAttribute(26, "AriaLabel", TitleReduce);
            content.AddAttribute(27, "Title", TitleReduce);
            // The cast matches P11Button's parameter type, which is nullable here. A mismatched
            // type fails when parameters are assigned.
            content.AddAttribute(28, "ButtonVariant", (ButtonVariant?)ButtonVariant);
            content.CloseComponent();

            // Increase button
            content.OpenComponent<P11Button>(30);
            content.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeFonts(true)));
            content.AddAttribute(32, "IconClass", IconClassIncrease);
            content.AddAttribute(33, "Text", TextIncrease);
            content.AddAttribute(34, "Size", Size);
            content.AddAttribute(35, "AriaLabel", TitleIncrease);
            content.AddAttribute(36, "Title", TitleIncrease);
            content.AddAttribute(37, "ButtonVariant", (ButtonVariant?)ButtonVariant);
            content.CloseComponent();

            // Reset button
            content.OpenComponent<P11Button>(39);
            // The reset button gets no Text, so TitleReset serves only as its accessible name and
            // tooltip.
            content.AddAttribute(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResetFonts()));
            content.AddAttribute(41, "IconClass", IconClassReset);
            content.AddAttribute(42, "Size", Size);
            content.AddAttribute(43, "AriaLabel", TitleReset);
            content.AddAttribute(44, "Title", TitleReset);
            content.AddAttribute(45, "ButtonVariant", (ButtonVariant?)ButtonVariantReset);
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.AddAttribute(46, "ErrorContent", (RenderFragment<Exception>)(ex => errorContent =>
        {
            errorContent.AddMarkupContent(47,
                "<div class=\"alert alert-warning\" style=\"border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em;\">" +
                "<p><strong>Oops! Font Size Controller Malfunction:</strong></p>" +
                "<p>An unexpected error occurred during operation. Please try again.</p></div>");
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Errors are recomputed on every parameter set, so a corrected parameter clears the alert on
    /// the next render.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // Reset the error state for each parameter set cycle.
        _hasConfigurationError = false;
        // Clearing the message as well keeps an earlier error's text from appearing alongside a
        // later one.
        _configurationErrorMessage = null;

        // 1. check for Value
        if (Value == null)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = "The 'Value' parameter cannot be null. Please initialize it, for example with 'new FontSizeModel()'.";
            // Returning here skips SetFonts, so a null Value never reaches the theme service.
            return; // no further checks makes sense
        }

        // 2. Check the logical sequence of MinBaseRem and MaxBaseRem
        if (MinBaseRem >= MaxBaseRem)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = $"The parameter ‘MinBaseRem’ must be smaller than ‘MaxBaseRem’.";
            // With MinBaseRem at or above MaxBaseRem, Math.Clamp below would throw, so the method
            // has to stop before it.
            return; // no further checks makes sense
        }

        // 3. Prüfen des initialen Value._1_rem innerhalb der Min/Max-Grenzen
        var clampedInitialRem = Math.Clamp(Value._1_rem, MinBaseRem, MaxBaseRem);

        // The 0.001 tolerance lets values that differ from a limit only by floating-point noise
        // pass. For example, 1.5000004 against a maximum of 1.5 raises no error.
        if (Math.Abs(Value._1_rem - clampedInitialRem) > 0.001)
        {
            // Unlike the two checks above, this one does not return. SetFonts below runs with the
            // clamped base size, while the alert replaces the buttons.
            _hasConfigurationError = true;
            _configurationErrorMessage = $"The base font size ({Value._1_rem.ToString(CultureInfo.InvariantCulture)}rem) is outside the allowed range of {MinBaseRem}rem to {MaxBaseRem}rem. It was clamped to {clampedInitialRem.ToString(CultureInfo.InvariantCulture)}rem.";
        }

        // This runs on every parameter set, including when Hide is true. A hidden instance
        // therefore still pushes its Value to the theme.
        var applied = Value.Clone();
        applied._1_rem = clampedInitialRem;
        await SetFonts(applied);
    }

    /// <summary>
    /// OnInitialized runs before the first OnParametersSetAsync, which resets the same state again.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Ensure the error state is cleared upon initialization
        _hasConfigurationError = false;
        _configurationErrorMessage = null;
    }

    /// <summary>
    /// Resets the font size to its base value.
    /// </summary>
    private async Task ResetFonts()
    {
        if (_hasConfigurationError)
            return;

        // Work on a clone of the current value
        var newValue = Value.Clone();
        newValue.Reset();

        // Ensure the reset value still respects the Min/Max constraints
        newValue._1_rem = Math.Clamp(newValue._1_rem, MinBaseRem, MaxBaseRem);

        await UpdateFontSize(newValue);
    }

    /// <summary>
    /// Adjusts the base font size by incrementing/decrementing it by a fixed value
    /// and updates all other fonts relatively.
    /// </summary>
    private async Task ChangeFonts(bool increase)
    {
        // A configuration error makes the increase and reduce buttons do nothing.
        if (_hasConfigurationError)
            return;

        // Create a clone of the current value to work with
        var newValue = Value.Clone();

        // Calculate the change in rem units
        var change = increase ? OffsetFontSize : -OffsetFontSize;

        // Calculate the new base font size and ensure it stays within Min/Max bounds
        var newBaseRem = newValue._1_rem + change;
        // Clamping keeps the base inside the limits. For example, 1.48 + 0.05 = 1.53 becomes 1.5
        // with the default maximum.
        newBaseRem = Math.Clamp(newBaseRem, MinBaseRem, MaxBaseRem);

        // Only proceed if the new base size is actually different from the old one
        if (newBaseRem != newValue._1_rem)
        {
            // Store the new, clamped base value in FirstRem which FontSizeModel uses for scaling
            var clampedRem = newBaseRem;
            // Scaling is left to FontSizeModel. The fields below are then aligned to the clamped
            // base.
            newValue.SetScaledRem(clampedRem); // This method updates FirstRem property in the clone

            // Calculate the actual change applied after clamping
            var actualChange = clampedRem - newValue._1_rem;

            // Adjust all others relatively based on the actual rem-change, not the intended one
            newValue._0_75_rem += actualChange;
            newValue._0_875_rem += actualChange;
            newValue._0_9_rem += actualChange;
            // Writing the clamped value last keeps the stored base exactly on the limit, whatever
            // SetScaledRem left in it.
            newValue._1_rem = clampedRem; // Ensure the base value is exactly the clamped value
            newValue._1_25_rem += actualChange;
            newValue._1_1_rem += actualChange;
            newValue._1_5_rem += actualChange;
            newValue._1_75_rem += actualChange;
            newValue._2_rem += actualChange;
            newValue._2_5_rem += actualChange;

            await UpdateFontSize(newValue);
        }
    }

    /// <summary>
    /// Notifies the parent component of the changed FontSettings
    /// and updates local font sizes.
    /// </summary>
    private async Task UpdateFontSize(FontSizeModel newFontSize)
    {
        // Without a two-way binding, Value is not replaced. The CSS changes, but the next click
        // starts again from the old Value, so repeated clicks do not accumulate.
        if (ValueChanged.HasDelegate)
            await ValueChanged.InvokeAsync(newFontSize);
        // Notifying the parent comes first. If the parent re-renders, OnParametersSetAsync applies
        // the same model as well, so SetFonts may run twice for one click.
        await SetFonts(newFontSize);
    }

    /// <summary>
    /// Sets the font size of various Bootstrap elements to the sizes of the given model.
    /// </summary>
    private async Task SetFonts(FontSizeModel fontsize)
    {
        // The short delay yields before the theme updates are sent, so the call always completes
        // asynchronously.
        await Task.Delay(5);

        // Every size is written with the invariant culture. In cultures that use a decimal comma,
        // the CSS would otherwise read "1,05rem".
        Func<double, string> ConvertRemToString = (val) => ConvertDoubleToString(val);

        // Each selector gets its own call, and each value carries !important so it can override
        // Bootstrap's own rules.
        ThemeService.SetScopedVariables(":root", new Dictionary<string, string>
        {
            { "--bs-body-font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
            { "--nortetix-drawer-title-font-size" , ConvertRemToString(fontsize._1_25_rem) + $"rem !important" },
            { "--nortetix-accordion-title-font-size" , ConvertRemToString(fontsize._1_rem) + $"rem !important" },
            { "--nortetix-panel-title-size" , ConvertRemToString(fontsize._1_1_rem) + $"rem !important" },
            { "--nortetix-panel-content-size" , ConvertRemToString(fontsize._0_9_rem) + $"rem !important" },

        });
        ThemeService.SetScopedVariables(".btn", new Dictionary<string, string>
        {
            { "--bs-btn-font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".dropdown-menu", new Dictionary<string, string>
        {
            { "--bs-dropdown-font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".navbar-brand", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".tooltip", new Dictionary<string, string>
        {
            { "--bs-tooltip-font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".popover", new Dictionary<string, string>
        {
            { "--bs-popover-font-size", ConvertRemToString(fontsize._0_875_rem) + $"rem !important"},
            { "--bs-popover-header-font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".toast", new Dictionary<string, string>
        {
            { "--bs-toast-font-size", ConvertRemToString(fontsize._0_875_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".progress", new Dictionary<string, string>
        {
            { "--bs-progress-font-size", ConvertRemToString(fontsize._0_75_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".badge", new Dictionary<string, string>
        {
            { "--bs-badge-font-size", ConvertRemToString(fontsize._0_75_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".w3-tooltiptext", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._0_875_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".nav-link", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._0_9_rem) + $"rem !important"},
        });
       
        ThemeService.SetScopedVariables(".nortetix-floating-panel-close", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });

        ThemeService.SetScopedVariables(".small", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._0_875_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".lead", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_25_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables("legend", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_25_rem) + $"rem !important"},
        });

        ThemeService.SetScopedVariables(".fs-1", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._2_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".fs-2", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._2_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".fs-3", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_75_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".fs-4", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".fs-5", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_25_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".fs-6", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });

        // Each selector lists the class and the element, so both styling forms get the same size.
        ThemeService.SetScopedVariables(".h1, h1", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._2_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".h2, h2", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._2_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".h3, h3", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_75_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".h4, h4", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".h5, h5", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_25_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".h6, h6", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });

        // The display sizes are read from the model but never changed by ChangeFonts, so they
        // follow only the incoming Value or Reset.
        ThemeService.SetScopedVariables(".display-1", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._5_0_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".display-2", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._4_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".display-3", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._4_0_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".display-4", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._3_5_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".display-5", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._3_0_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".display-6", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._2_5_rem) + $"rem !important"},
        });

        ThemeService.SetScopedVariables(".form-control", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        ThemeService.SetScopedVariables(".form-select", new Dictionary<string, string>
        {
            { "font-size", ConvertRemToString(fontsize._1_rem) + $"rem !important"},
        });
        // This re-renders after asynchronous work, because event callbacks alone do not cover the
        // lifecycle path.
        StateHasChanged();
    }
    private string ConvertDoubleToString(double value)
    {
        // Rounding to three decimals hides floating-point drift from repeated steps. For example,
        // 1.0499999 becomes "1.05".
        return Math.Round(value, 3).ToString(CultureInfo.InvariantCulture);
    }
}
