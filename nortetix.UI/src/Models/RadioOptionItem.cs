/*
 * Describes one radio option: a typed value, display text, and an optional id and extra
 * attributes.
 */
using System.Collections.Generic;

namespace nortetix.UI.Models
{
    public class RadioOptionItem<TValue>
    {
        public TValue? Value { get; set; }
        public string Text { get; set; } = string.Empty;
        public string? Id { get; set; }
        public Dictionary<string, object>? AdditionalAttributes { get; set; }
    }
}
