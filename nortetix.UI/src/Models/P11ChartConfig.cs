/*
 * Builds a chart configuration that serializes to JSON under lowercase names for type, data,
 * options and active plugins. A Guid that stays out of the JSON identifies the configuration.
 * P11ChartClickMessage reports a clicked point together with that Guid and the configuration it
 * came from.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using nortetix.UI.Services;

namespace nortetix.UI.Models
{
    public class P11ChartConfig
    {
        /// <summary>
        /// Get-only and set only by the constructor, so the id stays fixed for the life of the
        /// object.
        /// </summary>
        [JsonIgnore]
        public Guid ConfigId { get; }
        [JsonPropertyName("type")] public string Type { get; set; } = "bar";
        [JsonPropertyName("data")] public P11Data Data { get; set; } = new();
        [JsonPropertyName("options")] public P11ChartNode Options { get; set; } = new();
        [JsonPropertyName("activePlugins")]
        public List<string> ActivePlugins { get; set; } = new List<string>();
        [JsonIgnore]
        public bool EnableClickEvents { get; set; }
        /// <summary>
        /// A null explicitId gets a fresh Guid; passing one in lets a caller reuse a known id.
        /// </summary>
        public P11ChartConfig(string type = "bar", Guid? explicitId = null)
        {
            Type = type;
            ConfigId = explicitId ?? Guid.NewGuid();
        }

        /// <summary>
        /// Converts the enum to its string form with ToChartJs and then runs the string
        /// constructor.
        /// </summary>
        public P11ChartConfig(P11ChartType type, Guid? explicitId = null) : this(type.ToChartJs(), explicitId)
        {
        }

        /// <summary>
        /// Enum values are converted with ToChartJs before they are stored, and any other value is
        /// stored as given.
        /// </summary>
        public void SetOption(string path, object value)
        {
            if (value is Enum e) Options.Set(path, e.ToChartJs());
            else Options.Set(path, value);
        }
    }
    /// <summary>
    /// Value and Config are initialized to null!, so whoever creates a message must set both
    /// through init.
    /// </summary>
    public class P11ChartClickMessage
    {
        public Guid ConfigId { get; init; }
        public int DatasetIndex { get; init; }
        public int DataIndex { get; init; }
        public string Label { get; init; } = string.Empty;
        public string DatasetLabel { get; init; } = string.Empty;
        public object Value { get; init; } = null!;
        public P11ChartConfig Config { get; init; } = null!;
    }
}
