namespace pE.DbApp.Models
{
    /// <summary>
    /// An article (dish). Int__Price is its price at the selected location, read with
    /// "SelectByCategory_UnixTSLocation_UnixTS>>Article".
    /// </summary>
    public class ArticleModel
    {
        public string UnixTS { get; set; }
        public string DisplayName { get; set; }
        public string Details { get; set; }
        public string imgJpeg { get; set; }
        public string imgJpegThumbnail { get; set; }
        public double Price_std { get; set; }
        public string RecordStatus_std { get; set; }
        public double Int__Price { get; set; }
        public bool Int__MigrationToMSSQL { get; set; }
        public bool Int__MigrationToSqLite { get; set; }
        public long LastUpdateUnixTS { get; set; }
    }
}
