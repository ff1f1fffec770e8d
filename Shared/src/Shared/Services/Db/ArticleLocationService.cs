/*
 * Maintains the rows that place an article at a location with a price and a status, through the
 * data-access layer in _dam. Every method puts an "@Case_" operation name and its parameters into
 * a string dictionary, makes one _dam call and returns that call's model. Writes go through Save,
 * deletes through ExecQuery, and lookups through ReadData, by article alone or by article and
 * location together. Exceptions end up as out_err text on the returned model instead of being
 * thrown. _appState is used only to generate ids for new rows.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db
{
    public class ArticleLocationService
    {
        private readonly IAppState? _appState;
        private readonly IDamBase? _dam;


        public ArticleLocationService(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        public async Task<ScalarModel> Save(ArticleLocationModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
        {
            ScalarModel result = new ScalarModel();
            // Both the article id and the location id are required. If either is empty, or the
            // item is null, the store is not called and an empty ScalarModel comes back.
            if (item == null || string.IsNullOrEmpty(item.Article_UnixTS) || string.IsNullOrEmpty(item.Location_UnixTS)) { return result; }

            try
            {
                // A row keeps its existing UnixTS. Only an empty one is filled with a generated
                // id, and this change is written back into the caller's item.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState!.GenerateUniqueId() : item.UnixTS;

                await Task.Delay(5);
                _appState!.GenerateUniqueId();

                // Price is sent as its ToString() text, and ArticleStatus is sent as is. This
                // request has no LastUpdateUnixTS or IsMigration entries, so SetMigrationFlags is
                // the only step that adds migration data.
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>ArticleLocation" },
                    { "@UnixTS", item.UnixTS },
                    { "@Article_UnixTS", item.Article_UnixTS },
                    { "@Location_UnixTS", item.Location_UnixTS },
                    { "@Price", item.Price.ToString() },
                    { "@ArticleStatus", item.ArticleStatus },
                };

                // The dictionary is passed by ref, so SetMigrationFlags may swap it for another
                // instance, and the Save call below uses whatever request holds afterwards.
                _dam!.SetMigrationFlags(ref request, storagelocation);

                result = await _dam.Save(request);
                if (result != null && !string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the data layer, is reduced to its message
                // in out_err.
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> Delete(ArticleLocationModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>ArticleLocation" },
                    { "@UnixTS", item.UnixTS }
                };

                // A null item causes a NullReferenceException when UnixTS is read. It is caught,
                // and the caller receives the message in out_err.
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
                    { "@Case_", "DeleteArticle_UnixTS>>ArticleLocation" },
                    { "@Article_UnixTS", Article_UnixTS }
                };

                // Only the article id is sent, so the delete covers that article at every location
                // at once.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ScalarModel> DeleteLocation_UnixTS(string Location_UnixTS)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "DeleteLocation_UnixTS>>ArticleLocation" },
                    { "@Location_UnixTS", Location_UnixTS }
                };

                // Only the location id is sent, so the delete covers every article placed at that
                // location.
                result = await _dam!.ExecQuery(request);
                if (result != null && string.IsNullOrEmpty(result.out_err)) { return result ?? new ScalarModel(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }

        public async Task<ReadModel<ArticleLocationModel?>> SelectByArticle_UnixTS(string Article_UnixTS)
        {
            ReadModel<ArticleLocationModel?> result = new ReadModel<ArticleLocationModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByArticle_UnixTS>>ArticleLocation" },
                    { "@Article_UnixTS", Article_UnixTS }
                 };

                // Rows come back as ArticleLocationModel in out_list. A null list is returned as
                // it is, and a null result from ReadData becomes an empty ReadModel.
                result = await _dam!.ReadData<ArticleLocationModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ArticleLocationModel?>(); }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ArticleLocationModel?>();
        }

        public async Task<ReadModel<ArticleLocationModel?>> SelectByArticleLocation_UnixTS(string Article_UnixTS, string Location_UnixTS)
        {
            ReadModel<ArticleLocationModel?> result = new ReadModel<ArticleLocationModel?>();

            try
            {
                var request = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByArticleLocation_UnixTS>>ArticleLocation" },
                    { "@Article_UnixTS", Article_UnixTS },
                    { "@Location_UnixTS", Location_UnixTS }
                 };

                // Both ids are sent, so this narrows the search to one article at one location.
                // The caller still receives a list and must handle it being empty or having
                // several rows.
                result = await _dam!.ReadData<ArticleLocationModel?>(request);
                if (result != null && result.out_list != null) { return result ?? new ReadModel<ArticleLocationModel?>(); }
            }
            catch (Exception ex)
            {
                // Failures surface only through out_err on the read model, so a caller must check
                // it before using out_list.
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ArticleLocationModel?>();
        }

    }
}
