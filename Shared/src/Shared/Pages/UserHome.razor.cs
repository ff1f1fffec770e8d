/*
 * Builds the /userhome page by hand in a render tree. Signed-in users see a heading, a location
 * form and a cart drawer, and everyone else sees a fixed notice. The cart is rendered twice: a
 * right-hand drawer for large screens and a left-hand one for smaller screens. Both drawers are
 * bound to the single isDrawerOpen flag, so they open and close together. Items and totals are
 * read from the injected drawer service on every render. The component subscribes to that
 * service's events in OnInitialized and unsubscribes in Dispose: an added article opens the
 * drawer, and any change triggers a re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI;
using pE.DbApp.Models;
using pE.Services.AppState;
using Shared.Services.App;

namespace Shared.Pages;
[Route("/userhome")]  
public class UserHome : ComponentBase, IDisposable
{

    [Inject]
    protected DrawerService _drawerService { get; set; } = null!;
    [Inject]
    protected NavigationManager _navigation { get; set; } = null!;
    [Inject]
    private IAppStateBase _appState { get; set; } = null!;

    /// <summary>
    /// Shared visibility flag for both drawers. It is set by the drawer's VisibleChanged callback,
    /// by the "Delete all" handlers, by HandleDrawerChange and by CloseDrawer.
    /// </summary>
    private bool isDrawerOpen = false;


    /// <summary>
    /// Each drawer instance gets its own identifier, so the desktop and mobile drawers can be told
    /// apart. The identifiers are fixed for the lifetime of this component instance.
    /// </summary>
    private Guid idDesktopDrawer = Guid.NewGuid(); 
    private Guid idMobileDrawer = Guid.NewGuid();   

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AuthorizeView picks the Authorized or NotAuthorized fragment from the current
        // authentication state. The state passed in as context is not read by either fragment.
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "container px-0 pt-0 pt-lg-5 pb-5");
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "row justify-content-center");
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "col-12");
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "tab-pane fade show active");
            content.AddAttribute(8, "id", "locations");
            content.AddAttribute(9, "role", "tabpanel");
            content.OpenElement(10, "h1");
            content.AddAttribute(11, "class", "text-center text-warning display-5 fw-bold mb-0 mb-lg-3");
            // Every visible label in this component goes through _appState.T. The text passed in
            // here is the argument given to it.
            content.AddContent(12, _appState.T("Create your ideal meal."));
            content.CloseElement();
            content.OpenElement(13, "div");
            content.AddAttribute(14, "class", "text-center bg-dark bg-opacity-50 rounded");
            content.OpenComponent<Forms.Location>(15);
            // AutoOpenSingleLocation is passed as true to the Location form. Its effect is
            // determined inside that component.
            content.AddComponentParameter(16, "AutoOpenSingleLocation", true);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(17, "div");
            // Bootstrap's d-none d-lg-block shows this wrapper only at the large breakpoint and
            // above. The d-lg-none wrapper below is the exact opposite, so only one drawer is
            // visible at any width.
            content.AddAttribute(18, "class", "d-none d-lg-block");
            // RenderDrawer and the cart builders restart their sequence numbers at 0. Wrapping
            // each call in a region gives those numbers their own scope, so they cannot collide
            // with the 17–22 used by this fragment when the renderer diffs.
            content.OpenRegion(19);
            RenderDrawer(content, idDesktopDrawer, DrawerPosition.Right, RenderDesktopCart);
            content.CloseRegion();
            content.CloseElement();

            content.OpenElement(20, "div");
            content.AddAttribute(21, "class", "d-lg-none");
            content.OpenRegion(22);
            // The mobile drawer uses the same settings as the desktop one. Only the id, the side
            // it slides in from and the cart layout it receives differ.
            RenderDrawer(content, idMobileDrawer, DrawerPosition.Left, RenderMobileCart);
            content.CloseRegion();
            content.CloseElement();
        }));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
        {
            // A static markup block with no localisation. The \r\n inside it is ordinary
            // whitespace in the HTML and does not affect layout.
            content.AddMarkupContent(0, "<div class=\"d-flex justify-content-center align-items-center\" style=\"height: 100vh;\"><div class=\"alert alert-dark shadow-lg text-center\" role=\"alert\" style=\"max-width: 400px;\"><h4 class=\"alert-heading\">Info!</h4>\r\n                <p>You are not logged in! Please log in or register to be able to use the application.</p></div></div>");
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits one drawer component with a fixed set of options. Overlay, close button, scroll lock,
    /// focus trap and outside-click closing are all turned off, so visibility is changed only
    /// through the Visible binding.
    /// </summary>
    private void RenderDrawer(RenderTreeBuilder builder, Guid id, DrawerPosition position, RenderFragment childContent)
    {
        builder.OpenComponent<P11DrawerNative>(0);
        builder.AddComponentParameter(1, "Id", id);
        builder.AddComponentParameter(2, "Position", position);
        builder.AddComponentParameter(3, "HasOverlay", false);
        builder.AddComponentParameter(4, "AriaLabel", "Vasa korpa");
        builder.AddComponentParameter(5, "ShowCloseButton", false);
        builder.AddComponentParameter(6, "PreventScroll", false);
        builder.AddComponentParameter(7, "EnableFocusTrap", false);
        builder.AddComponentParameter(8, "CloseOnOutsideClick", false);
        builder.AddComponentParameter(9, "CssClass", "bg-dark bg-opacity-75 border-end border-3 border-warning shadow-lg");
        // Visible and VisibleChanged form a two-way binding with isDrawerOpen. Because the
        // callback is created with this as receiver, Blazor re-renders this component after the
        // drawer reports a change.
        builder.AddComponentParameter(10, "Visible", isDrawerOpen);
        builder.AddComponentParameter(11, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => isDrawerOpen = value));
        // The cart builder method group is passed as a RenderFragment. It is called whenever the
        // drawer renders its content, so the cart is read fresh each time.
        builder.AddAttribute(12, "ChildContent", childContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Desktop cart layout with a heading, one card per grouped item, a total and two action
    /// buttons. Prices are shown without a currency suffix here.
    /// </summary>
    private void RenderDesktopCart(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "p-3 h-100 d-flex flex-column bg-dark pt-5");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "text-center mb-4 pt-5");
        builder.OpenElement(4, "h4");
        builder.AddAttribute(5, "class", "text-warning fw-bold mb-2");
        builder.AddContent(6, _appState.T("Cart Contents"));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "flex-grow-1");
        // GetGroupedItems yields (item, count) pairs. The same sequence numbers repeat on each
        // iteration, so without keys Blazor matches cards by position when the list changes.
        foreach (var (item, count) in _drawerService.GetGroupedItems())
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card rounded-4 border-warning bg-black bg-opacity-50 text-light mb-3");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body py-2");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "d-flex justify-content-between align-items-center");
            builder.OpenElement(15, "h6");
            builder.AddAttribute(16, "class", "fw-bold text-warning text-uppercase mb-0 small");
            builder.AddContent(17, item.DisplayName);
            builder.CloseElement();
            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "fw-bold text-warning small");
            builder.AddContent(20, item.Int__Price);
            builder.CloseElement();
            builder.OpenElement(21, "span");
            builder.AddAttribute(22, "class", "badge bg-warning text-dark small");
            builder.AddContent(23, "×");
            builder.AddContent(24, count);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "d-flex justify-content-center gap-3 mt-2");
            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "class", "btn btn-outline-warning btn-sm");
            // Each lambda captures the current iteration's item, since C# foreach variables are
            // per-iteration. Decrease and remove act on the item's UnixTS value, while add passes
            // the whole item back.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.DecreaseQuantity(item.UnixTS)));
            builder.AddContent(30, "-");
            builder.CloseElement();
            builder.OpenElement(31, "button");
            builder.AddAttribute(32, "class", "btn btn-outline-warning btn-sm");
            // Passing the existing item to AddItem adds one more of the same article, which raises
            // that group's count. As an example, a group shown as ×2 becomes ×3 on the next
            // render.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.AddItem(item)));
            builder.AddContent(34, "+");
            builder.CloseElement();
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "class", "btn btn-outline-danger btn-sm");
            // The item is removed before CloseDrawer runs, so CloseDrawer's emptiness check sees
            // the updated cart. With two groups, removing one leaves the drawer open; removing the
            // last group closes it.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                _drawerService.RemoveItem(item.UnixTS);
                CloseDrawer();
            }));
            builder.AddContent(38, _appState.T("Remove"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "border-top border-warning pt-3 mb-3");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "d-flex justify-content-between align-items-center");
        builder.OpenElement(43, "span");
        builder.AddAttribute(44, "class", "fw-bold text-light");
        builder.AddContent(45, _appState.T("Total:"));
        builder.CloseElement();
        builder.OpenElement(46, "span");
        builder.AddAttribute(47, "class", "fw-bold fs-5 text-warning");
        // The total comes from the service at render time; this component computes nothing itself.
        builder.AddContent(48, _drawerService.TotalPrice());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "d-flex gap-1");
        builder.OpenElement(51, "button");
        builder.AddAttribute(52, "class", "btn btn-warning flex-grow-1 py-0 fw-bold text-dark rounded-5 small");
        builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo("/cart", false, false)));
        // The grouped items are enumerated again here. The Cart button is disabled when that
        // enumeration yields nothing, that is, when the cart is empty.
        builder.AddAttribute(54, "disabled", !_drawerService.GetGroupedItems().Any());
        builder.AddContent(55, _appState.T("Cart"));
        builder.CloseElement();
        builder.OpenElement(56, "button");
        builder.AddAttribute(57, "class", "btn btn-outline-danger flex-grow-1 py-0 fw-bold rounded-5 small");
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            // Emptying the cart sets the flag directly rather than going through CloseDrawer. The
            // EventCallback receiver then re-renders the component, so both drawers hide.
            _drawerService.ClearCart();
            isDrawerOpen = false;
        }));
        builder.AddContent(59, _appState.T("Delete all"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Mobile cart layout. Unlike the desktop version, it adds an " RSD" suffix to prices, makes
    /// the item list scrollable, shows a trash icon instead of a "+" button, and uses smaller
    /// spacing.
    /// </summary>
    private void RenderMobileCart(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column h-100 bg-dark");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "text-center");
        builder.OpenElement(4, "h4");
        builder.AddAttribute(5, "class", "text-warning fw-bold mb-2");
        builder.AddContent(6, _appState.T("Cart Contents"));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "flex-grow-1 overflow-auto p-1");
        foreach (var (item, count) in _drawerService.GetGroupedItems())
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card border-warning bg-black bg-opacity-25 text-light mb-1");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body p-1");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "d-flex justify-content-between align-items-center");
            builder.OpenElement(15, "h6");
            builder.AddAttribute(16, "class", "fw-bold text-warning text-uppercase mb-0 small text-truncate flex-grow-1 pe-2");
            builder.AddContent(17, item.DisplayName);
            builder.CloseElement();
            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "fw-bold text-warning small pe-2");
            builder.AddContent(20, item.Int__Price);
            builder.AddContent(21, " RSD");
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "d-flex gap-1");
            builder.OpenElement(24, "button");
            builder.AddAttribute(25, "class", "btn btn-outline-warning btn-sm p-0 d-flex align-items-center justify-content-center ");
            builder.AddAttribute(26, "style", "width: 25px; height: 25px;");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.DecreaseQuantity(item.UnixTS)));
            builder.AddContent(28, "-");
            builder.CloseElement();
            builder.OpenElement(29, "span");
            builder.AddAttribute(30, "class", "badge bg-warning text-dark small rounded-3");
            builder.AddContent(31, "x ");
            builder.AddContent(32, count);
            builder.CloseElement();
            builder.OpenElement(33, "button");
            builder.AddAttribute(34, "class", "btn btn-outline-danger btn-sm p-0 d-flex align-items-center justify-content-center ");
            builder.AddAttribute(35, "style", "width: 25px; height: 25px;");
            // This handler itself does not call CloseDrawer. The flag is left as it was, so the
            // drawer stays open unless another event changes it.
            builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _drawerService.RemoveItem(item.UnixTS)));
            builder.AddMarkupContent(37, "<i class=\"bi bi-trash\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "flex-shrink-0 border-top border-warning p-1");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "d-flex justify-content-between align-items-center mb-1");
        builder.OpenElement(42, "span");
        builder.AddAttribute(43, "class", "fw-bold text-light small");
        builder.AddContent(44, _appState.T("Total:"));
        builder.CloseElement();
        builder.OpenElement(45, "span");
        builder.AddAttribute(46, "class", "fw-bold text-warning small");
        // The total is printed with the same " RSD" suffix as the item prices in this layout.
        builder.AddContent(47, _drawerService.TotalPrice());
        builder.AddContent(48, " RSD");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "d-flex gap-1");
        builder.OpenElement(51, "button");
        builder.AddAttribute(52, "class", "btn btn-warning flex-grow-1 py-0 fw-bold text-dark rounded-5 medium");
        builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo("/cart", false, false)));
        builder.AddAttribute(54, "disabled", !_drawerService.GetGroupedItems().Any());
        builder.AddContent(55, _appState.T("Cart"));
        builder.CloseElement();
        builder.OpenElement(56, "button");
        builder.AddAttribute(57, "class", "btn btn-outline-danger flex-grow-1 py-0 fw-bold rounded-5 medium");
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            _drawerService.ClearCart();
            // Same as the desktop "Delete all": the cart is cleared and the shared flag is reset
            // in one step.
            isDrawerOpen = false;
        }));
        builder.AddContent(59, _appState.T("Delete all"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Subscribes three handlers to the drawer service. OnChange calls StateHasChanged directly,
    /// while the two other handlers route their re-render through InvokeAsync.
    /// </summary>
    protected override void OnInitialized()
    {
        _drawerService.OnDrawerAddArticle += HandleDrawerChange;
        _drawerService.OnDrawerStateChanged += HandleDrawerStateChanged;
        _drawerService.OnChange += StateHasChanged;
    }
    /// <summary>
    /// Removes exactly the handlers added in OnInitialized, so the service holds no references to
    /// this component once it is disposed.
    /// </summary>
    public void Dispose()
    {
        _drawerService.OnDrawerAddArticle -= HandleDrawerChange;
        _drawerService.OnDrawerStateChanged -= HandleDrawerStateChanged;
        _drawerService.OnChange -= StateHasChanged;
    }
    /// <summary>
    /// Both arguments are ignored. Any added article opens the drawer, and the shared flag opens
    /// both instances. InvokeAsync dispatches the re-render to the component's dispatcher, and the
    /// returned task is not awaited.
    /// </summary>
    private void HandleDrawerChange(ArticleModel _item, string Location_UnixTs)
    {
        isDrawerOpen = true;
        InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Only close requests are acted on; a request with open set to true leaves the flag unchanged.
    /// Closing goes through CloseDrawer, so it takes effect only when the cart is empty.
    /// </summary>
    private void HandleDrawerStateChanged(bool open)
    {
        if (!open)
        {
            CloseDrawer();
        }
    }
    /// <summary>
    /// Hides the drawer only when GetGroupedItems yields nothing; otherwise the flag is left
    /// unchanged. A re-render is queued in both cases, so a removal that leaves items still
    /// refreshes the list.
    /// </summary>
    public void CloseDrawer()
    {
        if(!_drawerService.GetGroupedItems().Any())
        {
            isDrawerOpen = false; 
        } 
        InvokeAsync(StateHasChanged);
    }
}
