/*
 * Blazor component that lists locations, lets a user pick one, and lets an admin create, edit and
 * delete them, with all markup built by hand in C#. LoadLocation fills list_location from the
 * location service. BuildRenderTree then chooses between the card list and the selected-location
 * view, using Mode, AutoOpenSingleLocation, the list size and whether app state already holds a
 * location. A card click goes through WhatRole. In admin mode it copies the location into
 * itemlocation and opens the edit modal; otherwise it stores the location's UnixTS under the
 * platform key "location__" plus the application name and in app state. Save, delete and cancel
 * all replace itemlocation with a fresh model, so the next Add starts empty. The preview modal
 * reads the same itemlocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Extensions;
using Extensions.Services;
using Extensions.Services.AppState;
using pE.DbApp.Models;
using nortetix.UI;
using nortetix.UI.Services;
using pE.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Media;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Shared.Pages.Forms
{
    /// <summary>
    /// Renders through BuildRenderTree rather than a .razor template. Every builder call carries a
    /// fixed sequence number that Blazor uses to diff renders, so reordering calls means
    /// renumbering them.
    /// </summary>
    public class Location : ComponentBase
	{
        #region constructor
        /// <summary>
        /// Generated once per component instance and passed as the Id of the edit modal, so two
        /// Location components on one page get distinct modal ids.
        /// </summary>
        private Guid idLocation = Guid.NewGuid();
        #endregion

        private string ButtonMinWidth = "48px";

        #region injection

        [Inject] private Services.Db.LocationService _locationService { get; set; }
        /// <summary>
        /// Used only after a successful delete, to remove article links that point at the deleted
        /// location's UnixTS.
        /// </summary>
        [Inject] private Services.Db.ArticleLocationService _articleLocationService { get; set; }
        [Parameter] public bool UseNativeFeatures { get; set; } = false;
        /// <summary>
        /// Id for the image preview modal, kept separate from idLocation so the two modals never
        /// share an id.
        /// </summary>
        private Guid idimgJpeg = Guid.NewGuid();
        private Guid idCart = Guid.NewGuid();
        /// <summary>
        /// When true, a non-admin user is not shown the card list while at most one location is
        /// loaded. The selected-location view renders instead; see the trace in BuildRenderTree.
        /// </summary>
        [Parameter] public bool AutoOpenSingleLocation { get; set; } = false;
        /// <summary>
        /// OnClickSave and OnClickDelete are raised by OnSave and OnDelete with itemClone, not with
        /// itemlocation.
        /// </summary>
        [Parameter] public EventCallback<CategoryModel> OnClickSave { get; set; }
        [Parameter] public EventCallback OnClickCancel { get; set; }
        [Parameter] public EventCallback<CategoryModel> OnClickDelete { get; set; }
        /// <summary>
        /// Read once on first render; the value "no_language" shows an error toast.
        /// </summary>
        [Parameter] public string Error { get; set; }
        [Inject] private IToastService _toastService { get; set; }
        [Inject] private IDamBase _dam { get; set; }
        [Inject] private IAppState _appState { get; set; }
        [Inject] private IGlobalStateBase _globalState { get; set; }
        [Inject] private IMessageBoxService MessageBoxService { get; set; }
        [Inject] protected Services.App.DrawerService _drawerService { get; set; }
        [Inject] protected IPlatformBase _platform { get; set; }
        /// <summary>
        /// "admin" makes card clicks open the editor and always shows the list. Any other value
        /// makes card clicks select a location.
        /// </summary>
        [Parameter] public string Mode { get; set; } = "user";
        #endregion

        #region Actual Model
        /// <summary>
        /// Working copy edited by the modal and shown by the preview modal. It is replaced with a
        /// new instance, never cleared field by field, after save, delete or cancel.
        /// </summary>
        private pE.DbApp.Models.LocationModel itemlocation = new pE.DbApp.Models.LocationModel();
        private pE.DbApp.Models.CategoryModel itemClone = new pE.DbApp.Models.CategoryModel();
        #endregion


        /// <summary>
        /// Null until the first successful load. A failed load leaves the previous list in place,
        /// and SelectLocation empties it after a choice.
        /// </summary>
        private List<pE.DbApp.Models.LocationModel> list_location;

        bool IsVisibleModalLocation = false;
        bool IsVisibleDeleteButton = false;
        bool IsVisibleBackModal = false;
        /// <summary>
        /// Set only when OnInitializedAsync auto-selects the single location, which disables the
        /// change-location button in the selected view.
        /// </summary>
        bool IsDisabledDeleteLocation = false;
        bool spinner = false;

        #region layout
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Admin mode always shows the list. Example for another mode with
            // AutoOpenSingleLocation true and no stored location: 3 locations gives (false ||
            // true) && true, so the list is shown. 1 location gives (false || false), so the
            // selected view is shown. A null list also gives the selected view. Once app state
            // holds a location, non-admins always get the selected view.
            bool showLocationList = Mode == "admin"
                || ((!AutoOpenSingleLocation || (list_location != null && list_location.Count > 1)) && !_appState.HasLocation_UnixTS());

            if (showLocationList)
            {
                BuildLocationList(builder);
            }
            else
            {
                BuildSelectedLocation(builder);
            }

            // The edit modal is only added to the tree while the flag is set, so its child inputs
            // are discarded when it closes.
            if (IsVisibleModalLocation)
            {
                BuildLocationModal(builder);
            }

            // Always rendered; its own Visible parameter, driven by
            // itemlocation.Int__isPreviewOpen, decides whether it shows.
            BuildPreviewModal(builder);
        }

        private void BuildLocationList(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container py-5");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row g-4 justify-content-center");
            if (list_location != null)
            {
                // Each iteration reuses sequence numbers 4 to 12. Without keys, Blazor matches the
                // cards to the previous render by position.
                foreach (var item in list_location)
                {
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "col-12 col-sm-6 col-lg-3 col-xl-3 d-flex mb-4");
                    builder.OpenElement(6, "div");
                    builder.AddAttribute(7, "class", "w-100");
                    builder.OpenComponent<P11HoverEffect>(8);
                    builder.AddAttribute(9, "HoverEffectVariant", HoverEffectVariant.Lift);
                    // The lambda captures this iteration's item, so each card renders and later
                    // acts on its own location.
                    builder.AddAttribute(10, "ChildContent", (RenderFragment)(card => BuildLocationCard(card, item)));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLocationCard(RenderTreeBuilder builder, pE.DbApp.Models.LocationModel item)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card text-center rounded-4 shadow-sm border-warning bg-dark bg-opacity-50 text-light h-100");
            builder.OpenComponent<P11Button>(2);
            builder.AddAttribute(3, "class", "btn");
            builder.AddAttribute(4, "AriaLabel", _appState.T("Location"));
            // Routed through WhatRole, so the same card either selects or opens the editor
            // depending on Mode.
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => WhatRole(item)));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => BuildLocationCardContent(content, item)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildLocationCardContent(RenderTreeBuilder builder, pE.DbApp.Models.LocationModel item)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-header bg-transparent border-warning");
            // An empty image string falls back to the bundled placeholder. Otherwise the image
            // becomes a data URL whose MIME type is detected from the base64 content.
            if (string.IsNullOrEmpty(item.imgJpeg))
            {
                builder.AddMarkupContent(2, "<img class=\"img-thumbnail border-warning\" style=\"width:100%; height:100%; object-fit: cover;\" src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\">");
            }
            else
            {
                builder.OpenElement(3, "img");
                builder.AddAttribute(4, "src", "data:" + Appl.DetectMimeFromBase64(item.imgJpeg) + ";base64," + item.imgJpeg);
                builder.AddAttribute(5, "class", "img-thumbnail border-warning");
                builder.AddAttribute(6, "alt", item.DisplayName);
                builder.AddAttribute(7, "style", "width:100%; height:100%; object-fit: cover;");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-body");
            builder.OpenElement(10, "h5");
            builder.AddAttribute(11, "class", "fw-bold text-warning text-uppercase mb-2");
            builder.AddContent(12, item.DisplayName);
            builder.CloseElement();
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "small mb-0 text-light");
            builder.AddContent(15, item.Details);
            builder.CloseElement();
            builder.CloseElement();

            // Static footer with an empty span, kept so every card has the same height layout.
            builder.AddMarkupContent(16, "<div class=\"card-footer bg-transparent border-warning\"><span class=\"fw-bold fs-5 text-warning\"></span></div>");
        }

        private void BuildSelectedLocation(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container py-5");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex justify-content-end align-items-center mt-3 gap-2");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "text-warning");
            // LocationInfo holds "Details , DisplayName" as written by SelectLocation or
            // OnInitializedAsync. An empty value shows the translated "Location not loaded".
            builder.AddContent(6, string.IsNullOrEmpty(_appState.LocationInfo) ? _appState.T("Location not loaded") : _appState.LocationInfo);
            builder.CloseElement();
            builder.OpenComponent<P11Button>(7);
            builder.AddAttribute(8, "IconClass", "bi bi-trash");
            builder.AddAttribute(9, "AriaLabel", _appState.T("Change location"));
            // Clears the chosen location through DeleteLocationCookie. It is disabled when the
            // only location was picked automatically, since there is nothing else to choose.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteLocationCookie));
            builder.AddAttribute(11, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineWarning);
            builder.AddAttribute(12, "IsDisabled", IsDisabledDeleteLocation);
            builder.CloseComponent();
            builder.CloseElement();

            // Child Category view scoped to the chosen location's UnixTS. Its save and delete
            // callbacks only trigger a re-render of this component.
            builder.OpenComponent<Category>(13);
            builder.AddAttribute(14, "OnClickSave", EventCallback.Factory.Create(this, StateHasChanged));
            builder.AddAttribute(15, "OnClickDelete", EventCallback.Factory.Create(this, StateHasChanged));
            builder.AddAttribute(16, "SelectedLocation", _appState.Location_UnixTS);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildLocationModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<P11ModalNative>(0);
            // Closing the modal from its header behaves like Cancel and discards the working copy.
            builder.AddAttribute(1, "OnClose", EventCallback.Factory.Create(this, OnCancel));
            builder.AddAttribute(2, "Id", idLocation);
            builder.AddAttribute(3, "IsHeaderHide", false);
            builder.AddAttribute(4, "IsFooterHide", false);
            builder.AddAttribute(5, "NativeDevice", _appState.NativeDeviceType);
            builder.AddAttribute(6, "ShowHeaderSeparator", true);
            builder.AddAttribute(7, "CloseButtonText", _appState.T("Back"));
            builder.AddAttribute(8, "CloseButtonIconCss", _appState.NativeDeviceType == NativeDevice.iOS ? "bi bi-chevron-left" : null);
            builder.AddAttribute(9, "AriaLabelledby", _appState.T("Location modal window"));
            builder.AddAttribute(10, "Size", Size.Large);
            builder.AddAttribute(11, "ShowDevelopmentErrors", true);
            builder.AddAttribute(12, "CssClassContent", "bg-dark border border-warning rounded-4");
            builder.AddAttribute(13, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
            builder.AddAttribute(14, "CssClassBody", "bg-dark bg-gradient py-4");
            builder.AddAttribute(15, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
            builder.AddAttribute(16, "Visible", IsVisibleModalLocation);
            // Keeps the flag in step when the modal closes itself. This path does not reset
            // itemlocation the way OnCancel does.
            builder.AddAttribute(17, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { IsVisibleModalLocation = value; }));
            // Method groups cast to RenderFragment, so header, body and footer rebuild from the
            // current itemlocation on every render.
            builder.AddAttribute(18, "HeaderContent", (RenderFragment)BuildLocationModalHeader);
            builder.AddAttribute(19, "BodyContent", (RenderFragment)BuildLocationModalBody);
            builder.AddAttribute(20, "FooterContent", (RenderFragment)BuildLocationModalFooter);
            builder.CloseComponent();
        }

        private void BuildLocationModalHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center w-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex align-items-center");
            builder.AddMarkupContent(4, "<i class=\"bi bi-pencil-square text-warning fs-4 me-3\"></i>");
            builder.OpenElement(5, "div");
            builder.OpenElement(6, "h5");
            builder.AddAttribute(7, "class", "modal-title text-warning fw-bold mb-0");
            builder.AddContent(8, _appState.T("Change location"));
            builder.CloseElement();
            builder.OpenElement(9, "small");
            builder.AddAttribute(10, "class", "text-light opacity-75");
            builder.AddContent(11, _appState.T("Edit location information"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLocationModalBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row g-4");

            // picture column
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-4");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100");
            builder.OpenElement(8, "h6");
            builder.AddAttribute(9, "class", "text-warning fw-semibold mb-3 text-center");
            builder.AddMarkupContent(10, "<i class=\"bi bi-image me-2\"></i>");
            builder.AddContent(11, _appState.T("Picture"));
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "text-center mb-4");
            // On phones the large thumbnail (and its click-to-preview) is not rendered; only the
            // Media picker below remains.
            if (!_appState.IsPhone)
            {
                if (string.IsNullOrEmpty(itemlocation.imgJpegThumbnail))
                {
                    builder.AddMarkupContent(14, "<img class=\"img-thumbnail border-warning rounded-4\" style=\"height: 150px; width: 150px; object-fit: cover;\" src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\">");
                }
                else
                {
                    builder.OpenElement(15, "img");
                    builder.AddAttribute(16, "src", "data:" + Appl.DetectMimeFromBase64(itemlocation.imgJpegThumbnail) + ";base64," + itemlocation.imgJpegThumbnail);
                    builder.AddAttribute(17, "class", "img-thumbnail border-warning rounded-4");
                    builder.AddAttribute(18, "style", "height: 150px; width: 150px; object-fit: cover; cursor: pointer;");
                    // Clicking the thumbnail opens the preview modal by setting the flag that
                    // BuildPreviewModal binds to Visible.
                    builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => itemlocation.Int__isPreviewOpen = true));
                    builder.CloseElement();
                }
            }
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "d-grid gap-2");
            // Media picker that returns a square-cropped 300 px image at quality 65 plus a 64 px
            // thumbnail. Each result is written straight into itemlocation and a re-render is
            // requested, so the thumbnail above refreshes before saving.
            builder.OpenComponent<pE.Services.Media.Media>(21);
            builder.AddAttribute(22, "Size", Size.Small);
            builder.AddAttribute(23, "ImageQuality", 65);
            builder.AddAttribute(24, "ShowInlinePreview", false);
            builder.AddAttribute(25, "ImageSize", 300);
            builder.AddAttribute(26, "CropToSquare", true);
            builder.AddAttribute(27, "ButtonOrientation", ButtonOrientation.Vertical);
            builder.AddAttribute(28, "ImageDataUrl", itemlocation.imgJpeg);
            builder.AddAttribute(29, "ThumbnailDataUrl", itemlocation.imgJpegThumbnail);
            builder.AddAttribute(30, "ThumbnailSize", (int?)64);
            builder.AddAttribute(31, "ImageDataUrlChanged", EventCallback.Factory.Create<string>(this, (string newValue) =>
            {
                itemlocation.imgJpeg = newValue;
                StateHasChanged();
            }));
            builder.AddAttribute(32, "ThumbnailDataUrlChanged", EventCallback.Factory.Create<string>(this, (string newValue) =>
            {
                itemlocation.imgJpegThumbnail = newValue;
                StateHasChanged();
            }));
            builder.CloseComponent();
            // The remove-image button appears only off-phone and only when a thumbnail exists. It
            // clears both the full image and the thumbnail so they cannot disagree.
            if (!_appState.IsPhone && !string.IsNullOrEmpty(itemlocation.imgJpegThumbnail))
            {
                builder.OpenComponent<P11Button>(33);
                builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    itemlocation.imgJpeg = string.Empty;
                    itemlocation.imgJpegThumbnail = string.Empty;
                    StateHasChanged();
                }));
                builder.AddAttribute(35, "IconClass", "bi bi-trash3");
                builder.AddAttribute(36, "AriaLabel", _appState.T("Delete"));
                builder.AddAttribute(37, "Size", Size.Small);
                builder.AddAttribute(38, "Title", "textslocation.ButtonDeleteImage");
                builder.AddAttribute(39, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineDanger);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // information column
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-md-8");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100");
            builder.OpenElement(44, "h6");
            builder.AddAttribute(45, "class", "text-warning fw-semibold mb-4");
            builder.AddMarkupContent(46, "<i class=\"bi bi-info-circle me-2\"></i>");
            builder.AddContent(47, _appState.T("Basic Information"));
            builder.CloseElement();

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "mb-4");
            builder.OpenComponent<P11Input<string>>(50);
            builder.AddAttribute(51, "Label", _appState.T("Name"));
            builder.AddAttribute(52, "UseFloatingLabel", true);
            builder.AddAttribute(53, "CssClass", "bg-dark text-light border-warning fs-6");
            builder.AddAttribute(54, "Value", itemlocation.DisplayName);
            // Writes into itemlocation only. Nothing reaches the database until SaveLocation runs,
            // and because the callback's receiver is this component, the change triggers a
            // re-render.
            builder.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { itemlocation.DisplayName = value; }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "mb-3");
            builder.OpenComponent<P11Textarea<string>>(58);
            builder.AddAttribute(59, "Rows", 4);
            builder.AddAttribute(60, "Label", _appState.T("Description"));
            builder.AddAttribute(61, "ShowDevelopmentErrors", false);
            builder.AddAttribute(62, "CssClass", "bg-dark text-light border-warning");
            builder.AddAttribute(63, "Placeholder", _appState.T("Location description, address, street..."));
            builder.AddAttribute(64, "Value", itemlocation.Details);
            // Same pattern as the name field: the description is held in itemlocation.Details
            // until Save.
            builder.AddAttribute(65, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { itemlocation.Details = value; }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLocationModalFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "w-100 d-flex justify-content-between align-items-center mb-5 mb-lg-0");
            builder.OpenElement(2, "div");
            // The delete button is shown only in edit mode. OnClickEditLocation sets the flag and
            // OnClickNewLocation clears it, so a new, unsaved location cannot be deleted.
            if (IsVisibleDeleteButton)
            {
                builder.OpenComponent<P11Button>(3);
                builder.AddAttribute(4, "Text", _appState.T("Delete location"));
                builder.AddAttribute(5, "IconClass", "bi bi-trash3");
                builder.AddAttribute(6, "IconPosition", IconPosition.Left);
                builder.AddAttribute(7, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineDanger);
                builder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteLocation));
                builder.AddAttribute(9, "Size", Size.Small);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex gap-3");
            builder.OpenComponent<P11Button>(12);
            builder.AddAttribute(13, "Text", _appState.T("Cancel"));
            builder.AddAttribute(14, "IconClass", "bi bi-x-circle");
            builder.AddAttribute(15, "IconPosition", IconPosition.Left);
            builder.AddAttribute(16, "ButtonVariant", (ButtonVariant?)ButtonVariant.OutlineLight);
            builder.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
            builder.AddAttribute(18, "Size", Size.Small);
            builder.CloseComponent();

            builder.OpenComponent<P11Button>(19);
            builder.AddAttribute(20, "Text", _appState.T("Save"));
            builder.AddAttribute(21, "IconClass", "bi bi-check-circle");
            builder.AddAttribute(22, "IconPosition", IconPosition.Left);
            builder.AddAttribute(23, "ButtonVariant", (ButtonVariant?)ButtonVariant.Warning);
            // SaveLocation decides between insert and update through the location service; this
            // footer does not distinguish the two.
            builder.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveLocation));
            builder.AddAttribute(25, "Size", Size.Small);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildPreviewModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<P11Modal>(0);
            builder.AddAttribute(1, "Id", idimgJpeg);
            builder.AddAttribute(2, "AriaLabelledby", _appState.T("Picture"));
            builder.AddAttribute(3, "ShowDevelopmentErrors", true);
            // Visibility is stored on the model itself, so replacing itemlocation after save,
            // delete or cancel also closes any open preview.
            builder.AddAttribute(4, "Visible", itemlocation.Int__isPreviewOpen);
            builder.AddAttribute(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { itemlocation.Int__isPreviewOpen = value; }));
            builder.AddAttribute(6, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenElement(0, "h5");
                header.AddAttribute(1, "id", "modalTitle1");
                header.AddAttribute(2, "class", "modal-title");
                header.AddContent(3, itemlocation.DisplayName);
                header.CloseElement();
            }));
            builder.AddAttribute(7, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenElement(0, "img");
                // Shows the full-size image rather than the thumbnail used in the edit modal.
                body.AddAttribute(1, "src", "data:" + Appl.DetectMimeFromBase64(itemlocation.imgJpeg) + ";base64," + itemlocation.imgJpeg);
                body.AddAttribute(2, "class", "img-fluid");
                body.CloseElement();
            }));
            builder.AddAttribute(8, "FooterContent", (RenderFragment)(footer => { }));
            builder.CloseComponent();
        }
        #endregion

        #region render fragments
        /// <summary>
        /// Public fragment for a parent to place wherever it wants the Add button. Clicking it
        /// opens the edit modal in new-location mode, handled by this instance.
        /// </summary>
        public RenderFragment GetAddButton()
        {
            return builder =>
            {
                builder.OpenComponent<P11Button>(0);
                builder.AddAttribute(1, "Text", _appState.T("Add location"));
                builder.AddAttribute(2, "class", "btn btn-warning fw-bold");
                builder.AddAttribute(3, "IconClass", "bi bi-plus-circle me-2");
                builder.AddAttribute(4, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
                builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickNewLocation));
                builder.CloseComponent();
                // Plain line break after the button, matching template whitespace so spacing next
                // to other inline content stays the same.
                builder.AddMarkupContent(6, "\r\n");
            };
        }
        #endregion

        /// <summary>
        /// Runs after OnInitializedAsync and again on every parameter change, so the list is
        /// re-fetched whenever the parent re-renders this component.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await LoadLocation();
        }
        protected override async Task OnInitializedAsync()
        {
            await LoadLocation();
            // Auto-selection when exactly one location exists and none is stored. Example: the
            // list holds only location X, so X's UnixTS is persisted and put into app state,
            // LocationInfo becomes "X.Details , X.DisplayName", and the change button is disabled.
            if (list_location != null && list_location.Count() == 1 && !_appState.HasLocation_UnixTS())
            {
                // Same storage key that SelectLocation writes and DeleteLocationCookie removes.
                // All three must build it identically.
                await _platform.SetAsync("location__" + Appl.ApplicationName, list_location.First().UnixTS);
                _appState.UpdateLocation_UnixTS(list_location.First().UnixTS);
                _appState.UpdateLocationInfo(list_location.First().Details + " , " + list_location.First().DisplayName);
                IsDisabledDeleteLocation = true;
            }
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    if (!string.IsNullOrEmpty(Error) && Error == "no_language")
                    {
                        await _toastService.ShowErrorAsync("no language selected!", "Error", 0, true, ToastPosition.BottomCenter);
                    }
                    // Reloads after the first render. The explicit StateHasChanged is needed
                    // because state changes made in OnAfterRenderAsync do not trigger a new render
                    // by themselves.
                    await LoadLocation();
                    await Task.Delay(30);
                    StateHasChanged();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        protected async Task LoadLocation()
        {
            try
            {
                // The service returns out_list on success and out_err with a message on failure.
                ReadModel<pE.DbApp.Models.LocationModel> mdlLocation_ScalarModel = await _locationService.Select();
                // A null result or a null list counts as failure: list_location keeps its old
                // value and the user sees an error box. That box appends the service message only
                // when out_err is non-empty.
                if (mdlLocation_ScalarModel != null && mdlLocation_ScalarModel.out_list != null )
                {
                    list_location = mdlLocation_ScalarModel.out_list;
                }
                else
                {
                    string msg = mdlLocation_ScalarModel != null ? mdlLocation_ScalarModel.out_err : string.Empty;
                    await MessageBoxService.ShowOkAsync(
                            _appState.T("Error"),
                            _appState.T(_appState.T("An unexpected error occurred." + 
                                (string.IsNullOrEmpty(msg)?"":" " + _appState.T("Descrition") + ": " + msg))),
                                DialogPurpose.Error
                        );
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service are shown to the user instead of propagating, so the
                // component keeps rendering with its previous list.
                await MessageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                    _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message),
                    DialogPurpose.Error
                );
            }
        }
        /// <summary>
        /// Single entry point for card clicks; the behaviour depends only on Mode.
        /// </summary>
        protected async Task WhatRole(pE.DbApp.Models.LocationModel _item)
        {
            if (Mode == "admin")
            {
                await OnClickEditLocation(_item);
            }
            else
            {
                await SelectLocation(_item);
            }
        }
        private async Task SelectLocation(pE.DbApp.Models.LocationModel _item)
        {
            try
            {
                // The save prompt appears only when nothing is stored under the key yet. Yes or Ok
                // persists this location's UnixTS; No or Cancel writes an empty string instead.
                if (await _platform.GetAsync("location__" + Appl.ApplicationName) == null)
                {
                    var messageBoxResult = await MessageBoxService.ShowYesNoAsync(_appState.T("Saving location"), _appState.T("Do you want to save the location?"),
                        purpose: DialogPurpose.Info,
                        yestext: _appState.T("Yes"),
                        notext: _appState.T("No")
                    );
                    switch (messageBoxResult)
                    {
                        case MessageBoxResult.Yes:
                        case MessageBoxResult.Ok:
                            await _platform.SetAsync("location__" + Appl.ApplicationName, _item.UnixTS);
                            break;
                        case MessageBoxResult.No:
                        case MessageBoxResult.Cancel:
                            await _platform.SetAsync("location__" + Appl.ApplicationName, string.Empty);
                            break;
                    }
                }
                // App state is updated whatever the prompt answer, so the choice applies to the
                // current session even if it was not persisted.
                _appState.UpdateLocation_UnixTS(_item.UnixTS);
                _appState.UpdateLocationInfo(_item.Details + " , " + _item.DisplayName);
                await _appState.ReloadAsync();
                // Emptying the list, together with the location now held in app state, sends a
                // non-admin render to the selected-location view.
                list_location?.Clear();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Clears the choice in app state and removes the stored key, then reloads the list so a
        /// new location can be picked. The explicit re-render reflects the cleared state.
        /// </summary>
        public async Task DeleteLocationCookie()
        {           
            _appState.UpdateLocation_UnixTS(string.Empty);
            _appState.UpdateLocationInfo(string.Empty);
            await _platform.RemoveAsync("location__" + Appl.ApplicationName);
            await LoadLocation();
            StateHasChanged();
        }
        /// <summary>
        /// Raises the back-navigation flag only when the drawer still holds articles.
        /// </summary>
        private void BackToLocations()
        {
            if (_drawerService.ListArticle.Count > 0)
            {
                IsVisibleBackModal = true;
            }
        }
        /// <summary>
        /// Opens the modal without touching itemlocation. It relies on save, delete and cancel
        /// having already replaced the model with an empty one.
        /// </summary>
        public async Task OnClickNewLocation()
        {
            IsVisibleDeleteButton = false;
            IsVisibleModalLocation = true;
        }
        /// <summary>
        /// Copies fields into itemlocation instead of referencing the list item. Edits in the modal
        /// therefore leave the card unchanged until a save reloads the list.
        /// </summary>
        private async Task OnClickEditLocation(pE.DbApp.Models.LocationModel _item)
        {
            itemlocation.ID = _item.ID;
            itemlocation.UnixTS = _item.UnixTS;
            itemlocation.DisplayName = _item.DisplayName; 
            itemlocation.Details = _item.Details; 
            itemlocation.imgJpeg = _item.imgJpeg;
            itemlocation.imgJpegThumbnail = _item.imgJpegThumbnail;
            itemlocation.RecordStatus = _item.RecordStatus;
            IsVisibleDeleteButton = true;
            IsVisibleModalLocation = true;
        }
        /// <summary>
        /// Success means a non-null result with an empty out_err. Then the modal closes, the
        /// working copy is reset and the list reloads. On failure the modal stays open with the
        /// user's input intact and an error box is shown.
        /// </summary>
        protected async Task SaveLocation()
        {
            ScalarModel mdlLocation_ScalarModel = new ScalarModel();
            try
            {
                mdlLocation_ScalarModel = await _locationService.Save(itemlocation);
                if (mdlLocation_ScalarModel != null && string.IsNullOrEmpty(mdlLocation_ScalarModel.out_err))
                {
                    IsVisibleModalLocation = false;
                    itemlocation = new pE.DbApp.Models.LocationModel();
                    await LoadLocation();
                }
                else
                {
                    string msg = mdlLocation_ScalarModel != null ? mdlLocation_ScalarModel.out_err : string.Empty;
                    await MessageBoxService.ShowOkAsync(
                            _appState.T("Error"),
                            _appState.T(_appState.T("An unexpected error occurred." +
                                (string.IsNullOrEmpty(msg) ? "" : " " + _appState.T("Descrition") + ": " + msg))),
                                DialogPurpose.Error
                        );
                }
            }
            catch (Exception ex)
            {
                await MessageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                       _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message),
                    DialogPurpose.Error
                );
            }
        }
        protected async Task DeleteLocation()
        {
            ScalarModel deletelocation_ScalarModel = new ScalarModel();
            try
            {
                // The location record is deleted first; its article links are removed only when
                // that succeeds.
                deletelocation_ScalarModel = await _locationService.Delete(itemlocation);
                if (deletelocation_ScalarModel != null && string.IsNullOrEmpty(deletelocation_ScalarModel.out_err))
                {
                    // Uses itemlocation.UnixTS before the model is replaced on the next lines.
                    // Resetting earlier would pass the UnixTS of an empty model.
                    await _articleLocationService.DeleteLocation_UnixTS(itemlocation.UnixTS);
                    IsVisibleModalLocation = false;
                    itemlocation = new pE.DbApp.Models.LocationModel();
                    await LoadLocation();
                }
                else
                {
                    string msg = deletelocation_ScalarModel != null ? deletelocation_ScalarModel.out_err : string.Empty;
                    await MessageBoxService.ShowOkAsync(
                            _appState.T("Error"),
                            _appState.T(_appState.T("An unexpected error occurred." +
                                (string.IsNullOrEmpty(msg) ? "" : " " + _appState.T("Descrition") + ": " + msg))),
                                DialogPurpose.Error
                        );
                }
            }
            catch (Exception ex)
            {
                await MessageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                       _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message),
                    DialogPurpose.Error
                );
            }
        }

        #region modal location
        /// <summary>
        /// Discards unsaved edits by replacing the working copy; the database is not touched.
        /// </summary>
        private async Task OnCancel()
        {
            IsVisibleModalLocation = false;
            itemlocation = new pE.DbApp.Models.LocationModel();
        }
        /// <summary>
        /// Raises OnClickSave with itemClone, and only when the parent bound a handler, so an
        /// unbound callback is a no-op.
        /// </summary>
        private async Task OnSave()
        {
            if (OnClickSave.HasDelegate)
                await OnClickSave.InvokeAsync(itemClone);
        }
        /// <summary>
        /// Same guard as OnSave, raising OnClickDelete with itemClone.
        /// </summary>
        private async Task OnDelete()
        {
            if (OnClickDelete.HasDelegate)
                await OnClickDelete.InvokeAsync(itemClone);
        }
        #endregion
    }
}
