using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI;

/// <summary>
/// Displays a single option within a P11ButtonRadio component.
/// </summary>
public class P11ButtonRadioOption<TValue> : ComponentBase
{
    /// <summary>
    /// The P11ButtonRadio parent component this option belongs to.
    /// </summary>
    [CascadingParameter(Name = "Parent")]
    public P11ButtonRadio<TValue>? Parent { get; set; }

    /// <summary>
    /// Gets or sets the value representing this specific option.
    /// The value is automatically appended to the 'id' of an option if no 'Id' is explicitly set.
    /// </summary>
    [Parameter, EditorRequired]
    public TValue? Value { get; set; }

    /// <summary>
    /// The visible text content of the option.
    /// If null/empty, the option will rely on 'IconClass' and 'AriaLabel'/'Title' for its visual representation and accessibility.
    /// </summary>
    [Parameter]
    public string? Text { get; set; }

    /// <summary>
    /// Gets or sets the 'id' attribute for the button, e.g., for external labeling.
    /// If not specified, it follows the pattern 'parentName-optionValue'.
    /// </summary>
    [Parameter]
    public string? Id { get; set; }

    /// <summary>
    /// Determines if the radio button option is disabled.
    /// This is the intended way to enable/disable specific options.
    /// </summary>
    [Parameter]
    public bool IsDisabled { get; set; } = false;

    /// <summary>
    /// Additional HTML attributes to apply to the generated button element.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// Gets or sets the button variant (e.g., Primary, Secondary, Outline-Primary).
    /// If null/not set, the component will use the variant inherited from the parent <see cref="P11ButtonRadio{TValue}"/> component.
    /// </summary>
    [Parameter]
    public ButtonVariant? Variant { get; set; }

    /// <summary>
    /// Gets or sets the button size (e.g., Small, Medium, Large).
    /// If null/not set, the component will use the size inherited from the parent <see cref="P11ButtonRadio{TValue}"/> component.
    /// </summary>
    [Parameter]
    public Size? Size { get; set; }

    /// <summary>
    /// The CSS class for an optional icon displayed on the button.
    /// Example: "bi bi-align-left" for Bootstrap Icons.
    /// </summary>
    [Parameter]
    public string? IconClass { get; set; }

    /// <summary>
    /// The position of the optional icon on the button (Start or End).
    /// Defaults to 'Start'.
    /// </summary>
    [Parameter]
    public IconPosition IconPosition { get; set; } = IconPosition.Start; // Default to Start

    /// <summary>
    /// The variant cascaded from the parent component.
    /// Overridden by the local Variant property.
    /// </summary>
    [Parameter]
    [CascadingParameter(Name = "ButtonVariant")]
    public ButtonVariant InheritedVariant { get; set; } = ButtonVariant.Primary;

    /// <summary>
    /// A locally set Variant takes precedence over the value cascaded by the group.
    /// </summary>
    private ButtonVariant EffectiveVariant => Variant ?? InheritedVariant;

    /// <summary>
    /// The size cascaded from the parent component.
    /// Overridden by the local Size property.
    /// </summary>
    [Parameter]
    [CascadingParameter(Name = "ButtonSize")]
    public Size InheritedSize { get; set; } = nortetix.UI.Size.Medium;

    /// <summary>
    /// A locally set Size takes precedence over the cascaded size. Medium maps to no extra class.
    /// </summary>
    private Size EffectiveSize => Size ?? InheritedSize;

    /// <summary>
    /// Determines if this option is the currently selected value in the parent component.
    /// </summary>
    /// <remarks>Uses <see cref="EqualityComparer{TValue}.Default"/>.</remarks>
    protected bool IsChecked => EqualityComparer<TValue>.Default.Equals(Parent!.Value, Value);

    /// <summary>
    /// Gets or sets the ARIA label for the component.
    /// If serving an icon-only option, this provides the necessary accessible name.
    /// </summary>
    [Parameter]
    public string? AriaLabel { get; set; }

    /// <summary>
    /// Gets or sets the HTML title attribute for the button, providing a tooltip.
    /// </summary>
    [Parameter]
    public string? Title { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to bypass the internal component validation
    /// that checks for missing content, icon, or ARIA description.
    /// Use this if you want to uphold your own accessibility standards.
    /// </summary>
    [Parameter]
    public bool SkipValidation { get; set; } = false;

    /// <summary>
    /// Validation state determined from the current parameters.
    /// </summary>
    protected bool _hasConfigurationError = false;
    protected string? _configurationErrorMessage = null;

    /// <summary>
    /// Additional CSS classes applied to the button.
    /// </summary>
    [Parameter]
    public string? CssClass { get; set; } = string.Empty;

    /// <summary>
    /// Lifecycle method to check external params set.
    /// Performs essential validation: requires either text content OR an icon with a descriptive label.
    /// Visible only during development.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Both fields are reset on every parameter pass, so once the parameters are corrected the
        // error panel goes away on the next render.
        _hasConfigurationError = false;
        _configurationErrorMessage = null;

        var sb = new StringBuilder();

        var hasText = !string.IsNullOrEmpty(Text);
        var hasIcon = !string.IsNullOrEmpty(IconClass);
        var hasAriaLabelOrTitle = !string.IsNullOrEmpty(AriaLabel) || !string.IsNullOrEmpty(Title);

        // ⚠️ Rule 1: Must have Text, Icon or an accessible description
        if (!hasText && !hasIcon && !hasAriaLabelOrTitle)
        {
            sb.AppendLine("P11ButtonRadioOption Configuration Error: The option has no visible content (Text/Icon) and no description for screen readers ('AriaLabel' or 'Title'). Please provide content or an accessible label.");
        }

        // ⚠️ Rule 2: Icon only -> AriaLabel/Title is strongly recommended (accessibility integrity);
        // the button falls back to Title for its aria-label.
        if (!hasText && hasIcon && !hasAriaLabelOrTitle)
        {
            sb.AppendLine("P11ButtonRadioOption Configuration Warning: This is an icon-only option without visible text. The 'AriaLabel' or 'Title' parameter is strongly recommended for accessibility.");
        }

        // Rule 1 needs no icon and rule 2 needs an icon, so at most one message is ever collected.
        if (sb.Length > 0)
        {
            _hasConfigurationError = true;
            // Trim removes the trailing newline that AppendLine adds.
            _configurationErrorMessage = sb.ToString().Trim();
        }
    }

    /// <summary>
    /// Generates the computed CSS classes for the radio button option, combining base classes,
    /// size, and active variant logic into a single cascading styling vector.
    /// </summary>
    protected string ButtonClasses
    {
        get
        {
            var classes = new List<string> { "btn" };

            classes.Add(GetSizeClass(EffectiveSize));

            var baseVariantClass = GetBaseVariantClass(EffectiveVariant);

            // Logic specific to toggles: If this option specifically is active, it shows the base color.
            if (IsChecked)
            {
                // A selected option always gets the solid class, e.g. OutlinePrimary or Primary
                // both end up as "btn-primary", so the chosen button stands out whatever variant
                // the group uses.
                classes.Add(baseVariantClass.Replace("outline-", ""));
            }
            else if (!baseVariantClass.Contains("outline-"))
            {
                // An unselected option is drawn as an outline, e.g. "btn-primary" becomes
                // "btn-outline-primary". An unmapped variant gives an empty string, which stays
                // empty here and is still joined as an empty entry.
                classes.Add(baseVariantClass.Replace("btn-", "btn-outline-"));
            }
            else
            {
                classes.Add(baseVariantClass);
            }

            return string.Join(" ", classes);
        }
    }

    /// <summary>
    /// Lifecycle method to initialize the component.
    /// Sets the default Id if not explicitly provided.
    /// </summary>
    protected override void OnInitialized()
    {
        // The Id is fixed once at initialization, so a later change to Value does not update it.
        // Parent must be cascaded by this point. A null Value gives "Name-", and two options whose
        // values lowercase to the same text share one Id.
        Id ??= Parent!.Name + "-" + Value?.ToString()?.ToLowerInvariant();
    }

    /// <summary>
    /// Handles the click event for this radio option.
    /// Only updates the group's selected value if the option is not disabled and not currently checked.
    /// </summary>
    /// <returns>The executing task.</returns>
    protected Task HandleClick()
    {
        // Clicking a disabled option or the one already selected does not call the parent, so no
        // duplicate selection is raised.
        if (!IsDisabled && !IsChecked)
        {
            return Parent!.SelectValue(Value);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Gets the CSS class for the base variant of the radio button (unselected state).
    /// Selection state (active background) is handled by `ButtonClasses`.
    /// </summary>
    /// <param name="variant">The variant of the button.</param>
    private static string GetBaseVariantClass(ButtonVariant variant) => variant switch
    {
        ButtonVariant.Primary or ButtonVariant.OutlinePrimary => "btn-primary",
        ButtonVariant.Secondary or ButtonVariant.OutlineSecondary => "btn-secondary",
        ButtonVariant.Success or ButtonVariant.OutlineSuccess => "btn-success",
        ButtonVariant.Danger or ButtonVariant.OutlineDanger => "btn-danger",
        ButtonVariant.Warning or ButtonVariant.OutlineWarning => "btn-warning",
        ButtonVariant.Info or ButtonVariant.OutlineInfo => "btn-info",
        ButtonVariant.Light or ButtonVariant.OutlineLight => "btn-light",
        ButtonVariant.Dark or ButtonVariant.OutlineDark => "btn-dark",
        _ => string.Empty
    };

    /// <summary>
    /// Gets the CSS class for the button size.
    /// </summary>
    /// <param name="size">The size of the button.</param>
    private static string GetSizeClass(Size size) => size switch
    {
        nortetix.UI.Size.Small => "btn-sm",
        nortetix.UI.Size.Large => "btn-lg",
        _ => string.Empty, // Medium is the default
    };

    /// <summary>
    /// Renders either the configuration error panel or the option button wrapped in an error boundary.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_hasConfigurationError && !SkipValidation)
        {
            // This panel replaces the button entirely whenever validation fails and SkipValidation
            // is false.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "alert alert-danger");
            builder.AddAttribute(2, "style", "border: 2px solid red; padding: 10px; margin: 5px 0; font-size: 0.9em;");
            builder.AddMarkupContent(3, "<p><strong>P11ButtonRadioOption Configuration Error:</strong></p>");
            builder.OpenElement(4, "p");
            builder.AddContent(5, _configurationErrorMessage);
            builder.CloseElement();
            builder.OpenElement(6, "p");
            builder.AddContent(7, "This is only visible during development. Please correct the parameters or set ");
            builder.OpenElement(8, "code");
            builder.AddContent(9, "SkipValidation");
            builder.CloseElement();
            builder.AddContent(10, " to ");
            builder.AddMarkupContent(11, "<code>true</code>.");
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // The error boundary keeps an exception thrown while rendering the button inside this
        // option and shows the warning fallback in its place. Its sequence numbers continue from
        // 12 so that they do not overlap with the panel branch.
        builder.OpenComponent<ErrorBoundary>(12);
        builder.AddAttribute(13, nameof(ErrorBoundary.ChildContent), (RenderFragment)RenderButton);
        builder.AddAttribute(14, nameof(ErrorBoundary.ErrorContent), (RenderFragment<Exception>)(_ => RenderRuntimeError));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the option button with its optional icon.
    /// </summary>
    private void RenderButton(RenderTreeBuilder builder)
    {
        var hasIcon = !string.IsNullOrEmpty(IconClass);
        var hasText = !string.IsNullOrEmpty(Text);

        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        // When CssClass is null or empty, a trailing space is added, which is harmless in a class
        // attribute.
        builder.AddAttribute(2, "class", ButtonClasses + " " + CssClass);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClick));
        builder.AddAttribute(4, "disabled", IsDisabled || (_hasConfigurationError && !SkipValidation));
        // bool.ToString gives "True" or "False", but ARIA expects lowercase "true" or "false".
        builder.AddAttribute(5, "aria-checked", IsChecked.ToString().ToLower());
        builder.AddAttribute(6, "role", "radio");
        // The accessible name falls back to Title. When both are null, Blazor leaves the attribute
        // out.
        builder.AddAttribute(7, "aria-label", string.IsNullOrEmpty(AriaLabel) ? Title : AriaLabel);
        builder.AddAttribute(8, "title", Title);
        builder.AddAttribute(17, "id", Id);
        // These are added after the fixed attributes, so a captured attribute with the same name,
        // such as class or title, replaces the component's value.
        builder.AddMultipleAttributes(9, AdditionalAttributes);

        if (hasIcon && IconPosition == IconPosition.Start)
        {
            builder.OpenElement(10, "i");
            // The spacing class is added only when text follows the icon, so an icon-only button
            // stays centred.
            builder.AddAttribute(11, "class", IconClass + " " + (hasText ? "me-1" : ""));
            builder.AddAttribute(12, "aria-hidden", "true");
            builder.CloseElement();
        }

        builder.AddContent(13, Text);

        if (hasIcon && IconPosition == IconPosition.End)
        {
            builder.OpenElement(14, "i");
            // This mirrors the start icon, with the margin on the text side.
            builder.AddAttribute(15, "class", IconClass + " " + (hasText ? "ms-1" : ""));
            builder.AddAttribute(16, "aria-hidden", "true");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Renders the fallback shown when the option fails at runtime.
    /// </summary>
    private static void RenderRuntimeError(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<div class=\"alert alert-warning\" style=\"border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em;\">" +
            "<p><strong>Oops! Radio Button Option malfunction (Runtime Error):</strong></p>" +
            "<p>An unexpected error occurred. Please try again.</p></div>");
    }
}
