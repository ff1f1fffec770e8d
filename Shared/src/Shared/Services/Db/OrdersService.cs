/*
 * Wraps order records in calls to the data-access object, building a string dictionary whose
 * "@Case_" entry names each operation and passing it to _dam. Writes (Save, UpdateOrderStatus and
 * Delete) return a ScalarModel. Reads return ReadModel lists for orders, for the cart lines of the
 * current location and for two chart summaries. Several parameters come from app state rather than
 * the arguments: the signed-in user's UnixTS for Save and Delete, and the current Location_UnixTS
 * for the cart query, so those must be set before these calls. Exceptions end up as out_err text
 * on the returned model, and a null from _dam becomes an empty model.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;

namespace Shared.Services.Db;

public class OrdersService
{
    private readonly IAppState _appState;
    private readonly IDamBase _dam;

    public OrdersService(IAppState appState, IDamBase dam)
    {
        _appState = appState;
        _dam = dam;
    }

    /// <summary>
    /// Unlike the other saves, only a null item is rejected, so an order without a DisplayName is
    /// still written. A missing UnixTS is created and stored on the caller's object.
    /// </summary>
    public async Task<ScalarModel> Save(OrdersModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
    {
        var result = new ScalarModel();
        if (item is null) {
            return result;
        }

        try {
            // Allocate a logical ID for new records.
            item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

            // Ensure the next saved row gets a different logical ID than the current one.
            await Task.Delay(5);
            _appState.GenerateUniqueId();

            // The bool Takeaway is sent as its .NET string form, "True" or "False".
            Dictionary<string, string> param = new() {
                {"@Case_", "Save>>Orders"},
                {"@UnixTS", item.UnixTS},
                {"@DisplayName", item.DisplayName},
                {"@Takeaway", item.Takeaway.ToString()},
                {"@DeliveryAddress", item.DeliveryAddress},
                {"@OrderStatus", item.OrderStatus},
                {"@AuthUsers_UnixTS", _appState.UnixTS}, /* This is also User's SignedIn UnixTS*/
                {"@Location_UnixTS", item.Int__Location_UnixTS},
            };
            // No migration timestamp is added here, unlike the category and location saves. Only
            // the storage location, Master by default, is applied.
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
    /// The signed-in user's UnixTS is sent along with the order ID. A null item throws inside the
    /// try and returns with out_err set.
    /// </summary>
    public async Task<ScalarModel> Delete(OrdersModel item)
    {
        var result = new ScalarModel();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Delete>>Orders"},
                {"@UnixTS", item.UnixTS},
                {"@AuthUsers_UnixTS", _appState.UnixTS},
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

    public async Task<ReadModel<OrdersModel>> Select()
    {
        var result = new ReadModel<OrdersModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "Select>>Orders"},
            };
            result = await _dam.ReadData<OrdersModel>(param);

            if (result is not null && result.out_list is not null) {
                return result ?? new ReadModel<OrdersModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<OrdersModel>();
    }


    /// <summary>
    /// Takes no argument because the location filter is read from app state at call time. Rows come
    /// back as cart lines rather than orders.
    /// </summary>
    public async Task<ReadModel<OrdersCartModel>> SelectByLocation_UnixTS()
    {
        var result = new ReadModel<OrdersCartModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectByLocation_UnixTS>>OrdersCart"},
                {"@Location_UnixTS", _appState.Location_UnixTS},
            };
            result = await _dam.ReadData<OrdersCartModel>(param);
            if (result is not null && result.out_list is not null)
            {
                return result ?? new ReadModel<OrdersCartModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<OrdersCartModel>();
    }


    /// <summary>
    /// Sends only the ID and the new status through the save path. An item with an empty UnixTS is
    /// given a newly generated one, so the status is sent for that new ID.
    /// </summary>
    public async Task<ScalarModel> UpdateOrderStatus(OrderGroupModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.Master)
    {
        var result = new ScalarModel();
        if(item is null) {
            return result;
        }
        try {
            // Allocate a logical ID for new records.
            item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

            // Ensure the next saved row gets a different logical ID than the current one.
            await Task.Delay(5);
            _appState.GenerateUniqueId();

            Dictionary<string, string> param = new() {
                {"@Case_", "UpdateOrderStatus>>Order"},
                {"@UnixTS", item.UnixTS },
                {"@OrderStatus", item.OrderStatus },
            };
            _dam.SetMigrationFlags(ref param, storagelocation);
            result = await _dam.Save(param);
            if (result is not null && string.IsNullOrEmpty(result.out_err) == false)
            {
                return result ?? new ScalarModel();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ScalarModel();
    }

    /// <summary>
    /// Reads a single value through Scalar. A null item fails on item.UnixTS and returns the
    /// exception message in out_err.
    /// </summary>
    public async Task<ScalarModel> SelectOrderStatus(OrderGroupModel item)
    {
        var result = new ScalarModel();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectOrderStatus>>Orders"},
                {"@UnixTS", item.UnixTS },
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

    /// <summary>
    /// Takes no filter parameters, and both chart queries send only their case name.
    /// </summary>
    public async Task<ReadModel<ChartCountOfOrderModel>> SelectChartCountOfOrder()
    {
        var result = new ReadModel<ChartCountOfOrderModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectChartCountOfOrder>>Orders"},
            };
            result = await _dam.ReadData<ChartCountOfOrderModel>(param);

            // Success means out_list is set, and an empty list still counts. A null list falls
            // through with the data layer's model.
            if (result is not null && result.out_list is not null) {
                return result ?? new ReadModel<ChartCountOfOrderModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<ChartCountOfOrderModel>();
    }

    public async Task<ReadModel<ChartCountOfTakeawayModel>> SelectChartCountOfTakeaway()
    {
        var result = new ReadModel<ChartCountOfTakeawayModel>();

        try {
            Dictionary<string, string> param = new() {
                {"@Case_", "SelectChartCountOfTakeaway>>Orders"},
            };
            result = await _dam.ReadData<ChartCountOfTakeawayModel>(param);

            if (result is not null && result.out_list is not null) {
                return result ?? new ReadModel<ChartCountOfTakeawayModel>();
            }
        }
        catch (Exception ex) {
            result.out_err = ex.Message;
        }
        return result ?? new ReadModel<ChartCountOfTakeawayModel>();
    }
}
