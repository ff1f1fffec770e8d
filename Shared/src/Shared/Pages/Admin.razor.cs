/*
 * Renders the /admin dashboard: four statistics charts plus a modal for viewing and changing user
 * roles. After the first render, and only when the app state reports an authenticated user,
 * LoadCharts fetches four read models from the orders and cart services and shows a dialog for
 * each one that fails. It then hands all four to GenerateCharts, which turns each non-null list
 * into a chart config stored in a field. The render methods read those fields and show a spinner
 * wherever a config is still null. The role modal lists users fetched by LoadUserRole for the
 * chosen radio filter; Edit switches every row's role cell to a dropdown, and Save hides the
 * dropdowns and persists that one row. Each method catches its own exceptions and reports them
 * through the message box service instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using pE.Services.AppState;
using pE.Utility;
using nortetix.UI;
using pE.Services.Dam;
using pE.Services.GlobalState;
using System.Linq.Expressions;
using pE.Services.SqlClient;
using pE.DbApp.Models;
using pE;
using Extensions.Services.AppState;
using Shared.Services.Db;
using nortetix.UI.Models;
using nortetix.UI.Services;
using pE.Models;

namespace Shared.Pages;

/// <summary>
/// Routable at /admin, with the whole UI built in C# in BuildRenderTree, so the page shows either
/// the dashboard or the not-logged-in message depending on the AuthorizeView outcome.
/// </summary>
[Route("/admin")]
public class Admin : ComponentBase
{
    [Parameter] public string Error { get; set; }

    [Inject] private IToastService _toastService { get; set; }
    [Inject] private IMessageBoxService MessageBoxService { get; set; }
    [Inject] private IDamBase _dam { get; set; }

    [Inject] protected IAppState _appState { get; set; }
    [Inject] private pE.Services.GlobalState.IGlobalStateBase _globalState { get; set; }

    /// <summary>
    /// _ordersService supplies the order-count and takeaway data, _cartService supplies the income
    /// and items-sold data, and _authUsersExtendService reads users by role and saves role edits.
    /// </summary>
    [Inject] private OrdersService _ordersService { get; set; }
    [Inject] private CartService _cartService { get; set; }
    [Inject] private AuthUsersExtendService _authUsersExtendService { get; set; }

    /* STATE */
    private Guid idRole { get; set; } = Guid.NewGuid();
    /// <summary>
    /// Drives the modal's Visible attribute; the Role button sets it, and the modal's OnClose and
    /// VisibleChanged callbacks clear it.
    /// </summary>
    private bool _isVisibleRoleModal  { get; set; }
    /// <summary>
    /// Page-wide flag, not per row: once any Edit button sets it, every row's Role cell renders a
    /// dropdown until OnSelectUserRole clears it.
    /// </summary>
    private bool _isVisibleSelectRole { get; set; }
    /// <summary>
    /// Starts as "user", the value of the first radio option, so the initial LoadUserRole call and
    /// the radio selection agree; the empty string selects the All users option.
    /// </summary>
    private string _selectedUserRole { get; set; } = "user";
    /// <summary>
    /// Each chart config stays null until GenerateCharts builds it, and RenderChartColumn shows a
    /// spinner for null; if a source fails or the user is not authenticated, the spinner remains.
    /// </summary>
    private P11ChartConfig? _configChartCountOfOrder { get; set; }
    private P11ChartConfig? _configChartSumTotalPrice { get; set; }
    /// <summary>
    /// Starts as an empty list, so the modal table renders with no rows before the first load; each
    /// successful LoadUserRole replaces it wholesale, and a failed one leaves it unchanged.
    /// </summary>
    private List<AuthUsersExtendModel>? list_userRole { get; set; } = new();
    private P11ChartConfig? _configChartCountOfArticle { get; set; }
    private P11ChartConfig? _configChartCountOfTakeaway { get; set; }





    /// <summary>
    /// Nothing loads here; data fetching waits for the first OnAfterRenderAsync.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            // Loading runs once, on the first render only; later renders reuse the fields already
            // filled.
            if (firstRender)
            {
                // Unauthenticated visitors trigger no service calls, so the chart fields stay null
                // and list_userRole stays empty.
                if (_appState.IsAuthenticated)
                {
                    // Charts load before users and the two run in sequence, so a slow chart query
                    // also delays the role list.
                    await LoadCharts();
                    await LoadUserRole(_selectedUserRole);
                }

                // Changes made inside OnAfterRenderAsync are not rendered automatically, so this
                // call is what replaces the spinners with the loaded charts.
                StateHasChanged();
            }
        }
        catch (Exception ex)
        {
            // Any exception escaping either load ends up here; the message appends
            // ErrorHelper.GetErrorContext, built from the exception message and this method's
            // name.
            await MessageBoxService.ShowOkAsync
            (
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message, nameof(OnAfterRenderAsync))
            );
        }
    }

    /// <summary>
    /// Fetches the four chart sources one after another and always calls GenerateCharts with
    /// whatever came back, even when only some sources succeeded.
    /// </summary>
    protected async Task LoadCharts()
    {
        try
        {
            // The new() instance is overwritten at once by the service result, so a null result is
            // still possible and is checked below.
            ReadModel<ChartCountOfOrderModel>? result_ChartCountOfOrder = new();
            result_ChartCountOfOrder = await _ordersService.SelectChartCountOfOrder();
            // A source counts as failed when the result or its list is null or out_err is
            // non-empty. The method shows the dialog and carries on, so one bad source does not
            // stop the others. A result with both a list and an out_err still gets charted,
            // because GenerateCharts checks only for null.
            if (result_ChartCountOfOrder == null || result_ChartCountOfOrder.out_list == null || !string.IsNullOrEmpty(result_ChartCountOfOrder.out_err))
            {
                // Null-safe read of out_err; an empty value leaves the description suffix off the
                // message.
                string result_ChartCountOfOrder_out_err = result_ChartCountOfOrder != null ? result_ChartCountOfOrder.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T(
                        _appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(result_ChartCountOfOrder_out_err) ? "" : " " + _appState.T("Descrition") + ": " + result_ChartCountOfOrder_out_err))
                    )
                );

            }

            // Same pattern for the income data, taken from the cart service.
            ReadModel<ChartSumTotalPriceModel>? result_ChartSumTotalPrice = new();
            result_ChartSumTotalPrice = await _cartService.SelectChartSumTotalPrice();
            if (result_ChartSumTotalPrice == null || result_ChartSumTotalPrice.out_list == null || !string.IsNullOrEmpty(result_ChartSumTotalPrice.out_err))
            {
                string result_ChartSumTotalPrice_out_err = result_ChartSumTotalPrice != null ? result_ChartSumTotalPrice.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T(
                        _appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(result_ChartSumTotalPrice_out_err) ? "" : " " + _appState.T("Descrition") + ": " + result_ChartSumTotalPrice_out_err))
                    )
                );

            }

            // Items-sold data, also from the cart service.
            ReadModel<ChartCountOfArticleModel>? result_ChartCountOfArticle = new();
            result_ChartCountOfArticle = await _cartService.SelectChartCountOfArticle();
            if (result_ChartCountOfArticle == null || result_ChartCountOfArticle.out_list == null || !string.IsNullOrEmpty(result_ChartCountOfArticle.out_err))
            {
                string result_ChartCountOfArticle_out_err = result_ChartCountOfArticle != null ? result_ChartCountOfArticle.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T(
                        _appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(result_ChartCountOfArticle_out_err) ? "" : " " + _appState.T("Descrition") + ": " + result_ChartCountOfArticle_out_err))
                    )
                );

            }

            // Takeaway split, from the orders service.
            ReadModel<ChartCountOfTakeawayModel>? result_ChartCountOfTakeaway = new();
            result_ChartCountOfTakeaway = await _ordersService.SelectChartCountOfTakeaway();
            if (result_ChartCountOfTakeaway == null || result_ChartCountOfTakeaway.out_list == null || !string.IsNullOrEmpty(result_ChartCountOfTakeaway.out_err))
            {
                string result_ChartCountOfTakeaway_out_err = result_ChartCountOfTakeaway != null ? result_ChartCountOfTakeaway.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T(
                        _appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(result_ChartCountOfTakeaway_out_err) ? "" : " " + _appState.T("Descrition") + ": " + result_ChartCountOfTakeaway_out_err))
                    )
                );

            }

            // All four results are passed whatever the checks above found; GenerateCharts skips
            // any whose result or list is null.
            await GenerateCharts(result_ChartCountOfOrder, result_ChartSumTotalPrice, result_ChartCountOfArticle, result_ChartCountOfTakeaway);
        }
        catch (Exception ex)
        {
            // Reached when a service call throws; GenerateCharts then never runs, and all chart
            // fields keep their previous values.
            await MessageBoxService.ShowOkAsync
            (
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message, nameof(LoadCharts))
            );
        }
    }

    /// <summary>
    /// Builds each chart config independently from its result and writes it into the matching
    /// field; a null result or list leaves that field untouched. The styling uses #ffc107, which is
    /// rgb(255, 193, 7), so the rgba fill passed to every chart is that same yellow at 15% opacity.
    /// </summary>
    protected async Task GenerateCharts(ReadModel<ChartCountOfOrderModel>? result_ChartCountOfOrder, ReadModel<ChartSumTotalPriceModel>? result_ChartSumTotalPrice, ReadModel<ChartCountOfArticleModel>? result_ChartCountOfArticle, ReadModel<ChartCountOfTakeawayModel>? result_ChartCountOfTakeaway)
    {
        try
        {
            if (result_ChartCountOfOrder != null && result_ChartCountOfOrder.out_list != null)
            {
                // Points are ordered by date ascending, so the line runs left to right in time
                // whatever order the service returned.
                var list_CountOfOrder = result_ChartCountOfOrder.out_list.OrderBy(x => x.Int__Date).ToList();
                // The dd.MM format gives a two-digit day, a dot and a two-digit month with no
                // year, so points a year apart with the same day and month get identical labels.
                List<string>? Int__labels = list_CountOfOrder.Select(x => x.Int__Date.ToString("dd.MM")).ToList();
                // Labels and values stay index-aligned because both are projected from the same
                // sorted list.
                List<double?>? Int__CountOfOrder = list_CountOfOrder.Select(x => x.Int__CountOfOrder).ToList();

                // Both lists come from ToList, so this condition holds whenever the out_list
                // branch is entered, and the config below is set before it is dereferenced.
                if (Int__labels != null && Int__CountOfOrder != null)
                {
                    _configChartCountOfOrder = P11ChartService.CreateQuickLine(_appState.T("The number of orders")
                    , Int__labels
                    , Int__CountOfOrder
                    , "rgba(255, 193, 7, 0.15)" // fill color equivalent to rgba(255, 193, 7, 0.15)
                    );
                }

                // Styling touches only the first dataset and only when one exists, so an empty
                // dataset list keeps the helper's default look.
                if (_configChartCountOfOrder.Data.Datasets.Count > 0)
                {
                    var dataset = _configChartCountOfOrder.Data.Datasets[0];

                    // #ffc107 (amber warning) border, thicker line
                    dataset.SetStyle("borderColor", "#ffc107");
                    dataset.SetStyle("borderWidth", 3);

                    // points
                    dataset.SetStyle("pointBackgroundColor", "#ffc107");
                    dataset.SetStyle("pointBorderColor", "#212529");        // dark contrast
                    dataset.SetStyle("pointHoverBackgroundColor", "#212529");
                    dataset.SetStyle("pointHoverBorderColor", "#ffc107");

                    // tension = 0 for straight lines (broken lines)
                    dataset.SetStyle("tension", 0);

                    // keep fill enabled (area under line)
                    dataset.SetStyle("fill", true);
                }

                // Options are set by dotted key paths naming nested settings. maintainAspectRatio
                // is off here, paired with the fixed 280px height that RenderChartColumn gives
                // every chart.
                _configChartCountOfOrder.SetOption("responsive", true);
                _configChartCountOfOrder.SetOption("maintainAspectRatio", false);
                // Animation duration is 800, the same value used for all four charts.
                _configChartCountOfOrder.SetOption("animation.duration", 800);

                // X axis (labels)
                _configChartCountOfOrder.SetOption("scales.x.ticks.color", "#adb5bd");
                _configChartCountOfOrder.SetOption("scales.x.ticks.font.size", 13);

                // Y axis (values)
                _configChartCountOfOrder.SetOption("scales.y.ticks.color", "#adb5bd");
                // beginAtZero anchors the y axis at zero, so small differences between days are
                // not visually exaggerated.
                _configChartCountOfOrder.SetOption("scales.y.beginAtZero", true);
                _configChartCountOfOrder.SetOption("scales.y.ticks.font.size", 13);

                // Legend
                _configChartCountOfOrder.SetOption("plugins.legend.labels.color", "#adb5bd");
                _configChartCountOfOrder.SetOption("plugins.legend.labels.font.size", 15);
                _configChartCountOfOrder.SetOption("plugins.legend.display", true);
                _configChartCountOfOrder.SetOption("plugins.legend.position", "bottom");

                // Tooltip (dark chart, warning yellow border)
                _configChartCountOfOrder.SetOption("plugins.tooltip.backgroundColor", "#212529");
                _configChartCountOfOrder.SetOption("plugins.tooltip.titleColor", "#ffc107");
                _configChartCountOfOrder.SetOption("plugins.tooltip.bodyColor", "#ffffff");
                _configChartCountOfOrder.SetOption("plugins.tooltip.borderColor", "#ffc107");
                _configChartCountOfOrder.SetOption("plugins.tooltip.borderWidth", 1);

                // #adb5bd45 is the muted tick colour with an alpha byte of 0x45, that is 69/255 or
                // about 27% opacity, so grid lines stay faint on the dark background.
                _configChartCountOfOrder.SetOption("scales.x.grid.color", "#adb5bd45");
                _configChartCountOfOrder.SetOption("scales.x.grid.lineWidth", 2);
                // Tick marks are turned off on both axes; the same grid settings repeat on every
                // axis-based chart below.
                _configChartCountOfOrder.SetOption("scales.x.grid.drawTicks", false);

                _configChartCountOfOrder.SetOption("scales.y.grid.color", "#adb5bd45");
                _configChartCountOfOrder.SetOption("scales.y.grid.lineWidth", 2);
                _configChartCountOfOrder.SetOption("scales.y.grid.drawTicks", false);
            }

            // Income chart: same date ordering and dd.MM labels as the order chart, built as a bar
            // chart from Int__PriceTotal.
            if (result_ChartSumTotalPrice != null && result_ChartSumTotalPrice.out_list != null)
            {
                var list_ChartSumTotalPrice = result_ChartSumTotalPrice.out_list.OrderBy(x => x.Int__Date).ToList();
                List<string>? Int__labels = list_ChartSumTotalPrice.Select(x => x.Int__Date.ToString("dd.MM")).ToList();
                List<double?>? Int__PriceTotal = list_ChartSumTotalPrice.Select(x => x.Int__PriceTotal).ToList();

                // Created whenever out_list is non-null, since both lists come from ToList.
                _configChartSumTotalPrice = P11ChartService.CreateQuickBar(_appState.T("Income")
                , Int__labels
                , Int__PriceTotal
                , "rgba(255, 193, 7, 0.15)" // fill color equivalent to rgba(255, 193, 7, 0.15)
                );

                if (_configChartSumTotalPrice.Data.Datasets.Count > 0)
                {
                    var dataset = _configChartSumTotalPrice.Data.Datasets[0];

                    // #ffc107 (warning-ish yellow) for the bars
                    dataset.SetStyle("borderColor", "#ffc107");
                    dataset.SetStyle("borderWidth", 2);
                    // Repeats, as the bar background, the same 15% yellow passed to
                    // CreateQuickBar.
                    dataset.SetStyle("backgroundColor", "rgba(255, 193, 7, 0.15)");
                    dataset.SetStyle("pointHoverBackgroundColor", "#ffc107");
                    dataset.SetStyle("pointHoverBorderColor", "#212529");

                    dataset.SetStyle("fill", true);
                }

                _configChartSumTotalPrice.SetOption("responsive", true);
                _configChartSumTotalPrice.SetOption("maintainAspectRatio", false);
                _configChartSumTotalPrice.SetOption("animation.duration", 800);

                // X axis (dates)
                _configChartSumTotalPrice.SetOption("scales.x.ticks.color", "#adb5bd"); // muted text color
                _configChartSumTotalPrice.SetOption("scales.x.ticks.font.size", 13);

                // Y axis (numbers)
                _configChartSumTotalPrice.SetOption("scales.y.ticks.color", "#adb5bd");
                _configChartSumTotalPrice.SetOption("scales.y.ticks.font.size", 13);

                // Legend
                _configChartSumTotalPrice.SetOption("plugins.legend.display", true);
                _configChartSumTotalPrice.SetOption("plugins.legend.labels.color", "#adb5bd");
                _configChartSumTotalPrice.SetOption("plugins.legend.labels.font.size", 15);
                _configChartSumTotalPrice.SetOption("plugins.legend.position", "bottom");

                // Tooltip (dark chart card)
                _configChartSumTotalPrice.SetOption("plugins.tooltip.backgroundColor", "#212529");
                _configChartSumTotalPrice.SetOption("plugins.tooltip.titleColor", "#ffc107");
                _configChartSumTotalPrice.SetOption("plugins.tooltip.bodyColor", "#ffffff");
                _configChartSumTotalPrice.SetOption("plugins.tooltip.borderColor", "#ffc107");
                _configChartSumTotalPrice.SetOption("plugins.tooltip.borderWidth", 1);

                _configChartSumTotalPrice.SetOption("scales.x.grid.color", "#adb5bd45");
                _configChartSumTotalPrice.SetOption("scales.x.grid.lineWidth", 2);
                _configChartSumTotalPrice.SetOption("scales.x.grid.drawTicks", false);

                _configChartSumTotalPrice.SetOption("scales.y.grid.color", "#adb5bd45");
                _configChartSumTotalPrice.SetOption("scales.y.grid.lineWidth", 2);
                _configChartSumTotalPrice.SetOption("scales.y.grid.drawTicks", false);
                _configChartSumTotalPrice.SetOption("scales.y.beginAtZero", true);
            }

            // Items-sold chart sorts by count descending so the best sellers come first;
            // OrderByDescending is stable, so equal counts keep the service's order.
            if (result_ChartCountOfArticle != null && result_ChartCountOfArticle.out_list != null)
            {
                // Sort by count DESC
                var list_ChartCountOfArticle = result_ChartCountOfArticle.out_list
                    .OrderByDescending(x => x.Int__CountArticle)
                    .ToList();

                // Extract values and labels from the sorted list
                List<double?>? Int__CountArticle = list_ChartCountOfArticle
                    .Select(x => x.Int__CountArticle)
                    .ToList();

                // Labels are DisplayName values from the same sorted list, so each bar keeps its
                // own count.
                List<string>? Int__labels = list_ChartCountOfArticle
                    .Select(x => x.DisplayName)
                    .ToList();

                if (Int__CountArticle != null && Int__labels != null)
                {
                    // Config is created only inside this check, which holds whenever out_list is
                    // non-null because both lists come from ToList.
                    _configChartCountOfArticle = P11ChartService.CreateQuickHorizontalBar
                    (
                        _appState.T("Items sold (qty.)"),
                        Int__labels,
                        Int__CountArticle,
                        "rgba(255, 193, 7, 0.15)" // semi-transparent yellow like Bootstrap warning
                    );
                }

                // Same first-dataset styling as the income bars.
                if (_configChartCountOfArticle.Data.Datasets.Count > 0)
                {
                    var dataset = _configChartCountOfArticle.Data.Datasets[0];

                    dataset.SetStyle("borderColor", "#ffc107");
                    dataset.SetStyle("borderWidth", 2);
                    dataset.SetStyle("backgroundColor", "rgba(255, 193, 7, 0.15)");
                    dataset.SetStyle("pointHoverBackgroundColor", "#ffc107");
                    dataset.SetStyle("pointHoverBorderColor", "#212529");
                    dataset.SetStyle("fill", true);
                }

                _configChartCountOfArticle.SetOption("responsive", true);
                _configChartCountOfArticle.SetOption("maintainAspectRatio", false);
                _configChartCountOfArticle.SetOption("animation.duration", 800);

                // Text colors on dark
                _configChartCountOfArticle.SetOption("scales.x.ticks.color", "#adb5bd");
                _configChartCountOfArticle.SetOption("scales.x.ticks.font.size", 13);
                _configChartCountOfArticle.SetOption("scales.y.ticks.color", "#adb5bd");
                _configChartCountOfArticle.SetOption("scales.y.ticks.font.size", 13);

                // Legend
                _configChartCountOfArticle.SetOption("plugins.legend.display", true);
                _configChartCountOfArticle.SetOption("plugins.legend.labels.color", "#adb5bd");
                _configChartCountOfArticle.SetOption("plugins.legend.labels.font.size", 15);
                _configChartCountOfArticle.SetOption("plugins.legend.position", "bottom");

                // Tooltip
                _configChartCountOfArticle.SetOption("plugins.tooltip.backgroundColor", "#212529");
                _configChartCountOfArticle.SetOption("plugins.tooltip.titleColor", "#ffc107");
                _configChartCountOfArticle.SetOption("plugins.tooltip.bodyColor", "#ffffff");
                _configChartCountOfArticle.SetOption("plugins.tooltip.borderColor", "#ffc107");
                _configChartCountOfArticle.SetOption("plugins.tooltip.borderWidth", 1);

                _configChartCountOfArticle.SetOption("scales.x.grid.color", "#adb5bd45");
                _configChartCountOfArticle.SetOption("scales.x.grid.lineWidth", 2);
                _configChartCountOfArticle.SetOption("scales.x.grid.drawTicks", false);

                _configChartCountOfArticle.SetOption("scales.y.grid.color", "#adb5bd45");
                _configChartCountOfArticle.SetOption("scales.y.grid.lineWidth", 2);
                _configChartCountOfArticle.SetOption("scales.y.grid.drawTicks", false);
                _configChartCountOfArticle.SetOption("scales.y.beginAtZero", true);
            }

            // Ordering by the Takeaway flag puts false before true, which lines up the rows with
            // the two-entry colour list passed below.
            if (result_ChartCountOfTakeaway != null && result_ChartCountOfTakeaway.out_list != null)
            {
                // Sort: false ("For here") first, then true ("Takeaway")
                var list_ChartTakeaway = result_ChartCountOfTakeaway.out_list
                    .OrderBy(x => x.Takeaway) // false (0) comes before true (1)
                    .ToList();

                // Each bool maps to one of two fixed labels, so two rows with the same flag would
                // give two segments with the same label.
                List<string>? Int__labels = list_ChartTakeaway
                    .Select(x => x.Takeaway ? _appState.T("Takeaway") : _appState.T("For here"))
                    .ToList();

                List<double?>? Int__CountTakeaway = list_ChartTakeaway
                    .Select(x => x.Int__CountTakeaway)
                    .ToList();

                // The colour list follows the false-then-true order produced by the sort above.
                _configChartCountOfTakeaway = P11ChartService.CreateQuickDoughnut
                (
                    _appState.T("Orders"),
                    Int__labels,
                    Int__CountTakeaway,
                    new List<string> { "#495057", "#ffc107" } // false segment: dark gray, true segment: warning yellow
                );

                // Segment borders use the dark #212529 so adjacent slices stay visibly separate;
                // the point and tension styles use the same keys as the line chart.
                if (_configChartCountOfTakeaway.Data.Datasets.Count > 0)
                {
                    var dataset = _configChartCountOfTakeaway.Data.Datasets[0];

                    // dark border between segments
                    dataset.SetStyle("borderColor", "#212529");
                    dataset.SetStyle("borderWidth", 2);

                    // points
                    dataset.SetStyle("pointBackgroundColor", "#ffc107");
                    dataset.SetStyle("pointBorderColor", "#212529");        // dark contrast
                    dataset.SetStyle("pointHoverBackgroundColor", "#212529");
                    dataset.SetStyle("pointHoverBorderColor", "#ffc107");

                    dataset.SetStyle("tension", 0);

                    dataset.SetStyle("fill", true);
                }

                // Only size, animation, tooltip and legend options are set here; this chart gets
                // no scale or grid options.
                _configChartCountOfTakeaway.SetOption("responsive", true);
                _configChartCountOfTakeaway.SetOption("maintainAspectRatio", false);
                _configChartCountOfTakeaway.SetOption("animation.duration", 800);

                _configChartCountOfTakeaway.SetOption("plugins.tooltip.backgroundColor", "#212529");
                _configChartCountOfTakeaway.SetOption("plugins.tooltip.titleColor", "#ffc107");
                _configChartCountOfTakeaway.SetOption("plugins.tooltip.bodyColor", "#ffffff");
                _configChartCountOfTakeaway.SetOption("plugins.tooltip.borderColor", "#ffc107");
                _configChartCountOfTakeaway.SetOption("plugins.tooltip.borderWidth", 1);
                _configChartCountOfTakeaway.SetOption("plugins.legend.display", true);
                _configChartCountOfTakeaway.SetOption("plugins.legend.labels.color", "#adb5bd");
                _configChartCountOfTakeaway.SetOption("plugins.legend.labels.font.size", 15);
                _configChartCountOfTakeaway.SetOption("plugins.legend.position", "bottom");
            }
        }
        catch (Exception ex)
        {
            // An exception in one chart's block skips the remaining charts, while charts built
            // before it keep their new configs.
            await MessageBoxService.ShowOkAsync
            (
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message, nameof(GenerateCharts))
            );
        }
    }

    /// <summary>
    /// Serves both as the radio's ValueChanged handler and as the first-render load. It records the
    /// filter before fetching, so the radio shows the new choice even if the query fails.
    /// </summary>
    private async Task LoadUserRole(string selectedUserRole)
    {
        try
        {
            _selectedUserRole = selectedUserRole;

            // The filter is passed as-is: "user" from the first option, or the empty string from
            // All users.
            ReadModel<AuthUsersExtendModel>? result = await _authUsersExtendService.SelectByUserRole(selectedUserRole);
            // Success needs only a non-null list; out_err is not checked on this path.
            if (result != null && result.out_list != null)
            {
                // The whole list is replaced, which also discards any unsaved dropdown edits made
                // to the old row objects.
                list_userRole = result.out_list;
                StateHasChanged();
            }
            else
            {
                // On failure the previous list stays on screen and only the dialog appears.
                string result_out_err = result?.out_err ?? "";
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(result_out_err) ? "" : " " + _appState.T("Description") + ": " + result_out_err)
                );
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync
            (
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message, nameof(LoadUserRole))
            );
        }
    }

    /// <summary>
    /// Persists one row to STORAGE_LOCATION.Database through the auth-users service and treats a
    /// non-null out_value_str as success.
    /// </summary>
    private async Task Save(AuthUsersExtendModel item)
    {
        try
        {
            ScalarModel? result = await _authUsersExtendService.Save(item, STORAGE_LOCATION.Database);
            if (result != null && result.out_value_str != null)
            {
                // Nothing is reloaded after a save; the table keeps showing the in-memory row
                // whose UserRole the dropdown already changed.
                StateHasChanged();
            }
            else
            {
                // The failure dialog adds out_err only when it is non-empty, otherwise it shows
                // just the generic line.
                string result_out_err = result?.out_err ?? "";
                await MessageBoxService.ShowOkAsync
                (
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") +
                    (string.IsNullOrEmpty(result_out_err) ? "" : " " + _appState.T("Description") + ": " + result_out_err)
                );
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync
            (
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message, nameof(Save))
            );
        }
    }

    /// <summary>
    /// Handles a row's Save button: it hides every dropdown first, then saves only that row.
    /// </summary>
    private async Task OnSelectUserRole(AuthUsersExtendModel item)
    {
        _isVisibleSelectRole = false;

        // Other rows edited while the dropdowns were visible are not saved here; their changed
        // UserRole values live only in memory until the list is reloaded.
        await Save(item);

        // Re-renders after the await, so the cells show plain role text again.
        StateHasChanged();
    }

    /* LAYOUT */
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AuthorizeView chooses between the two fragments; both ignore the authentication state
        // passed in as context.
        builder.OpenComponent<AuthorizeView>(0);
        // Each method is wrapped as a RenderFragment<AuthenticationState> that returns the same
        // fragment for any state.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderAuthorized));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderNotAuthorized));
        builder.CloseComponent();
    }

    /// <summary>
    /// Dashboard layout: title, Role button, two rows of two chart columns, and the role modal, all
    /// nested in three divs that are closed at the end.
    /// </summary>
    private void RenderAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container px-0 pt-0 pt-lg-5 pb-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row justify-content-center");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12");

        // Title
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "position-relative mb-3");
        builder.OpenElement(8, "h1");
        builder.AddAttribute(9, "class", "text-center text-warning display-5 fw-bold m-0");
        builder.AddContent(10, _appState.T("Admin"));
        builder.CloseElement();
        builder.CloseElement();

        // Role button
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "position-relative mb-3 text-center");
        builder.OpenComponent<P11Button>(13);
        // The button only opens the modal; users were already loaded on first render, so opening
        // it triggers no fetch.
        builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isVisibleRoleModal = true));
        builder.AddAttribute(15, "AriaLabel", _appState.T("Role"));
        builder.AddAttribute(16, "Title", _appState.T("Role"));
        builder.AddAttribute(17, "CssClass", "btn btn-outline-warning fw-bold mt-1");
        builder.AddAttribute(18, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineWarning);
        builder.AddAttribute(19, "Size", Size.Medium);
        // Sequence numbers inside the child content start again at 0 because they belong to a
        // separate fragment builder.
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
        {
            content.AddMarkupContent(0, "<i class=\"bi bi-person-fill-gear\"></i> ");
            content.OpenElement(1, "span");
            content.AddAttribute(2, "class", "mt-2");
            content.AddContent(3, _appState.T("Role"));
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Charts
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "row g-3 mb-3");
        // Each chart column gets its own region sequence (23, 24, 27, 28), so the numbering inside
        // RenderChartColumn can repeat without clashing; the title string goes to _appState.T
        // inside.
        RenderChartColumn(builder, 23, "The number of orders", _configChartCountOfOrder);
        RenderChartColumn(builder, 24, "Income", _configChartSumTotalPrice);
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "row g-3 mb-3");
        RenderChartColumn(builder, 27, "Number of items sold", _configChartCountOfArticle);
        RenderChartColumn(builder, 28, "Where do customers order?", _configChartCountOfTakeaway);
        builder.CloseElement();

        // Role modal
        builder.OpenComponent<P11ModalNative>(29);
        builder.AddAttribute(30, "OnClose", EventCallback.Factory.Create(this, () => _isVisibleRoleModal = false));
        // idRole is a fresh Guid per component instance, so this modal's Id differs between
        // instances.
        builder.AddAttribute(31, "Id", idRole);
        builder.AddAttribute(32, "IsHeaderHide", false);
        builder.AddAttribute(33, "IsFooterHide", false);
        builder.AddAttribute(34, "NativeDevice", _appState.NativeDeviceType);
        builder.AddAttribute(35, "ShowHeaderSeparator", true);
        builder.AddAttribute(36, "CloseButtonText", _appState.T("Back"));
        // Only iOS gets a chevron icon on the close button; every other device type passes null.
        builder.AddAttribute(37, "CloseButtonIconCss", _appState.NativeDeviceType == NativeDevice.iOS ? "bi bi-chevron-left" : null);
        builder.AddAttribute(38, "AriaLabelledby", "specific-position-panel-settings");
        builder.AddAttribute(39, "Size", Size.Medium);
        builder.AddAttribute(40, "ShowDevelopmentErrors", true);
        builder.AddAttribute(41, "CssClassContent", "bg-dark border border-warning rounded-4");
        builder.AddAttribute(42, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
        builder.AddAttribute(43, "CssClassBody", "bg-gradient py-4");
        builder.AddAttribute(44, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
        // Visible and VisibleChanged form a two-way binding on _isVisibleRoleModal, and OnClose
        // also clears it.
        builder.AddAttribute(45, "Visible", _isVisibleRoleModal);
        builder.AddAttribute(46, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isVisibleRoleModal = value));
        builder.AddAttribute(47, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenElement(0, "h5");
            header.AddAttribute(1, "class", "modal-title text-warning fw-bold mb-0");
            header.AddContent(2, _appState.T("Change Roles"));
            header.CloseElement();
        }));
        // The body is rendered by RenderRoleModalBody, which reads _selectedUserRole and
        // list_userRole on every render.
        builder.AddAttribute(48, "BodyContent", (RenderFragment)RenderRoleModalBody);
        builder.CloseComponent();

        // These three closes match the container, row and column divs opened at the top.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one half-width column: a heading plus either the chart or, when config is null, a
    /// spinner. The region makes the caller's sequence number identify the column, so the numbers
    /// inside restart at 0 on every call.
    /// </summary>
    private void RenderChartColumn(RenderTreeBuilder builder, int sequence, string title, P11ChartConfig? config)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-12 col-md-6");
        builder.OpenElement(2, "h4");
        builder.AddAttribute(3, "class", "text-center text-warning fw-bold m-0");
        // The same title value goes through _appState.T for both the heading and the chart's
        // AriaLabel.
        builder.AddContent(4, _appState.T(title));
        builder.CloseElement();

        // A null config means GenerateCharts has not produced this chart yet, or never will in
        // this page instance if its source failed.
        if (config != null)
        {
            builder.OpenComponent<P11Chart>(5);
            builder.AddAttribute(6, "Config", config);
            // Every chart gets the same fixed 280px height.
            builder.AddAttribute(7, "Height", "280px");
            builder.AddAttribute(8, "AriaLabel", _appState.T(title));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "text-center w-100 my-4");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "spinner-border text-secondary");
            builder.AddAttribute(13, "role", "status");
            builder.AddAttribute(14, "style", "width: 3rem; height: 3rem;");
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "visually-hidden");
            builder.AddContent(17, _appState.T("Loading..."));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// Modal body: a two-option radio filter and, below it, the user table bound to list_userRole.
    /// </summary>
    private void RenderRoleModalBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<P11ButtonRadio<string>>(0);
        builder.AddAttribute(1, "Value", _selectedUserRole);
        // Changing the radio calls LoadUserRole with the option value, which refetches users for
        // that filter.
        builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, LoadUserRole));
        builder.AddAttribute(3, "ButtonVariant", ButtonVariant.Warning);
        builder.AddAttribute(4, "ButtonSize", Size.Medium);
        builder.AddAttribute(5, "CssClass", "mb-3");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(options =>
        {
            options.OpenComponent<P11ButtonRadioOption<string>>(0);
            options.AddAttribute(1, "Value", "user");
            options.AddAttribute(2, "Text", _appState.T("Users with role"));
            options.CloseComponent();

            options.OpenComponent<P11ButtonRadioOption<string>>(3);
            // The empty string is the value for the All users option.
            options.AddAttribute(4, "Value", "");
            options.AddAttribute(5, "Text", _appState.T("All users"));
            options.CloseComponent();
        }));
        builder.CloseComponent();

        // list_userRole starts as an empty list and is only ever replaced by a list checked to be
        // non-null, so this branch always renders the table.
        if (list_userRole != null)
        {
            builder.OpenComponent<P11Table<AuthUsersExtendModel>>(7);
            builder.AddAttribute(8, "Items", list_userRole);
            builder.AddAttribute(9, "IsStriped", true);
            builder.AddAttribute(10, "IsHoverable", true);
            builder.AddAttribute(11, "IsBordered", false);
            builder.AddAttribute(12, "IsResponsive", true);
            builder.AddAttribute(13, "CssClass", "table table-dark table-hover align-middle mb-0 border border-warning rounded-3 shadow overflow-hidden");
            // RenderUserColumns declares the columns as child content of the table.
            builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderUserColumns);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Defines four columns; each CellContent is a RenderFragment&lt;AuthUsersExtendModel&gt;
    /// called once per row with that row's item.
    /// </summary>
    private void RenderUserColumns(RenderTreeBuilder builder)
    {
        // Picture
        builder.OpenComponent<P11Column<AuthUsersExtendModel>>(0);
        builder.AddAttribute(1, "Header", _appState.T("Picture"));
        builder.AddAttribute(2, "CellContent", (RenderFragment<AuthUsersExtendModel>)(item => cell =>
        {
            // Rows without a thumbnail get a fixed placeholder image, and the early return skips
            // the data-URI element.
            if (string.IsNullOrEmpty(item.imgJpegThumbnail))
            {
                cell.AddMarkupContent(0, "<img src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\" width=\"50\" height=\"50\" class=\"img-thumbnail rounded-circle me-3 border-warning\">");
                return;
            }

            cell.OpenElement(1, "img");
            // Builds a data URI from the stored base64 text, taking the MIME type from
            // Appl.DetectMimeFromBase64 rather than assuming one format.
            cell.AddAttribute(2, "src", "data:" + Appl.DetectMimeFromBase64(item.imgJpegThumbnail) + ";base64," + item.imgJpegThumbnail);
            cell.AddAttribute(3, "class", "img-thumbnail rounded-circle me-3 border-warning");
            cell.AddAttribute(4, "alt", item.DisplayName);
            cell.AddAttribute(5, "width", "50");
            cell.AddAttribute(6, "height", "50");
            cell.CloseElement();
        }));
        builder.CloseComponent();

        // Name
        builder.OpenComponent<P11Column<AuthUsersExtendModel>>(3);
        builder.AddAttribute(4, "Header", _appState.T("Name"));
        builder.AddAttribute(5, "CellContent", (RenderFragment<AuthUsersExtendModel>)(item => cell =>
        {
            cell.OpenElement(0, "span");
            cell.AddAttribute(1, "class", "fw-semibold text-light");
            cell.AddContent(2, item.DisplayName);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        // Role
        builder.OpenComponent<P11Column<AuthUsersExtendModel>>(6);
        builder.AddAttribute(7, "Header", _appState.T("Role"));
        builder.AddAttribute(8, "CellContent", (RenderFragment<AuthUsersExtendModel>)(item => cell =>
        {
            // While the page-wide edit flag is on, every row shows a dropdown; otherwise the
            // stored role is shown as text.
            if (_isVisibleSelectRole)
            {
                cell.OpenComponent<P11Select<string, string>>(0);
                cell.AddAttribute(1, "CssClass", "form-select form-select-sm w-auto bg-dark text-light border-warning");
                cell.AddAttribute(2, "AriaLabel", _appState.T("Select user role"));
                cell.AddAttribute(3, "Value", item.UserRole);
                // Choosing a role only sets item.UserRole on the in-memory row; nothing is saved
                // until that row's Save button is clicked.
                cell.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, value => item.UserRole = value));
                cell.AddAttribute(5, "ValueExpression", (Expression<Func<string>>)(() => item.UserRole));
                cell.AddAttribute(6, "ChildContent", (RenderFragment)(roles =>
                {
                    // The option values are the stored role strings; the second argument is
                    // display text passed through _appState.T.
                    RenderRoleOption(roles, 0, "user", "User");
                    RenderRoleOption(roles, 1, "kitchenstaff", "Kitchenstaff");
                    RenderRoleOption(roles, 2, "cashier", "Cashier");
                    RenderRoleOption(roles, 3, "statusboard", "Status board");
                    RenderRoleOption(roles, 4, "manager", "Manager");
                    RenderRoleOption(roles, 5, "admin", "Admin");
                }));
                cell.CloseComponent();
                return;
            }

            // The read-only view shows the raw UserRole value, not the option's display text.
            cell.OpenElement(7, "span");
            cell.AddAttribute(8, "class", "fw-semibold text-light");
            cell.AddContent(9, item.UserRole);
            cell.CloseElement();
        }));
        builder.CloseComponent();

        // Actions
        builder.OpenComponent<P11Column<AuthUsersExtendModel>>(9);
        // The actions column has an empty header.
        builder.AddAttribute(10, "Header", "");
        builder.AddAttribute(11, "CellContent", (RenderFragment<AuthUsersExtendModel>)(item => cell =>
        {
            cell.OpenElement(0, "div");
            cell.AddAttribute(1, "class", "d-flex justify-content-center gap-2");

            cell.OpenComponent<P11Button>(2);
            // Edit turns on the dropdowns for all rows, not just this one.
            cell.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isVisibleSelectRole = true));
            cell.AddAttribute(4, "AriaLabel", _appState.T("Edit"));
            cell.AddAttribute(5, "Title", _appState.T("Edit"));
            cell.AddAttribute(6, "CssClass", "btn btn-outline-warning fw-bold mt-1");
            cell.AddAttribute(7, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineWarning);
            cell.AddAttribute(8, "Size", Size.Medium);
            cell.AddAttribute(9, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(0, "<i class=\"bi bi-pencil\"></i>")));
            cell.CloseComponent();

            cell.OpenComponent<P11Button>(10);
            // Save passes this row's item, the same object the dropdown edited.
            cell.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectUserRole(item)));
            cell.AddAttribute(12, "AriaLabel", _appState.T("Save"));
            cell.AddAttribute(13, "Title", _appState.T("Save"));
            cell.AddAttribute(14, "CssClass", "btn btn-outline-warning fw-bold mt-1");
            cell.AddAttribute(15, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineWarning);
            cell.AddAttribute(16, "Size", Size.Medium);
            cell.AddAttribute(17, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(0, "<i class=\"bi bi-save\"></i>")));
            cell.CloseComponent();

            cell.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps one option in its own region so every call can reuse sequence numbers 0 to 2, while
    /// the caller's numbers 0 to 5 keep the options apart.
    /// </summary>
    private void RenderRoleOption(RenderTreeBuilder builder, int sequence, string value, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "option");
        builder.AddAttribute(1, "value", value);
        builder.AddContent(2, _appState.T(text));
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shown by AuthorizeView when the user is not authorized: a centred heading and a hint, both
    /// fixed keys passed through _appState.T.
    /// </summary>
    private void RenderNotAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-content-center align-items-center text-center");
        // A minimum height of 80vh keeps the message vertically centred across most of the
        // viewport.
        builder.AddAttribute(2, "style", "min-height: 80vh;");
        builder.OpenElement(3, "div");

        builder.OpenElement(4, "h2");
        builder.AddAttribute(5, "class", "fw-bold mb-3 text-warning");
        builder.AddContent(6, _appState.T("Niste ulogovani"));
        builder.CloseElement();

        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "mb-4 text-warning");
        builder.AddContent(9, _appState.T("Ulogujte se da biste nastavili"));
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
