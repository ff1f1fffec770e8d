/*
 * Holds a fixed lookup table that maps each of the nine standard font weights, 100 through 900, to
 * an adjusted weight for a step Sequence from +8 to -8. Positive steps never lower a weight and
 * push it toward 900. Negative steps never raise a weight and pull it toward 100. Step 0 leaves
 * every weight unchanged. The table is built once by a static initialiser and exposed through
 * IReadOnlyList.
 */
using System.Collections.Generic;
using nortetix.UI.Models;

namespace nortetix.UI
{
    /// <summary>
    /// A static class containing the font weight states.
    /// </summary>
    public static class FontWeightStates
    {
        /// <summary>
        /// Rows run in descending Sequence order, so while the list keeps this order the row for
        /// step s sits at index 8 - s. For example, Sequence +2 is index 6, where _100 maps to 300
        /// and _400 stays 400. Step +8 maps every weight to 900 and step -8 maps every weight to
        /// 100, so a Sequence outside -8..+8 has no row. Within each row, a heavier base weight
        /// never maps to a lighter result than a lighter one does.
        /// </summary>
        public static readonly IReadOnlyList<FontWeightModel> States = new List<FontWeightModel>
        {
            new FontWeightModel { Sequence = +8, _100 = 900, _200 = 900, _300 = 900, _400 = 900, _500 = 900, _600 = 900, _700 = 900, _800 = 900, _900 = 900 },
            new FontWeightModel { Sequence = +7, _100 = 800, _200 = 800, _300 = 800, _400 = 800, _500 = 800, _600 = 900, _700 = 900, _800 = 900, _900 = 900 },
            new FontWeightModel { Sequence = +6, _100 = 700, _200 = 700, _300 = 700, _400 = 700, _500 = 700, _600 = 800, _700 = 800, _800 = 900, _900 = 900 },
            new FontWeightModel { Sequence = +5, _100 = 600, _200 = 600, _300 = 600, _400 = 600, _500 = 700, _600 = 800, _700 = 800, _800 = 900, _900 = 900 },
            new FontWeightModel { Sequence = +4, _100 = 500, _200 = 500, _300 = 500, _400 = 500, _500 = 600, _600 = 700, _700 = 800, _800 = 800, _900 = 900 },
            new FontWeightModel { Sequence = +3, _100 = 400, _200 = 400, _300 = 400, _400 = 500, _500 = 500, _600 = 700, _700 = 700, _800 = 800, _900 = 900 },
            new FontWeightModel { Sequence = +2, _100 = 300, _200 = 300, _300 = 300, _400 = 400, _500 = 500, _600 = 600, _700 = 700, _800 = 800, _900 = 900 },
            new FontWeightModel { Sequence = +1, _100 = 200, _200 = 300, _300 = 300, _400 = 400, _500 = 500, _600 = 600, _700 = 700, _800 = 800, _900 = 900 },
            new FontWeightModel { Sequence =  0, _100 = 100, _200 = 200, _300 = 300, _400 = 400, _500 = 500, _600 = 600, _700 = 700, _800 = 800, _900 = 900 },
            new FontWeightModel { Sequence = -1, _100 = 100, _200 = 200, _300 = 300, _400 = 400, _500 = 500, _600 = 600, _700 = 700, _800 = 800, _900 = 800 },
            new FontWeightModel { Sequence = -2, _100 = 100, _200 = 200, _300 = 300, _400 = 400, _500 = 500, _600 = 500, _700 = 700, _800 = 700, _900 = 700 },
            new FontWeightModel { Sequence = -3, _100 = 100, _200 = 200, _300 = 200, _400 = 300, _500 = 400, _600 = 500, _700 = 600, _800 = 600, _900 = 600 },
            new FontWeightModel { Sequence = -4, _100 = 100, _200 = 200, _300 = 200, _400 = 300, _500 = 400, _600 = 400, _700 = 500, _800 = 500, _900 = 500 },
            new FontWeightModel { Sequence = -5, _100 = 100, _200 = 100, _300 = 200, _400 = 200, _500 = 300, _600 = 400, _700 = 400, _800 = 400, _900 = 400 },
            new FontWeightModel { Sequence = -6, _100 = 100, _200 = 100, _300 = 100, _400 = 200, _500 = 300, _600 = 300, _700 = 300, _800 = 300, _900 = 300 },
            new FontWeightModel { Sequence = -7, _100 = 100, _200 = 100, _300 = 100, _400 = 100, _500 = 200, _600 = 200, _700 = 200, _800 = 200, _900 = 200 },
            new FontWeightModel { Sequence = -8, _100 = 100, _200 = 100, _300 = 100, _400 = 100, _500 = 100, _600 = 100, _700 = 100, _800 = 100, _900 = 100 }
        };
    }
}
