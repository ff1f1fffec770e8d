/*
 * Keeps a scalable set of fifteen font sizes in rem, one property per step from 0.75 to 5.0.
 * Constants hold the base values. Reset restores them, and SetScaledRem multiplies every base
 * value by one ratio. Clone copies the current values so a caller can edit a copy without touching
 * the original. Only the properties serialize to JSON.
 */
using System.Text.Json.Serialization;

namespace nortetix.UI.Models;

public class FontSizeModel
{
    /// <summary>
    /// These constants are the fixed base values that the initializers, Reset and SetScaledRem
    /// read; as constants they never appear in serialized JSON.
    /// </summary>
    [JsonIgnore] public const double Default_0_75_rem = 0.75;
    [JsonIgnore] public const double Default_0_875_rem = 0.875;
    [JsonIgnore] public const double Default_0_9_rem = 0.9;
    [JsonIgnore] public const double Default_1_rem = 1.0;
    [JsonIgnore] public const double Default_1_1_rem = 1.1;
    [JsonIgnore] public const double Default_1_25_rem = 1.25;
    [JsonIgnore] public const double Default_1_5_rem = 1.5;
    [JsonIgnore] public const double Default_1_75_rem = 1.75;
    [JsonIgnore] public const double Default_2_rem = 2.0;
    [JsonIgnore] public const double Default_2_5_rem = 2.5;
    [JsonIgnore] public const double Default_3_0_rem = 3.0;
    [JsonIgnore] public const double Default_3_5_rem = 3.5;
    [JsonIgnore] public const double Default_4_0_rem = 4.0;
    [JsonIgnore] public const double Default_4_5_rem = 4.5;
    [JsonIgnore] public const double Default_5_0_rem = 5.0;

    /// <summary>
    /// Each property is named after its unscaled size but holds the current, possibly scaled value.
    /// </summary>
    public double _0_75_rem { get; set; } = Default_0_75_rem;
    public double _0_875_rem { get; set; } = Default_0_875_rem;
    public double _0_9_rem { get; set; } = Default_0_9_rem;
    public double _1_rem { get; set; } = Default_1_rem;
    public double _1_1_rem { get; set; } = Default_1_1_rem;
    public double _1_25_rem { get; set; } = Default_1_25_rem;
    public double _1_5_rem { get; set; } = Default_1_5_rem;
    public double _1_75_rem { get; set; } = Default_1_75_rem;
    public double _2_rem { get; set; } = Default_2_rem;
    public double _2_5_rem { get; set; } = Default_2_5_rem;
    public double _3_0_rem { get; set; } = Default_3_0_rem;
    public double _3_5_rem { get; set; } = Default_3_5_rem;
    public double _4_0_rem { get; set; } = Default_4_0_rem;
    public double _4_5_rem { get; set; } = Default_4_5_rem;
    public double _5_0_rem { get; set; } = Default_5_0_rem;

    /// <summary>
    /// Puts every size back to its base value; calling SetScaledRem(1.0) gives the same result.
    /// </summary>
    public void Reset() {
        _0_75_rem = Default_0_75_rem;
        _0_875_rem = Default_0_875_rem;
        _0_9_rem = Default_0_9_rem;
        _1_rem = Default_1_rem;
        _1_1_rem = Default_1_1_rem;
        _1_25_rem = Default_1_25_rem;
        _1_5_rem = Default_1_5_rem;
        _1_75_rem = Default_1_75_rem;
        _2_rem = Default_2_rem;
        _2_5_rem = Default_2_5_rem;
        _3_0_rem = Default_3_0_rem;
        _3_5_rem = Default_3_5_rem;
        _4_0_rem = Default_4_0_rem;
        _4_5_rem = Default_4_5_rem;
        _5_0_rem = Default_5_0_rem;
    }

    /// <summary>
    /// Copies all fifteen values into a new instance; the members are doubles, so edits to the copy
    /// never change the source.
    /// </summary>
    public FontSizeModel Clone() {
        return new FontSizeModel {
            _0_75_rem = _0_75_rem,
            _0_875_rem = _0_875_rem,
            _0_9_rem = _0_9_rem,
            _1_rem = _1_rem,
            _1_1_rem = _1_1_rem,
            _1_25_rem = _1_25_rem,
            _1_5_rem = _1_5_rem,
            _1_75_rem = _1_75_rem,
            _2_rem = _2_rem,
            _2_5_rem = _2_5_rem,
            _3_0_rem = _3_0_rem,
            _3_5_rem = _3_5_rem,
            _4_0_rem = _4_0_rem,
            _4_5_rem = _4_5_rem,
            _5_0_rem = _5_0_rem
        };
    }

    /// <summary>
    /// Always scales from the base constants rather than the current values, so repeated calls
    /// replace each other instead of compounding. Example: newBaseRem 1.2 makes _0_75_rem 0.9,
    /// _1_rem 1.2 and _2_rem 2.4. An input of 0 sets every size to 0.
    /// </summary>
    public void SetScaledRem(double newBaseRem) {
        // Default_1_rem is 1.0, so the ratio equals newBaseRem.
        var ratio = newBaseRem / Default_1_rem;
        _0_75_rem = Default_0_75_rem * ratio;
        _0_875_rem = Default_0_875_rem * ratio;
        _0_9_rem = Default_0_9_rem * ratio;
        _1_rem = Default_1_rem * ratio;
        _1_1_rem = Default_1_1_rem * ratio;
        _1_25_rem = Default_1_25_rem * ratio;
        _1_5_rem = Default_1_5_rem * ratio;
        _1_75_rem = Default_1_75_rem * ratio;
        _2_rem = Default_2_rem * ratio;
        _2_5_rem = Default_2_5_rem * ratio;
        _3_0_rem = Default_3_0_rem * ratio;
        _3_5_rem = Default_3_5_rem * ratio;
        _4_0_rem = Default_4_0_rem * ratio;
        _4_5_rem = Default_4_5_rem * ratio;
        _5_0_rem = Default_5_0_rem * ratio;
    }
}
