/*
 * Reads and writes articles through the data-access layer in _dam. Every method builds a string
 * dictionary with an "@Case_" operation name and its parameters, then returns the model from one
 * _dam call. Save writes the whole article, including both images, and Delete removes it by id.
 * LoadImgJpeg fetches a single value, while the two Select methods read lists. The category
 * listing also reads the current location from the shared _appState. Errors are returned as
 * out_err text rather than thrown.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db
{
    public class ArticleService
    {
        private readonly IAppState? _appState;
        private readonly IDamBase? _dam;


        public ArticleService(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        public async Task<ScalarModel> Save(ArticleModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // Save does nothing unless the item exists, DisplayName is filled in, and Price_std
            // renders as non-empty text. In those other cases it returns an empty ScalarModel.
            if (item == null || string.IsNullOrEmpty(item.DisplayName) || string.IsNullOrEmpty(item.Price_std.ToString())) { return result; }

            try
            {
                // An empty UnixTS is replaced with a generated id on the caller's own item, so a
                // new article leaves Save carrying its key.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                // Both the full image and its thumbnail are sent with every save, so whatever the
                // item holds in imgJpeg and imgJpegThumbnail is what gets stored.
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>Article" },
                    { "@UnixTS", item.UnixTS },
                    { "@DisplayName", item.DisplayName },
                    { "@Details", item.Details },
                    { "@imgJpeg", item.imgJpeg },
                    { "@imgJpegThumbnail", item.imgJpegThumbnail },
                    { "@Price_std", item.Price_std.ToString() },
                    { "@RecordStatus_std", item.RecordStatus_std },
                };

                // For migrations, a LastUpdateUnixTS of 0 or less is replaced by the current UTC
                // Unix seconds, and IsMigration is set to "1". Both entries are added before
                // SetMigrationFlags runs.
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

        public async Task<ScalarModel> Delete(ArticleModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Article" },
                    { "@UnixTS", item.UnixTS }
                };

                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> LoadImgJpeg(ArticleModel item)
        {
            // Without an item or its id there is nothing to look up, so an empty ScalarModel is
            // returned and _dam is not called.
            if (item == null || string.IsNullOrEmpty(item.UnixTS))
            {
                return new ScalarModel();
            }


            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectImgJpeg>>Article" },
                    { "@UnixTS", item.UnixTS }
                };

                // Scalar returns a single value rather than rows, so the image comes back inside
                // the ScalarModel, and errors come back in its out_err.
                result = await _dam!.Scalar(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<ArticleModel?>> SelectByCategory_UnixTSLocation_UnixTS(string Category_UnixTS)
        {
            ReadModel<ArticleModel?> result = new ReadModel<ArticleModel?>();

            try
            {
                // The location is not a parameter; it is read from _appState.Location_UnixTS. The
                // results therefore depend on which location the shared app state holds when this
                // method runs.
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByCategory_UnixTSLocation_UnixTS>>Article" },
                    { "@Category_UnixTS", Category_UnixTS },
                    { "@Location_UnixTS", _appState!.Location_UnixTS }
                 };

                result = await _dam!.ReadData<ArticleModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ArticleModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ArticleModel?>();
        }

        public async Task<ReadModel<ArticleModel?>> Select()
        {
            ReadModel<ArticleModel?> result = new ReadModel<ArticleModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Article" },
                 };

                // No filter is sent, so what comes back depends entirely on the "Select>>Article"
                // operation. A null out_list is returned unchanged rather than treated as an
                // error.
                result = await _dam!.ReadData<ArticleModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ArticleModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ArticleModel?>();
        }

    }
}
