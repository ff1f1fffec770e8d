using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using System.Text;

namespace nortetix.UI
{
    /// <summary>
    /// A Blazor component that renders a radio button group with customizable  options,  labeling,  and styling. 
    /// Supports both statically defined options via <see cref="Options"/> and dynamically  declared child options 
    /// via <see cref="P11ButtonRadioOption{TValue}"/>.
    /// <para>
    /// If <see cref="Options"/> is null or empty, the component expects child components to  declare options.  
    /// If <see cref="Options"/> is provided and non-empty, its options are rendered first, followed by any child options.
    /// </para>  
    /// <para>
    /// <strong>Important:</strong> If <see cref="Options"/> is null or empty  and no children are present, the component cannot provide any selectable values. 
    /// In that case, the <see cref="Value"/> will either be <see langword="null"/> or the default value for the type, 
    /// unless explicitly set externally.
    /// </para>  
    /// </summary>
    /// <typeparam name="TValue">Any generic type is allowed.</typeparam>
    public partial class P11ButtonRadio<TValue>
    {
        /// <summary>
        /// Gets or sets the label for the radio button group.
        /// </summary>
        [Parameter]
        public string? Label { get; set; }

        /// <summary>
        /// Gets or sets the description for the radio button group, typically shown as help text.
        /// </summary>
        [Parameter]
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the generic value of the currently selected radio option.
        /// <para>
        /// Supports any type. This includes <see cref="string"/>, 
        /// <see cref="int"/>, <see cref="Guid"/>, custom classes, or enums. The value is used to determine which
        /// option is currently selected based on its equality comparison.
        /// </para>
        /// </summary>
        [Parameter]
        public TValue Value { get; set; } = default!;

        /// <summary>
        /// Gets or sets the callback that is invoked when the value changes.
        /// </summary>
        [Parameter]
        public EventCallback<TValue> ValueChanged { get; set; } = default!;

        /// <summary>
        /// Parameter to controll the button variant to be used if no variant is speciefied for the children option elements.
        /// </summary>
        [Parameter]
        public ButtonVariant ButtonVariant { get; set; } = ButtonVariant.Primary;

        /// <summary>
        /// Gets or sets the size of the buttons.
        /// </summary>
        [Parameter]
        public Size ButtonSize { get; set; } = Size.Medium;

        /// <summary>
        /// Gets or sets the name attribute shared among all radio buttons.
        /// <para>
        /// If not explicitly set, a GUID will be used as the name.
        /// </para>
        /// </summary>
        [Parameter]
        public string Name { get; set; } = default!;

        /// <summary>
        /// Gets or sets the list of selectable options for the radio group.  
        /// <para>
        /// <strong>Order Matters:</strong>
        /// If this parameter is declared alongside child components of type
        /// <see cref="P11ButtonRadioOption{TValue}"/>, the options of this parameter are rendered first,
        /// followed by the children.
        /// </para>
        /// </summary>
        [Parameter]
        public IEnumerable<RadioOptionItem<TValue>>? Options { get; set; }

        /// <summary>
        /// Gets or sets the additional child components that declare options via  <see cref="P11ButtonRadioOption{TValue}"/>.
        /// <para>
        /// If <see cref="Options"/> is provided and non-empty, the child  <see cref="P11ButtonRadioOption{TValue}"/> components are rendered after those options.
        /// </para>  
        /// <para>
        /// Either <see cref="Options"/> must be provided, or at least one child must be used.  
        /// If neither is given, a configuration error is shown.
        /// </para>
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Gets or sets additional HTML attributes to be applied to the root <c>&lt;fieldset&gt;</c> element.
        /// <para>
        /// These attributes are inherited from the consumer and will be rendered directly 
        /// unless explicitly filtered using <see cref="ExtractAdditionalAttributesExceptClass"/>.
        /// This is useful for supporting attributes like <c>disabled</c>, <c>aria-label</c>, or even form validation markers.
        /// </para>
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object>? AdditionalAttributes { get; set; } = default!;

        /// <summary>
        /// Gets or sets the css class(es) for the fieldset containing the radio button group.
        /// </summary>
        [Parameter]
        public string? CssClass { get; set; } = default!;

        /// <summary>
        /// Gets or sets the css class(es) for the inner div container holding the radio buttons.
        /// </summary>
        /// <example>
        /// Example usage:<br />
        /// &lt;P11ButtonRadio TValue=&quot;string&quot; CssClassGroup=&quot;w-100&quot; /&gt;
        /// </example>
        [Parameter]
        public string CssClassGroup { get; set; } = string.Empty;

        /// <summary>
        /// Controls whether development errors are rendered.
        /// </summary>
        [Parameter]
        public bool ShowDevelopmentErrors { get; set; } = true;

        /// <summary>
        /// Always contains the HTML attributes except "class", so the root element can display them.
        /// </summary>
        protected Dictionary<string, object>? AdditionalAttributesExceptClass { get; set; }

        /// <summary>
        /// A GUID used to uniquely identify this radio button group instance.
        /// </summary>
        protected string _elementId = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Holds any configuration or rendering errors discovered during parameter processing.
        /// Can be used to render diagnostic messages in development mode.
        /// </summary>
        protected StringBuilder _configurationErrorMessages = new StringBuilder();

        /// <summary>
        /// Gets a value indicating whether any configuration error was encountered during initialization or rendering.
        /// If true, a visible warning can be rendered instead of the component.
        /// </summary>
        protected bool _hasConfigurationError => _configurationErrorMessages.Length > 0;

        /// <summary>
        /// Updates the currently selected value if it differs from the current one,
        /// and raises the <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="selected">The newly selected value to apply.</param>
        public async Task SelectValue(TValue selected)
        {
            // EqualityComparer.Default makes reference types without an Equals override compare by
            // reference, so the selection only works with the same instances. Choosing the current
            // value again raises nothing.
            if (!EqualityComparer<TValue>.Default.Equals(Value, selected))
            {
                // Value is set locally before the callback runs, so the group updates at once even
                // without a two-way binding; the parent's next render can still overwrite it.
                Value = selected;
                await ValueChanged.InvokeAsync(Value);
            }
        }

        /// <summary>
        /// Determines the button-group size class based on <see cref="ButtonSize"/>.
        /// </summary>
        /// <returns>
        /// A CSS class to apply to the surrounding .btn-group container.
        /// </returns>
        protected string GetGroupSizeClass()
        {
            return ButtonSize switch
            {
                Size.Small => "btn-group-sm",
                Size.Large => "btn-group-lg",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Applies a fallback name if none was provided.
        /// </summary>
        protected override void OnInitialized()
        {
            if (Name == null)
            {
                // The GUID suffix gives each instance its own name, so two groups on the same page
                // do not share one radio selection. An empty string is kept, since only null is
                // replaced.
                Name = $"radio-group-btn-{_elementId}";
            }
        }

        /// <summary>
        /// Validates configurations and prepares additional attributes to be rendered.
        /// </summary>
        protected override void OnParametersSet()
        {
            // The builder is reused between renders; clearing it first removes messages from
            // earlier parameter sets, which the _hasConfigurationError getter would otherwise
            // still count.
            _configurationErrorMessages.Clear();

            // The "class" key is removed without regard to case, so a class attribute from the
            // caller never overrides the fieldset's CssClass through splatting.
            ExtractAdditionalAttributesExceptClass();
            PerformValidation();
        }

        /// <summary>
        /// Filters out the "class" attribute from additional attributes and assigns the result
        /// to <see cref="AdditionalAttributesExceptClass"/>. If <see cref="AdditionalAttributes"/> is <c>null</c>,
        /// the result is also set to <c>null</c>.
        /// </summary>
        private void ExtractAdditionalAttributesExceptClass()
        {
            if (AdditionalAttributes != null)
            {
                // A new dictionary is built on every parameter pass, so the caller's captured
                // dictionary is never modified.
                AdditionalAttributesExceptClass = AdditionalAttributes
                    .Where(attr => !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase))
                    .ToDictionary(attr => attr.Key, attr => attr.Value);

                return;
            }

            AdditionalAttributesExceptClass = null;
        }

        /// <summary>
        /// Ensures at least one valid option is present, and that option values and IDs are unique.
        /// </summary>
        private void PerformValidation()
        {
            // ChildContent being non-null is enough to pass; whether it really declares any option
            // is not checked.
            if (Options == null || !Options.Any())
            {
                // Check if ChildContent is provided to allow child options
                if (ChildContent == null)
                {
                    _configurationErrorMessages.AppendLine("Either 'Options' must be provided or child <P11ButtonRadioOption> components must be used.");
                }
            }

            // Options is enumerated several times here and in the markup, so a lazy sequence is
            // re-run each time and must give the same items every time.
            if (Options != null && Options.Any())
            {
                // Check for duplicate option values
                var duplicateValues = Options
                    .GroupBy(o => o.Value)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key) // Get the duplicated value
                    .ToList();

                // Duplicate values are reported only for Options; values declared by child options
                // are not checked. Grouping uses the default equality of TValue, which has the
                // same reference-type limit as SelectValue.
                if (duplicateValues.Any())
                {
                    _configurationErrorMessages.AppendLine(
                        $"Duplicate option values detected: {string.Join(", ", duplicateValues)}."
                    );
                }

                // Check for duplicate IDs
                var duplicateIDs = Options
                    .Where(o => !string.IsNullOrWhiteSpace(o.Id)) // Ignore null or whitespace IDs
                    .GroupBy(o => o.Id)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key) // Get the duplicated ID
                    .ToList();

                if (duplicateIDs.Any())
                {
                    _configurationErrorMessages.AppendLine(
                        $"Duplicate option IDs detected: {string.Join(", ", duplicateIDs)}."
                    );
                }
            }
        }
    }
}
