/*
 * Wraps every routed page in a Blazor layout with a desktop top navbar, a mobile bottom navbar and
 * three dialogs for profile, login and account management, all built by hand in BuildRenderTree
 * with constant sequence numbers. Which links appear depends on the string in _appState.UserRole,
 * and which dialogs appear depends on boolean flags held by the _landing and _home model objects,
 * which buttons set and dialog callbacks clear. OnInitialized must run before OnAfterRenderAsync:
 * it maps the platform to a device value, creates the .NET object reference and subscribes to
 * state events that trigger re-rendering. After the first render the event state service is
 * initialized with that device, and the reference is handed to the platform so script can call
 * HandleNativeBack, which closes the top layer or falls through to the shared back-or-exit logic.
 * Dispose removes the subscriptions and releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using nortetix.UI;
using nortetix.UI.Services;
using pE.Services.Authentication;
using pE.Services.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Shared.Layout
{
    /// <summary>
    /// Implements a class <see cref="MainLayout"/>.
    /// </summary>
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Event state service whose stack and global back events drive re-rendering and back
        /// handling; OnInitialized and Dispose check it for null before subscribing or
        /// unsubscribing.
        /// </summary>
        [Inject]
        private IEventStateService _eventState { get; set; }

        /// <summary>
        /// Used to read the current URI in HideGlobalMenu and handed to the concrete event state
        /// service after the first render.
        /// </summary>
        [Inject]
        private NavigationManager Navigation { get; set; }

        [Inject]
        private Microsoft.JSInterop.IJSRuntime JS { get; set; }

        /// <summary>
        /// Platform service used to detect Android, iOS or another platform at startup, register
        /// the script back-button bridge, go back in history, exit the app and remove a stored
        /// entry on logout.
        /// </summary>
        [Inject]
        private Extensions.Services.Platform.IPlatform _platform { get; set; }

        /// <summary>
        /// Shows the "press back again" notice when back is pressed on the root page.
        /// </summary>
        [Inject]
        private IToastService _toastService { get; set; }

        /// <summary>
        /// Second navigation handle; in this class it is used only to go to "/" when the back logic
        /// has no history to follow.
        /// </summary>
        [Inject]
        private NavigationManager _navigationManager { get; set; }

        /// <summary>
        /// Receives the footer height CSS variable that OnInitialized computes from the device.
        /// </summary>
        [Inject]
        private IThemeService ThemeService { get; set; }

        /// <summary>
        /// Global state interface for local and session storage operations.
        /// </summary>
        [Inject]
        private Extensions.Services.GlobalState.IGlobalState _globalState { get; set; }

        /// <summary>
        /// Global application state container instance.
        /// </summary>
        [Inject]
        private Extensions.Services.AppState.IAppState _appState { get; set; }

        #region Fields

        /// <summary>
        /// Handle that lets script call the JSInvokable HandleNativeBack on this instance. It is
        /// created in OnInitialized, passed to the platform after the first render, and disposed
        /// and set to null in Dispose.
        /// </summary>
        private Microsoft.JSInterop.DotNetObjectReference<MainLayout> _dotNetRef;
        /// <summary>
        /// Time of the last root-page back press that showed the exit notice. Null means no press
        /// is pending; every navigation and every closed layer resets it, so a later press starts a
        /// fresh two-second window.
        /// </summary>
        private DateTime? _lastBackPressTime;
        /// <summary>
        /// Filled by reference capture of the hidden AuthenticationLogout rendered in each navbar;
        /// the Logout buttons do nothing while it is still null. Both navbars capture into this one
        /// field, so it holds whichever instance was captured most recently.
        /// </summary>
        public pE.Services.Authentication.AuthenticationLogout LogoutComponent;
        /// <summary>
        /// True only on Android or iOS; computed in OnInitialized and written to the log there.
        /// </summary>
        private bool _isNative;

        #endregion

        #region functions

        private bool HideGlobalMenu => Navigation.Uri.EndsWith("/") || Navigation.Uri.Contains("/landingpage", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Flips the profile dialog flag. Only when the flag is false, that is when the dialog is
        /// about to open, does it first call ParametersSetAuthenticationExtend on the app state, so
        /// that call always happens before the flag becomes true.
        /// </summary>
        protected void OnToggleUserExpand()
        {
            // The profile form's save and delete callbacks call this method while the dialog is
            // open, so on that path the flag is true, the refresh call is skipped and the dialog
            // simply closes on the next render.
            if (_home.IsOpenDropdownAccount == false)
            {
                _appState.ParametersSetAuthenticationExtend();
            }
            _home.IsOpenDropdownAccount = !_home.IsOpenDropdownAccount;
        }

        #endregion
        #region methods

        /// <summary>
        /// Renders the layout frame, the profile dialog, the login dialog and the account management dialog.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // AuthorizeView picks one of two fragments by authentication state. Both render the
            // same mainSection, but only the authorized branch wraps it in a flex column with a
            // minimum height of 90 percent of the viewport. Sequence numbers here, in mainSection
            // and in footerSection are distinct literal constants, which the renderer uses to
            // match frames between renders; reusing a number at another source position would let
            // it pair unrelated frames.
            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(2, "div");
                content.AddAttribute(3, "class", "page d-flex flex-column");
                content.AddAttribute(4, "style", "min-height: 90vh;");
                content.AddContent(5, mainSection());
                content.CloseElement();
            }));
            builder.AddAttribute(6, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.AddContent(7, mainSection());
            }));
            // The three dialogs below are siblings of the AuthorizeView and each is emitted only
            // while its flag is true; when a flag turns false the component is removed from the
            // tree rather than hidden.
            builder.CloseComponent();

            // Profile dialog. OnClose and VisibleChanged both write back to
            // _home.IsOpenDropdownAccount, so any close path reported by the dialog removes it on
            // the next render.
            if (_home.IsOpenDropdownAccount)
            {
                builder.OpenComponent<P11ModalNative>(8);
                builder.AddComponentParameter(9, "OnClose", EventCallback.Factory.Create(this, () => { _home.IsOpenDropdownAccount = false; }));
                builder.AddComponentParameter(10, "Id", _home.IdAccount);
                builder.AddComponentParameter(11, "IsHeaderHide", false);
                builder.AddComponentParameter(12, "IsFooterHide", _home.IsFooterHide);
                builder.AddComponentParameter(13, "NativeDevice", _appState.NativeDeviceType);
                builder.AddComponentParameter(14, "ShowHeaderSeparator", true);
                builder.AddComponentParameter(15, "CloseButtonText", _appState.T("Back"));
                // A chevron icon is passed only when the app state reports an iPhone; every other
                // device gets null.
                builder.AddComponentParameter(16, "CloseButtonIconCss", _appState.NativeDeviceType == NativeDevice.Iphone ? "bi bi-chevron-left" : null);
                builder.AddComponentParameter(17, "AriaLabelledby", "specific-position-panel-settings");
                builder.AddComponentParameter(18, "Size", Size.small);
                builder.AddComponentParameter(19, "ShowDevelopmentErrors", true);
                builder.AddComponentParameter(20, "CssClassContent", "bg-dark border border-warning rounded-4");
                builder.AddComponentParameter(21, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
                builder.AddComponentParameter(22, "CssClassBody", "bg-gradient py-4");
                builder.AddComponentParameter(23, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
                // Inside this branch the flag is true, so Visible is always passed as true;
                // closing works by clearing the flag and dropping the component.
                builder.AddComponentParameter(24, "Visible", _home.IsOpenDropdownAccount);
                builder.AddComponentParameter(25, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _home.IsOpenDropdownAccount = value; }));
                builder.AddAttribute(26, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenElement(27, "h5");
                    header.AddAttribute(28, "class", "modal-title text-warning fw-bold mb-0");
                    header.AddContent(29, _appState.T("Profile"));
                    header.CloseElement();
                }));
                builder.AddAttribute(30, "BodyContent", (RenderFragment)(body =>
                {
                    body.OpenComponent<AuthenticationExtend>(31);
                    // Saving and deleting in the profile form both route to OnToggleUserExpand,
                    // which closes this dialog because its flag is true while the form is shown.
                    body.AddComponentParameter(32, "OnClickSave", EventCallback.Factory.Create<pE.Models.AuthUsersExtendModel>(this, new Action(OnToggleUserExpand)));
                    body.AddComponentParameter(33, "OnClickDelete", EventCallback.Factory.Create(this, new Action(OnToggleUserExpand)));
                    body.AddComponentParameter(34, "IsCancelButtonHidden", true);
                    body.CloseComponent();
                    body.AddMarkupContent(35, "\r\n\r\n            <hr>\r\n\r\n            ");
                    body.OpenComponent<P11Button>(36);
                    body.AddComponentParameter(37, "Text", _appState.T("Manage account"));
                    // Opens the manage-account dialog without clearing the profile flag, so both
                    // dialogs are in the tree together, with the manage-account one emitted later.
                    body.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _landing.IsOpenModalManageAccount = true; }));
                    body.AddComponentParameter(39, "IconClass", "bi bi-person-vcard");
                    body.AddComponentParameter(40, "AriaLabel", _appState.T("Manage account"));
                    body.AddComponentParameter(41, "Title", _appState.T("Manage account"));
                    body.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // Login dialog, opened by the Login buttons in either navbar and removed once OnClose
            // or VisibleChanged clears _landing.IsVisibleLogin.
            if (_landing.IsVisibleLogin)
            {
                builder.OpenComponent<AuthenticationLogin>(42);
                builder.AddComponentParameter(43, "OnClose", EventCallback.Factory.Create(this, () => { _landing.IsVisibleLogin = false; }));
                builder.AddComponentParameter(44, "IsOpenButtonHidden", true);
                builder.AddComponentParameter(45, "CssClassContent", "bg-dark border border-warning rounded-4");
                builder.AddComponentParameter(46, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
                builder.AddComponentParameter(47, "CssClassBody", "bg-gradient py-4");
                builder.AddComponentParameter(48, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
                builder.AddComponentParameter(49, "CssClassButton", "btn-lg px-4 me-sm-3 shadow-lg fw-bold");
                builder.AddComponentParameter(50, "AccordionHeaderBackgroundVariant1", BackgroundVariant.Dark);
                builder.AddComponentParameter(51, "AccordionHeaderBackgroundVariant2", BackgroundVariant.Dark);
                // Desktop gets the "Start in browser" label; Android and iPhone get "Start app".
                builder.AddComponentParameter(52, "LoginText", _appState.NativeDeviceType == NativeDevice.Desktop ? _appState.T("Start in browser") : _appState.T("Start app"));
                builder.AddComponentParameter(53, "Visible", _landing.IsVisibleLogin);
                builder.AddComponentParameter(54, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _landing.IsVisibleLogin = value; }));
                builder.CloseComponent();
            }

            // Manage-account dialog. Its OnClose callback leaves the flag unchanged, so the flag
            // is cleared only through VisibleChanged or the form's OnClickCancel.
            if (_landing.IsOpenModalManageAccount)
            {
                builder.OpenComponent<P11ModalNative>(55);
                builder.AddComponentParameter(56, "OnClose", EventCallback.Factory.Create(this, () => { }));
                builder.AddComponentParameter(57, "Id", _landing.IdManageAccount);
                builder.AddComponentParameter(58, "NativeDevice", _appState.NativeDeviceType);
                builder.AddComponentParameter(59, "ShowHeaderSeparator", true);
                builder.AddComponentParameter(60, "CloseButtonText", _appState.T("Back"));
                builder.AddComponentParameter(61, "CloseButtonIconCss", _appState.NativeDeviceType == NativeDevice.Iphone ? "bi bi-chevron-left" : null);
                builder.AddComponentParameter(62, "AriaLabelledby", "modalTitle1Cookies");
                builder.AddComponentParameter(63, "CssClassContent", "jaltetor-form-bg-01");
                builder.AddComponentParameter(64, "Size", Size.small);
                builder.AddComponentParameter(65, "ShowDevelopmentErrors", true);
                builder.AddComponentParameter(66, "Visible", _landing.IsOpenModalManageAccount);
                builder.AddComponentParameter(67, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _landing.IsOpenModalManageAccount = value; }));
                builder.AddAttribute(68, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenElement(69, "h5");
                    // This id equals the AriaLabelledby value passed above, so the dialog is
                    // labelled by this heading.
                    header.AddAttribute(70, "id", "modalTitle1Cookies");
                    header.AddAttribute(71, "class", "modal-title");
                    header.AddContent(72, _appState.T("Manage account"));
                    header.CloseElement();
                }));
                builder.AddAttribute(73, "BodyContent", (RenderFragment)(body =>
                {
                    body.OpenComponent<AuthenticationForm>(74);
                    body.AddComponentParameter(75, "OnClickCancel", EventCallback.Factory.Create(this, () => { _landing.IsOpenModalManageAccount = false; }));
                    body.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Main section with the desktop and mobile navigation bars and the page body.
        /// </summary>
        /// <returns>A <see cref="RenderFragment"/>.</returns>
        private RenderFragment mainSection() => (builder) =>
        {
            // Top navbar: desktop
            builder.OpenElement(76, "nav");
            // The d-none and d-lg-block classes show this navbar only from the large breakpoint
            // up, while the mobile navbar uses d-lg-none, so exactly one of the two is visible at
            // any width.
            builder.AddAttribute(77, "class", "navbar navbar-expand-lg navbar-dark sticky-top w-100 bg-dark bg-opacity-75 d-none d-lg-block");
            builder.AddAttribute(78, "id", "main-nav");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "container");
            // AddMarkupContent inserts the string as raw HTML, so the logo link is a plain anchor
            // rather than a NavLink and never receives an active-link class.
            builder.AddMarkupContent(81, "<a href=\"/landing\"><img src=\"/_content/pE/img/pFoodGo_ceologo.jpeg\" style=\"margin-left: 25px; margin-bottom: 3px;\" alt=\"identity providers\" height=\"50\"></a>\r\n                    \r\n                    ");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "navbar-collapse");
            builder.OpenElement(84, "ul");
            builder.AddAttribute(85, "class", "navbar-nav ms-auto");

            // Role checks compare UserRole with enum names as strings, so a null or unknown role
            // counts as not App, not Test and not Guest. Home and Cart appear for every role
            // except App and Test; for example role "Test" ends up with only Status board, and
            // role "Admin" gets all six links.
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.App.ToString())
            {
                if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Test.ToString())
                {
                    builder.OpenElement(86, "li");
                    builder.AddAttribute(87, "class", "nav-item mx-2");
                    builder.OpenComponent<NavLink>(88);
                    builder.AddComponentParameter(89, "class", "nav-link text-light fw-semibold");
                    builder.AddComponentParameter(90, "href", "/userhome");
                    builder.AddAttribute(91, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(92, "<i class=\"bi bi-house me-1\"></i> ");
                        link.AddContent(93, _appState.T("Home"));
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            // Same condition as the Home link, repeated so each list item has its own block and
            // its own sequence numbers.
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.App.ToString())
            {
                if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Test.ToString())
                {
                    builder.OpenElement(94, "li");
                    builder.AddAttribute(95, "class", "nav-item mx-2");
                    builder.OpenComponent<NavLink>(96);
                    builder.AddComponentParameter(97, "class", "nav-link text-light fw-semibold");
                    builder.AddComponentParameter(98, "href", "/cart");
                    builder.AddAttribute(99, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(100, "<i class=\"bi bi-cart me-1\"></i> ");
                        link.AddContent(101, _appState.T("Cart"));
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }

            // Only the Admin role gets the dashboard link.
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString())
            {
                builder.OpenElement(102, "li");
                builder.AddAttribute(103, "class", "nav-item mx-2");
                builder.OpenComponent<NavLink>(104);
                builder.AddComponentParameter(105, "class", "nav-link text-light fw-semibold");
                builder.AddComponentParameter(106, "href", "/admin");
                builder.AddAttribute(107, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(108, "<i class=\"bi bi-clipboard2-pulse\"></i> ");
                    link.AddContent(109, _appState.T("Admin Dashboard"));
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
            // Admin and Settings roles get the settings link; role "Settings" therefore shows
            // Home, Cart, Admin Settings and Status board.
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString() || _appState.UserRole == pE.Services.AppState.UserRoleEnum.Settings.ToString())
            {
                builder.OpenElement(110, "li");
                builder.AddAttribute(111, "class", "nav-item mx-2");
                builder.OpenComponent<NavLink>(112);
                builder.AddComponentParameter(113, "class", "nav-link text-light fw-semibold");
                builder.AddComponentParameter(114, "href", "/settingsadmin");
                builder.AddAttribute(115, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(116, "<i class=\"bi bi-gear me-1\"></i> ");
                    link.AddContent(117, _appState.T("Admin Settings"));
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Orders appears for App and Admin, so role "App" shows only Orders and Status board.
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.App.ToString() || _appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString())
            {
                builder.OpenElement(118, "li");
                builder.AddAttribute(119, "class", "nav-item mx-2");
                builder.OpenComponent<NavLink>(120);
                builder.AddComponentParameter(121, "class", "nav-link text-light fw-semibold");
                builder.AddComponentParameter(122, "href", "/orders");
                builder.AddAttribute(123, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(124, "<i class=\"bi bi-bag-check me-1\"></i> ");
                    link.AddContent(125, _appState.T("Orders"));
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
            // Every role except Guest, a null role included, gets the status board; role "Guest"
            // ends up with just Home and Cart.
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Guest.ToString())
            {
                builder.OpenElement(126, "li");
                builder.AddAttribute(127, "class", "nav-item mx-2");
                builder.OpenComponent<NavLink>(128);
                builder.AddComponentParameter(129, "class", "nav-link text-light fw-semibold");
                builder.AddComponentParameter(130, "href", "/statusboard");
                builder.AddAttribute(131, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(132, "<i class=\"bi bi-display\"></i> ");
                    link.AddContent(133, _appState.T("Status board"));
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Account area: signed-in users get Profile and Logout buttons plus a hidden logout
            // component, everyone else gets a Login button.
            builder.OpenElement(134, "li");
            builder.AddAttribute(135, "class", "nav-item mx-2");
            builder.OpenComponent<AuthorizeView>(136);
            builder.AddAttribute(137, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenElement(138, "div");
                authorized.AddAttribute(139, "class", "d-flex gap-2 w-100");

                authorized.OpenComponent<P11Button>(140);
                // Sets the flag directly instead of calling OnToggleUserExpand, so
                // ParametersSetAuthenticationExtend is not called when the dialog is opened from
                // here.
                authorized.AddComponentParameter(141, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _home.IsOpenDropdownAccount = true; }));
                authorized.AddComponentParameter(142, "AriaLabel", _appState.T("Profile"));
                authorized.AddComponentParameter(143, "Title", _appState.T("Profile"));
                authorized.AddComponentParameter(144, "CssClass", "btn btn-outline-warning btn-sm fw-bold mt-1");
                authorized.AddComponentParameter(145, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlinePrimary);
                authorized.AddAttribute(146, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(147, "<i class=\"bi bi-person me-1\"></i>\r\n                                                ");
                    button.OpenElement(148, "span");
                    button.AddContent(149, _appState.T("Profile"));
                    button.CloseElement();
                }));
                authorized.CloseComponent();
                authorized.AddMarkupContent(150, "\r\n\r\n                                            \r\n                                                ");

                authorized.OpenComponent<P11Button>(151);
                // Runs only once LogoutComponent has been captured. The stored entry is removed
                // after TriggerLogoutAsync completes, under a key made by appending the
                // application name to _globalState.LocalStorage.showlanding; if the logout call
                // throws, the removal does not happen.
                authorized.AddComponentParameter(152, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    if (LogoutComponent != null)
                    {
                        await LogoutComponent.TriggerLogoutAsync();
                        await _platform.RemoveAsync(_globalState.LocalStorage.showlanding + pE.Utility.Appl.ApplicationName);
                    }
                }));
                authorized.AddComponentParameter(153, "AriaLabel", _appState.T("Logout"));
                authorized.AddComponentParameter(154, "Title", _appState.T("Logout"));
                authorized.AddComponentParameter(155, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
                authorized.AddComponentParameter(156, "Size", Size.small);
                authorized.AddAttribute(157, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(158, "<i class=\"bi bi-box-arrow-right me-1\"></i>\r\n                                                    ");
                    button.OpenElement(159, "span");
                    button.AddContent(160, _appState.T("Logout"));
                    button.CloseElement();
                }));
                authorized.CloseComponent();
                authorized.CloseElement();
                authorized.AddMarkupContent(161, "\r\n                                        ");

                // Rendered with its own button hidden so the visible Logout button above drives it
                // through the captured reference; UseNativeFeatures becomes false when IsNativeApp
                // is null.
                authorized.OpenComponent<AuthenticationLogout>(162);
                authorized.AddComponentParameter(163, "IsButtonHidden", true);
                authorized.AddComponentParameter(164, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
                // The capture assigns the instance only once the component exists, which is why
                // both Logout click handlers test LogoutComponent for null.
                authorized.AddComponentReferenceCapture(165, value => LogoutComponent = (AuthenticationLogout)value);
                authorized.CloseComponent();
            }));
            builder.AddAttribute(166, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
            {
                notAuthorized.OpenComponent<P11Button>(167);
                notAuthorized.AddComponentParameter(168, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _landing.IsVisibleLogin = true; }));
                notAuthorized.AddComponentParameter(169, "AriaLabel", _appState.T("Login"));
                notAuthorized.AddComponentParameter(170, "Title", _appState.T("Login"));
                notAuthorized.AddComponentParameter(171, "CssClass", "btn btn-outline-warning btn-sm fw-bold mt-1");
                notAuthorized.AddComponentParameter(172, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlinePrimary);
                notAuthorized.AddAttribute(173, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(174, "<i class=\"bi bi-box-arrow-in-right me-1\"></i>\r\n                                            ");
                    button.OpenElement(175, "span");
                    button.AddContent(176, _appState.T("Login"));
                    button.CloseElement();
                }));
                notAuthorized.CloseComponent();
            }));
            // Closes the AuthorizeView and its list item; the four CloseElement calls that follow
            // close the ul, the navbar-collapse div, the container div and the nav in that order.
            // Every open call must be matched like this, or later frames would nest under the
            // wrong parent.
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Bottom navbar: mobile
            builder.OpenElement(177, "nav");
            // Fixed to the bottom of the viewport and shown only below the large breakpoint.
            builder.AddAttribute(178, "class", "navbar navbar-dark fixed-bottom w-100 bg-dark bg-opacity-80 d-lg-none");
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "container-fluid");
            builder.OpenElement(181, "ul");
            builder.AddAttribute(182, "class", "navbar-nav w-100");
            builder.AddAttribute(183, "style", "margin-bottom: 40px;");
            builder.OpenElement(184, "div");
            builder.AddAttribute(185, "class", "row text-center");
            // Logo column of the mobile row. The links and the account column that follow each add
            // one more column, so the row holds three to eight columns: role "Test" gives logo,
            // Status board and account, while role "Admin" gives logo, six links and account.
            builder.AddMarkupContent(186, "<div class=\"col\"><li class=\"nav-item\"><a href=\"/landing\"><img src=\"/_content/pE/img/pFoodGo_malilogo.jpg\" style=\"margin-left: 25px; margin-bottom: 3px;\" alt=\"identity providers\" height=\"50\"></a></li></div>");

            // The mobile links use the same role conditions as the desktop links but show icons
            // only, without text.
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.App.ToString())
            {
                if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Test.ToString())
                {
                    builder.OpenElement(187, "div");
                    builder.AddAttribute(188, "class", "col");
                    builder.OpenElement(189, "li");
                    builder.AddAttribute(190, "class", "nav-item");
                    builder.OpenComponent<NavLink>(191);
                    builder.AddComponentParameter(192, "class", "nav-link text-light py-2");
                    builder.AddComponentParameter(193, "href", "/userhome");
                    builder.AddAttribute(194, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(195, "<i class=\"bi bi-house fs-5 d-block mx-auto\"></i>");
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.App.ToString())
            {
                if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Test.ToString())
                {
                    builder.OpenElement(196, "div");
                    builder.AddAttribute(197, "class", "col");
                    builder.OpenElement(198, "li");
                    builder.AddAttribute(199, "class", "nav-item");
                    builder.OpenComponent<NavLink>(200);
                    builder.AddComponentParameter(201, "class", "nav-link text-light py-2");
                    builder.AddComponentParameter(202, "href", "/cart");
                    builder.AddAttribute(203, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(204, "<i class=\"bi bi-cart fs-5 d-block mx-auto\"></i>");
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString())
            {
                builder.OpenElement(205, "div");
                builder.AddAttribute(206, "class", "col");
                builder.OpenElement(207, "li");
                builder.AddAttribute(208, "class", "nav-item");
                builder.OpenComponent<NavLink>(209);
                builder.AddComponentParameter(210, "class", "nav-link text-light py-2");
                builder.AddComponentParameter(211, "href", "/admin");
                builder.AddAttribute(212, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(213, "<i class=\"bi bi-clipboard2-pulse fs-5 d-block mx-auto\"></i>");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString() || _appState.UserRole == pE.Services.AppState.UserRoleEnum.Settings.ToString())
            {
                builder.OpenElement(214, "div");
                builder.AddAttribute(215, "class", "col");
                builder.OpenElement(216, "li");
                builder.AddAttribute(217, "class", "nav-item");
                builder.OpenComponent<NavLink>(218);
                builder.AddComponentParameter(219, "class", "nav-link text-light py-2");
                builder.AddComponentParameter(220, "href", "/settingsadmin");
                builder.AddAttribute(221, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(222, "<i class=\"bi bi-gear fs-5 d-block mx-auto\"></i>");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (_appState.UserRole == pE.Services.AppState.UserRoleEnum.App.ToString() || _appState.UserRole == pE.Services.AppState.UserRoleEnum.Admin.ToString())
            {
                builder.OpenElement(223, "div");
                builder.AddAttribute(224, "class", "col");
                builder.OpenElement(225, "li");
                builder.AddAttribute(226, "class", "nav-item");
                builder.OpenComponent<NavLink>(227);
                builder.AddComponentParameter(228, "class", "nav-link text-light py-2");
                builder.AddComponentParameter(229, "href", "/orders");
                builder.AddAttribute(230, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(231, "<i class=\"bi bi-bag-check fs-5 d-block mx-auto\"></i>");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (_appState.UserRole != pE.Services.AppState.UserRoleEnum.Guest.ToString())
            {
                builder.OpenElement(232, "div");
                builder.AddAttribute(233, "class", "col");
                builder.OpenElement(234, "li");
                builder.AddAttribute(235, "class", "nav-item");
                builder.OpenComponent<NavLink>(236);
                builder.AddComponentParameter(237, "class", "nav-link text-light py-2");
                builder.AddComponentParameter(238, "href", "/statusboard");
                builder.AddAttribute(239, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(240, "<i class=\"bi bi-display fs-5 d-block mx-auto\"></i>");
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Account column of the mobile bar, with the same signed-in and signed-out logic as
            // the desktop account area.
            builder.OpenElement(241, "div");
            builder.AddAttribute(242, "class", "col");
            builder.OpenElement(243, "li");
            builder.AddAttribute(244, "class", "nav-item");
            builder.OpenComponent<AuthorizeView>(245);
            builder.AddAttribute(246, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenElement(247, "div");
                authorized.AddAttribute(248, "class", "d-flex gap-2 w-100 mt-2");

                authorized.OpenComponent<P11Button>(249);
                authorized.AddComponentParameter(250, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _home.IsOpenDropdownAccount = true; }));
                authorized.AddComponentParameter(251, "AriaLabel", _appState.T("Profile"));
                authorized.AddComponentParameter(252, "Title", _appState.T("Profile"));
                authorized.AddComponentParameter(253, "CssClass", "btn btn-outline-warning btn-sm fw-bold");
                authorized.AddComponentParameter(254, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlinePrimary);
                authorized.AddAttribute(255, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(256, "<i class=\"bi bi-person me-1\"></i>");
                }));
                authorized.CloseComponent();
                authorized.AddMarkupContent(257, "\r\n\r\n                                                \r\n                                                ");

                authorized.OpenComponent<P11Button>(258);
                // Same logout sequence as the desktop button: trigger logout, then remove the
                // stored entry, and nothing at all while the reference is null.
                authorized.AddComponentParameter(259, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    if (LogoutComponent != null)
                    {
                        await LogoutComponent.TriggerLogoutAsync();
                        await _platform.RemoveAsync(_globalState.LocalStorage.showlanding + pE.Utility.Appl.ApplicationName);
                    }
                }));
                authorized.AddComponentParameter(260, "AriaLabel", _appState.T("Logout"));
                authorized.AddComponentParameter(261, "Title", _appState.T("Logout"));
                authorized.AddComponentParameter(262, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
                authorized.AddComponentParameter(263, "Size", Size.small);
                authorized.AddAttribute(264, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(265, "<i class=\"bi bi-box-arrow-right me-1\"></i>");
                }));
                authorized.CloseComponent();
                authorized.CloseElement();
                authorized.AddMarkupContent(266, "\r\n                                            ");

                authorized.OpenComponent<AuthenticationLogout>(267);
                authorized.AddComponentParameter(268, "IsButtonHidden", true);
                authorized.AddComponentParameter(269, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
                // Captures into the same LogoutComponent field as the desktop navbar.
                authorized.AddComponentReferenceCapture(270, value => LogoutComponent = (AuthenticationLogout)value);
                authorized.CloseComponent();
            }));
            builder.AddAttribute(271, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
            {
                notAuthorized.OpenComponent<P11Button>(272);
                notAuthorized.AddComponentParameter(273, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _landing.IsVisibleLogin = true; }));
                notAuthorized.AddComponentParameter(274, "AriaLabel", _appState.T("Login"));
                notAuthorized.AddComponentParameter(275, "Title", _appState.T("Login"));
                notAuthorized.AddComponentParameter(276, "CssClass", "btn btn-outline-warning btn-sm fw-bold mt-1");
                notAuthorized.AddComponentParameter(277, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlinePrimary);
                notAuthorized.AddAttribute(278, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddMarkupContent(279, "<i class=\"bi bi-box-arrow-in-right me-1\"></i>");
                }));
                notAuthorized.CloseComponent();
            }));
            // Closes the AuthorizeView, its list item and the column div; the next four calls
            // close the row div, the ul, the container-fluid div and the nav.
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The page content sits after both navbars and outside every role check, so it renders
            // for every role and sign-in state.
            builder.OpenElement(280, "main");
            builder.OpenElement(281, "article");
            builder.AddAttribute(282, "class", "content px-2");
            // Body is the routed page content supplied through LayoutComponentBase.
            builder.AddContent(283, Body);
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Builds a fixed-position footer with connectivity status and storage location on the left
        /// and, below the medium breakpoint, a scaled-down logo showing the application name. The
        /// logo div carries role button and tabindex 0, so it is focusable and announced as a
        /// button; a click on it calls OpenAboutHome.
        /// </summary>
        private RenderFragment footerSection() => (builder) =>
        {
            builder.OpenElement(284, "footer");
            builder.AddAttribute(285, "class", "border-top footer text-muted p-1 bg-body shadow-sm mt-auto");
            builder.AddAttribute(286, "style", "position: fixed;");
            builder.OpenElement(287, "div");
            builder.AddAttribute(288, "class", "container-fluid d-flex justify-content-between align-items-center");

            builder.OpenElement(289, "div");
            builder.AddAttribute(290, "class", "d-flex justify-content-start gap-4");
            builder.OpenComponent<ConnectivityStatus>(291);
            builder.CloseComponent();
            builder.AddMarkupContent(292, "\r\n                    ");
            builder.OpenComponent<StorageLocation>(293);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(294, "\r\n                ");

            builder.OpenElement(295, "div");
            builder.AddAttribute(296, "class", "d-md-none");
            builder.OpenElement(297, "div");
            builder.AddAttribute(298, "class", "jaltetor-logo");
            builder.AddAttribute(299, "style", "transform: scale(0.7);");
            builder.AddAttribute<MouseEventArgs>(300, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _appState.OpenAboutHome(); }));
            builder.AddAttribute(301, "role", "button");
            builder.AddAttribute(302, "tabindex", "0");
            builder.AddAttribute(303, "aria-label", _appState.T("About app"));
            builder.OpenElement(304, "span");
            builder.AddAttribute(305, "class", "jaltetor-logo-text");
            builder.AddContent(306, pE.Utility.Appl.ApplicationName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        };

        #endregion
        #region OnInitialized

        /// <summary>
        /// Detects the current platform, subscribes to state events and sets the footer height for the device.
        /// </summary>
        protected override void OnInitialized()
        {
            // Mapping: ANDROID gives Android, IOS gives Iphone, and any other platform value gives
            // Desktop.
            _currentPlatform = _platform.GetCurrPlatform();
            device = _currentPlatform == PLATFORMS.ANDROID ? NativeDevice.Android :
                _currentPlatform == PLATFORMS.IOS ? NativeDevice.Iphone :
                NativeDevice.Desktop;

            // The native flag covers the same two platforms that map to a phone device.
            _isNative = _currentPlatform == PLATFORMS.ANDROID || _currentPlatform == PLATFORMS.IOS;
            // Both events re-render through HandleStateChange; Dispose removes exactly these
            // handlers.
            _appState.OnChange += HandleStateChange;
            _appState.OnLanguageHasChanged += HandleStateChange;


            if (_eventState != null)
            {
                // The stack event refreshes the UI, and the global back event runs the shared back
                // logic without the modal check that HandleNativeBack does.
                _eventState.OnStackChanged += HandleModalStackChanged;
                _eventState.OnGlobalBackNavigationRequested += HandleIOSGlobalBack;
            }

            // Created here so it already exists when OnAfterRenderAsync passes it to the platform.
            _dotNetRef = Microsoft.JSInterop.DotNetObjectReference.Create(this);

            // The footer height defaults to 0 px on desktop and is set to 60 px on Android and 20
            // px on iPhone. It is written to :root as --nortetix-height-footer-fix.
            var val = 0;
            switch (device)
            {
                case NativeDevice.Android:
                    val = 60;
                    break;
                case NativeDevice.Iphone:
                    val = 20;
                    break;
            }

            ThemeService.SetScopedVariables(":root",
            new Dictionary<string, string>
            {
                { "--nortetix-height-footer-fix", $"{val}px" },
            });

            // Records the detected platform and native flag.
            _appState.Log($"[MainLayout OnAfterRenderAsync] _currentPlatform: {_currentPlatform.ToString()}, is native: {_isNative}");
        }

        /// <summary>
        /// Performs `NORTETIX` initialization and native navigation registration after the first rendering.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once. Script interop belongs here rather than in OnInitialized because Blazor
            // permits JavaScript calls from OnAfterRenderAsync even when the component was
            // prerendered.
            if (firstRender)
            {
                // The steps run in order inside one try block; if one throws, the later steps are
                // skipped and only the message is logged, so the back-button bridge may remain
                // unregistered.
                try
                {
                    // 1. Context Setup: Bind NavigationManager to EventStateService Instance
                    if (_eventState is nortetix.UI.Services.EventStateService concreteService)
                    {
                        // SetNavigationManager is called on the concrete EventStateService type,
                        // so any other implementation of the interface skips this step.
                        concreteService.SetNavigationManager(Navigation);
                    }

                    // 2. Set Debug Mode (NORTETIX Specific)
                    await _eventState.SetDebugModeAsync(false);

                    // 3. Initialize NORTETIX Logic
                    await _eventState.InitializeAsync(device);

                    // InitializeAsync above receives the device value set in OnInitialized, which
                    // is why that method has to run first.
                    await _appState.Log($"[MainLayout OnAfterRenderAsync] First render: NORTETIX & Native Bridge registering.");

                    // 4. PlatformServices Registration:
                    // Transfer the lock and navigation control power to JS.
                    await _platform.RegisterNativeNavigationAsync(_dotNetRef);

                    await _appState.Log($"[MainLayout OnAfterRenderAsync] First render completed successfully.");
                }
                catch (Exception ex)
                {
                    await _appState.Error($"[MainLayout OnAfterRenderAsync] CRITICAL: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Triggered when the NORTETIX stack changes. Bridges service events to component UI updates.
        /// Ensures state transition logging and thread-safe UI refreshes.
        /// </summary>
        private async void HandleModalStackChanged()
        {
            // InvokeAsync queues StateHasChanged on the component's dispatcher, which is required
            // when the event is raised outside the renderer's context.
            await _appState.Log("[MainLayout HandleModalStackChanged] Modal stack changed.");
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Processes native hardware back events when running in WebView or PWA context.
        /// Intercepts the event to close active modals gracefully before navigating away.
        /// Receives `true` if the browser has local history, otherwise `false`.
        /// </summary>
        [Microsoft.JSInterop.JSInvokable]
        public async System.Threading.Tasks.Task HandleNativeBack(bool canGoBack)
        {
            // 1. Short delay so the native side can finish syncing the location.
            await System.Threading.Tasks.Task.Delay(150);

            // 2. Modal check
            bool wasModalClosed = await _eventState.TryCloseTopLayerAsync();
            // HandleNativeBack is reached from script through _dotNetRef. It waits 150 ms, asks
            // the event state service to close the top layer, and passes canGoBack on to
            // ProcessGlobalBackLogic only when nothing was closed.
            await _appState.Log($"[MainLayout HandleNativeBack] Was modal closed: {wasModalClosed}");

            // A closed layer consumes the back press: the double-press timer is reset so a later
            // root-page press starts fresh, and no navigation happens.
            if (wasModalClosed)
            {
                _lastBackPressTime = null;
                return;
            }

            // 3. canGoBack comes from JS.
            await ProcessGlobalBackLogic(canGoBack);
        }

        /// <summary>
        /// Manages NORTETIX stack-driven Back navigation logic. 
        /// Determines whether to navigate back or show an exit toast (Double Press).
        /// </summary>
        private async Task ProcessGlobalBackLogic(bool canGoBack)
        {
            // The root-page flag from the app state decides between navigating away and the
            // press-twice-to-exit sequence.
            bool isRootPage = _appState.IsRootPageLoaded;
            await _appState.Log($"[MainLayout ProcessGlobalBackLogic] Is root page: {isRootPage}");

            if (!isRootPage)
            {
                // With history the platform goes back; without it the app navigates to "/" as a
                // new history entry (replace is false) and without a forced reload.
                if (canGoBack)
                {
                    // Follows the browser history
                    await _platform.NavigateBackAsync();
                }
                else
                {
                    _navigationManager.NavigateTo("/", replace: false, forceLoad: false);
                }
                // Any navigation clears a pending exit press.
                _lastBackPressTime = null;
            }
            else
            {
                // Example: a first press at t = 0 stores the time and shows the notice. A second
                // press at t = 1500 ms gives 1500 < 2000 and exits. A second press at t = 2500 ms
                // is not under 2000, so the stored time moves to 2500 and the notice shows again;
                // a third press before t = 4500 ms then exits. A gap of exactly 2000 ms does not
                // exit.
                DateTime now = DateTime.Now;
                if (_lastBackPressTime.HasValue &&
                    (now - _lastBackPressTime.Value).TotalMilliseconds < 2000)
                {
                    await _platform.ExitAppAsync();
                }
                else
                {
                    _lastBackPressTime = now;
                    // The notice stays for 5000 ms, longer than the 2000 ms window, so it can
                    // still be on screen after a further press would no longer exit.
                    await _toastService.ShowInfoAsync(
                        _appState.T("Press back again to exit the app."),
                        _appState.T("Exit"),
                        5000,
                        isDismissible: true,
                        ToastPosition.BottomEnd);
                }
            }
        }

        /// <summary>
        /// Handles global navigation logic when a back request is triggered by service events.
        /// Ensures that the global back navigation logic is executed as part of the NORTETIX stack.
        /// </summary>
        private async Task HandleIOSGlobalBack()
        {
            // Passes true for canGoBack, so on a non-root page this path always uses platform back
            // and never falls back to "/". Unlike HandleNativeBack it has no delay and does not
            // try to close a layer first.
            await _appState.Log($"[MainLayout HandleIOSGlobalBack] NORTETIX event _eventState!.OnGlobalBackNavigationRequested");
            await ProcessGlobalBackLogic(true);
        }

        /// <summary>
        /// Cleans up resources and event subscriptions when the component is destroyed.
        /// </summary>
        public void Dispose()
        {
            // Removes the handlers added in OnInitialized so the app state and event state service
            // no longer keep delegates that point at this disposed layout.
            _appState.Log($"[MainLayout Dispose] Dispose started. Cleaning up event subscriptions.");

            // An exception in any step is logged and swallowed, and the steps after the failing
            // one are skipped.
            try
            {
                _appState.OnChange -= HandleStateChange;
                _appState.OnLanguageHasChanged -= HandleStateChange;

                if (_eventState != null)
                {
                    _eventState.OnStackChanged -= HandleModalStackChanged;
                    _eventState.OnGlobalBackNavigationRequested -= HandleIOSGlobalBack;
                }
                // The null-conditional call together with the reset to null makes a second Dispose
                // skip the reference disposal.
                _dotNetRef?.Dispose();
                _dotNetRef = null;            
            }
            catch (Exception ex)
            {
                _appState.Error($"[MainLayout Dispose] ERROR: {ex.Message}");
            }
        }

        private void HandleStateChange()
        {
            // The returned task is not awaited: the re-render is queued on the dispatcher and the
            // handler returns at once. Both app state events share this handler.
            InvokeAsync(StateHasChanged);
        }

        #endregion

        /// <summary>
        /// Each layout creates its own model instances and passes neither to a child component; the
        /// flags on them decide which dialogs BuildRenderTree emits.
        /// </summary>
        private Shared.Pages.LandingModel _landing { get; set; } = new Shared.Pages.LandingModel();
        private Shared.Pages.HomeModel _home { get; set; } = new Shared.Pages.HomeModel();
        /// <summary>
        /// Set in OnInitialized from the platform service. The derived device value feeds the
        /// footer height and the event state initialization, while BuildRenderTree reads
        /// _appState.NativeDeviceType instead.
        /// </summary>
        private pE.Services.Platform.PLATFORMS _currentPlatform;
        private nortetix.UI.NativeDevice device;
    }
}
