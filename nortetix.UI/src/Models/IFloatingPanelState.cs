/*
 * Contract for a floating panel's identity, on-screen position and visibility.
 */
namespace nortetix.UI.Models
{
    public interface IFloatingPanelState
    {
        string Id { get; set; }
        double Top { get; set; }
        double Left { get; set; }
        bool IsVisible { get; set; }
    }
}
