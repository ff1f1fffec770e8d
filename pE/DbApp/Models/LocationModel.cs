/*
 * Holds one location record: ID, UnixTS, display name, optional details and images, record status,
 * flags and last update time.
 */
namespace pE.DbApp.Models
{
    public class LocationModel : ICloneable
    {
        public long ID { get; set; }
        public string UnixTS { get; set; }
        public string DisplayName { get; set; }
        public string? Details { get; set; }
        public string? imgJpeg { get; set; }
        public string? imgJpegThumbnail { get; set; }
        public string RecordStatus { get; set; }
        public bool Int__isPreviewOpen { get; set; }
        public bool Int__MigrationToMSSQL { get; set; }
        public bool Int__MigrationToSqLite { get; set; }
        public long LastUpdateUnixTS { get; set; }

        /// <summary>
        /// Because every member is a value type or a string, this shallow copy can be edited
        /// without changing the original.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }
}
