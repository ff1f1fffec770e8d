/*
 * Holds a chart's labels and datasets for JSON output. Each dataset carries a label, nullable data
 * points and a style node. It also carries metadata that is left out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using nortetix.UI.Services;

namespace nortetix.UI.Models
{
    public class P11Data
    {
        [JsonPropertyName("labels")]
        public List<string> Labels { get; set; } = new();

        [JsonPropertyName("datasets")]
        public List<P11Dataset> Datasets { get; set; } = new();
    }
    public class P11Dataset
    {
        /// <summary>
        /// Converts enum values with ToChartJs before storing them in Styles, the same way
        /// P11ChartConfig.SetOption does.
        /// </summary>
        public void SetStyle(string key, object value)
        {
            if (value is Enum e) Styles.Set(key, e.ToChartJs());
            else Styles.Set(key, value);
        }
        [JsonPropertyName("label")]
        public string Label { get; set; } = string.Empty;

        [JsonPropertyName("data")]
        public List<double?> Data { get; set; } = new();

        [JsonPropertyName("styles")]
        public P11ChartNode Styles { get; set; } = new();

        // Optional: for grouping or identifying data by consumer-specific keys
        [JsonIgnore] // Usually we don't need consumer-specific metadata in the Chart rendering loop
        public Dictionary<string, object> Metadata { get; set; } = new();
    }
}
