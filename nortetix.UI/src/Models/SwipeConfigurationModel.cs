/*
 * Holds swipe-gesture tuning values that serialize under explicit camelCase JSON names. There is
 * one general set, plus separate Android and iOS values for threshold and edge size.
 */
using System.Text.Json.Serialization;

namespace nortetix.UI.Models;

public class SwipeConfigurationModel
{
    // Web defaults (fallback for non-mobile platforms)
    [JsonPropertyName("edgeSize")]
    public int EdgeSize { get; set; } = 25;

    [JsonPropertyName("threshold")]
    public int Threshold { get; set; } = 80;

    [JsonPropertyName("maxVerticalDelta")]
    public int MaxVerticalDelta { get; set; } = 60;
    
    [JsonPropertyName("duration")]
    public int Duration { get; set; } = 150;

    /// <summary>
    /// This is the only double in the model, so fractional values survive only here.
    /// </summary>
    [JsonPropertyName("maxSwipeDistance")]
    public double MaxSwipeDistance { get; set; } = 0.7;

    // Android specific
    [JsonPropertyName("androidEdgeSize")]
    public int AndroidEdgeSize { get; set; } = 0;

    [JsonPropertyName("androidThreshold")]
    public int AndroidThreshold { get; set; } = 9999;

    // iOS specific
    [JsonPropertyName("iosThreshold")]
    public int IosThreshold { get; set; } = 80;

    [JsonPropertyName("iosEdgeSize")]
    public int IosEdgeSize { get; set; } = 25;
}
