namespace pE.DbApp.Models
{
    /// <summary>An article's price and status at one location.</summary>
    public class ArticleLocationModel
    {
        public string UnixTS { get; set; }
        public string Article_UnixTS { get; set; }
        public string Location_UnixTS { get; set; }
        public double Price { get; set; }
        public string ArticleStatus { get; set; }
    }
}
