using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using nortetix.UI.Models;

namespace nortetix.UI
{
    /// <summary>
    ///   Represents an accordion item, a hideable container designed to house content or other UI widgets.
    ///   Renders as an accordion item (collapsible panel) that can display content or nested widgets with header and body sections.
    /// </summary>
    public class P11Accordion : ComponentBase
    {
        /// <summary>
        /// Gets or sets additional CSS classes applied to the accordion item.
        /// </summary>
        [Parameter]
        public string CssClass { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether the accordion item should be open by default.
        /// </summary>
        [Parameter]
        public bool IsInitiallyOpen { get; set; }

        /// <summary>
        /// Gets or sets the title text displayed in the accordion header.
        /// </summary>
        [Parameter]
        public RenderFragment Title {get; set;} = null!;    
        
        /// <summary>
        /// Gets or sets the content to be displayed within the accordion body.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent {get; set;} = null!;   
        
        /// <summary>
        /// Gets or sets the background color class for the accordion header.
        /// </summary>
        [Parameter]
        public string HeaderBackgroundClass {get; set;} = null!; 
        
        /// <summary>
        /// Gets or sets the background color class for the accordion body.
        /// </summary>
        [Parameter]
        public string BodyBackgroundClass {get; set;} = null!;
        
        /// <summary>
        /// Gets or sets the text color variant for the accordion header.
        /// </summary>
        [Parameter]
        public LabelVariant HeaderTextVariant { get; set; } = LabelVariant.Black;

        /// <summary>
        /// Gets or sets the ID of the parent accordion container (enables accordion behavior when set).
        /// </summary>
        [Parameter]
        public string ParentId { get; set; } = null!;
    
        /// <summary>
        /// Gets or sets the additional attributes to be applied to the accordion element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = null!;
    
        /// <summary>
        /// Gets the parent data attribute target for accordion behavior.
        /// </summary>
        protected string ParentDataBsParentTarget => string.IsNullOrEmpty(ParentId) ? null : $"#{ParentId}";
    
        /// <summary>
        /// Gets a unique ID for the accordion header element.
        /// </summary>
        protected string HeaderId { get; set; } = $"header-{Guid.NewGuid():N}";
    
        /// <summary>
        /// Gets a unique ID for the accordion collapse element.
        /// </summary>
        protected string CollapseId { get; set; } = $"collapse-{Guid.NewGuid():N}";
        
        /// <summary>
        /// Black is the default value, so it is treated as "not chosen" and the colour is derived
        /// from the header background. As a result, an explicitly passed Black also follows the
        /// background and can never be forced.
        /// </summary>
        protected LabelVariant EffectiveHeaderTextVariant
        {
            get
            {
                if (HeaderTextVariant == LabelVariant.Black)
                {
                    // With a null or empty header class this yields Dark.
                    return GetTextVariantForBackground(HeaderBackgroundClass);
                }
                return HeaderTextVariant;
            }
        }
        
        /// <summary>
        /// Determines the appropriate text variant based on the background class.
        /// </summary>
        private static LabelVariant GetTextVariantForBackground(string bgClass)
        {
            var darkBackgrounds = new[] {
                "bg-dark", "bg-primary", "bg-secondary", "bg-danger", 
                "bg-info", "bg-success", "bg-black", "bg-gradient-dark",
                "bg-gradient-primary", "bg-gradient-secondary", "bg-gradient-danger",
                "bg-gradient-info", "bg-gradient-success"
            };
    
            // Must run before Contains, which would throw on a null class.
            if (string.IsNullOrEmpty(bgClass)) return LabelVariant.Dark; // Default background is white/light
    
            // This is a substring match, so "bg-primary-subtle" or "bg-info-light" also count as
            // dark and yield White. Any class containing none of the listed names yields Dark.
            return darkBackgrounds.Any(bg => bgClass.Contains(bg, StringComparison.OrdinalIgnoreCase))
                ? LabelVariant.White
                : LabelVariant.Dark;
        }
        
        /// <summary>
        /// Gets the CSS classes for the accordion header button.
        /// </summary>
        /// <returns>A string of CSS classes for styling the header button.</returns>
        protected string GetHeaderButtonClasses()
        {
            var classes = new StringBuilder("accordion-button");
            
            // "collapsed" must agree with the "show" class on the collapse container and with
            // aria-expanded. All three come from IsInitiallyOpen, so the header arrow and the body
            // start in the same state.
            if (!IsInitiallyOpen)
                classes.Append(" collapsed");
            
            if (!string.IsNullOrEmpty(HeaderBackgroundClass))
                classes.Append($" {HeaderBackgroundClass}");

            // Apply text color based on effective variant
            if (EffectiveHeaderTextVariant == LabelVariant.White)
            {
                classes.Append(" text-white");
            }
            else if (EffectiveHeaderTextVariant == LabelVariant.Dark)
            {
                classes.Append(" text-dark");
            }
            
            // Trim is a no-op because the builder starts with a class and each append adds a
            // leading space.
            return classes.ToString().Trim();
        }
    
        /// <summary>
        /// Gets the CSS classes for the accordion body content.
        /// </summary>
        /// <returns>A string of CSS classes for styling the accordion body.</returns>
        protected string GetBodyContentClasses()
        {
            var classes = new StringBuilder("accordion-body");
            
            if (!string.IsNullOrEmpty(BodyBackgroundClass))
                classes.Append($" {BodyBackgroundClass}");

            
            return classes.ToString().Trim();
        }
    
        /// <summary>
        /// Gets the CSS classes for the accordion collapse container.
        /// </summary>
        /// <returns>A string of CSS classes for styling the collapse container.</returns>
        protected string GetCollapseContainerClasses()
        {
            var classes = new StringBuilder("accordion-collapse collapse");
            
            if (IsInitiallyOpen)
                classes.Append(" show");

            return classes.ToString().Trim();
        }
    
        /// <summary>
        /// Initializes component IDs if not already set.
        /// </summary>
        protected override void OnInitialized()
        {
            // The initialisers already set both IDs to prefixed hex GUIDs, so these branches
            // only run if a derived class clears them. The letter prefix keeps "#" + id a valid
            // CSS selector for data-bs-target.
            if (string.IsNullOrEmpty(HeaderId))
                HeaderId = $"header-{Guid.NewGuid():N}";
    
            if (string.IsNullOrEmpty(CollapseId))
                CollapseId = $"collapse-{Guid.NewGuid():N}";

            base.OnInitialized();
        }

        /// <summary>
        /// Renders the accordion item with its header button and collapsible body.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // When CssClass is null the concatenation yields "accordion-item " with a trailing
            // space.
            builder.AddAttribute(1, "class", "accordion-item " + CssClass);
            // Unmatched attributes go after class, so a captured "class" attribute overrides the
            // one above rather than merging with it.
            builder.AddMultipleAttributes(2, AdditionalAttributes);

            builder.OpenElement(3, "h2");
            builder.AddAttribute(4, "class", "accordion-header");
            builder.AddAttribute(5, "id", HeaderId);

            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "class", GetHeaderButtonClasses());
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "data-bs-toggle", "collapse");
            builder.AddAttribute(10, "data-bs-target", "#" + CollapseId);
            // Boolean.ToString gives "True" or "False"; ARIA expects the lowercase values.
            builder.AddAttribute(11, "aria-expanded", IsInitiallyOpen.ToString().ToLower());
            builder.AddAttribute(12, "aria-controls", CollapseId);

            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "fw-bold");
            builder.AddContent(15, Title);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Sequence numbers are fixed per source position, not per run, so diffing stays
            // correct. Any new element needs its own unique constant.
            builder.AddMarkupContent(16, "\r\n    ");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "id", CollapseId);
            builder.AddAttribute(19, "class", GetCollapseContainerClasses());
            // A null value makes Blazor omit the attribute, so without a ParentId items toggle
            // independently. With a ParentId, Bootstrap closes sibling items when this one opens.
            builder.AddAttribute(20, "data-bs-parent", ParentDataBsParentTarget);
            // The header and collapse IDs are cross-referenced here and at aria-controls. Both
            // must stay stable across renders or Bootstrap and assistive tech lose the link.
            builder.AddAttribute(21, "aria-labelledby", HeaderId);

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", GetBodyContentClasses());
            builder.AddContent(24, ChildContent);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
