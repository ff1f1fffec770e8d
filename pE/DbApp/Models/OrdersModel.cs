/*
 * Holds an order and its cart rows, linked by string UnixTS values. An order carries
 * AuthUsers_UnixTS and Int__Location_UnixTS, and each cart row carries Orders_UnixTS and
 * ArticleLocation_UnixTS. Delivery details and status are kept as plain strings.
 */
namespace pE.DbApp.Models
{
    public class OrdersModel
    {
        public string UnixTS { get; set; }
        public string DisplayName { get; set; }
        public bool Takeaway { get; set; }
        public string DeliveryAddress { get; set; }
        public string OrderStatus { get; set; }
        public string AuthUsers_UnixTS { get; set; }
        public string Int__Location_UnixTS { get; set; }
    }

    /// <summary>
    /// One cart unit: Quantity and PriceTotal are the whole order's, repeated on each of its rows.
    /// </summary>
    public class CartModel
    {
        public string UnixTS { get; set; }
        public string ArticleLocation_UnixTS { get; set; }
        public string Orders_UnixTS { get; set; }
        public int Quantity { get; set; }
        public string CartStatus { get; set; }
        public double PriceTotal { get; set; }
        /// <summary>
        /// Unlike the string UnixTS keys, RecordDateTimeUnix and LastUpdateUnixTS are stored as
        /// long numbers.
        /// </summary>
        public long RecordDateTimeUnix { get; set; }
        public bool Int__MigrationToMSSQL { get; set; }
        public bool Int__MigrationToSqLite { get; set; }
        public long LastUpdateUnixTS { get; set; }
    }
}
