/*
 * Holds one category record: its ID and UnixTS, display name, details, an optional image and
 * thumbnail, record status and last update time. The Int__ booleans are extra flags alongside the
 * record's fields.
 */
namespace pE.DbApp.Models
{
    public class CategoryModel
    {
        public long ID { get; set; }
        public string UnixTS { get; set; }
        public string DisplayName { get; set; }
        public string Details { get; set; }
        public string? imgJpeg { get; set; }
        public string? imgJpegThumbnail { get; set; }
        public string RecordStatus { get; set; }
        /// <summary>Set by the article form when the article belongs to this category.</summary>
        public bool Int__SelectedCategory { get; set; }
        public bool Int__MigrationToMSSQL { get; set; }
        public bool Int__MigrationToSqLite { get; set; }
        public long LastUpdateUnixTS { get; set; }
    }
}
