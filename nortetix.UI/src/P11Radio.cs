/*
 * Validates a radio group's parameters and handles selection coming from its options. On each
 * parameter set it clears the shared error buffer, copies the unmatched attributes without
 * "class", then re-runs validation, which appends messages that the render code shows as an alert.
 * P11RadioOption's change handler calls SelectValue, which updates Value and raises ValueChanged
 * only when the value really differs. OnInitialized gives the group a default name once; options
 * use it for their name attribute and default ids.
 */
using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace nortetix.UI
{
    public partial class P11Radio<TValue> : ComponentBase
    {
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;
        protected Dictionary<string, object>? AdditionalAttributesExceptClass { get; set; }

        /// <summary>
        /// Uses the default equality comparer, so clicking the option that is already selected
        /// neither changes Value nor invokes ValueChanged.
        /// </summary>
        public async Task SelectValue(TValue selected)
        {
            if (!EqualityComparer<TValue>.Default.Equals(Value, selected))
            {
                // Setting Value locally first lets the options' IsChecked see the new selection
                // before the parent callback returns.
                Value = selected;
                await ValueChanged.InvokeAsync(Value);
            }
        }

        protected override void OnInitialized()
        {
            // A Name supplied by the caller is kept. Otherwise the generated name comes from the
            // per-instance _elementId, so it stays stable across renders.
            Name ??= $"radio-group-{_elementId}";
        }

        protected override void OnParametersSet()
        {
            // The buffer is a field that outlives each parameter set. Without this clear, the same
            // messages would pile up every time parameters change.
            _configurationErrorMessages.Clear();
            ExtractAdditionalAttributesExceptClass();
            PerformValidation();
        }

        private void ExtractAdditionalAttributesExceptClass()
        {
            if (AdditionalAttributes != null)
            {
                // The comparison ignores case, so "Class" or "CLASS" is dropped too. The fieldset
                // takes its class from CssClass instead.
                AdditionalAttributesExceptClass = AdditionalAttributes
                    .Where(attr => !string.Equals(attr.Key, "class", StringComparison.OrdinalIgnoreCase))
                    .ToDictionary(attr => attr.Key, attr => attr.Value);
            }
            else
            {
                AdditionalAttributesExceptClass = null;
            }
        }

        private void PerformValidation()
        {
            // Validation: Check that either Options or child components are provided
            var hasOptions = Options != null && Options.Any();
            // Any non-null ChildContent passes this check, even if it renders no options.
            var canHaveChildren = ChildContent != null;

            if (!hasOptions && !canHaveChildren)
            {
                _configurationErrorMessages.AppendLine("Either 'Options' must be provided or child <P11RadioOption> components must be used.");
            }

            // Validation: Check for duplicate option values in Options
            if (hasOptions)
            {
                // Grouping uses the default equality of TValue. For example, option values 1, 2, 2
                // yield [2] and the message "Duplicate option values detected: 2.".
                var duplicateValues = Options!.GroupBy(o => o.Value)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key)
                    .ToList();

                if (duplicateValues.Any())
                {
                    _configurationErrorMessages.AppendLine($"Duplicate option values detected: {string.Join(", ", duplicateValues)}.");
                }

                // Validation: Check for duplicate option IDs in Options
                var duplicateIds = Options!.Where(o => !string.IsNullOrWhiteSpace(o.Id))
                    .GroupBy(o => o.Id)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key)
                    .ToList();

                if (duplicateIds.Any())
                {
                    _configurationErrorMessages.AppendLine($"Duplicate option IDs detected: {string.Join(", ", duplicateIds)}.");
                }
            }
        }
    }
}
