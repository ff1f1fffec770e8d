/*
 * Blazor page component that lists orders from the orders service, grouped by their UnixTS into
 * active orders and a history of delivered or denied ones. The lists are rebuilt on
 * initialization, on first render, after most status changes, and every 15 seconds by a background
 * PeriodicTimer loop that returns to the renderer through InvokeAsync. Each status action updates
 * the local group or cart row, writes it through the service, then reads the stored status back
 * into the model. Dispose cancels the token source shared with the timer loop, which ends the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using static nortetix.UI.Size;
using pE.DbApp.Models;
using static nortetix.UI.ButtonVariant;
using nortetix.UI;
using static nortetix.UI.LabelVariant;
using Shared.Services.Db;
using pE.Services.SqlClient;
using System.Threading;

namespace Shared.Pages
{
    public partial class Orders : ComponentBase, IDisposable
    {
        private Guid idAccept = Guid.NewGuid();
        private Guid idCancel = Guid.NewGuid();
        private Guid idHistory = Guid.NewGuid();
        private Guid idLocation = Guid.NewGuid();

        /// <summary>
        /// Only the value "no_language" triggers a toast; any other non-empty value is ignored.
        /// </summary>
        [Parameter]
        public string Error { get; set; } = default!;

        [Inject]
        private nortetix.UI.Services.IToastService _toastService { get; set; } = default!;

        [Inject]
        private nortetix.UI.Services.IMessageBoxService MessageBoxService { get; set; } = default!;

        [Inject]
        private pE.Services.Dam.IDamBase _dam { get; set; } = default!;

        [Inject]
        protected Extensions.Services.AppState.IAppState _appState { get; set; } = default!;

        [Inject]
        private pE.Services.GlobalState.IGlobalStateBase _globalState { get; set; } = default!;

        [Inject]
        protected pE.Services.Platform.IPlatformBase _platform { get; set; } = default!;

        [Inject]
        private OrdersService _ordersService { get; set; } = default!;

        [Inject]
        private CartService _cartService { get; set; } = default!;

        private List<OrdersCartModel> list_ordersCart = [];
        private List<OrderGroupModel> list_ordersCartGrp = [];
        private List<OrderGroupModel> list_ordersHistory = [];

        private OrderGroupModel? OrderSelected;
        private bool IsVisibleAcceptModal = false;
        private bool IsVisibleRejectModal = false;
        private bool IsVisibleHistoryModal = false;
        private bool IsVisibleLocationModal = false;

        /// <summary>
        /// Loads once before the first render so the page has data early; OnAfterRenderAsync loads
        /// again on first render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadOrdersCart();
            _timer = new PeriodicTimer(TimeSpan.FromSeconds(15));
            // Runs the polling loop as a detached task, so OnInitializedAsync completes without
            // waiting for it.
            _ = Task.Run(async () =>
            {
                // When Dispose cancels _cts, the pending wait throws OperationCanceledException
                // inside this detached task, and the loop ends.
                while (await _timer.WaitForNextTickAsync(_cts.Token))
                {
                    // Tick callbacks run on a thread-pool thread, so the reload and re-render are
                    // sent to the component's dispatcher instead.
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
            // Cancelling first stops the pending tick wait before the timer itself is disposed.
            _cts.Cancel();
            _timer?.Dispose();
        }

        /// <summary>
        /// UnixTS of the group being worked on; LoadOrdersCart uses it to keep that group expanded
        /// after a reload, and an empty value leaves every group collapsed.
        /// </summary>
        string _selectedUnixTS = string.Empty;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    if (!string.IsNullOrEmpty(Error))
                    {
                        if (Error == "no_language")
                        {
                            await _toastService.ShowErrorAsync(
                                "no language selected!",
                                "Error",
                                0,
                                true,
                                ToastPosition.TopRight);
                        }
                    }
                    // Second load on first render, then a 30 ms pause before forcing a re-render
                    // with the fresh lists.
                    await LoadOrdersCart();
                    await Task.Delay(30);
                    StateHasChanged();
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }


        /// <summary>
        /// Replaces list_ordersCart with the service rows and rebuilds both grouped lists from
        /// scratch, so any group flags set locally, such as ShowActions, are not kept across
        /// reloads.
        /// </summary>
        protected async Task LoadOrdersCart()
        {
            try
            {
                var items = await _ordersService.SelectByLocation_UnixTS();
                if (items is not null && items.out_list is not null)
                {
                    list_ordersCart = items.out_list;
                    // Cleared instead of reassigned, so anything holding these list instances sees
                    // the rebuilt content.
                    list_ordersCartGrp.Clear();
                    list_ordersHistory.Clear();
                    foreach (var item in list_ordersCart.GroupBy(x => x.UnixTS))
                    {
                        // Rows with a null UnixTS are left out of both lists.
                        if (item.Key is not null)
                        {
                            // Header fields of the group are taken from its first row; the group
                            // is never empty, so this is not null.
                            var data = list_ordersCart.Where(x => x.UnixTS == item.Key).FirstOrDefault();

                            var itemss = list_ordersCart.Where(x => x.UnixTS == item.Key).ToList();


                            // Items merges rows that share ArticleDisplayName, Details and Price
                            // into one, using the first row of each set. For example, three
                            // identical coffee rows become one row with ArticleQuantity 3, and
                            // that first row object is changed in place.
                            var itemGrp = new OrderGroupModel
                            {
                                UnixTS = item.Key,
                                OrderNo = data.OrderNo,
                                Takeaway = !data.Takeaway ? _appState.T("For here") : _appState.T("Takeaway"),
                                DeliveryAddress = data.DeliveryAddress,
                                OrderStatus = data.OrderStatus,
                                OrdersDisplayName = data.OrdersDisplayName,
                                TotalPrice = data.PriceTotal,
                                Expanded = !string.IsNullOrEmpty(_selectedUnixTS)
                            && _selectedUnixTS == item.Key,
                                Int__Cart_UnixTS = data.Int__Cart_UnixTS,

                                Items = itemss.GroupBy(x => new { x.ArticleDisplayName, x.Details, x.Price }).Select(g =>
                                {
                                    var grp = g.First();          // uzmi prvi iz grupe
                                    grp.ArticleQuantity = g.Count(); // ubaci count kao Quantity
                                    return grp;
                                }).ToList()
                            };

                            // Delivered and Denied orders go to history; every other status stays
                            // in the active list.
                            if (data.OrderStatusEnum == OrderStatusEnum.Delivered || data.OrderStatusEnum == OrderStatusEnum.Denied)
                                list_ordersHistory.Add(itemGrp);
                            else
                                list_ordersCartGrp.Add(itemGrp);
                        }

                    }
                }
                else
                {
                    var res = items?.out_err ?? string.Empty;
                    // Runs when the service returns null or no list; the service's out_err text,
                    // if any, is appended to the message.
                    await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(res) ? "" : $" {_appState.T("Descrition")}: {res}")}")), DialogPurpose.Neutral);
                }
            }
            catch (Exception ex)
            {
                // Load failures are shown to the user and not rethrown, so a failing tick does not
                // end the polling loop.
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T("An unexpected error has occurred. Please contact support.")}{_appState.T("Info")}: {pE.Utility.ErrorHelper.GetErrorContext(ex.Message, nameof(LoadOrdersCart))}", DialogPurpose.Neutral);
            }

        }




        string _customReason = "";

        /// <summary>
        /// Maps a status to Bootstrap Icons classes; a value outside these six cases throws
        /// SwitchExpressionException.
        /// </summary>
        private string GetStatusIcon(OrderStatusEnum status)
            => status switch
            {
                OrderStatusEnum.Open => "bi bi-receipt text-warning",
                OrderStatusEnum.Accepted => "bi bi-check-circle text-primary",
                OrderStatusEnum.Denied => "bi bi-x-circle text-danger",
                OrderStatusEnum.Delayed => "bi bi-hourglass-split text-info",
                OrderStatusEnum.Ready => "bi bi-check-lg text-success",
                OrderStatusEnum.Delivered => "bi bi-bag-check text-success",
            };

        /// <summary>
        /// Translucent background class per status; Ready and Delivered share the success color.
        /// </summary>
        private string GetStatusBgColor(OrderStatusEnum status)
            => status switch
            {
                OrderStatusEnum.Open => "bg-warning bg-opacity-25",
                OrderStatusEnum.Accepted => "bg-primary bg-opacity-25",
                OrderStatusEnum.Denied => "bg-danger bg-opacity-25",
                OrderStatusEnum.Delayed => "bg-info bg-opacity-25",
                OrderStatusEnum.Ready => "bg-success bg-opacity-25",
                OrderStatusEnum.Delivered => "bg-success bg-opacity-25",
            };

        /// <summary>
        /// Border class per status, matching the colors used by GetStatusBgColor.
        /// </summary>
        private string GetBorderColor(OrderStatusEnum status)
            => status switch
            {
                OrderStatusEnum.Open => "border-warning",
                OrderStatusEnum.Accepted => "border-primary",
                OrderStatusEnum.Denied => "border-danger",
                OrderStatusEnum.Delayed => "border-info",
                OrderStatusEnum.Ready => "border-success",
                OrderStatusEnum.Delivered => "border-success",
            };

        private PeriodicTimer? _timer;
        /// <summary>
        /// Shared with the polling loop in OnInitializedAsync; cancelled only in Dispose.
        /// </summary>
        private System.Threading.CancellationTokenSource _cts = new();


        /// <summary>
        /// Sets the row's cart status and derives the order status from it: InWork marks the order
        /// Delayed, and once all rows are Finished the order becomes Ready. The order status is
        /// saved before the cart status, the stored cart status is read back, and the lists are
        /// reloaded.
        /// </summary>
        private async Task OnStatusChanged(CartStatusEnum value, OrderGroupModel item, OrdersCartModel itemSub)
        {
            itemSub.CartStatusEnum = value;

            // Keeps this group expanded through the reload at the end.
            _selectedUnixTS = item.UnixTS;

            if (value == CartStatusEnum.InWork)
                item.OrderStatusEnum = OrderStatusEnum.Delayed;

            // Checks every merged row of the group. For example, with two rows where the first is
            // already Finished, finishing the second makes the order Ready and clears the
            // selection, so the group comes back collapsed.
            if (item.Items.All(x => x.CartStatusEnum == CartStatusEnum.Finished))
            {
                item.OrderStatusEnum = OrderStatusEnum.Ready;
                _selectedUnixTS = string.Empty;
            }

            await UpdateSelectOrderStatus(item);

            var responseCartUpdate = await _cartService.UpdateCartStatus(itemSub);

            // A failed cart update is reported, but the read-back and reload still run.
            if (responseCartUpdate is null || !string.IsNullOrEmpty(responseCartUpdate.out_err))
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(responseCartUpdate?.out_err) ? "" : $" {_appState.T("Descrition")}: {responseCartUpdate.out_err}")}")), DialogPurpose.Neutral);


            var itemStatus = await _cartService.SelectCartStatus(itemSub);

            if (itemStatus is not null && !string.IsNullOrEmpty(itemStatus.out_value_str))
            {
                // Enum.Parse throws if the stored text does not name a CartStatusEnum value.
                itemSub.CartStatusEnum = Enum.Parse<CartStatusEnum>(itemStatus.out_value_str!);
            }
            else
            {
                var res = itemStatus?.out_err ?? string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(res) ? "" : $" {_appState.T("Descrition")}: {res}")}")), DialogPurpose.Neutral);
            }

            await LoadOrdersCart();
        }




        /// <summary>
        /// Stores the target group for the accept dialog; the change happens only in OrderAccepted.
        /// </summary>
        private void OrderAcceptModelOpen(OrderGroupModel item)
        {
            OrderSelected = item;
            IsVisibleAcceptModal = true;

        }
        /// <summary>
        /// Unlike rejecting, accepting does not reload the list. The group stays where it is with
        /// its actions hidden until the next load.
        /// </summary>
        private async Task OrderAccepted(OrderGroupModel item)
        {
            item.OrderStatusEnum = OrderStatusEnum.Accepted;
            item.ShowActions = false;
            item.Expanded = true;

            IsVisibleAcceptModal = false;
            await UpdateSelectOrderStatus(item);

        }

        private void OrderRejectModelOpen(OrderGroupModel item)
        {
            OrderSelected = item;
            IsVisibleRejectModal = true;

        }

        /// <summary>
        /// The reload after saving moves the now-Denied group into the history list.
        /// </summary>
        private async Task OrderRejected(OrderGroupModel item)
        {
            item.OrderStatusEnum = OrderStatusEnum.Denied;
            item.ShowActions = false;

            IsVisibleRejectModal = false;
            await UpdateSelectOrderStatus(item);

            await LoadOrdersCart();
        }

        /// <summary>
        /// Hides the accept, reject and history dialogs and clears the selected order.
        /// </summary>
        private void OnCloseModal()
        {
            IsVisibleAcceptModal = false;
            IsVisibleRejectModal = false;
            IsVisibleHistoryModal = false;
            OrderSelected = null;
        }
        /// <summary>
        /// Marks the order Delivered; the reload then moves it to history.
        /// </summary>
        private async Task OnOrderPickedUp(OrderGroupModel item)
        {
            item.OrderStatusEnum = OrderStatusEnum.Delivered;
            await UpdateSelectOrderStatus(item);
            await LoadOrdersCart();
        }
        /// <summary>
        /// Saves the group's status, then replaces the local value with the stored one, so the
        /// local value remains only if the read-back fails. Errors are shown in a message box and
        /// never thrown to the caller.
        /// </summary>
        private async Task UpdateSelectOrderStatus(OrderGroupModel item)
        {
            var responseOrderUpdate = await _ordersService.UpdateOrderStatus(item);

            if (responseOrderUpdate is null || !string.IsNullOrEmpty(responseOrderUpdate.out_err))
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(responseOrderUpdate?.out_err) ? "" : $" {_appState.T("Descrition")}: {responseOrderUpdate.out_err}")}")), DialogPurpose.Neutral);

            // Read back even when the update failed, so the model reflects what is actually
            // stored.
            var itemStatus = await _ordersService.SelectOrderStatus(item);

            if (itemStatus is not null && !string.IsNullOrEmpty(itemStatus.out_value_str))
            {
                item.OrderStatusEnum = Enum.Parse<OrderStatusEnum>(itemStatus.out_value_str!);
            }
            else
            {
                var res = itemStatus?.out_err ?? string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(res) ? "" : $" {_appState.T("Descrition")}: {res}")}")), DialogPurpose.Neutral);
            }
        }
    }
}
