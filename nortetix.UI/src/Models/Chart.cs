/*
 * Declares Chart, an internal class with no members or behavior.
 */
namespace nortetix.UI.Models
{
    class Chart
    {
    }
}
