/*
 * Maps each "@Case_" name to the SQL that DamBase runs, with every value bound as text. Save cases
 * are upserts keyed on UnixTS: a new UnixTS inserts a row, while a known one rewrites the listed
 * columns. An update keeps ID and whatever it leaves out, such as Cart's RecordDateTimeUnix and
 * the OrderNo of Orders. Conversions from text happen inside the SQL through the helpers. Computed
 * or renamed columns are aliased to the Int__ names the models read, and chart queries group by
 * local calendar day with counts cast to REAL.
 */
namespace pE.Services.Dam
{
    /// <summary>
    /// The SQL of every "@Case_" command, keyed by the whole case string. Values arrive as text:
    /// numbers may carry a decimal comma (current culture) and Takeaway is "True"/"False".
    /// </summary>
    internal static class DamCases
    {
        private const string Now = "CAST(strftime('%s', 'now') AS INTEGER)";

        // A migration row keeps its own last-update time; any other write stamps the current time.
        private const string LastUpdate = $"CASE WHEN @IsMigration = '1' THEN CAST(@LastUpdateUnixTS AS INTEGER) ELSE {Now} END";

        /// <summary>
        /// Accepts both decimal separators: "1,1" becomes "1.1" and is cast to 1.1, while "1.1"
        /// passes unchanged. It is used for Article.Price_std, ArticleLocation.Price and
        /// Cart.PriceTotal. The neighbouring Day helper turns stored Unix seconds into a
        /// 'YYYY-MM-DD' text of the server's local calendar, so rows group and compare by local day
        /// rather than by UTC day.
        /// </summary>
        private static string Number(string name) => $"CAST(REPLACE({name}, ',', '.') AS REAL)";

        // The local calendar day of a Unix-seconds column.
        private static string Day(string column) => $"date({column}, 'unixepoch', 'localtime')";

        /// <summary>
        /// Worked cases: Save&gt;&gt;Orders numbers on insert. With OrderNo 1 to 4 present, the new
        /// order gets 5; on an empty table MAX is NULL and COALESCE gives 0 + 1 = 1. Takeaway
        /// "True" or "1" stores 1, and anything else, NULL included, stores 0.
        /// SelectChartSumTotalPrice takes MAX(PriceTotal) per order and then sums per day: an order
        /// of two rows at 2.2 and one of one row at 1.1 give 3.3. SelectChartCountOfArticle merges
        /// articles sharing a DisplayName. Delete&gt;&gt;Orders matches only when both UnixTS and
        /// AuthUsers_UnixTS fit.
        /// </summary>
        public static readonly Dictionary<string, string> Sql = new()
        {
            // Category
            ["Save>>Category"] = $"""
                INSERT INTO Category (UnixTS, DisplayName, Details, imgJpeg, imgJpegThumbnail, RecordStatus, LastUpdateUnixTS)
                VALUES (@UnixTS, @DisplayName, @Details, @imgJpeg, @imgJpegThumbnail, @RecordStatus, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET DisplayName = excluded.DisplayName, Details = excluded.Details,
                    imgJpeg = excluded.imgJpeg, imgJpegThumbnail = excluded.imgJpegThumbnail,
                    RecordStatus = excluded.RecordStatus, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>Category"] = "DELETE FROM Category WHERE UnixTS = @UnixTS",
            ["SelectImgJpeg>>Category"] = "SELECT imgJpeg FROM Category WHERE UnixTS = @UnixTS",
            ["Select>>Category"] = "SELECT * FROM Category ORDER BY ID",
            ["SelectArticleCategory>>Category"] = """
                SELECT c.UnixTS AS CategoryUnixTS, ac.Article_UnixTS AS ArticleUnixTS
                FROM Category c LEFT JOIN ArticleCategory ac ON ac.Category_UnixTS = c.UnixTS
                """,

            // Location
            ["Save>>Location"] = $"""
                INSERT INTO Location (UnixTS, DisplayName, Details, imgJpeg, imgJpegThumbnail, RecordStatus, LastUpdateUnixTS)
                VALUES (@UnixTS, @DisplayName, @Details, @imgJpeg, @imgJpegThumbnail, @RecordStatus, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET DisplayName = excluded.DisplayName, Details = excluded.Details,
                    imgJpeg = excluded.imgJpeg, imgJpegThumbnail = excluded.imgJpegThumbnail,
                    RecordStatus = excluded.RecordStatus, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>Location"] = "DELETE FROM Location WHERE UnixTS = @UnixTS",
            ["Select>>Location"] = "SELECT * FROM Location ORDER BY ID",
            ["SelectByUnixTS>>Location"] = "SELECT * FROM Location WHERE UnixTS = @UnixTS",

            // Article; deleting one also deletes its category and price links.
            ["Save>>Article"] = $"""
                INSERT INTO Article (UnixTS, DisplayName, Details, imgJpeg, imgJpegThumbnail, Price_std, RecordStatus_std, LastUpdateUnixTS)
                VALUES (@UnixTS, @DisplayName, @Details, @imgJpeg, @imgJpegThumbnail, {Number("@Price_std")}, @RecordStatus_std, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET DisplayName = excluded.DisplayName, Details = excluded.Details,
                    imgJpeg = excluded.imgJpeg, imgJpegThumbnail = excluded.imgJpegThumbnail, Price_std = excluded.Price_std,
                    RecordStatus_std = excluded.RecordStatus_std, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>Article"] = """
                DELETE FROM ArticleCategory WHERE Article_UnixTS = @UnixTS;
                DELETE FROM ArticleLocation WHERE Article_UnixTS = @UnixTS;
                DELETE FROM Article WHERE UnixTS = @UnixTS;
                """,
            ["SelectImgJpeg>>Article"] = "SELECT imgJpeg FROM Article WHERE UnixTS = @UnixTS",
            ["SelectByCategory_UnixTSLocation_UnixTS>>Article"] = """
                SELECT a.*, al.Price AS Int__Price
                FROM Article a
                JOIN ArticleCategory ac ON ac.Article_UnixTS = a.UnixTS AND ac.Category_UnixTS = @Category_UnixTS
                JOIN ArticleLocation al ON al.Article_UnixTS = a.UnixTS AND al.Location_UnixTS = @Location_UnixTS
                ORDER BY a.ID
                """,
            ["Select>>Article"] = "SELECT * FROM Article ORDER BY ID",

            // ArticleCategory
            ["Save>>ArticleCategory"] = $"""
                INSERT INTO ArticleCategory (UnixTS, Article_UnixTS, Category_UnixTS, LastUpdateUnixTS)
                VALUES (@UnixTS, @Article_UnixTS, @Category_UnixTS, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET Article_UnixTS = excluded.Article_UnixTS,
                    Category_UnixTS = excluded.Category_UnixTS, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>ArticleCategory"] = "DELETE FROM ArticleCategory WHERE UnixTS = @UnixTS",
            ["DeleteArticle_UnixTS>>ArticleCategory"] = "DELETE FROM ArticleCategory WHERE Article_UnixTS = @Article_UnixTS",
            ["DeleteCategory_UnixTS>>ArticleCategory"] = "DELETE FROM ArticleCategory WHERE Category_UnixTS = @Category_UnixTS",
            ["SelectByArticle_UnixTS>>ArticleCategory"] = "SELECT * FROM ArticleCategory WHERE Article_UnixTS = @Article_UnixTS ORDER BY ID",

            // ArticleLocation: an article's price at a location
            ["Save>>ArticleLocation"] = $"""
                INSERT INTO ArticleLocation (UnixTS, Article_UnixTS, Location_UnixTS, Price, ArticleStatus, LastUpdateUnixTS)
                VALUES (@UnixTS, @Article_UnixTS, @Location_UnixTS, {Number("@Price")}, @ArticleStatus, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET Article_UnixTS = excluded.Article_UnixTS, Location_UnixTS = excluded.Location_UnixTS,
                    Price = excluded.Price, ArticleStatus = excluded.ArticleStatus, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>ArticleLocation"] = "DELETE FROM ArticleLocation WHERE UnixTS = @UnixTS",
            ["DeleteArticle_UnixTS>>ArticleLocation"] = "DELETE FROM ArticleLocation WHERE Article_UnixTS = @Article_UnixTS",
            ["DeleteLocation_UnixTS>>ArticleLocation"] = "DELETE FROM ArticleLocation WHERE Location_UnixTS = @Location_UnixTS",
            ["SelectByArticle_UnixTS>>ArticleLocation"] = "SELECT * FROM ArticleLocation WHERE Article_UnixTS = @Article_UnixTS ORDER BY ID",
            ["SelectByArticleLocation_UnixTS>>ArticleLocation"] = """
                SELECT * FROM ArticleLocation WHERE Article_UnixTS = @Article_UnixTS AND Location_UnixTS = @Location_UnixTS ORDER BY ID
                """,

            // AuthUsersExtend; an empty role lists every user.
            ["Save>>AuthUsersExtend"] = $"""
                INSERT INTO AuthUsersExtend (UnixTS, AuthUsers_UnixTS, DisplayName, UserRole, imgJpegThumbnail, LastUpdateUnixTS)
                VALUES (@UnixTS, @AuthUsers_UnixTS, @DisplayName, @UserRole, @imgJpegThumbnail, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET AuthUsers_UnixTS = excluded.AuthUsers_UnixTS, DisplayName = excluded.DisplayName,
                    UserRole = excluded.UserRole, imgJpegThumbnail = excluded.imgJpegThumbnail, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["SelectByUserRole>>AuthUsersExtend"] = "SELECT * FROM AuthUsersExtend WHERE @UserRole = '' OR UserRole = @UserRole ORDER BY ID",
            ["SelectByAuthUsers_UnixTS>>AuthUsersExtend"] = "SELECT * FROM AuthUsersExtend WHERE AuthUsers_UnixTS = @AuthUsers_UnixTS ORDER BY ID",

            // Cart: one row per unit; a row without a creation time gets the current one.
            ["Save>>Cart"] = $"""
                INSERT INTO Cart (UnixTS, ArticleLocation_UnixTS, Orders_UnixTS, Quantity, CartStatus, PriceTotal, RecordDateTimeUnix, LastUpdateUnixTS)
                VALUES (@UnixTS, @ArticleLocation_UnixTS, @Orders_UnixTS, CAST(@Quantity AS INTEGER), @CartStatus, {Number("@PriceTotal")},
                    CASE WHEN CAST(@RecordDateTimeUnix AS INTEGER) > 0 THEN CAST(@RecordDateTimeUnix AS INTEGER) ELSE {Now} END, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET ArticleLocation_UnixTS = excluded.ArticleLocation_UnixTS,
                    Orders_UnixTS = excluded.Orders_UnixTS, Quantity = excluded.Quantity, CartStatus = excluded.CartStatus,
                    PriceTotal = excluded.PriceTotal, LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>Cart"] = "DELETE FROM Cart WHERE UnixTS = @UnixTS",
            ["Select>>Cart"] = "SELECT * FROM Cart ORDER BY ID",
            ["UpdateCartStatus>>Cart"] = $"UPDATE Cart SET CartStatus = @CartStatus, LastUpdateUnixTS = {LastUpdate} WHERE UnixTS = @UnixTS",
            ["SelectCartStatus>>Cart"] = "SELECT CartStatus FROM Cart WHERE UnixTS = @UnixTS",
            // Every row of an order carries the order's total, so each order is summed once; the day's sum is rounded to cents.
            ["SelectChartSumTotalPrice>>Cart"] = $"""
                SELECT Int__Date, ROUND(SUM(PriceTotal), 2) AS Int__PriceTotal
                FROM (SELECT MAX(PriceTotal) AS PriceTotal, {Day("MIN(RecordDateTimeUnix)")} AS Int__Date
                      FROM Cart GROUP BY Orders_UnixTS)
                GROUP BY Int__Date ORDER BY Int__Date
                """,
            // One cart row is one unit sold.
            ["SelectChartCountOfArticle>>Cart"] = """
                SELECT a.DisplayName, CAST(COUNT(*) AS REAL) AS Int__CountArticle
                FROM Cart c
                JOIN ArticleLocation al ON al.UnixTS = c.ArticleLocation_UnixTS
                JOIN Article a ON a.UnixTS = al.Article_UnixTS
                GROUP BY a.DisplayName ORDER BY a.DisplayName
                """,

            // Orders: the order number and the creation time come from the database on insert.
            ["Save>>Orders"] = $"""
                INSERT INTO Orders (UnixTS, OrderNo, DisplayName, Takeaway, DeliveryAddress, OrderStatus, AuthUsers_UnixTS, Location_UnixTS, LastUpdateUnixTS)
                VALUES (@UnixTS, (SELECT COALESCE(MAX(OrderNo), 0) + 1 FROM Orders), @DisplayName,
                    CASE WHEN lower(@Takeaway) IN ('true', '1') THEN 1 ELSE 0 END,
                    @DeliveryAddress, @OrderStatus, @AuthUsers_UnixTS, @Location_UnixTS, {LastUpdate})
                ON CONFLICT(UnixTS) DO UPDATE SET DisplayName = excluded.DisplayName, Takeaway = excluded.Takeaway,
                    DeliveryAddress = excluded.DeliveryAddress, OrderStatus = excluded.OrderStatus,
                    AuthUsers_UnixTS = excluded.AuthUsers_UnixTS, Location_UnixTS = excluded.Location_UnixTS,
                    LastUpdateUnixTS = excluded.LastUpdateUnixTS
                """,
            ["Delete>>Orders"] = "DELETE FROM Orders WHERE UnixTS = @UnixTS AND AuthUsers_UnixTS = @AuthUsers_UnixTS",
            ["Select>>Orders"] = "SELECT *, Location_UnixTS AS Int__Location_UnixTS FROM Orders ORDER BY ID",
            // One row per cart row of the location's orders of the current day. The LEFT JOINs keep
            // an order's lines after its article's links were saved anew.
            ["SelectByLocation_UnixTS>>OrdersCart"] = $"""
                SELECT o.UnixTS, o.OrderNo, o.Takeaway, o.DeliveryAddress, o.OrderStatus, o.DisplayName AS OrdersDisplayName,
                    c.PriceTotal, c.UnixTS AS Int__Cart_UnixTS, c.CartStatus,
                    a.DisplayName AS ArticleDisplayName, a.Details, al.Price
                FROM Orders o
                JOIN Cart c ON c.Orders_UnixTS = o.UnixTS
                LEFT JOIN ArticleLocation al ON al.UnixTS = c.ArticleLocation_UnixTS
                LEFT JOIN Article a ON a.UnixTS = al.Article_UnixTS
                WHERE o.Location_UnixTS = @Location_UnixTS
                    AND {Day("o.RecordDateTimeUnix")} = date('now', 'localtime')
                ORDER BY o.OrderNo, c.ID
                """,
            ["UpdateOrderStatus>>Order"] = $"UPDATE Orders SET OrderStatus = @OrderStatus, LastUpdateUnixTS = {LastUpdate} WHERE UnixTS = @UnixTS",
            ["SelectOrderStatus>>Orders"] = "SELECT OrderStatus FROM Orders WHERE UnixTS = @UnixTS",
            ["SelectChartCountOfOrder>>Orders"] = $"""
                SELECT {Day("RecordDateTimeUnix")} AS Int__Date, CAST(COUNT(*) AS REAL) AS Int__CountOfOrder
                FROM Orders GROUP BY Int__Date ORDER BY Int__Date
                """,
            ["SelectChartCountOfTakeaway>>Orders"] = """
                SELECT Takeaway, CAST(COUNT(*) AS REAL) AS Int__CountTakeaway FROM Orders GROUP BY Takeaway ORDER BY Takeaway
                """,
        };
    }
}
