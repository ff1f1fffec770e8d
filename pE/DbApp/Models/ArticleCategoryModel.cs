namespace pE.DbApp.Models
{
    /// <summary>Links an article to a category.</summary>
    public class ArticleCategoryModel
    {
        public string UnixTS { get; set; }
        public string Article_UnixTS { get; set; }
        public string Category_UnixTS { get; set; }
        public bool Int__MigrationToMSSQL { get; set; }
        public bool Int__MigrationToSqLite { get; set; }
        public long LastUpdateUnixTS { get; set; }
    }

    /// <summary>A category with one of its articles; ArticleUnixTS is null for a category without articles.</summary>
    public class DisplayArticleCategoryModel
    {
        public string CategoryUnixTS { get; set; }
        public string ArticleUnixTS { get; set; }
    }
}
