/*
 * Shows the current location's orders in two groups, in work and done, and reloads them every 15
 * seconds while the page is open. OnInitializedAsync loads once and then starts a PeriodicTimer
 * loop on a background task. Each tick is passed to the renderer through InvokeAsync. Dispose
 * cancels the shared token and disposes the timer, which ends that loop. LoadOrdersCart rebuilds
 * both lists from the order rows, with one entry for each distinct UnixTS. Failures are shown in a
 * message box and are not thrown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Shared.Services.Db;
using pE.Services;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.SqlClient;
using pE.Utility;
using nortetix.UI;
using Shared.Services.App;
using Shared.Pages.Forms;
using pE.DbApp.Models;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Extensions.Services.AppState;

namespace Shared.Pages
{
    public partial class StatusBoard : ComponentBase, IDisposable
    {
        [Parameter]
        public string Error { get; set; }

        [Inject] private nortetix.UI.Services.IToastService _toastService {  get; set; }
        [Inject] private nortetix.UI.Services.IMessageBoxService MessageBoxService { get; set; } = default!;

        [Inject] private IDamBase _dam { get; set; }
        [Inject] protected IAppState _appState { get;set; }
        [Inject] private IGlobalStateBase _globalState { get; set; }

        [Inject] private DrawerService _drawerService { get; set; }

        [Inject] OrdersService _ordersService { get; set; }
        [Inject] CartService _cartService { get; set; }

        /// <summary>
        /// Holds the rows from the last successful read. The two group lists below are built from
        /// it.
        /// </summary>
        private List<OrdersCartModel> list_ordersCart = new List<OrdersCartModel>();
        private List<OrderGroupModel> list_ordersStatus_InWork = new(); 
        private List<OrderGroupModel> list_ordersStatus_Done = new(); 

        private PeriodicTimer? _timer;
        /// <summary>
        /// Shared by the polling loop and Dispose. Cancelling it stops the loop.
        /// </summary>
        private CancellationTokenSource _cts = new();

        protected override async Task OnInitializedAsync() { 
            await LoadOrdersCart();
            _timer = new PeriodicTimer(TimeSpan.FromSeconds(15));

            _ = Task.Run(async () =>
            {
                // The loop ends when Dispose cancels _cts, because the wait then throws, or when
                // the timer is disposed, because the wait then returns false.
                while (await _timer.WaitForNextTickAsync(_cts.Token))
                {
                    // The reload and re-render run on the component's dispatcher, because this
                    // loop runs on a thread-pool thread.
                    await InvokeAsync(async () =>
                    {
                        await LoadOrdersCart();
                        StateHasChanged();
                    });
                }
            });
        }

        public void Dispose()
        {
            _cts.Cancel();
            _timer?.Dispose();
        }

        protected async Task LoadOrdersCart()
        {
            try
            {
                ReadModel<OrdersCartModel> res = await _ordersService.SelectByLocation_UnixTS();

                if (res != null && res.out_list != null)
                {
                    list_ordersCart = res.out_list;

                    // Both lists are cleared and refilled only after a successful read. After a
                    // failed read, the previous groups stay on screen.
                    list_ordersStatus_InWork.Clear();
                    list_ordersStatus_Done.Clear();
                    foreach (var item in list_ordersCart.GroupBy(x => x.UnixTS))
                    {
                        // Rows whose UnixTS is null are left out.
                        if (item.Key != null)
                        {
                            // The first row in each group sets that group's order number and
                            // status. For example, rows (ts 1, InWork) and (ts 1, Done) produce
                            // one InWork entry for ts 1.
                            var _model = list_ordersCart.Where(x => x.UnixTS == item.Key).FirstOrDefault();
                            var _item = new OrderGroupModel()
                            {
                                UnixTS = item.Key,
                                OrderNo = _model.OrderNo,
                            };

                            // A group whose status is neither InWork nor Done goes into neither
                            // list.
                            if (_model.OrderStatusEnum == OrderStatusEnum.InWork)
                            {
                                list_ordersStatus_InWork.Add(_item);
                            }
                            else if (_model.OrderStatusEnum == OrderStatusEnum.Done)
                            {
                                list_ordersStatus_Done.Add(_item);
                            }
                        }
                    }
                }
                else
                {
                    // Both a null result and a result with a null list reach this branch. Only a
                    // non-null result can supply an error description.
                    string _errDescription = res != null ? res.out_err : String.Empty;
                    await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (String.IsNullOrEmpty(_errDescription) ? "" : " " + _appState.T("Descrition") + ": " + _errDescription))));
                }
            }
            catch (System.Exception e)
            {
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(e.Message, "LoadOrdersCart", "C:\\Users\\devuser\\source\\repos\\pFoodGo\\Shared\\Pages\\StatusBoard.razor.cs", 135));
            }
        }
    }
}
