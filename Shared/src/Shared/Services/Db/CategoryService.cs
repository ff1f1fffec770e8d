/*
 * Wraps category records in calls to the data-access object. Each method fills a string dictionary
 * whose "@Case_" entry names the operation, hands it to _dam and returns the resulting model.
 * Writes go through Save, ExecQuery or Scalar and yield a ScalarModel, while reads go through
 * ReadData and yield a ReadModel list. No method lets an exception escape: a thrown message lands
 * in out_err of the model built at the start, and a null from _dam is replaced by an empty model,
 * so callers test out_err rather than catching.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db;

public class CategoryService
{
    private readonly IAppState _appState;
    private readonly IDamBase _dam;

    public CategoryService(IAppState appState, IDamBase dam)
    {
        _appState = appState;
        _dam = dam;
    }

    /// <summary>
    /// Returns an empty model, with no error and no database call, when the item is null or has no
    /// DisplayName. Otherwise the item keeps its UnixTS or receives a new one, and that ID is
    /// written back onto the caller's object.
    /// </summary>
    public async Task<ScalarModel> Save(CategoryModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
    {
        var result = new ScalarModel();
        if (item is null || string.IsNullOrEmpty(item.DisplayName)) {
            return result;
        }

        try {
            // Allocate a logical ID for new records.
            item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

            // Ensure the next saved row gets a different logical ID than the current one.
            await Task.Delay(5);
            _appState.GenerateUniqueId();

            Dictionary<string, string> param = new() {
                {"@Case_", "Save>>Category"},
                {"@UnixTS", item.UnixTS},
                {"@DisplayName", item.DisplayName},
                {"@Details", item.Details},
                {"@imgJpeg", item.imgJpeg!},
                {"@imgJpegThumbnail", item.imgJpegThumbnail!},
                {"@RecordStatus", item.RecordStatus },
            };
            // Only migration saves carry a timestamp. It is the item's own LastUpdateUnixTS when
            // positive, else the current UTC time in Unix seconds, so a value of 0 is sent as the
            // time of the save.
            if (item.Int__MigrationToMSSQL || item.Int__MigrationToSqLite) {
                param["@LastUpdateUnixTS"] = item.LastUpdateUnixTS > 0 ? item.LastUpdateUnixTS.ToString() : DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                param["@IsMigration"] = "1";
            }
            // Called after every key is in place, since it receives the dictionary by reference
            // along with the target storage, which is Master unless the caller passes another.
            _dam.SetMigrationFlags(ref param, storagelocation);
            result = await _dam.Save(param);
            // The early return and the final return hand back the same object, so an error from
            // the save reaches the caller in out_err either way.
            if (result is not null && string.IsNullOrEmpty(result.out_err) == false) {
                return result ?? new ScalarModel();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ScalarModel();
    }

    /// <summary>
    /// A null item throws on item.UnixTS inside the try, so it comes back as a model whose out_err
    /// holds the exception message.
    /// </summary>
    public async Task<ScalarModel> Delete(CategoryModel item)
    {
        var result = new ScalarModel();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Delete>>Category"},
                {"@UnixTS", item.UnixTS},
            };
            result = await _dam.ExecQuery(param);
            if (result is not null && string.IsNullOrEmpty(result.out_err)) {
                return result ?? new ScalarModel();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ScalarModel();
    }

    public async Task<ScalarModel> LoadImgJpeg(CategoryModel item)
    {
        // Skips the query for a null item or one with no UnixTS and returns an empty model.
        if (item is null || string.IsNullOrEmpty(item.UnixTS)) {
            return new ScalarModel();
        }

        var result = new ScalarModel();
        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectImgJpeg>>Category"},
                {"@UnixTS", item.UnixTS},
            };
            result = await _dam.Scalar(param);

            if (result is not null && string.IsNullOrEmpty(result.out_err))
            {
                return result ?? new ScalarModel();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ScalarModel();
    }

    public async Task<ReadModel<CategoryModel>> Select()
    {
        var result = new ReadModel<CategoryModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Select>>Category"},
            };
            result = await _dam.ReadData<CategoryModel>(param);

            // A non-null out_list counts as success, even when empty; otherwise the data layer's
            // model, with its out_err, is passed on.
            if (result is not null && result.out_list is not null) {
                return result ?? new ReadModel<CategoryModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<CategoryModel>();
    }

    public async Task<ReadModel<DisplayArticleCategoryModel>> SelectArticleCategory()
    {
        var result = new ReadModel<DisplayArticleCategoryModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectArticleCategory>>Category"},
            };
            result = await _dam.ReadData<DisplayArticleCategoryModel>(param);

            if (result is not null && result.out_list is not null)
            {
                return result ?? new ReadModel<DisplayArticleCategoryModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<DisplayArticleCategoryModel>();
    }
}
