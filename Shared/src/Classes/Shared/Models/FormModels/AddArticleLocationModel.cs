namespace Shared.Classes.Shared.Models.FormModels
{
    /// <summary>
    /// A row of the article form's price list: one location with the article's price and status
    /// there. Only selected rows are saved as ArticleLocation rows.
    /// </summary>
    public class AddArticleLocationModel
    {
        public string DisplayName { get; set; }
        public double Price { get; set; }
        public string ArticleStatus { get; set; }
        public string Location_UnixTS { get; set; }
        public string Article_UnixTS { get; set; }
        public bool Int__SelectedLocation { get; set; }
    }
}
