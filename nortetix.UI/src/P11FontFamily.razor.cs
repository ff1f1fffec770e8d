using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI.Models;
using nortetix.UI.Services;

namespace nortetix.UI;

public class P11FontFamily : ComponentBase
{
    [Inject] private IThemeService ThemeService { get; set; } = default!;

    /// <summary>
    /// Gets or sets the unique ID of the component.
    /// </summary>
    [Parameter] public string? Id { get; set; }

    /// <summary>
    /// Gets or sets the list of fonts to display.
    /// </summary>
    [Parameter] public List<FontFamilyModel> Fonts { get; set; } = [];

    /// <summary>
    /// Gets or sets the currently selected font-family value.
    /// </summary>
    [Parameter] public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the callback that is invoked when the selected font family changes.
    /// </summary>
    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the width is specified in pixels.
    /// </summary>
    [Parameter] public bool IsWidthInPixel { get; set; }

    /// <summary>
    /// Gets or sets the width of the component in percent or pixels.
    /// </summary>
    [Parameter] public int Width { get; set; } = 100;

    /// <summary>
    /// Gets or sets whether pre-installed system fonts should be displayed.
    /// </summary>
    [Parameter] public bool ShowSystemFonts { get; set; }

    /// <summary>
    /// Gets or sets the placeholder text for the dropdown component.
    /// </summary>
    [Parameter] public string PlaceholderText { get; set; } = "Fonts";

    /// <summary>
    /// Gets or sets the additional CSS classes for the dropdown component.
    /// </summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets the title of the component. Used primarily for tooltips or accessibility attributes.
    /// </summary>
    [Parameter] public string? Title { get; set; }

    /// <summary>
    /// Gets or sets the ARIA label for accessibility purposes.
    /// Defines a string that labels the component for screen readers.
    /// </summary>
    [Parameter] public string? AriaLabel { get; set; } = "Select font";

    /// <summary>
    /// Gets or sets the initial placeholder value when no value is selected.
    /// </summary>
    [Parameter] public string? PlaceholderValue { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets whether the placeholder entry should be disabled.
    /// </summary>
    [Parameter] public bool PlaceholderIsDisabled { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether the component is hidden.
    /// </summary>
    [Parameter] public bool Hide { get; set; }

    /// <summary>
    /// Stores the currently selected font family value to detect changes.
    /// </summary>
    private string _currentValue = string.Empty;

    /// <summary>
    /// Internal list containing the fonts to render.
    /// </summary>
    protected List<FontFamilyModel> FontsInternal = [];

    /// <summary>
    /// Indicates whether a configuration error has occurred.
    /// </summary>
    protected bool _hasConfigurationError;

    /// <summary>
    /// Contains the error message describing the configuration issue.
    /// </summary>
    protected string? _configurationErrorMessage;

    /// <inheritdoc/>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // The internal list is filled only while it is empty, so later parameter updates never
        // re-read Fonts or ShowSystemFonts and repeated renders do not add the same fonts twice.
        if (!FontsInternal.Any())
        {
            FontsInternal.AddRange(Fonts);
            if (ShowSystemFonts)
            {
                // System fonts always come after the supplied fonts, so a Value left blank still
                // defaults to the first supplied font when there is one.
                FontsInternal.AddRange(FontDefaults.GetSystemFonts());
            }
        }

        // This check runs after the merge, so an empty Fonts list is accepted as long as
        // ShowSystemFonts adds at least one font.
        if (FontsInternal == null || FontsInternal.Count == 0)
        {
            _hasConfigurationError = true;
            _configurationErrorMessage = "The 'Fonts' parameter cannot be null or empty. Please provide a List of fonts.";
            return;
        }

        _hasConfigurationError = false;
        _configurationErrorMessage = null;

        if (string.IsNullOrWhiteSpace(Value))
        {
            // A blank Value falls back to the CSS value of the first listed font, so the page gets
            // a font even when the caller binds no initial value.
            Value = FontsInternal.FirstOrDefault()?.CssFontFamily ?? string.Empty;
        }

        // Fonts are applied only when Value differs from the last applied value by ordinal
        // comparison, so re-renders with the same Value do not rewrite the CSS variables.
        if (!_hasConfigurationError && !string.IsNullOrWhiteSpace(Value) && !string.Equals(_currentValue, Value, StringComparison.Ordinal))
        {
            _currentValue = Value;
            SetFonts(_currentValue);
        }
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Error state starts cleared at initialization; OnParametersSet clears it again whenever
        // the font list is no longer empty.
        _hasConfigurationError = false;
        _configurationErrorMessage = null;
    }

    /// <summary>
    /// Handles the value change event by updating the current value and setting the font.
    /// </summary>
    /// <param name="value">The new font family value.</param>
    /// <returns>A task that represents the asynchronous operation.</returns>
    protected async Task OnChangedFont(string value)
    {
        if (_hasConfigurationError)
        {
            return;
        }

        // Recording the value first keeps the next OnParametersSet from treating the same value as
        // a change and applying it again.
        _currentValue = value;

        if (ValueChanged.HasDelegate)
        {
            await ValueChanged.InvokeAsync(value);
        }
        // The variables are set after the parent callback has completed, so a failure in SetFonts
        // does not stop the parent from learning the new value.
        SetFonts(value);
    }

    /// <summary>
    /// Applies the specified font family via scoped CSS variables.
    /// </summary>
    /// <param name="fontFamily">The font family to apply.</param>
    private void SetFonts(string fontFamily)
    {
        try
        {
            // The old entries are removed before the new ones are set, so each variable is held
            // only once per selector.
            ThemeService.RemoveScopedVariable(":root", "--bs-body-font-family");
            ThemeService.RemoveScopedVariable(":root", "--bs-headings-font-family");
            ThemeService.SetScopedVariables(":root", new Dictionary<string, string?>
            {
                { "--bs-body-font-family", fontFamily + " !important"},
                { "--bs-headings-font-family", fontFamily + " !important"}
            });
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error applying font family: {ex.Message}");

            // The exception is rethrown after logging so that it reaches the ErrorBoundary around
            // the selection and its error content is shown.
            throw;
        }

        StateHasChanged();
    }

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
            builder.AddMarkupContent(3, "<h6 class=\"alert-heading\">P11FontFamily Configuration Error</h6>");
            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "class", "mb-1");
            builder.AddContent(6, _configurationErrorMessage);
            builder.CloseElement();
            builder.AddMarkupContent(7, "<hr>");
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "mb-0 small");
            builder.AddContent(10, "Please correct the parameter(s) (e.g., ");
            builder.OpenElement(11, "code");
            builder.AddContent(12, "FontsInternal");
            builder.CloseElement();
            builder.AddContent(13, ", ");
            builder.OpenElement(14, "code");
            builder.AddContent(15, "Value");
            builder.CloseElement();
            builder.AddContent(16, ").");
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // Sequence numbers 17 to 46 are split across this method and the fragments it renders, and
        // each number is used only once, so render diffing stays stable.
        builder.OpenComponent<ErrorBoundary>(17);
        builder.AddAttribute(18, "ChildContent", (RenderFragment)RenderFontSelection);
        builder.AddAttribute(37, "ErrorContent", (RenderFragment<Exception>)RenderErrorContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the dropdown used to select the font family.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderFontSelection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<P11Select<string, string>>(19);
        builder.AddComponentParameter(20, "Id", Id);
        // The handler reads Value rather than an event argument; it relies on the ValueChanged
        // callback below having already stored the selection.
        builder.AddComponentParameter(21, "OnChanged", EventCallback.Factory.Create<string>(this, () => OnChangedFont(Value)));
        builder.AddComponentParameter(22, "Name", "fontFamilySelection");
        builder.AddComponentParameter(23, "CssClass", CssClass);
        // Width is written without checks, so zero or a negative number passes straight into the
        // style.
        builder.AddComponentParameter(24, "style", IsWidthInPixel ? $"width: {Width}px;" : $"width: {Width}%;");
        builder.AddComponentParameter(25, "PlaceholderText", PlaceholderText);
        builder.AddComponentParameter(26, "PlaceholderValue", PlaceholderValue);
        builder.AddComponentParameter(27, "PlaceholderIsDisabled", PlaceholderIsDisabled);
        builder.AddComponentParameter(28, "Title", Title);
        builder.AddComponentParameter(29, "AriaLabel", AriaLabel);
        builder.AddComponentParameter(30, "Value", Value);
        builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, (string newValue) => { Value = newValue; }));
        builder.AddComponentParameter(32, "ValueExpression", (Expression<Func<string>>)(() => Value));
        builder.AddAttribute(33, "ChildContent", (RenderFragment)RenderFontOptions);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one option per available font.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    private void RenderFontOptions(RenderTreeBuilder builder)
    {
        // Options follow the list order, supplied fonts first and then system fonts; duplicate
        // CssFontFamily values give duplicate options.
        foreach (FontFamilyModel font in FontsInternal)
        {
            builder.OpenElement(34, "option");
            builder.AddAttribute(35, "value", font.CssFontFamily);
            builder.AddContent(36, font.Font);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Renders the message shown when the font family selection fails.
    /// </summary>
    /// <param name="ex">The exception that occurred.</param>
    /// <returns>The fragment displaying the error.</returns>
    private RenderFragment RenderErrorContent(Exception ex) => builder =>
    {
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "alert alert-warning");
        builder.AddAttribute(40, "style", "border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em;");
        builder.AddMarkupContent(41, "<p><strong>Oops! Font Family Controller Malfunction:</strong></p>");
        builder.AddMarkupContent(42, "<p>An unexpected error occurred during operation. Please try again.</p>");
        builder.OpenElement(43, "p");
        builder.AddAttribute(44, "class", "text-break small mt-2");
        builder.AddContent(45, "Error: ");
        builder.AddContent(46, ex.Message);
        builder.CloseElement();
        builder.CloseElement();
    };
}
