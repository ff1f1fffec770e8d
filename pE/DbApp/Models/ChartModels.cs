/*
 * Holds the rows behind the charts: per-date order count and price total, a count per article
 * display name, and a count per takeaway flag. The values are nullable doubles, so a row may carry
 * no value.
 */
namespace pE.DbApp.Models
{
    public class ChartCountOfOrderModel
    {
        public DateTime Int__Date { get; set; }
        public double? Int__CountOfOrder { get; set; }
    }

    public class ChartSumTotalPriceModel
    {
        public DateTime Int__Date { get; set; }
        public double? Int__PriceTotal { get; set; }
    }

    public class ChartCountOfArticleModel
    {
        public string DisplayName { get; set; }
        public double? Int__CountArticle { get; set; }
    }

    public class ChartCountOfTakeawayModel
    {
        public bool Takeaway { get; set; }
        public double? Int__CountTakeaway { get; set; }
    }
}
