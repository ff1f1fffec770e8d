/*
 * Stores the nine CSS font weights from 100 to 900 as adjustable properties backed by base
 * constants. Reset restores the constants and Clone makes an independent copy. Only the
 * properties, including Sequence, serialize to JSON.
 */
using System.Text.Json.Serialization;

namespace nortetix.UI.Models;

public class FontWeightModel
{
    [JsonIgnore] public const int Default_100 = 100;
    [JsonIgnore] public const int Default_200 = 200;
    [JsonIgnore] public const int Default_300 = 300;
    [JsonIgnore] public const int Default_400 = 400;
    [JsonIgnore] public const int Default_500 = 500;
    [JsonIgnore] public const int Default_600 = 600;
    [JsonIgnore] public const int Default_700 = 700;
    [JsonIgnore] public const int Default_800 = 800;
    [JsonIgnore] public const int Default_900 = 900;

    /// <summary>
    /// Reset leaves Sequence as it is, and Clone does not copy it, so every clone starts with
    /// Sequence 0.
    /// </summary>
    public int Sequence { get; set; }

    public int _100 { get; set; } = Default_100;
    public int _200 { get; set; } = Default_200;
    public int _300 { get; set; } = Default_300;
    public int _400 { get; set; } = Default_400;
    public int _500 { get; set; } = Default_500;
    public int _600 { get; set; } = Default_600;
    public int _700 { get; set; } = Default_700;
    public int _800 { get; set; } = Default_800;
    public int _900 { get; set; } = Default_900;

    /// <summary>
    /// Restores all nine weights to their base values.
    /// </summary>
    public void Reset() {
        _100 = Default_100;
        _200 = Default_200;
        _300 = Default_300;
        _400 = Default_400;
        _500 = Default_500;
        _600 = Default_600;
        _700 = Default_700;
        _800 = Default_800;
        _900 = Default_900;
    }

    /// <summary>
    /// Copies the nine weight values into a new instance; ints are values, so the copy and the
    /// source change independently.
    /// </summary>
    public FontWeightModel Clone() {
        return new FontWeightModel {
            _100 = _100,
            _200 = _200,
            _300 = _300,
            _400 = _400,
            _500 = _500,
            _600 = _600,
            _700 = _700,
            _800 = _800,
            _900 = _900
        };
    }
}
