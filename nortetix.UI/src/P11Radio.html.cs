using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using nortetix.UI.Models;
using System.Text; // Required for StringBuilder
using System.Collections.Generic;
using System.Linq;

namespace nortetix.UI
{
    public partial class P11Radio<TValue> : ComponentBase
    {
        /// <summary>
        /// Gets or sets the group label for the entire radio button set.
        /// This will be rendered as the legend of the fieldset.
        /// </summary>
        [Parameter] public string? Label { get; set; }

        /// <summary>
        /// Gets or sets the help text for the radio button group.
        /// </summary>
        [Parameter] public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the currently selected value.
        /// </summary>
        [Parameter] public TValue Value { get; set; }

        /// <summary>
        /// Gets or sets the callback for when the value changes.
        /// </summary>
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the shared name for the radio buttons.
        /// Overrides the 'name' attribute of child options.
        /// </summary>
        [Parameter] public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the list of options to render as radio buttons.
        /// If this parameter is not set, mutually exclusive options must be defined using <see cref="P11RadioOption{TValue}"/> components in ChildContent
        /// </summary>
        [Parameter] public IEnumerable<RadioOptionItem<TValue>>? Options { get; set; }

        /// <summary>
        /// Content for mutually exclusive options. The radio options, or alternative P11RadioOption<TValue> components
        /// </summary>
        [Parameter] public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Additional attributes to apply to the container element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object>? AdditionalAttributes { get; set; }

        /// <summary>
        /// Gets or sets the CSS class for the container element.
        /// </summary>
        [Parameter] public string? CssClass { get; set; }

        /// <summary>
        /// Gets or sets the CSS class for the radio buttons wrapper.
        /// This is applied to the container wrapping the radio button options (not the radio buttons themselves).
        /// Use this to apply styling like flexbox layouts (e.g., "d-flex", "btn-group") to the group of options.
        /// </summary>
        [Parameter] public string? CssClassGroup { get; set; }

        /// <summary>
        /// Any text in the builder counts as an error, so validation must append only real
        /// problems.
        /// </summary>
        protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

        protected string _elementId = System.Guid.NewGuid().ToString("N");
        protected string _formCheckClasses = "form-check";
        protected string _formCheckInputClasses = "form-check-input";

        protected StringBuilder _configurationErrorMessages = new StringBuilder();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "fieldset");
            // Class is set before the extra attributes, which have "class" removed so they cannot
            // override it.
            __builder.AddAttribute(1, "class", CssClass);
            __builder.AddMultipleAttributes(2, AdditionalAttributesExceptClass);

            // Group label
            if (!string.IsNullOrWhiteSpace(Label))
            {
                __builder.OpenElement(3, "legend");
                // The legend turns red only when errors are both present and allowed to show.
                __builder.AddAttribute(4, "class", "col-form-label pt-0 " + (_hasConfigurationError && ShowDevelopmentErrors ? "text-danger" : ""));
                __builder.AddContent(5, Label);
                __builder.CloseElement(); // legend
            }

            // Configuration errors for development visibility
            if (_hasConfigurationError && ShowDevelopmentErrors)
            {
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "alert alert-danger mt-2");
                __builder.AddAttribute(8, "role", "alert");
                __builder.AddMarkupContent(9, "<h5 class=\"alert-heading\">P11Radio Configuration Error:</h5>\r\n            ");
                __builder.OpenElement(10, "p");
                __builder.AddContent(11, _configurationErrorMessages.ToString());
                __builder.CloseElement(); // p
                __builder.AddMarkupContent(12, "\r\n            <hr>\r\n            ");
                __builder.AddMarkupContent(13, "<p class=\"mb-0\">This is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors = false</code> to suppress this warning.</p>");
                __builder.CloseElement(); // div.alert-danger
            }

            // Cascade this group to the child options
            __builder.OpenComponent<CascadingValue<P11Radio<TValue>>>(14);
            // The group passes itself as the cascading value, so each option reads Name and Value
            // from it and calls SelectValue on it.
            __builder.AddComponentParameter(15, "Value", this);
            __builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(17, "div");
                // A null CssClassGroup leaves a trailing space in the class, which has no effect.
                __builder2.AddAttribute(18, "class", "nortetix-radio-options-wrapper " + CssClassGroup);

                // Options supplied as data
                if (Options != null && Options.Any())
                {
                    // Data options are rendered before child components, so both sources can be
                    // mixed and appear in that order.
                    foreach (var option in Options)
                    {
                        __builder2.OpenComponent<P11RadioOption<TValue>>(19);
                        __builder2.AddComponentParameter(20, "Value", option.Value);
                        __builder2.AddComponentParameter(21, "Text", option.Text);
                        __builder2.AddComponentParameter(22, "Id", option.Id);
                        __builder2.AddComponentParameter(23, "AdditionalAttributes", option.AdditionalAttributes);
                        __builder2.CloseComponent();
                    }
                }

                // Options supplied as child components
                __builder2.AddContent(24, ChildContent);
                __builder2.CloseElement(); // div.options-wrapper
            }));
            __builder.CloseComponent();

            // Help text
            if (!string.IsNullOrWhiteSpace(Description))
            {
                __builder.OpenElement(25, "div");
                // This id is not referenced by any aria-describedby attribute in this component.
                __builder.AddAttribute(26, "id", $"{_elementId}-help");
                __builder.AddAttribute(27, "class", "form-text");
                __builder.AddContent(28, Description);
                __builder.CloseElement(); // div.form-text
            }

            __builder.CloseElement(); // fieldset
        }
    }
}
