/*
 * Wraps location records in calls to the data-access object, in the same way as the category
 * service. Each method builds a string dictionary keyed by "@Case_" plus its parameters, passes it
 * to _dam and returns its model. Save assigns IDs and adds migration timestamps before writing,
 * Delete removes by UnixTS, and Select and SelectByUnixTS read lists. Exceptions become out_err
 * text on the returned model, and a null from _dam becomes an empty model.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db;

public class LocationService
{
    private readonly IAppState _appState;
    private readonly IDamBase _dam;

    public LocationService(IAppState appState, IDamBase dam)
    {
        _appState = appState;
        _dam = dam;
    }

    /// <summary>
    /// A null item, or one without a DisplayName, returns an empty model untouched. A missing
    /// UnixTS is filled in on the caller's object before the write.
    /// </summary>
    public async Task<ScalarModel> Save(LocationModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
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
                {"@Case_", "Save>>Location"},
                {"@UnixTS", item.UnixTS},
                {"@DisplayName", item.DisplayName},
                {"@Details", item.Details!},
                {"@imgJpeg", item.imgJpeg!},
                {"@imgJpegThumbnail", item.imgJpegThumbnail!},
                {"@RecordStatus", item.RecordStatus },
            };
            // Either migration flag adds @LastUpdateUnixTS and @IsMigration. A LastUpdateUnixTS of
            // 0 or less is replaced by the current UTC time in Unix seconds.
            if (item.Int__MigrationToMSSQL || item.Int__MigrationToSqLite) {
                param["@LastUpdateUnixTS"] = item.LastUpdateUnixTS > 0 ? item.LastUpdateUnixTS.ToString() : DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                param["@IsMigration"] = "1";
            }
            _dam.SetMigrationFlags(ref param, storagelocation);
            result = await _dam.Save(param);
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
    /// Passing null fails on item.UnixTS within the try and returns the exception message in
    /// out_err.
    /// </summary>
    public async Task<ScalarModel> Delete(LocationModel item)
    {
        var result = new ScalarModel();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Delete>>Location"},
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


    public async Task<ReadModel<LocationModel>> Select()
    {
        var result = new ReadModel<LocationModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Select>>Location"},
            };
            result = await _dam.ReadData<LocationModel>(param);

            if (result is not null && result.out_list is not null) {
                return result ?? new ReadModel<LocationModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<LocationModel>();
    }


/// <summary>
/// Reads through ReadData like Select, so even a single match comes back as a list in out_list, and
/// callers take the row from there.
/// </summary>
public async Task<ReadModel<LocationModel>> SelectByUnixTS(string UnixTS)
    {
      var result = new ReadModel<LocationModel>();

      try
      {
        Dictionary<string, string> param = new() {
          {"@Case_", "SelectByUnixTS>>Location"},
          {"@UnixTS", UnixTS},
        };
        result = await _dam.ReadData<LocationModel>(param);

        // A non-null out_list counts as success; otherwise whatever the data layer returned,
        // including its out_err, is passed on.
        if(result is not null && result.out_list is not null)
        {
          return result ?? new ReadModel<LocationModel>();
        }
      }
      catch (Exception ex)
      {
        result.out_err = ex.Message;
      }
      return result ?? new ReadModel<LocationModel>();
    }
}
