using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace nortetix.UI;
/// <summary>
/// Represents a component that displays content with a hover effect.
/// </summary>
public class P11HoverEffect : ComponentBase
{
    /// <summary>
    /// Shared by the mouse and focus events, so entering with the mouse and then focusing counts as
    /// a single active state. Leaving through either path ends it.
    /// </summary>
    private bool _isHovering = false; // Internal state to control the display of hover effects

    /// <summary>
    /// The content displayed inside the hover effect component.
    /// </summary>
    [Parameter] 
    public RenderFragment ChildContent { get; set; } = null!;

    /// <summary>
    ///  Defines the hover effect variant.
    /// </summary>
    [Parameter] 
    public HoverEffectVariant HoverEffectVariant { get; set; }

    /// <summary>
    /// The CSS class string for the Hover component.
    /// </summary>
    [Parameter] 
    public string? CssClass { get; set; }

    /// <summary>
    /// Gets or sets the custom CSS class to apply when hovering over an element.
    /// </summary>
    [Parameter] 
    public string? CustomHoverClass { get; set; }  

    /// <summary>
    /// The Style string for the Hover component.
    /// </summary>
    [Parameter] 
    public string? CustomHoverStyle { get; set; } 

    /// <summary>
    /// The Transition for the Hover component.
    /// </summary>
    [Parameter] 
    public string? TransitionStyle { get; set; }

    /// <summary>
    /// Gets or sets the callback that is invoked when the hover state changes.
    /// </summary>
    [Parameter] 
    public EventCallback<bool> HoverStateChanged { get; set; }

    /// <summary>
    /// A dictionary representing all additional HTML attributes that are not
    /// explicitly defined as component parameters (e.g. for ARIA attributes,
    /// data attributes, or events) — can also be used to specify the style.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object>? AdditionalAttributes { get; set; }

    /// <summary>
    /// These values are computed once per parameter set. The render only adds the hover parts to
    /// them.
    /// </summary>
    protected string CalculatedBaseClass { get; set; } = string.Empty;
    protected string CalculatedHoverClass { get; set; } = string.Empty;
    protected string CalculatedBaseStyle { get; set; } = string.Empty;


    /// <summary>
    /// Builds the base style and class strings from the parameters. They are rebuilt each time the
    /// parent sends new values.
    /// </summary>
    protected override void OnParametersSet()
    {
        // 1. Logik für TransitionStyle und das 'style' Attribut
        var styleBuilder = new StringBuilder();

        // Transition hinzufügen
        if (!string.IsNullOrWhiteSpace(TransitionStyle))
        {
            // The transition is written first and marked important, so it wins over transitions
            // set in stylesheets.
            styleBuilder.Append($"transition: {TransitionStyle} !important;");
        }

        // Style aus 'style' Attribut übernehmen
        if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("style", out var additionalStyle))
        {
            // The caller's inline style is added after the transition, so a transition inside it
            // comes later and wins. An empty builder leaves a leading space, which Trim removes.
            styleBuilder.Append($" {additionalStyle}");
        }

        // Das Ergebnis vorbereiten:
        CalculatedBaseStyle = styleBuilder.ToString().Trim();


        // Logik: Setze die Basis-Style-Klassen
        var baseClassBuilder = new List<string> { "nortetix-hover-wrapper" };

        // A blank CssClass is skipped, so no stray spaces end up in the class attribute.
        if (!string.IsNullOrWhiteSpace(CssClass))
        {
            baseClassBuilder.Add(CssClass.Trim());
        }

        // The None variant and unknown values give an empty string and add no effect class.
        var variantClass = GetVariantClass(HoverEffectVariant);
        if (!string.IsNullOrWhiteSpace(variantClass))
        {
            baseClassBuilder.Add(variantClass);
        }

        // The wrapper class is always first, so the effect stylesheets can target it.
        CalculatedBaseClass = string.Join(" ", baseClassBuilder).Trim();


        //  Setze die Hover-Klassen
        var hoverClassBuilder = new List<string>();

        // A custom hover class is added before the fixed active marker, so both are applied
        // together while hovering.
        if (!string.IsNullOrWhiteSpace(CustomHoverClass))
        {
            hoverClassBuilder.Add(CustomHoverClass.Trim());
        }

        // Added in every case, so the active state can be styled even when no custom hover class
        // is set.
        hoverClassBuilder.Add("nortetix-hover-active");

        CalculatedHoverClass = string.Join(" ", hoverClassBuilder).Trim();
    }

    //  *** MAUS EVENTS ***
    protected async Task OnMouseEnter(MouseEventArgs e)
    {
        // Repeated enter events during an active state do nothing.
        if (_isHovering == false)
        {
            await SetHoverAsync(true);
        }
    }
    protected async Task OnMouseLeave(MouseEventArgs e)
    {
        if (_isHovering == true)
        {
            await SetHoverAsync(false);
        }
    }

    /// <summary>
    /// FOCUS EVENTS
    /// </summary>
    protected async Task OnFocusIn(FocusEventArgs e)
    {
        // Focus moving between children inside the wrapper does not start a second activation.
        if (_isHovering == false)
        {
            await SetHoverAsync(true);
        }
    }
    protected async Task OnFocusOut(FocusEventArgs e)
    {
        if (_isHovering == true)
        {
            await SetHoverAsync(false);
        }
    }

    /// <summary>
    /// Every state change goes through here, so the callback fires only on a real transition.
    /// </summary>
    private async Task SetHoverAsync(bool hovering)
    {
        // Guards again because another event can change the state while an earlier await is still
        // running.
        if (_isHovering == hovering)
            return;

        // The state is set before the callback, so the parent always receives the new value.
        _isHovering = hovering;

        if (HoverStateChanged.HasDelegate)
        {
            await HoverStateChanged.InvokeAsync(_isHovering);
        }
        // A re-render is requested so the hover class and style appear immediately.
        StateHasChanged();
    }

    // Helper to combine classes
    protected string GetFullClassString()
    {
        var baseClass = CalculatedBaseClass;

        // The hover classes are added only while active. When inactive, only the base classes
        // remain.
        if (_isHovering && !string.IsNullOrWhiteSpace(CalculatedHoverClass))
        {
            baseClass += $" {CalculatedHoverClass}";
        }

        return baseClass.Trim();
    }

    // Helper to combine styles
    protected string FullCalculatedStyle
    {
        get
        {
            var baseStyle = CalculatedBaseStyle;
            var styleBuilder = new StringBuilder(baseStyle);

            // The hover style is added after the base style, so its declarations override the base
            // ones while active.
            if (_isHovering && !string.IsNullOrWhiteSpace(CustomHoverStyle))
            {
                styleBuilder.Append($" {CustomHoverStyle}");
            }

            // Clean up and return
            return styleBuilder.ToString().Trim();
        }
    }


    /// <summary>
    /// Maps each variant to the class name that its stylesheet expects. RotateRight and SkewRight
    /// use the shorter names without a suffix.
    /// </summary>
    private static string GetVariantClass(HoverEffectVariant variant)
        => variant switch
        {
            HoverEffectVariant.Scale => "nortetix-effect-scale", // Vergrößern
            HoverEffectVariant.ShadowLift => "nortetix-effect-shadow-lift", // Anheben mit Schatten
            HoverEffectVariant.ScaleAndShadow => "nortetix-effect-scale-and-shadow", // Skalieren und Schatten
            HoverEffectVariant.BorderGlow => "nortetix-effect-border-glow", // Randglühen
            HoverEffectVariant.QuickTilt => "nortetix-effect-quick-tilt", // Schnelle Neigung
            HoverEffectVariant.BrightnessPulse => "nortetix-effect-brightness-pulse", // Helligkeitsimpuls
            HoverEffectVariant.BorderFlash => "nortetix-effect-border-flash", // Randblitz
            HoverEffectVariant.PressDown => "nortetix-effect-press-down", // Nach unten drücken
            HoverEffectVariant.QuickTiltLeft => "nortetix-effect-quick-tilt-left", // Schnelle Neigung nach links
            HoverEffectVariant.BorderBottomGradient => "nortetix-effect-border-bottom-gradient", // Rand unten Farbverlauf
            HoverEffectVariant.Flip => "nortetix-effect-flip", // Umdrehen
            HoverEffectVariant.RotateRight => "nortetix-effect-rotate", // Drehen nach rechts
            HoverEffectVariant.RotateLeft => "nortetix-effect-rotate-left", // Drehen nach links
            HoverEffectVariant.Pulse => "nortetix-effect-pulse", // Pulsieren
            HoverEffectVariant.Shake => "nortetix-effect-shake", // Schütteln
            HoverEffectVariant.Swing => "nortetix-effect-swing", // Schwingen
            HoverEffectVariant.SkewRight => "nortetix-effect-skew", // Verzerren nach rechts
            HoverEffectVariant.SkewLeft => "nortetix-effect-skew-left", // Verzerren nach links
            HoverEffectVariant.SlideIn => "nortetix-effect-slide-in", // Hereinschieben
            HoverEffectVariant.None => string.Empty,
            _ => string.Empty
        };

    // Fügt den Komponenteninhalt in den aufgelösten Stil und die gerenderte Klasse ein.
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // A single div wraps the content and carries both the effect classes and the event
        // handlers.
        __builder.OpenElement(0, "div");

        // 1. Alle zusätzlichen Attribute werden gerendert (Stil und Klasse werden danach überschrieben)
        // Dies ist wichtig, damit ARIA-Attribute oder data-* Attribute nicht verloren gehen.
        __builder.AddMultipleAttributes(1, AdditionalAttributes);

        // 2. Setze die aufgelösten Klassen und Stile
        __builder.AddAttribute(2, "class", GetFullClassString());
        // These attributes come after AdditionalAttributes, so the computed class and style
        // replace any values the caller passed, while the caller's style is already merged into
        // the base style.
        __builder.AddAttribute(3, "style", FullCalculatedStyle);

        // 3. Event Handling
        __builder.AddAttribute(4, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseEnter));
        // Leaving ends the hover effect even when keyboard focus is still inside the wrapper.
        __builder.AddAttribute(5, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseLeave));
        // Focus events bubble from child elements, so tabbing onto a link inside the wrapper
        // starts the effect.
        __builder.AddAttribute(6, "onfocusin", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusIn));
        __builder.AddAttribute(7, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusOut));

        // 4. Inhalt
        __builder.AddContent(8, ChildContent);
        // ChildContent is rendered as the last child, after all attributes are set.
        __builder.CloseElement();
    }
}
