using Microsoft.AspNetCore.Components;
using nortetix.UI.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace nortetix.UI
{
    /// <summary>
    /// Context-aware control component for adjusting the space between letters
    /// (Letter Spacing / <c>em</c>) globally.
    /// This component uses custom theme services to update CSS variables.
    /// </summary>
    public partial class P11FontSpacing : ComponentBase
    {
        /// <summary>
        /// From the default MinSpacing of 0.0, fifty steps reach the default MaxSpacing of 2.5.
        /// </summary>
        private const double SpacingStep = 0.05;

        /// <summary>Indicates whether a configuration error exists in the component parameters.</summary>
        protected bool _hasConfigurationError = false;

        /// <summary>Stores the specific configuration error message for display purposes.</summary>
        protected string _configurationErrorMessage;

        [Inject] private IThemeService ThemeService { get; set; }

        #region Parameters

        /// <summary>
        /// The current control value and the desired font spacing (Letter Spacing in em).
        /// </summary>
        [Parameter] public double Value { get; set; }

        /// <summary>Event callback triggered when the <see cref="Value"/> changes.</summary>
        [Parameter] public EventCallback<double> ValueChanged { get; set; }

        [Parameter] public string IconClassIncrease { get; set; } = "bi bi-arrows-expand-vertical";

        [Parameter] public string IconClassReduce { get; set; } = "bi bi-arrows-collapse-vertical";

        [Parameter] public string IconClassReset { get; set; } = "bi bi-arrow-clockwise";

        [Parameter] public string TitleIncrease { get; set; } = "Abstand erhöhen (Letter Spacing)";

        [Parameter] public string TitleReduce { get; set; } = "Abstand verringern (Letter Spacing)";

        [Parameter] public string TitleReset { get; set; } = "Abstand zurücksetzen";

        [Parameter] public string TextIncrease { get; set; } = string.Empty;

        [Parameter] public string TextReduce { get; set; } = string.Empty;

        [Parameter] public int GapSize { get; set; } = 2;

        [Parameter] public double MaxSpacing { get; set; } = 2.5;

        [Parameter] public double MinSpacing { get; set; } = 0.0;

        [Parameter] public ButtonVariant ButtonVariant { get; set; }

        [Parameter] public ButtonVariant ButtonVariantReset { get; set; }

        [Parameter] public ButtonOrientation ButtonOrientation { get; set; }

        [Parameter] public Size Size { get; set; } = Size.Medium;

        [Parameter] public string CssClass { get; set; }

        /// <summary>
        /// Hides the font spacing controller (<c>Bool</c>).
        /// </summary>
        [Parameter] public bool Hide { get; set; }

        #endregion Parameters

        #region Helper Properties

        /// <summary>Calculates the container's CSS class.</summary>
        protected string ContainerClasses
        {
            get
            {
                // A non-empty CssClass replaces every computed class, including the flex,
                // orientation and gap classes.
                if (!string.IsNullOrWhiteSpace(CssClass)) return CssClass;

                string orientationClass = ButtonOrientation == ButtonOrientation.Vertical
                    ? "flex-column"
                    : "justify-content-between";

                // The clamp keeps the class within gap-0 to gap-5, so a GapSize of 7 gives gap-5
                // and -1 gives gap-0.
                int gap = Math.Clamp(GapSize, 0, 5);
                string gapClass = $"gap-{gap}";

                return "d-flex " + orientationClass + " " + gapClass;
            }
        }

        #endregion Helper Properties

        #region Lifecycle Methods (Standard .NET Methods)

        /// <summary>
        /// Processes new or changed parameters and performs validation/forcing logic.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // 1. Reset all previous errors
            _hasConfigurationError = false;
            // Errors are cleared on every parameter pass, so once the parameters are corrected,
            // the next render drops the error panel.
            _configurationErrorMessage = null;

            // Check the configuration
            if (MinSpacing >= MaxSpacing)
            {
                _hasConfigurationError = true;

                // Equal limits also count as an error, because a range with no width leaves
                // nothing to step through.
                _configurationErrorMessage = $"The parameter ‘MinSpacing’ must be smaller than ‘MaxSpacing’.";

                // If the configuration is incorrect, stop further validation.

                return;
            }

            #region Validation & Value Enforcement

            // An in-range Value can still differ from its normalized form through rounding alone.
            // For example, 0.123 becomes 0.12, and the enforcement step below then pushes 0.12
            // back to the caller.
            double normalizedValue = Normalize(Value);

            // Check if the incoming 'Value' lies within the permitted range [Min, Max].
            if (Value < MinSpacing || Value > MaxSpacing)
            {
                _hasConfigurationError = true;

                _configurationErrorMessage =
                  $"The value for '{nameof(Value)}' ({Value.ToString(CultureInfo.InvariantCulture)}) is outside the permitted range from {MinSpacing}em to {MaxSpacing}em.";

                // Normalize (clamp) the value for safe rendering.
                normalizedValue = Normalize(Value);
            }

            // Stop if a configuration error exists.
            if (_hasConfigurationError) return;

            // --- Value Enforcement Logic (on valid configuration) ---

            // Check if normalization (clamping) changed the incoming value.
            if (normalizedValue != Value)
            {
                // Force the internal Value to the valid value.
                Value = normalizedValue;

                // Notify the caller about the adjusted value.
                if (ValueChanged.HasDelegate)
                {
                    // This reports the rounded value to the parent so a two-way binding holds the
                    // same number the component applies.
                    await ValueChanged.InvokeAsync(Value);
                }
            }

            // Always apply the valid value to the CSS variable (for visual update).
            SetFontSpacing(Value);

            #endregion Validation & Value Enforcement
        }

        /// <summary>
        /// Resets the state at component initialization.
        /// </summary>
        protected override void OnInitialized()
        {
            // The base call runs first, and then the error state starts empty before the first
            // parameter pass.
            base.OnInitialized();

            // Ensure a clean state upon first initialization.
            _hasConfigurationError = false;
            _configurationErrorMessage = null;
        }

        #endregion Lifecycle Methods (Standard .NET Methods)

        #region Event Handlers

        /// <summary>
        /// Resets the letter spacing to the minimum value (<see cref="MinSpacing"/>).
        /// </summary>
        private async Task ResetSpacing()
        {
            // Early exit if a configuration error exists.
            if (_hasConfigurationError) return;

            // The reset target is MinSpacing, not zero, so a caller that raises MinSpacing also
            // raises the reset level.
            Value = MinSpacing;
            await UpdateFontSpacing(Value);
        }

        /// <summary>
        /// Increases or decreases the letter spacing by a fixed step size.
        /// </summary>
        /// <param name="increase">
        /// <c>true</c> to increase, <c>false</c> to decrease the spacing.
        /// </param>
        private void ChangeSpacing(bool increase)
        {
            // Early exit if a configuration error exists.
            if (_hasConfigurationError) return;

            double delta = increase ? SpacingStep : -SpacingStep;

            // Rounding to two places removes floating-point drift, so 0.1 + 0.05 becomes 0.15
            // rather than 0.15000000000000002. At a limit the clamp returns the current value, so
            // no callback or CSS update follows.
            double targetValue = Normalize(Value + delta);

            // Only update if a valid change has occurred within the limits.
            if (targetValue != Value)
            {
                Value = targetValue;
                _ = UpdateFontSpacing(Value);
            }
        }

        #endregion Event Handlers

        #region Helper Methods & UI Logic

        /// <summary>Rounds and restricts the value to the permitted range.</summary>
        private double Normalize(double value)
        {
            // Rounding happens before the clamp. With the defaults, 3.004 becomes 3.0 and is then
            // clamped to 2.5, and 0.333 becomes 0.33.
            return Math.Clamp(Math.Round((double)value, 2), MinSpacing, MaxSpacing);
        }

        /// <summary>Triggers the callback and applies the CSS variable.</summary>
        private async Task UpdateFontSpacing(double newSpacingValue)
        {
            if (ValueChanged.HasDelegate)
            {
                // The parent is notified before the CSS variable changes, and it receives the same
                // value that is applied.
                await ValueChanged.InvokeAsync(newSpacingValue);
            }
            SetFontSpacing(newSpacingValue);
        }

        /// <summary>
        /// Applies the letter spacing in <c>em</c> to the CSS variable <c>--nortetix-letter-spacing</c>
        /// using the customized theme service.
        /// </summary>
        private void SetFontSpacing(double spacingValue)
        {
            // Early exit if a configuration error exists, to prevent unnecessary CSS changes.
            if (_hasConfigurationError) return;

            Func<double, string> Func_ConvertDoubleToString = val => ConvertDoubleToString(val);

            // The variable is written on ":root" with "!important", so one value governs letter
            // spacing on the whole page, e.g. "0.15em !important".
            ThemeService.SetScopedVariables(":root",
                new Dictionary<string, string>
                {
                    {
                        "--nortetix-letter-spacing",
                        $"{Func_ConvertDoubleToString(spacingValue)}em !important"
                    }
                });

            // This requests a render from both the lifecycle path and the click path, so the
            // buttons reflect the new Value.
            StateHasChanged();
        }

        /// <summary>
        /// Formats a double value as an invariant string rounded to two decimal places.
        /// </summary>
        /// <param name="value">The double value to convert.</param>
        /// <returns>The formatted invariant string.</returns>
        private string ConvertDoubleToString(double value)
        {
            // Invariant culture keeps the decimal point. In a culture that uses a comma, 0.15
            // would otherwise be written as "0,15", which CSS does not read as a number.
            return Math.Round((double)value, 2).ToString(CultureInfo.InvariantCulture);
        }
        #endregion Helper Methods & UI Logic
    }
}
