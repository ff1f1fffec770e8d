/*
 * Renders the cart page at /cart from the items held in the shared DrawerService, lets the user
 * change quantities, pick takeaway or eating in, and enter a location, then places the order.
 * Rendering is written by hand in BuildRenderTree, and every button callback changes DrawerService
 * state. The component subscribes to the service's OnChange event in OnInitialized so the page
 * re-renders after those changes, and it unsubscribes in Dispose. SendOrder first saves an order
 * record through OrdersService, then saves one cart record per drawer article through CartService,
 * linked to that order and to the article's location row. On success it clears the cart, resets
 * the form and goes to /userhome, and any failure is shown in a message box rather than thrown.
 */
using Extensions.Services.AppState;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI;
using nortetix.UI.Services;
using pE.DbApp.Models;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.SqlClient;
using pE.Utility;
using Shared.Services.App;
using Shared.Services.Db;

namespace Shared.Pages;

[Route("/cart")]
public class Cart : ComponentBase, IDisposable
{
    [Parameter]
    public string? Error { get; set; }

    [Inject]
    private IToastService _toastService { get; set; }

    [Inject]
    private IMessageBoxService MessageBoxService { get; set; }

    [Inject]
    private IDamBase _dam { get; set; }

    [Inject]
    protected IAppState _appState { get; set; }

    [Inject]
    private IGlobalStateBase _globalState { get; set; }

    [Inject]
    protected NavigationManager Navigation { get; set; }

    /// <summary>
    /// Holds the cart contents for the page: the raw article list that SendOrder iterates, the
    /// grouped view that is rendered, and the price total.
    /// </summary>
    [Inject]
    private DrawerService _drawerService { get; set; }

    [Inject]
    private CartService _cartService { get; set; }

    [Inject]
    private OrdersService _ordersService { get; set; }

    [Inject]
    private ArticleLocationService _articleLocationService { get; set; }

    protected override void OnInitialized()
    {
        // Without this subscription the page would not re-render when the drawer's contents
        // change. It must stay paired with the removal in Dispose, or the service would keep
        // calling StateHasChanged on a disposed component.
        _drawerService.OnChange += StateHasChanged;
    }

    public void Dispose()
    {
        // The same method group gives an equal delegate, so this removes exactly the handler added
        // in OnInitialized.
        _drawerService.OnChange -= StateHasChanged;
    }

    /// <summary>
    /// Bound to the packaging radio, where true is "Takeaway" and false is "For here". It starts as
    /// true and is set back to true after a successful order.
    /// </summary>
    bool Takeaway { get; set; } = true;

    /// <summary>
    /// Bound to the location input and sent unchanged as the order's DeliveryAddress. It starts as
    /// a single space and is restored to that value after a successful order.
    /// </summary>
    string DeliveryAddress { get; set; } = " ";

    /// <summary>
    /// Runs when the Order button is clicked. The order is saved first, and cart rows are written
    /// only if that save succeeds. Every failure path ends in a message box, and only full
    /// completion of the try block clears the cart and leaves the page.
    /// </summary>
    private async Task SendOrder()
    {
        try
        {
            OrdersModel itemSaveOrders = new OrdersModel();
            itemSaveOrders.DisplayName = _appState.Alias;
            itemSaveOrders.Takeaway = Takeaway;
            itemSaveOrders.DeliveryAddress = DeliveryAddress;
            // default(OrderStatusEnum) is the enum value 0, so ToString gives the name of the
            // member with value 0, or "0" if no member has that value.
            itemSaveOrders.OrderStatus = default(OrderStatusEnum).ToString();
            itemSaveOrders.AuthUsers_UnixTS = _appState.UnixTS;
            itemSaveOrders.Int__Location_UnixTS = _appState.Location_UnixTS;
            // Success means a non-null result with an empty out_err. Any other result goes to the
            // else branch.
            ScalarModel? scalarModel = await _ordersService.Save(itemSaveOrders);
            if (scalarModel != null && string.IsNullOrEmpty(scalarModel.out_err))
            {
                // Iterates the drawer's raw article list, not the grouped view used for rendering,
                // so one cart record is saved per list entry.
                foreach(ArticleModel article in _drawerService.ListArticle)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(5));
                    CartModel itemSaveCart = new CartModel();
                    // Looks up the article-location row for this article at the user's current
                    // location. ArticleLocation_UnixTS is set only when the lookup succeeds. An
                    // empty out_list makes First throw, and that exception is handled by the catch
                    // below.
                    ReadModel<ArticleLocationModel>? readModelArticleLocation = await _articleLocationService.SelectByArticleLocation_UnixTS(article.UnixTS, _appState.Location_UnixTS);
                    if (readModelArticleLocation != null && string.IsNullOrEmpty(readModelArticleLocation.out_err))
                    {
                        itemSaveCart.ArticleLocation_UnixTS = readModelArticleLocation.out_list.First().UnixTS;
                    }
                    itemSaveCart.Quantity = _drawerService.ListArticle.Count();
                    // Links the cart row to the order through the order model's UnixTS.
                    itemSaveCart.Orders_UnixTS = itemSaveOrders.UnixTS;
                    itemSaveCart.CartStatus = default(CartStatusEnum).ToString();
                    itemSaveCart.PriceTotal = _drawerService.TotalPrice();
                    scalarModel = await _cartService.Save(itemSaveCart);
                    // The condition reduces to a null result or a non-empty out_err. When the
                    // result is null, outErr becomes an empty string before it is passed to
                    // ErrorHelper.
                    if (scalarModel == null || (scalarModel != null && !string.IsNullOrEmpty(scalarModel.out_err)))
                    {
                        string outErr = scalarModel != null ? scalarModel.out_err : string.Empty;
                        await MessageBoxService.ShowOkAsync($"{_appState.T("Error")}", $"{_appState.T($"An unexpected error has occurred. Please contact support.")}{_appState.T("Info")}: {ErrorHelper.GetErrorContext(outErr)}");
                    }
                }
            }
            else
            {
                string outErr = scalarModel != null ? scalarModel.out_err : string.Empty;
                // The translated "Descrition" label and out_err are appended only when out_err is
                // non-empty. Otherwise the message ends after "An unexpected error occurred."
                await MessageBoxService.ShowOkAsync($"{_appState.T("Error")}", $"{_appState.T(_appState.T($"An unexpected error occurred.{(string.IsNullOrEmpty(outErr) ? "" : $" {_appState.T("Descrition")}: {outErr}")}"))}");
                // Returns before the cart is cleared, so the drawer keeps its items if the order
                // record could not be saved.
                return;
            }

            // The confirmation box is awaited, so clearing the cart and navigating happen after
            // this call completes.
            await MessageBoxService.ShowOkAsync($"{_appState.T("Order has been sent")}", $"{_appState.T("Thank you for your trust, your order will be ready shortly.")}");
            _drawerService.ClearCart();
            Takeaway = true;
            DeliveryAddress = " ";
            Navigation.NavigateTo("/userhome");
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync($"{_appState.T("Error")}", $"{_appState.T($"An unexpected error has occurred. Please contact support.")}{_appState.T("Info")}: {ErrorHelper.GetErrorContext(ex.Message)}");
        }
    }

    /// <summary>
    /// The markup is built by hand with literal sequence numbers. The numbers inside the foreach
    /// repeat on every iteration, which is how Blazor matches loop output between renders. Each
    /// OpenElement must be matched by a CloseElement in the same order, so the nesting follows the
    /// closing calls exactly.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Outer container, row and col-12, closed by the last three CloseElement calls at the end
        // of the method.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container my-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-12");

        builder.OpenElement(6, "h1");
        builder.AddAttribute(7, "class", "mb-4 text-warning text-uppercase fw-bold");
        builder.AddContent(8, _appState.T("Your cart"));
        builder.CloseElement();

        // Back button
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "container py-4");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "d-flex justify-content-between align-items-center mb-3");
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "class", "btn btn-outline-warning");
        // Uses NavManager, a second injected NavigationManager, rather than the Navigation
        // property that SendOrder uses.
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavManager.NavigateTo("/userhome")));
        builder.AddContent(17, _appState.T("Back"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Cart items
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "row");
        // GetGroupedItems yields one (item, quantity) pair per entry it groups. C# gives each
        // foreach iteration a fresh item variable, so each card's buttons act on their own
        // article.
        foreach (var (item, quantity) in _drawerService.GetGroupedItems())
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-12 col-sm-6 col-lg-4 d-flex mb-4");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "w-100");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "card rounded-4 shadow-sm border-warning bg-dark bg-opacity-50 text-light h-100");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "card-body d-flex flex-column");

            builder.OpenElement(29, "h5");
            builder.AddAttribute(30, "class", "fw-bold text-warning text-uppercase mb-2 text-center");
            builder.AddContent(31, item.DisplayName);
            builder.CloseElement();

            builder.OpenElement(33, "p");
            builder.AddAttribute(34, "class", "small mb-3 text-light flex-grow-1 text-center");
            builder.AddContent(35, item.Details);
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "mt-auto");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex justify-content-between align-items-center mb-2");
            builder.OpenElement(41, "span");
            builder.AddAttribute(42, "class", "fw-bold text-warning fs-5");
            // The price is added as raw content with no currency formatting.
            builder.AddContent(43, item.Int__Price);
            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "input-group");
            builder.AddAttribute(47, "style", "width: 140px;");
            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "class", "btn btn-outline-warning border-warning");
            // Decreases the quantity of the article identified by its UnixTS. Because the
            // EventCallback targets this component, it re-renders after the call, in addition to
            // any OnChange notification.
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.DecreaseQuantity(item.UnixTS)));
            builder.AddContent(51, "-");
            builder.CloseElement();
            builder.OpenElement(53, "input");
            builder.AddAttribute(54, "type", "text");
            builder.AddAttribute(55, "class", "form-control bg-dark text-light border-warning text-center");
            // Shows the grouped quantity. The input is readonly, so the count changes only through
            // the "-" and "+" buttons.
            builder.AddAttribute(56, "value", quantity);
            builder.AddAttribute(57, "readonly");
            builder.CloseElement();
            builder.OpenElement(59, "button");
            builder.AddAttribute(60, "class", "btn btn-outline-warning border-warning");
            // Adds the same article object again to increase its count.
            builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.AddItem(item)));
            builder.AddContent(62, "+");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "d-flex justify-content-center");
            builder.OpenElement(66, "button");
            builder.AddAttribute(67, "class", "btn btn-outline-danger btn-sm w-100");
            // Removes the article identified by its UnixTS through the drawer service.
            builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.RemoveItem(item.UnixTS)));
            builder.AddContent(69, _appState.T("Remove from cart"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        // Order information
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "row mt-4 mb-6");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "col-12");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "card rounded-4 shadow-sm border-warning bg-dark bg-opacity-50 text-light");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "card-body");
        builder.OpenElement(79, "h4");
        builder.AddAttribute(80, "class", "text-warning text-uppercase fw-bold mb-4 text-center");
        builder.AddContent(81, _appState.T("Order information"));
        builder.CloseElement();

        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "bg-dark rounded-3 border border-warning p-3 p-sm-4 p-md-5 mb-4");

        // Packaging
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "d-flex flex-column flex-sm-row justify-content-between align-items-start align-items-sm-center mb-3 mb-sm-4");
        builder.OpenElement(87, "span");
        builder.AddAttribute(88, "class", "text-light fw-bold fs-6 mb-1 mb-sm-0");
        builder.AddContent(89, _appState.T("Packaging:"));
        builder.CloseElement();
        // Two-way binding through Value and ValueChanged: the callback assigns the chosen option
        // to Takeaway, and the page re-renders with the new value.
        builder.OpenComponent<P11Radio<bool>>(91);
        builder.AddComponentParameter(92, "Value", Takeaway);
        builder.AddComponentParameter(93, "ValueChanged", EventCallback.Factory.Create<bool>(this, res => Takeaway = res));
        builder.AddComponentParameter(94, "CssClass", "d-flex gap-3 text-warning fw-bold");
        // ChildContent is passed as a RenderFragment that declares two options, true for
        // "Takeaway" and false for "For here".
        builder.AddAttribute(95, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenComponent<P11RadioOption<bool>>(96);
            childBuilder.AddComponentParameter(97, "Text", _appState.T("Takeaway"));
            childBuilder.AddComponentParameter(98, "Value", true);
            childBuilder.CloseComponent();
            childBuilder.OpenComponent<P11RadioOption<bool>>(100);
            childBuilder.AddComponentParameter(101, "Text", _appState.T("For here"));
            childBuilder.AddComponentParameter(102, "Value", false);
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Customer
        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "d-flex flex-column flex-sm-row justify-content-between align-items-start align-items-sm-center mb-3 mb-sm-4");
        builder.OpenElement(106, "span");
        builder.AddAttribute(107, "class", "text-light fw-bold fs-6 mb-1 mb-sm-0");
        builder.AddContent(108, _appState.T("Customer:"));
        builder.CloseElement();
        builder.OpenElement(110, "span");
        builder.AddAttribute(111, "class", "text-warning fw-bold fs-6 text-sm-end text-break");
        // Shows the same alias that SendOrder stores as the order's DisplayName.
        builder.AddContent(112, _appState.Alias);
        builder.CloseElement();
        builder.CloseElement();

        // Location
        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "d-flex flex-column flex-sm-row justify-content-between align-items-start align-items-sm-center mb-3 mb-sm-4");
        builder.OpenElement(116, "span");
        builder.AddAttribute(117, "class", "text-light fw-bold fs-6 mb-1 mb-sm-0");
        builder.AddContent(118, _appState.T("Location:"));
        builder.CloseElement();
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "d-flex flex-column flex-sm-row align-items-start align-items-sm-center gap-2 text-sm-end w-50");
        // Bound to DeliveryAddress through Value and ValueChanged, so each change the input
        // reports is written to the property.
        builder.OpenComponent<P11Input<string>>(122);
        builder.AddComponentParameter(123, "Label", _appState.T("Enter location"));
        builder.AddComponentParameter(124, "UseFloatingLabel", true);
        builder.AddComponentParameter(125, "CssClass", "bg-dark text-light border-warning flex-grow-1");
        builder.AddComponentParameter(126, "Value", DeliveryAddress);
        builder.AddComponentParameter(127, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DeliveryAddress = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Total
        builder.OpenElement(129, "div");
        builder.AddAttribute(130, "class", "d-flex flex-column flex-sm-row justify-content-between align-items-start align-items-sm-center pt-2 border-top border-warning");
        builder.OpenElement(131, "span");
        builder.AddAttribute(132, "class", "text-light fw-bold fs-5 fs-sm-5 mb-1 mb-sm-0");
        builder.AddContent(133, _appState.T("Total to pay:"));
        builder.CloseElement();
        builder.OpenElement(135, "span");
        builder.AddAttribute(136, "class", "fw-bold fs-4 fs-sm-3 text-warning");
        // The total is recomputed from the drawer on every render, so it follows quantity changes
        // immediately.
        builder.AddContent(137, _drawerService.TotalPrice());
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // Order button
        builder.OpenElement(139, "div");
        builder.AddAttribute(140, "class", "d-grid");
        builder.OpenElement(141, "button");
        builder.AddAttribute(142, "class", "btn btn-warning btn-lg fw-bold text-dark text-uppercase rounded-4 py-2 py-sm-3");
        // SendOrder is async, so the EventCallback awaits its task and re-renders the component
        // when it finishes.
        builder.AddAttribute(143, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendOrder));
        // As the drawer's Cart button: an empty cart, reached through the menu, cannot be ordered.
        builder.AddAttribute(145, "disabled", !_drawerService.GetGroupedItems().Any());
        builder.AddContent(144, _appState.T("Order"));
        builder.CloseElement();
        builder.CloseElement();

        // Closes, in order, the card body, the card, the col-12 and the row of the order
        // information section.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the outer col-12, row and container opened at the start of the method.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Used only by the Back button's handler.
    /// </summary>
    [Inject]
    private NavigationManager NavManager { get; set; }
}
