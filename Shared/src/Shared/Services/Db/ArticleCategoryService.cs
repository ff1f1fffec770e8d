/*
 * Stores and reads the links between articles and categories through the data-access layer in
 * _dam, using _appState only to generate ids. Each method builds a string dictionary whose
 * "@Case_" entry names the operation and table, and whose other entries are its parameters. It
 * passes that dictionary to a single _dam call and returns the model that call gives back. Save
 * writes one link, the three delete methods remove links by link id, by article or by category,
 * and SelectByArticle_UnixTS lists an article's links. Exceptions are not rethrown; their message
 * is placed in out_err of the returned model.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db
{

    public class ArticleCategoryService
    {
        /// <summary>
        /// Both fields are declared nullable but are set from the constructor arguments, so every
        /// use dereferences them with the null-forgiving operator.
        /// </summary>
        private readonly IAppState? _appState;
        private readonly IDamBase? _dam;


        public ArticleCategoryService(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        public async Task<ScalarModel> Save(ArticleCategoryModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // A null item, or one missing either end of the link, returns an empty ScalarModel
            // without reaching the store.
            if (item == null || string.IsNullOrEmpty(item.Article_UnixTS) || string.IsNullOrEmpty(item.Category_UnixTS)) { return result; }

            try
            {
                // An item without an id gets a newly generated one. The assignment changes the
                // caller's object, so after Save the caller holds the id that was written, and
                // saving the same item again reuses it instead of creating a second row.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>ArticleCategory" },
                    { "@UnixTS", item.UnixTS },
                    { "@Article_UnixTS", item.Article_UnixTS },
                    { "@Category_UnixTS", item.Category_UnixTS },
                };

                // For migrated rows a positive LastUpdateUnixTS is kept as written. A value of 0
                // is replaced with the current UTC time in seconds, so a row saved at 1 700 000
                // 000 s carries that number.
                if (item.Int__MigrationToMSSQL || item.Int__MigrationToSqLite)
                {
                    request["@LastUpdateUnixTS"] = item.LastUpdateUnixTS > 0 ? item.LastUpdateUnixTS.ToString() : DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                    request["@IsMigration"] = "1";
                }

                // The migration entries are added before SetMigrationFlags so it sees them. The
                // dictionary is passed by ref, so the callee may replace the whole dictionary as
                // well as change its entries.
                _dam!.SetMigrationFlags(ref request, storagelocation);

                result = await _dam.Save(request);
                // Both this early return and the final return hand back the same model, so the
                // caller reads success or failure only from out_err.
                if (result != null && !string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                // The exception message is reported through out_err instead of being thrown, so
                // callers have to inspect out_err after every call.
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> Delete(ArticleCategoryModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>ArticleCategory" },
                    { "@UnixTS", item.UnixTS }
                };

                // The link is addressed only by its own UnixTS. A null item throws inside the try,
                // and the message ends up in out_err.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> DeleteArticle_UnixTS(string Article_UnixTS)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "DeleteArticle_UnixTS>>ArticleCategory" },
                    { "@Article_UnixTS", Article_UnixTS }
                };

                // The request is filtered only by the article id, so one call acts on that
                // article's links regardless of category.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> DeleteCategory_UnixTS(string Category_UnixTS)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "DeleteCategory_UnixTS>>ArticleCategory" },
                    { "@Category_UnixTS", Category_UnixTS }
                };

                // This is the mirror of DeleteArticle_UnixTS: it is filtered only by the category
                // id, whatever article each link belongs to.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<ArticleCategoryModel?>> SelectByArticle_UnixTS(string Article_UnixTS)
        {
            ReadModel<ArticleCategoryModel?> result = new ReadModel<ArticleCategoryModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByArticle_UnixTS>>ArticleCategory" },
                    { "@Article_UnixTS", Article_UnixTS }
                 };

                // ReadData maps the returned rows onto ArticleCategoryModel. A result whose
                // out_list is null is not treated as an error and is returned unchanged, while a
                // null result becomes an empty ReadModel.
                result = await _dam!.ReadData<ArticleCategoryModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ArticleCategoryModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ArticleCategoryModel?>();
        }

    }
}
