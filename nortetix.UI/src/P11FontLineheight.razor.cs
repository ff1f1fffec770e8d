using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace nortetix.UI;

public class P11FontLineheight : ComponentBase
{
    private const string CssVariableName = "--nortetix-line-height";
    private const double DefaultLineHeight = 1.5;
    private const double StepSize = 0.1;

    [Inject] private Services.IThemeService ThemeService { get; set; } = default!;

    /// <summary>
    /// Gets or sets the current line-height value (multiplier without units).
    /// </summary>
    [Parameter] public double Value { get; set; } = 1.5;

    /// <summary>
    /// Gets or sets the callback invoked when the line-height value changes.
    /// </summary>
    [Parameter] public EventCallback<double> ValueChanged { get; set; }

    /// <summary>
    /// Gets or sets the visual style variant of the increase and reduce buttons.
    /// </summary>
    [Parameter] public ButtonVariant ButtonVariant { get; set; }

    /// <summary>
    /// Gets or sets the visual style variant of the reset button.
    /// </summary>
    [Parameter] public ButtonVariant ButtonVariantReset { get; set; }

    /// <summary>
    /// Gets or sets the orientation of the buttons (horizontal or vertical).
    /// </summary>
    [Parameter] public ButtonOrientation ButtonOrientation { get; set; }

    /// <summary>
    /// Gets or sets the icon CSS class for the increase button.
    /// </summary>
    [Parameter] public string IconClassIncrease { get; set; } = "bi bi-arrows-expand";

    /// <summary>
    /// Gets or sets the icon CSS class for the reduce button.
    /// </summary>
    [Parameter] public string IconClassReduce { get; set; } = "bi bi-arrows-collapse";

    /// <summary>
    /// Gets or sets the icon CSS class for the reset button.
    /// </summary>
    [Parameter] public string IconClassReset { get; set; } = "bi bi-arrow-clockwise";

    /// <summary>
    /// Gets or sets the title attribute of the increase button (tooltip).
    /// </summary>
    [Parameter] public string TitleIncrease { get; set; } = "Linienhöhe erhöhen (Line Height)";

    /// <summary>
    /// Gets or sets the title attribute of the reduce button (tooltip).
    /// </summary>
    [Parameter] public string TitleReduce { get; set; } = "Linienhöhe verringern (Line Height)";

    /// <summary>
    /// Gets or sets the title attribute of the reset button (tooltip).
    /// </summary>
    [Parameter] public string TitleReset { get; set; } = "Linienhöhe zurücksetzen";

    /// <summary>
    /// Gets or sets the optional button label for the increase control.
    /// </summary>
    [Parameter] public string TextIncrease { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the optional button label for the reduce control.
    /// </summary>
    [Parameter] public string TextReduce { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the size variant of the buttons.
    /// </summary>
    [Parameter] public Size Size { get; set; } = Size.Medium;

    /// <summary>
    /// Gets or sets the additional CSS classes for the container element.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets the gap between the buttons (value between 0 and 5).
    /// </summary>
    [Parameter] public int GapSize { get; set; } = 2;

    /// <summary>
    /// Gets or sets the minimum allowed line height.
    /// </summary>
    [Parameter] public double MinLineHeight { get; set; }

    /// <summary>
    /// Gets or sets the maximum allowed line height.
    /// </summary>
    [Parameter] public double MaxLineHeight { get; set; } = 5;

    /// <summary>
    /// Gets or sets a value indicating whether the component is hidden.
    /// </summary>
    [Parameter] public bool Hide { get; set; }

    /// <summary>
    /// Indicates whether a configuration error has occurred.
    /// </summary>
    protected bool _hasConfigurationError;

    /// <summary>
    /// Contains the error message describing the configuration issue.
    /// </summary>
    protected string? _configurationErrorMessage;

    /// <summary>
    /// Gets the CSS classes applied to the container element based on layout.
    /// </summary>
    protected string ContainerClasses
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(CssClass))
            {
                // A non-blank CssClass replaces the layout classes completely, so the caller must
                // supply d-flex and gap classes itself.
                return CssClass;
            }

            string flexLayoutClass = ButtonOrientation == ButtonOrientation.Vertical
                ? "flex-column"
                : "justify-content-between";

            // Bootstrap gap utilities only run from gap-0 to gap-5, so GapSize is clamped to that
            // range; for example 9 becomes gap-5.
            int clampedGapSize = Math.Clamp(GapSize, 0, 5);
            string gapClass = $"gap-{clampedGapSize}";

            return $"d-flex {flexLayoutClass} {gapClass}";
        }
    }

    /// <inheritdoc/>
    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        // Min must be strictly below Max; equal bounds count as an error. Because the default Min
        // is 0, any line height down to zero can be reached.
        if (MinLineHeight >= MaxLineHeight)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = $"The parameter ‘MinLineHeight’ must be smaller than ‘MaxLineHeight’.";
            return;
        }
        // Normalize rounds to two places and clamps, for example 1.456 becomes 1.46, which differs
        // from Value and is pushed back to the parent.
        double normalized = Normalize(Value);

        // The range check uses the raw Value, so an out-of-range Value is rejected and never
        // clamped; the DefaultLineHeight assignment is discarded because the method returns.
        if (Value < MinLineHeight || Value > MaxLineHeight)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = $"The value for 'Value' ({Value.ToString(CultureInfo.InvariantCulture)}) is outside the permitted range from {MinLineHeight} to {MaxLineHeight}.";

            normalized = DefaultLineHeight;
        }
        else
        {
            // The flag is cleared here only when the value is in range. An error from the Min/Max
            // check returns earlier, so it clears once a later check passes.
            _hasConfigurationError = false;
        }

        if (_hasConfigurationError)
        {
            return;
        }

        if (normalized != Value)
        {
            Value = normalized;

            if (ValueChanged.HasDelegate)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }

        // Applied on every parameter set, even when nothing changed, so the CSS variable always
        // follows the current Value.
        SetLineHeight(Value);
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _hasConfigurationError = false;
        _configurationErrorMessage = null;
    }

    /// <summary>
    /// Rounds and clamps a value to the allowed min/max range.
    /// </summary>
    /// <param name="value">The value to normalize.</param>
    /// <returns>The normalized value within [MinLineHeight, MaxLineHeight].</returns>
    private double Normalize(double value) => Math.Clamp(Math.Round(value, 2), MinLineHeight, MaxLineHeight);

    /// <summary>
    /// Resets the line height to the default value (1.5).
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task ResetLineHeight()
    {
        if (_hasConfigurationError)
        {
            return;
        }

        // The default is normalized too, so bounds that exclude 1.5, such as a maximum of 1.2,
        // reset to the nearest bound.
        Value = Normalize(DefaultLineHeight);
        await UpdateLineHeight(Value);
    }

    /// <summary>
    /// Increases or decreases the current line height by a defined step size.
    /// </summary>
    /// <param name="increase"><c>true</c> to increase, <c>false</c> to decrease.</param>
    private void ChangeLineHeight(bool increase)
    {
        if (_hasConfigurationError)
        {
            return;
        }

        double delta = increase ? StepSize : -StepSize;
        // Rounding to two places removes floating-point drift from repeated 0.1 steps; for example
        // 1.5 + 0.1 gives 1.6 and not 1.6000000000000001.
        double normalized = Normalize(Value + delta);

        // When the clamped result equals Value, which happens at either bound, no callback is sent
        // and no variable is written.
        if (normalized != Value)
        {
            Value = normalized;

            // The update is not awaited, so the click handler returns before the parent callback
            // completes, and exceptions from that task are not observed here.
            _ = UpdateLineHeight(Value);
        }
    }

    /// <summary>
    /// Updates the line height, invokes the callback, and applies new scoped variables.
    /// </summary>
    /// <param name="newLineHeightValue">The new line height value to apply.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task UpdateLineHeight(double newLineHeightValue)
    {
        if (ValueChanged.HasDelegate)
        {
            await ValueChanged.InvokeAsync(newLineHeightValue);
        }

        SetLineHeight(newLineHeightValue);
    }

    /// <summary>
    /// Sets the line height via scoped CSS variables.
    /// </summary>
    /// <param name="lineheightValue">The line height to set.</param>
    private void SetLineHeight(double lineheightValue)
    {
        if (_hasConfigurationError)
        {
            return;
        }

        Func<double, string> lineHeightFunction = (double val) => ConvertDoubleToString(val);

        // Only --bs-body-line-height is written; the CssVariableName constant is not used in this
        // method.
        ThemeService.SetScopedVariables(":root", new Dictionary<string, string?>
        {
            { "--bs-body-line-height", lineHeightFunction(lineheightValue) + " !important"}
        });

        StateHasChanged();
    }

    /// <summary>
    /// Converts a double to a culture-invariant string for use in CSS variables.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The converted string representation.</returns>
    private string ConvertDoubleToString(double value) => Math.Round(value, 2).ToString(CultureInfo.InvariantCulture); // ToString() includes a "." as the decimal separator and no seperator for thousands.

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Hide)
        {
            return;
        }

        if (_hasConfigurationError)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "alert alert-danger border-2");
            builder.AddAttribute(2, "role", "alert");
            builder.AddMarkupContent(3, "<h6 class=\"alert-heading\">NORTETIX Font Line Height Configuration Error</h6>");
            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "class", "mb-1");
            builder.AddContent(6, _configurationErrorMessage);
            builder.CloseElement();
            builder.AddMarkupContent(7, "<hr>");
            builder.AddMarkupContent(8, "<p class=\"mb-0 small\">Bitte korrigieren Sie die Parameter (z.B., Value, ButtonOrientation).</p>");
            builder.CloseElement();
            return;
        }

        // The boundary uses sequence numbers 9 to 39; they are shared with RenderButtons and
        // RenderErrorContent, so each must stay unique when buttons are added.
        builder.OpenComponent<ErrorBoundary>(9);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderButtons);
        builder.AddAttribute(38, "ErrorContent", (RenderFragment<Exception>)RenderErrorContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the reduce, increase and reset buttons.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderButtons(RenderTreeBuilder builder)
    {
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", ContainerClasses);

        builder.OpenComponent<P11Button>(13);
        builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLineHeight(false)));
        builder.AddComponentParameter(15, "IconClass", IconClassReduce);
        builder.AddComponentParameter(16, "Text", TextReduce);
        builder.AddComponentParameter(17, "Size", Size);
        builder.AddComponentParameter(18, "AriaLabel", TitleReduce);
        builder.AddComponentParameter(19, "Title", TitleReduce);
        builder.AddComponentParameter(20, "ButtonVariant", (ButtonVariant?)ButtonVariant);
        builder.CloseComponent();

        builder.OpenComponent<P11Button>(22);
        builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLineHeight(true)));
        builder.AddComponentParameter(24, "IconClass", IconClassIncrease);
        builder.AddComponentParameter(25, "Text", TextIncrease);
        builder.AddComponentParameter(26, "Size", Size);
        builder.AddComponentParameter(27, "AriaLabel", TitleIncrease);
        builder.AddComponentParameter(28, "Title", TitleIncrease);
        builder.AddComponentParameter(29, "ButtonVariant", (ButtonVariant?)ButtonVariant);
        builder.CloseComponent();

        builder.OpenComponent<P11Button>(31);
        builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetLineHeight));
        builder.AddComponentParameter(33, "IconClass", IconClassReset);
        builder.AddComponentParameter(34, "Size", Size);
        builder.AddComponentParameter(35, "AriaLabel", TitleReset);
        builder.AddComponentParameter(36, "Title", TitleReset);
        builder.AddComponentParameter(37, "ButtonVariant", (ButtonVariant?)ButtonVariantReset);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Renders the message shown when the line height controls fail.
    /// </summary>
    /// <param name="ex">The exception that occurred.</param>
    /// <returns>The fragment displaying the error.</returns>
    private RenderFragment RenderErrorContent(Exception ex) => builder =>
    {
        builder.AddMarkupContent(39, "<div class=\"alert alert-warning\" style=\"border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em;\"><p><strong>Oops! Line Height Controller Malfunction:</strong></p>\r\n<p>Ein unerwarteter Fehler ist bei der Bedienung aufgetreten. Bitte versuchen Sie es erneut.</p></div>");
    };
}
