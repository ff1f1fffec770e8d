/*
 * Stores cart lines, each pointing at an article-at-location row and an order, and reads them
 * back, including two aggregate queries for charts. Each method builds a string dictionary whose
 * "@Case_" entry names the operation, passes it to one _dam call (Save, ExecQuery, Scalar or
 * ReadData), and returns that call's model. UpdateCartStatus and SelectCartStatus take an
 * OrdersCartModel and address the cart row by its Int__Cart_UnixTS. Exceptions are converted to
 * out_err text instead of being thrown. _appState supplies generated ids.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db
{
    public class CartService
    {
        private readonly IAppState? _appState;
        private readonly IDamBase? _dam;


        public CartService(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        public async Task<ScalarModel> Save(CartModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // ArticleLocation_UnixTS is the only required field. Without it, or without an item,
            // an empty ScalarModel is returned and nothing is written.
            if (item == null || string.IsNullOrEmpty(item.ArticleLocation_UnixTS)) { return result; }

            try
            {
                // An empty UnixTS is filled with a generated id on the caller's item. A cart line
                // that already has an id keeps it, so saving it again updates that line.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                // Quantity, PriceTotal and RecordDateTimeUnix are sent as their ToString() text.
                // Orders_UnixTS is sent as it is, even when empty.
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>Cart" },
                    { "@UnixTS", item.UnixTS },
                    { "@ArticleLocation_UnixTS", item.ArticleLocation_UnixTS },
                    { "@Orders_UnixTS", item.Orders_UnixTS },
                    { "@Quantity", item.Quantity.ToString() },
                    { "@CartStatus", item.CartStatus },
                    { "@PriceTotal", item.PriceTotal.ToString() },
                    { "@RecordDateTimeUnix", item.RecordDateTimeUnix.ToString() },
                };

                // For migrated rows, a LastUpdateUnixTS of 0 becomes the current UTC seconds,
                // while a positive value is kept. IsMigration "1" is added before
                // SetMigrationFlags sees the request.
                if (item.Int__MigrationToMSSQL || item.Int__MigrationToSqLite)
                {
                    request["@LastUpdateUnixTS"] = item.LastUpdateUnixTS > 0 ? item.LastUpdateUnixTS.ToString() : DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                    request["@IsMigration"] = "1";
                }

                _dam!.SetMigrationFlags(ref request, storagelocation);

                result = await _dam.Save(request);
                if (result != null && !string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> Delete(CartModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Cart" },
                    { "@UnixTS", item.UnixTS }
                };

                // The cart line is deleted by its own UnixTS. A null item fails inside the try and
                // is reported in out_err.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<CartModel?>> Select()
        {
            ReadModel<CartModel?> result = new ReadModel<CartModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Cart" }
                 };

                // No filter is sent, so the rows returned are whatever the "Select>>Cart"
                // operation yields. A null out_list is handed back unchanged.
                result = await _dam!.ReadData<CartModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<CartModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<CartModel?>();
        }

        public async Task<ScalarModel> UpdateCartStatus(OrdersCartModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // Only a null item is rejected; an empty Int__Cart_UnixTS or CartStatus is still sent.
            if (item == null) { return result; }

            try
            {
                // item.UnixTS is filled in if empty and changes the caller's object. The request
                // below, however, addresses the cart row through Int__Cart_UnixTS.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                var request = new Dictionary<string, string>
                {
                    { "@Case_", "UpdateCartStatus>>Cart" },
                    { "@UnixTS", item.Int__Cart_UnixTS },
                    { "@CartStatus", item.CartStatus },
                };

                // The status update goes through _dam.Save, not ExecQuery, after SetMigrationFlags
                // has had a chance to change the request by ref.
                _dam!.SetMigrationFlags(ref request, storagelocation);

                result = await _dam.Save(request);
                if (result != null && !string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> SelectCartStatus(OrdersCartModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectCartStatus>>Cart" },
                    { "@UnixTS", item.Int__Cart_UnixTS },
                };

                // Scalar returns the status as a single value inside the ScalarModel. As with
                // UpdateCartStatus, the row is picked by Int__Cart_UnixTS.
                result = await _dam!.Scalar(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<ChartSumTotalPriceModel?>> SelectChartSumTotalPrice()
        {
            ReadModel<ChartSumTotalPriceModel?> result = new ReadModel<ChartSumTotalPriceModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectChartSumTotalPrice>>Cart" }
                 };

                // No parameters are sent. The aggregated rows are mapped onto
                // ChartSumTotalPriceModel, and a null result becomes an empty ReadModel.
                result = await _dam!.ReadData<ChartSumTotalPriceModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ChartSumTotalPriceModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ChartSumTotalPriceModel?>();
        }

        public async Task<ReadModel<ChartCountOfArticleModel?>> SelectChartCountOfArticle()
        {
            ReadModel<ChartCountOfArticleModel?> result = new ReadModel<ChartCountOfArticleModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectChartCountOfArticle>>Cart" }
                 };

                // Like SelectChartSumTotalPrice, this takes no parameters and maps its rows onto
                // ChartCountOfArticleModel. Errors come back only through out_err.
                result = await _dam!.ReadData<ChartCountOfArticleModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ChartCountOfArticleModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ChartCountOfArticleModel?>();
        }

    }
}
