namespace pE.DbApp.Models
{
    /// <summary>
    /// Order status, stored as its name. The status board shows Delayed orders as InWork and
    /// Ready orders as Done, so those names are the same values.
    /// </summary>
    public enum OrderStatusEnum
    {
        Open = 0,
        Accepted,
        Denied,
        Delayed,
        Ready,
        Delivered,
        InWork = Delayed,
        Done = Ready
    }

    /// <summary>Status of one cart unit, stored as its name.</summary>
    public enum CartStatusEnum
    {
        Open = 0,
        InWork,
        Finished
    }

    /// <summary>
    /// One cart row of an order with the order's header and the article's name and price.
    /// UnixTS is the order's id, Int__Cart_UnixTS the cart row's.
    /// </summary>
    public class OrdersCartModel
    {
        public string UnixTS { get; set; }
        public int OrderNo { get; set; }
        public bool Takeaway { get; set; }
        public string DeliveryAddress { get; set; }
        public string OrderStatus { get; set; }
        public string OrdersDisplayName { get; set; }
        public double PriceTotal { get; set; }
        public string Int__Cart_UnixTS { get; set; }
        public string ArticleDisplayName { get; set; }
        public string Details { get; set; }
        public double Price { get; set; }
        /// <summary>Counted by the page when it groups equal lines; not read from the database.</summary>
        public int ArticleQuantity { get; set; }
        public string CartStatus { get; set; }

        /// <summary>Setting it sets CartStatus, which the services send.</summary>
        public CartStatusEnum CartStatusEnum
        {
            get => Enum.TryParse<CartStatusEnum>(CartStatus, out var value) ? value : default;
            set => CartStatus = value.ToString();
        }

        public OrderStatusEnum OrderStatusEnum => Enum.TryParse<OrderStatusEnum>(OrderStatus, out var value) ? value : default;
    }

    /// <summary>An order with its grouped lines, built by the pages from OrdersCartModel rows.</summary>
    public class OrderGroupModel
    {
        public string UnixTS { get; set; }
        public int OrderNo { get; set; }
        /// <summary>The translated label ("For here" / "Takeaway").</summary>
        public string Takeaway { get; set; }
        public string DeliveryAddress { get; set; }
        public string OrderStatus { get; set; }
        public string OrdersDisplayName { get; set; }
        public double TotalPrice { get; set; }
        public bool Expanded { get; set; }
        public bool ShowActions { get; set; }
        public string Int__Cart_UnixTS { get; set; }
        public List<OrdersCartModel> Items { get; set; } = new();

        /// <summary>Setting it sets OrderStatus, which the services send.</summary>
        public OrderStatusEnum OrderStatusEnum
        {
            get => Enum.TryParse<OrderStatusEnum>(OrderStatus, out var value) ? value : default;
            set => OrderStatus = value.ToString();
        }
    }
}
