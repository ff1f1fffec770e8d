/*
 * Pairs a media source address with its type string, both starting empty.
 */
namespace nortetix.UI.Models
{
    public class MediaSource
    {
        public string Src { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
    }
}
