using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI.Models;
using nortetix.UI.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace nortetix.UI
{
    /// <summary>
    /// Represents a Blazor component that allows users to manipulate font weights 
    /// within a specific range, with options for reduction, increase, and reset.
    /// </summary>
    public class P11FontWeight : ComponentBase
    {
        // Constants
        private const int DefaultBaseWeight = 400;

        // Fields
        protected bool _hasConfigurationError = false;
        protected string _configurationErrorMessage = null;
        /// <summary>
        /// Step position of the weight presets: 0 is the reset state, and ChangeWeights keeps it
        /// within -8 to 8 before looking a preset up. It is held here and not derived from Value,
        /// so a Value pushed in from the parent does not move it.
        /// </summary>
        private int _currentSequence = 0;

        [Inject] 
        private IThemeService ThemeService { get; set;}
        [Parameter] 
        public EventCallback<FontWeightModel> ValueChanged { get; set; }

        [Parameter] 
        public ButtonVariant ButtonVariant { get; set; }
        [Parameter] 
        public ButtonVariant ButtonVariantReset { get; set; }

        /// <summary>Represents different orientation options for a Blazor UI button component.</summary>
        [Parameter] 
        public ButtonOrientation ButtonOrientation { get; set; }
        /// <summary>Holds the current font weight state for manipulation.</summary>
        [Parameter] 
        public FontWeightModel Value { get; set; } = new FontWeightModel();

        /// <summary>Specifies a factor for the minimum base weight in a font weighting system, with a default value of 0.5.</summary>
        [Parameter]
        public double MinBaseWeightFactor { get; set; } = 0.5;

        /// <summary>Sets a maximum factor for weighting bases, with a default value of 2.0.</summary>
        [Parameter]
        public double MaxBaseWeightFactor { get; set; } = 2.0;

        [Parameter] 
        public string CssClass {get;set;} = null;
        [Parameter] 
        public bool Hide { get; set; } = false;

        /// <summary>Holds CSS classes for the P11FontWeight component, specifying icons for adjusting font weights.</summary>
        [Parameter] 
        public string IconClassIncrease { get; set; } = "bi bi-ticket-fill";
        [Parameter] 
        public string IconClassReduce { get; set; } = "bi bi-leaf";
        [Parameter] 
        public string IconClassReset { get; set; } = "bi bi-arrow-clockwise";
        [Parameter] 
        public string TitleIncrease { get; set; } = "Increase font weight";
        [Parameter] 
        public string TitleReduce { get; set; } = "Reduce font weight";
        [Parameter] 
        public string TextIncrease { get; set; } = string.Empty;
        [Parameter] 
        public string TextReduce { get; set; } = string.Empty;
        [Parameter] 
        public string TitleReset { get; set; } = "Reset font weight";

        /// <summary>Defines the size of gaps between elements in a user interface component, with a default value of 2.</summary>
        [Parameter] 
        public int GapSize { get; set; } = 2;
        /// <summary>
        /// Each reduce or increase click moves the sequence by this many steps. With 1, seven
        /// clicks up go from 0 to 7, and further clicks stop at 8.
        /// </summary>
        private int OffsetFontWeightStep { get; set; } = 1;

        /// <summary>Defines the size of the buttons, with a default value of Medium.</summary>
        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        /// <summary>
        /// Determines the CSS classes for a container based on provided properties.
        /// </summary>
        protected string ContainerClasses
        {
            get 
            { 
                // A non-blank CssClass replaces the whole computed class list, so orientation and
                // gap classes are then left out and must come from the caller.
                if (!string.IsNullOrWhiteSpace(CssClass)) return CssClass;

                // Any orientation value other than Vertical falls back to the horizontal spacing
                // class.
                var orientationClass = ButtonOrientation switch
                {
                    ButtonOrientation.Horizontal => "justify-content-between",
                    ButtonOrientation.Vertical => "flex-column",
                    _ => "justify-content-between"
                };

                // The gap is clamped to the 0 to 5 gap utility range. For example, GapSize 7 gives
                // "gap-5" and -1 gives "gap-0".
                var gapClass = $"gap-{Math.Clamp(GapSize, 0, 5)}";
                return $"d-flex {orientationClass} {gapClass}";
            }
        }
            
        /// <summary>
        /// Asynchronously sets parameters for a component.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // The error state is cleared on every parameter pass, so a notice from an earlier pass
            // disappears once the parent sends valid values.
            await base.OnParametersSetAsync();
            _hasConfigurationError = false; 
            _configurationErrorMessage = null; 
        
            // A hidden control renders nothing. It then neither checks Value nor writes any
            // weights to the theme.
            if (Hide) return;
            // A null Value is reported on screen instead of throwing. The return leaves the
            // current theme weights untouched.
            if (Value == null)
            {
                _hasConfigurationError = true;
                _configurationErrorMessage = "The 'Value' parameter cannot be null. Please initialize it with 'new FontWeightModel()'.";
                return;
            }

            // Corrects the given values
            var normalized = NormalizeModel(Value);

            // If there was a change → Callback
            if (!AreEqual(Value, normalized))
            {
                // The corrected copy replaces the parameter locally. The notice stays visible for
                // this pass, so the caller sees that its input was changed.
                Value = normalized;
                _hasConfigurationError = true;
                _configurationErrorMessage = "The ‘Value’ parameter passed contained values outside the valid range of 100-900 or not in increments of 100. The values have been corrected and normalized.";

                // The normalized model goes back to the parent so its bound value matches what is
                // applied. If the parent then passes the same corrected values again, AreEqual
                // holds and the notice is cleared.
                if (ValueChanged.HasDelegate)
                    await ValueChanged.InvokeAsync(Value);
            }
            // Runs on every parameter pass that reaches here, including after a correction, so the
            // theme always reflects the current Value.
            SetFontWeight(Value);
        }

        /// <summary>
        /// Initializes view settings when the component is first created.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            _hasConfigurationError = false; // Start with no errors
            _configurationErrorMessage = null;
        }

        /// <summary>
        /// Clamps a value to be within the range of 100 to 900 and rounds it to the nearest hundred.
        /// </summary>
        private static int ClampTo100(int value)
            => Math.Clamp(((value + 50) / 100) * 100, 100, 900);

        /// <summary>
        /// Creates a new model with values clamped to the range of 100 to 900, rounding values to the nearest hundred.
        /// </summary>
        private FontWeightModel NormalizeModel(FontWeightModel m) => new()
        {
            Sequence = m.Sequence,
            _100 = ClampTo100(m._100),
            _200 = ClampTo100(m._200),
            _300 = ClampTo100(m._300),
            _400 = ClampTo100(m._400),
            _500 = ClampTo100(m._500),
            _600 = ClampTo100(m._600),
            _700 = ClampTo100(m._700),
            _800 = ClampTo100(m._800),
            _900 = ClampTo100(m._900),    
        };

        /// <summary>
        /// Compares two font weight models for equality by checking each property.
        /// </summary>
        private static bool AreEqual(FontWeightModel a, FontWeightModel b) =>
            a._100 == b._100 && a._200 == b._200 && a._300 == b._300 &&
            a._400 == b._400 && a._500 == b._500 && a._600 == b._600 &&
            a._700 == b._700 && a._800 == b._800 && a._900 == b._900;

        /// <summary>
        /// Resets font weights to their initial sequence and updates the UI accordingly.
        /// </summary>
        private async Task ResetWeights()
        {
            // Resetting the sequence keeps later reduce or increase clicks counting from the
            // default preset, not from the last position.
            _currentSequence = 0;
            // First throws if no preset has sequence 0. Clone gives this component its own copy,
            // so changes to Value do not touch the shared preset table.
            var newWeights = FontWeightStates.States.First(s => s.Sequence == 0).Clone();
            Value = newWeights;
            // Notifies the parent before the theme is rewritten, in the order set by
            // UpdateFontWeight.
            await UpdateFontWeight(Value);
        }

        /// <summary>
        /// Adjusts the current sequence of weights either by increasing or decreasing it based on the <c>increase</c> parameter, 
        /// ensuring that the new sequence stays within defined limits.        
        /// </summary>
        private void ChangeWeights(bool increase)
        {
            // The position moves by one step in the requested direction.
            _currentSequence = 
                    _currentSequence + (increase ? OffsetFontWeightStep : -OffsetFontWeightStep);
                    // The clamp keeps the lookup below within -8 to 8. For example, a ninth
                    // increase click from 8 stays at 8.
                    _currentSequence = Math.Clamp(_currentSequence, -8, 8);
            // First throws if the preset table has no entry for this sequence. Clone keeps the
            // shared preset from being changed through Value.
            var newWeights = FontWeightStates.States.First(s => s.Sequence == _currentSequence).Clone();
            Value = newWeights;
            UpdateFontWeight(newWeights);
        }

        /// <summary>
        /// Asynchronously updates the font weight and invokes an event callback if there is a delegate listening for changes.
        /// </summary>
        private async Task UpdateFontWeight(FontWeightModel newFontWeight)
        {
            // The parent receives the new model before the styles are written, and only if a
            // handler is bound.
            if (ValueChanged.HasDelegate)
                await ValueChanged.InvokeAsync(newFontWeight);

             // Writes the styles and requests a re-render.
             SetFontWeight(newFontWeight);
        }

        /// <summary>
        /// Sets font weights for various HTML elements using the provided <paramref name="fontweight"/> values.
        /// </summary>
        private void SetFontWeight(FontWeightModel fontweight)
        {
            // Helper function to reduce redundancy in string conversion
            Func<double, string> toCssString = (val) => ConvertDoubleToString(val);

            //Reset
            ThemeService.SetScopedVariables(":root", new Dictionary<string, string>
            {
                ["--bs-body-font-weight"] = $"{toCssString(fontweight._400)} !important"
            });

            // Headings and important highlights
            ThemeService.SetScopedVariables("h6, .h6, h5, .h5, h4, .h4, h3, .h3, h2, .h2, h1, .h1", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._500)} !important" 
            });

            // Definition lists (dt)
            ThemeService.SetScopedVariables("dt", new Dictionary<string, string>
            {
               ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // Table headers
            ThemeService.SetScopedVariables("th", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // <b> and <strong> element
            ThemeService.SetScopedVariables("b, strong", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // Lead Element
            ThemeService.SetScopedVariables(".lead", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._300)} !important"
            });

            // Display Stile
            ThemeService.SetScopedVariables(".display-1, .display-2, .display-3, .display-4, .display-5, .display-6", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._300)} !important"
            });

            // Form Controls
            ThemeService.SetScopedVariables(".form-control", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });
            // Select boxes and input group add-ons use the same regular weight as text inputs, so
            // form rows stay uniform.
            ThemeService.SetScopedVariables(".form-select", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });
            // Input group labels get weight _400 so they match the fields next to them.
            ThemeService.SetScopedVariables(".input-group-text", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });

            // Buttons
            ThemeService.SetScopedVariables(".btn", new Dictionary<string, string>
            {
                 ["--bs-btn-font-weight"] = $"{toCssString(fontweight._400)} !important"
            });
            // Link-style buttons get the same button weight variable as .btn.
            ThemeService.SetScopedVariables(".btn-link", new Dictionary<string, string>
                {
                    ["--bs-btn-font-weight"] = $"{toCssString(fontweight._400)} !important"
                });

            // Dropdowns
            ThemeService.SetScopedVariables(".dropdown-item", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });

            // Navigation (NavItem, NavbarBrand, NavLink)
            ThemeService.SetScopedVariables(".nav .navbar-nav", new Dictionary<string, string>
            {
                 ["--bs-nav-link-font-weight"] = $"{toCssString(fontweight._400)} !important"
            });
            // The open item in an underline nav uses the bold weight _700, so it stays heavier
            // than the regular nav links.
            ThemeService.SetScopedVariables(".nav-underline .show > .nav-link", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // Badges
            ThemeService.SetScopedVariables(".badge", new Dictionary<string, string>
            {
                ["--bs-badge-font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // Links within Alert
            ThemeService.SetScopedVariables(".alert-link", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });

            // Tooltip
            ThemeService.SetScopedVariables(".tooltip", new Dictionary<string, string>
            {
                 ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });
            // Popover
            ThemeService.SetScopedVariables(".popover", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._400)} !important",
            });

            // General Font Weight Utility Class
            ThemeService.SetScopedVariables(".fw-lighter", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._200)} !important"
            });
            // The fw-* utility classes map one-to-one onto the model's weight slots, from _200 for
            // fw-lighter up to _800 for fw-bolder. This lets explicit utility weights follow the
            // chosen preset as well.
            ThemeService.SetScopedVariables(".fw-light", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._300)} !important"
            });
            ThemeService.SetScopedVariables(".fw-normal", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._400)} !important"
            });      
            ThemeService.SetScopedVariables(".fw-medium", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._500)} !important"
            });  
            ThemeService.SetScopedVariables(".fw-semibold", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._600)} !important"
            });
            ThemeService.SetScopedVariables(".fw-bold", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._700)} !important"
            });        
            ThemeService.SetScopedVariables(".fw-bolder", new Dictionary<string, string>
            {
                ["font-weight"] = $"{toCssString(fontweight._800)} !important"
            });

            // A re-render is requested after every write, because the call also comes from the
            // non-lifecycle click paths.
            StateHasChanged();
        }

        /// <summary>
        /// Converts a double value to a string, rounded to three decimal places and formatted with the invariant culture.
        /// </summary>
        private string ConvertDoubleToString(double value) 
        {
            // 1. Round to 3 
            double roundedValue = Math.Round(value, 3); 
            // 2. Format to the string
            return roundedValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renders either the configuration error notice or the reduce, increase and reset buttons inside an error boundary.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // A hidden control renders no markup at all, not even the error notice.
            if (Hide) return;

            // Configuration error notice
            if (_hasConfigurationError)
            {
                // When a configuration error exists, only this notice is rendered and the buttons
                // are left out. The user therefore cannot change weights until the parameters are
                // valid.
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "alert alert-danger border-2");
                __builder.AddAttribute(2, "role", "alert");
                __builder.AddMarkupContent(3, "<h6 class=\"alert-heading\">P11FontSize Configuration Error</h6>\r\n            ");
                __builder.OpenElement(4, "p");
                __builder.AddAttribute(5, "class", "mb-1");
                // AddContent encodes the text, so the message is shown as plain text and not as
                // markup.
                __builder.AddContent(6, _configurationErrorMessage);
                __builder.CloseElement();
                __builder.AddMarkupContent(7, "\r\n            <hr>\r\n            ");
                __builder.OpenElement(8, "p");
                __builder.AddAttribute(9, "class", "mb-0 small");
                __builder.AddContent(10, "Please correct the parameter(s) (e.g., ");
                __builder.OpenElement(11, "code");
                __builder.AddContent(12, "Value");
                __builder.CloseElement();
                __builder.AddContent(13, ", ");
                __builder.OpenElement(14, "code");
                __builder.AddContent(15, "ButtonOrientation");
                __builder.CloseElement();
                __builder.AddContent(16, ").");
                __builder.CloseElement();
                __builder.CloseElement();
                return;
            }

            // The buttons sit inside an ErrorBoundary, so an exception thrown while they render
            // shows the warning below instead of breaking the surrounding page.
            __builder.OpenComponent<ErrorBoundary>(17);
            __builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(19, "div");
                // ContainerClasses is evaluated on each render, so changes to CssClass,
                // orientation or gap apply on the next render.
                content.AddAttribute(20, "class", ContainerClasses);

                // Reduce button
                content.OpenComponent<P11Button>(21);
                // The handler is bound to this component, so after a click the component
                // re-renders once the handler finishes.
                content.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeWeights(false)));
                content.AddComponentParameter(23, "IconClass", IconClassReduce);
                content.AddComponentParameter(24, "Text", TextReduce);
                content.AddComponentParameter(25, "Size", Size);
                content.AddComponentParameter(26, "AriaLabel", TitleReduce);
                content.AddComponentParameter(27, "Title", TitleReduce);
                // The variant is passed as a nullable value, which matches the type of the button
                // parameter.
                content.AddComponentParameter(28, "ButtonVariant", (ButtonVariant?)ButtonVariant);
                content.CloseComponent();
                content.AddMarkupContent(29, "\r\n\r\n                    ");

                // Increase button
                content.OpenComponent<P11Button>(30);
                content.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeWeights(true)));
                content.AddComponentParameter(32, "IconClass", IconClassIncrease);
                content.AddComponentParameter(33, "Text", TextIncrease);
                content.AddComponentParameter(34, "Size", Size);
                content.AddComponentParameter(35, "AriaLabel", TitleIncrease);
                content.AddComponentParameter(36, "Title", TitleIncrease);
                content.AddComponentParameter(37, "ButtonVariant", (ButtonVariant?)ButtonVariant);
                content.CloseComponent();
                content.AddMarkupContent(38, "\r\n\r\n                    ");

                // Reset button
                content.OpenComponent<P11Button>(39);
                // The reset button gets no Text parameter, so it shows only its icon and title.
                content.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetWeights));
                content.AddComponentParameter(41, "IconClass", IconClassReset);
                content.AddComponentParameter(42, "Size", Size);
                content.AddComponentParameter(43, "AriaLabel", TitleReset);
                content.AddComponentParameter(44, "Title", TitleReset);
                // The reset button uses its own variant, so it can look different from the reduce
                // and increase buttons.
                content.AddComponentParameter(45, "ButtonVariant", (ButtonVariant?)ButtonVariantReset);
                content.CloseComponent();

                content.CloseElement();
            }));
            // The exception is not shown. Visitors see only the generic warning.
            __builder.AddAttribute(46, "ErrorContent", (RenderFragment<Exception>)(ex => errorContent =>
            {
                errorContent.AddMarkupContent(47, "<div class=\"alert alert-warning\" style=\"border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em;\"><p><strong>Oops! Font Size Controller Malfunction:</strong></p>\r\n                    <p>An unexpected error occurred during operation. Please try again.</p></div>");
            }));
            // Sequence numbers from 17 on come after the error-notice branch and stay fixed, which
            // lets the diffing match elements between renders.
            __builder.CloseComponent();
        }
    }
}
