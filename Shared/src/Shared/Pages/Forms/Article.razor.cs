/*
 * Renders a card list of articles and, in admin mode only, an edit dialog over them. User mode
 * reloads the articles of Category_UnixTS on every parameter change, and each card's button puts
 * the article in the drawer for Location_UnixTS. Admin mode leaves loading to the inherited
 * first-render logic. There, a card's edit button or the fragment from GetAddButton runs
 * OpenArticle, which reloads categories and locations, builds the tickable copies
 * list_category_clone and list_addarticlelocation, and only then shows the dialog. The dialog
 * edits itemclone and those copies; Save and Delete go to the inherited SaveArticle and
 * DeleteArticle, while Cancel or closing hides the dialog and blanks itemclone.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace Shared.Pages.Forms;

/// <summary>
/// In user mode the articles of one category at the selected location, each with a button that
/// puts it in the cart. In admin mode every article (in a category's accordion that category's),
/// each opening the article dialog. The dialog's fields, reads, save and delete are the ones of
/// SettingsAdmin, which this form derives from.
/// </summary>
public class Article : SettingsAdmin
{
    /// <summary>
    /// Used only in user mode by the cart button, which adds the article and opens the drawer for
    /// it.
    /// </summary>
    [Inject] private Services.App.DrawerService _drawerService { get; set; }

    /// <summary>
    /// Any value other than "admin" behaves as user mode, since every check in this class compares
    /// with "admin".
    /// </summary>
    [Parameter] public string Mode { get; set; } = "user";
    /// <summary>
    /// In user mode this is the category whose articles are loaded. In admin mode it narrows the
    /// list to that category's articles, and an empty value means all articles.
    /// </summary>
    [Parameter] public string Category_UnixTS { get; set; } = string.Empty;
    /// <summary>
    /// Passed on to the drawer when an article goes into the cart; the list itself is not loaded by
    /// it here.
    /// </summary>
    [Parameter] public string Location_UnixTS { get; set; } = string.Empty;

    /// <summary>
    /// True only while the dialog holds an article opened from the list; OnClickEdit sets it and
    /// OnClickNewArticle clears it.
    /// </summary>
    private bool IsVisibleDeleteButton = false;
    /// <summary>
    /// One id per component instance, so several Article components on a page give their dialogs
    /// distinct ids.
    /// </summary>
    private Guid idArticle = System.Guid.NewGuid();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer row is always rendered, even while list_article is null, so the page has its
        // container before data arrives.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row g-3 py-3");
        // A null list_article renders an empty row. In the filter below, user mode or an empty
        // Category_UnixTS lets every article pass. With Mode "admin" and Category_UnixTS "C1", an
        // article with UnixTS "A7" passes only if list_articlecategory holds the pair C1/A7. A
        // null list_articlecategory makes the test null == true, which is false, so no article
        // passes.
        if (list_article != null)
        {
            // In admin mode inside a category's accordion only that category's articles are listed.
            foreach (var item in list_article.Where(x => Mode != "admin" || string.IsNullOrEmpty(Category_UnixTS) || list_articlecategory?.Any(y => y.CategoryUnixTS == Category_UnixTS && y.ArticleUnixTS == x.UnixTS) == true))
            {
                // Each article gets a responsive column: full width on small screens, half from
                // md, a third from xl.
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col-12 col-md-6 col-xl-4 d-flex");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "card w-100 rounded-4 border-warning bg-dark bg-opacity-50 text-light");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "card-body d-flex align-items-center text-start");
                // Articles without a picture show the shared placeholder image instead of an empty
                // data URL.
                if (string.IsNullOrEmpty(item.imgJpeg))
                {
                    builder.AddMarkupContent(8, "<img src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\" width=\"70\" height=\"70\" class=\"img-thumbnail rounded-circle me-3 border-warning\">");
                }
                else
                {
                    builder.OpenElement(9, "img");
                    // The src is a data URL, "data:" + the MIME type detected from the base64 +
                    // ";base64," + the data, so no separate image request is made.
                    builder.AddAttribute(10, "src", "data:" + pE.Utility.Appl.DetectMimeFromBase64(item.imgJpeg) + ";base64," + item.imgJpeg);
                    builder.AddAttribute(11, "class", "img-thumbnail rounded-circle me-3 border-warning");
                    builder.AddAttribute(12, "alt", item.DisplayName);
                    builder.AddAttribute(13, "width", "70");
                    builder.AddAttribute(14, "height", "70");
                    builder.CloseElement();
                }
                // Name, details and price stack in this middle column, which grows and pushes the
                // button to the right edge.
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "flex-grow-1");
                builder.OpenElement(17, "span");
                builder.AddAttribute(18, "class", "fw-semibold fs-5 d-block text-warning");
                builder.AddContent(19, item.DisplayName);
                builder.CloseElement();
                builder.OpenElement(20, "small");
                builder.AddAttribute(21, "class", "d-block text-light");
                builder.AddContent(22, item.Details);
                builder.CloseElement();
                builder.OpenElement(23, "span");
                builder.AddAttribute(24, "class", "fw-bold text-warning");
                // Users see the price at the selected location, admins the standard price.
                builder.AddContent(25, Mode == "admin" ? item.Price_std : item.Int__Price);
                builder.CloseElement();
                builder.CloseElement();
                // One button per card; its click, label and icon depend on the mode, while the
                // class set below applies to both.
                builder.OpenComponent<nortetix.UI.P11Button>(26);
                if (Mode == "admin")
                {
                    // C# gives each foreach iteration its own item variable, so every edit button
                    // opens the article of its own card.
                    builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(item)));
                    builder.AddComponentParameter(28, "AriaLabel", _appState.T("Edit"));
                    builder.AddComponentParameter(29, "IconClass", "bi bi-pencil");
                }
                else
                {
                    builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                    {
                        // The article is added first, and then the drawer is opened for it with
                        // the location the parent passed in.
                        _drawerService.AddItem(item);
                        _drawerService.OpenDrawer(item, Location_UnixTS);
                    }));
                    builder.AddComponentParameter(31, "AriaLabel", _appState.T("Cart"));
                    builder.AddComponentParameter(32, "IconClass", "bi bi-cart-plus");
                }
                builder.AddComponentParameter(33, "class", "btn btn-outline-warning d-flex align-items-center justify-content-center px-3 border-0");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();

        // The dialog exists only in admin mode, so user mode ends after the list.
        if (Mode != "admin")
        {
            return;
        }

        // These fragments are handed to the modal, which renders them in its own tree, so their
        // sequence numbers start again at 0.
        RenderFragment headerContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-flex align-items-center w-100");
            content.AddMarkupContent(2, "<i class=\"bi bi-egg-fried text-warning fs-4 me-3\"></i>");
            content.OpenElement(3, "div");
            content.OpenElement(4, "h5");
            content.AddAttribute(5, "class", "modal-title text-warning fw-bold mb-0");
            content.AddContent(6, _appState.T("Change article"));
            content.CloseElement();
            content.OpenElement(7, "small");
            content.AddAttribute(8, "class", "text-light opacity-75");
            content.AddContent(9, _appState.T("Edit article information"));
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        };

        // Four panels follow: picture; name, description and standard price; category ticks; and
        // per-location rows. All of them read and write itemclone or the cloned lists, never
        // list_article.
        RenderFragment bodyContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "container-fluid");
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "row g-4");

            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "col-md-4");
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100");
            content.OpenElement(8, "h6");
            content.AddAttribute(9, "class", "text-warning fw-semibold mb-3 text-center");
            content.AddMarkupContent(10, "<i class=\"bi bi-image me-2\"></i>");
            content.AddContent(11, _appState.T("Picture"));
            content.CloseElement();
            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "text-center mb-4");
            // As in the category and location dialogs, phones show no preview and no remove button.
            if (!_appState.IsPhone)
            {
                // The preview uses the thumbnail, while the list cards use imgJpeg.
                if (string.IsNullOrEmpty(itemclone.imgJpegThumbnail))
                {
                    content.AddMarkupContent(14, "<img class=\"img-thumbnail border-warning rounded-4\" style=\"height: 150px; width: 150px; object-fit: cover;\" src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\">");
                }
                else
                {
                    content.OpenElement(15, "img");
                    content.AddAttribute(16, "src", "data:" + pE.Utility.Appl.DetectMimeFromBase64(itemclone.imgJpegThumbnail) + ";base64," + itemclone.imgJpegThumbnail);
                    content.AddAttribute(17, "class", "img-thumbnail border-warning rounded-4");
                    content.AddAttribute(18, "style", "height: 150px; width: 150px; object-fit: cover;");
                    content.CloseElement();
                }
            }
            content.CloseElement();
            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "d-grid gap-2");
            // The media picker produces a square-cropped 300 px image at quality 65 and a 64 px
            // thumbnail. Both are bound two ways to itemclone through the changed callbacks below.
            content.OpenComponent<pE.Services.Media.Media>(21);
            content.AddComponentParameter(22, "Size", nortetix.UI.Size.Small);
            content.AddComponentParameter(23, "ImageQuality", 65);
            content.AddComponentParameter(24, "ShowInlinePreview", false);
            content.AddComponentParameter(25, "ImageSize", 300);
            content.AddComponentParameter(26, "CropToSquare", true);
            content.AddComponentParameter(27, "ButtonOrientation", nortetix.UI.ButtonOrientation.Vertical);
            content.AddComponentParameter(28, "ImageDataUrl", itemclone.imgJpeg);
            content.AddComponentParameter(29, "ThumbnailDataUrl", itemclone.imgJpegThumbnail);
            content.AddComponentParameter(30, "ThumbnailSize", 64);
            content.AddComponentParameter(31, "ImageDataUrlChanged", EventCallback.Factory.Create<string>(this, newValue =>
            {
                itemclone.imgJpeg = newValue;
                // Re-rendering makes the preview and the remove button follow the new picture at
                // once.
                StateHasChanged();
            }));
            content.AddComponentParameter(32, "ThumbnailDataUrlChanged", EventCallback.Factory.Create<string>(this, newValue =>
            {
                itemclone.imgJpegThumbnail = newValue;
                StateHasChanged();
            }));
            content.CloseComponent();
            // The remove button appears only when there is a thumbnail to remove, and never on
            // phones.
            if (!_appState.IsPhone && !string.IsNullOrEmpty(itemclone.imgJpegThumbnail))
            {
                content.OpenComponent<nortetix.UI.P11Button>(33);
                content.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    // Both image fields are cleared together, so the image and its thumbnail
                    // always agree after a removal.
                    itemclone.imgJpeg = string.Empty;
                    itemclone.imgJpegThumbnail = string.Empty;
                    StateHasChanged();
                }));
                content.AddComponentParameter(35, "IconClass", "bi bi-trash3");
                content.AddComponentParameter(36, "AriaLabel", _appState.T("Delete"));
                content.AddComponentParameter(37, "Size", nortetix.UI.Size.Small);
                content.AddComponentParameter(38, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineDanger);
                content.CloseComponent();
            }
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(39, "div");
            content.AddAttribute(40, "class", "col-md-8");
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100");
            content.OpenElement(43, "h6");
            content.AddAttribute(44, "class", "text-warning fw-semibold mb-4");
            content.AddMarkupContent(45, "<i class=\"bi bi-info-circle me-2\"></i>");
            content.AddContent(46, _appState.T("Basic Information"));
            content.CloseElement();
            content.OpenElement(47, "div");
            content.AddAttribute(48, "class", "mb-4");
            content.OpenComponent<nortetix.UI.P11Input<string>>(49);
            content.AddComponentParameter(50, "Label", _appState.T("Name"));
            content.AddComponentParameter(51, "UseFloatingLabel", true);
            content.AddComponentParameter(52, "CssClass", "bg-dark text-light border-warning fs-6");
            content.AddComponentParameter(53, "Value", itemclone.DisplayName);
            // Value callbacks created with this as receiver re-render the component after they
            // run, so the inputs stay in step with itemclone.
            content.AddComponentParameter(54, "ValueChanged", EventCallback.Factory.Create<string>(this, value => itemclone.DisplayName = value));
            content.CloseComponent();
            content.CloseElement();
            content.OpenElement(55, "div");
            content.AddAttribute(56, "class", "mb-4");
            content.OpenComponent<nortetix.UI.P11Textarea<string>>(57);
            content.AddComponentParameter(58, "Rows", 3);
            content.AddComponentParameter(59, "Label", _appState.T("Description"));
            content.AddComponentParameter(60, "ShowDevelopmentErrors", false);
            content.AddComponentParameter(61, "CssClass", "bg-dark text-light border-warning");
            content.AddComponentParameter(62, "Value", itemclone.Details);
            content.AddComponentParameter(63, "ValueChanged", EventCallback.Factory.Create<string>(this, value => itemclone.Details = value));
            content.CloseComponent();
            content.CloseElement();
            // This is the price admins see on the cards; per-location prices are typed in the
            // location rows.
            content.OpenComponent<nortetix.UI.P11Input<double>>(64);
            content.AddComponentParameter(65, "Label", _appState.T("Standard price"));
            content.AddComponentParameter(66, "UseFloatingLabel", true);
            content.AddComponentParameter(67, "CssClass", "bg-dark text-light border-warning fs-6");
            content.AddComponentParameter(68, "Value", itemclone.Price_std);
            content.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<double>(this, value => itemclone.Price_std = value));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(70, "div");
            content.AddAttribute(71, "class", "col-md-4");
            content.OpenElement(72, "div");
            content.AddAttribute(73, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100 text-start");
            content.OpenElement(74, "h6");
            content.AddAttribute(75, "class", "text-warning fw-semibold mb-3");
            content.AddMarkupContent(76, "<i class=\"bi bi-tags me-2\"></i>");
            content.AddContent(77, _appState.T("Category"));
            content.CloseElement();
            // The ticks write into the copies made in OpenArticle, so list_category itself is
            // never changed by this dialog.
            foreach (var category in list_category_clone)
            {
                content.OpenComponent<nortetix.UI.P11Checkbox<bool>>(78);
                content.AddComponentParameter(79, "Label", category.DisplayName);
                content.AddComponentParameter(114, "CssClass", "text-light");
                content.AddComponentParameter(80, "Value", category.Int__SelectedCategory);
                content.AddComponentParameter(81, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => category.Int__SelectedCategory = value));
                content.CloseComponent();
            }
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(82, "div");
            content.AddAttribute(83, "class", "col-md-8");
            content.OpenElement(84, "div");
            content.AddAttribute(85, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100 text-start");
            content.OpenElement(86, "h6");
            content.AddAttribute(87, "class", "text-warning fw-semibold mb-3");
            content.AddMarkupContent(88, "<i class=\"bi bi-geo-alt me-2\"></i>");
            content.AddContent(89, _appState.T("Location"));
            content.CloseElement();
            // One row per location; only ticked rows are saved, each with its own price and status.
            foreach (var location in list_addarticlelocation)
            {
                // Each row is split into thirds: the tick, the price and the status.
                content.OpenElement(90, "div");
                content.AddAttribute(91, "class", "row g-2 align-items-center mb-2");
                content.OpenElement(92, "div");
                content.AddAttribute(93, "class", "col-4");
                content.OpenComponent<nortetix.UI.P11Checkbox<bool>>(94);
                content.AddComponentParameter(95, "Label", location.DisplayName);
                content.AddComponentParameter(115, "CssClass", "text-light");
                content.AddComponentParameter(96, "Value", location.Int__SelectedLocation);
                content.AddComponentParameter(97, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => location.Int__SelectedLocation = value));
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(98, "div");
                content.AddAttribute(99, "class", "col-4");
                content.OpenComponent<nortetix.UI.P11Input<double>>(100);
                content.AddComponentParameter(101, "Label", _appState.T("Price"));
                content.AddComponentParameter(102, "UseFloatingLabel", true);
                content.AddComponentParameter(103, "CssClass", "bg-dark text-light border-warning");
                content.AddComponentParameter(104, "Value", location.Price);
                content.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<double>(this, value => location.Price = value));
                content.CloseComponent();
                content.CloseElement();
                content.OpenElement(106, "div");
                content.AddAttribute(107, "class", "col-4");
                content.OpenComponent<nortetix.UI.P11Input<string>>(108);
                content.AddComponentParameter(109, "Label", _appState.T("Status"));
                content.AddComponentParameter(110, "UseFloatingLabel", true);
                content.AddComponentParameter(111, "CssClass", "bg-dark text-light border-warning");
                content.AddComponentParameter(112, "Value", location.ArticleStatus);
                content.AddComponentParameter(113, "ValueChanged", EventCallback.Factory.Create<string>(this, value => location.ArticleStatus = value));
                content.CloseComponent();
                content.CloseElement();
                content.CloseElement();
            }
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        };

        RenderFragment footerContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "w-100 d-flex justify-content-between align-items-center mb-5 mb-lg-0");
            content.OpenElement(2, "div");
            // Only an article opened from the list can be deleted.
            if (IsVisibleDeleteButton)
            {
                // Deletion is handed to the inherited DeleteArticle.
                content.OpenComponent<nortetix.UI.P11Button>(3);
                content.AddComponentParameter(4, "Text", _appState.T("Delete article"));
                content.AddComponentParameter(5, "IconClass", "bi bi-trash3");
                content.AddComponentParameter(6, "IconPosition", nortetix.UI.IconPosition.Left);
                content.AddComponentParameter(7, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineDanger);
                content.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteArticle));
                content.AddComponentParameter(9, "Size", nortetix.UI.Size.Small);
                content.CloseComponent();
            }
            content.CloseElement();
            content.OpenElement(10, "div");
            content.AddAttribute(11, "class", "d-flex gap-3");
            content.OpenComponent<nortetix.UI.P11Button>(12);
            content.AddComponentParameter(13, "Text", _appState.T("Cancel"));
            content.AddComponentParameter(14, "IconClass", "bi bi-x-circle");
            content.AddComponentParameter(15, "IconPosition", nortetix.UI.IconPosition.Left);
            content.AddComponentParameter(16, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineLight);
            // Cancel and the modal's own close both run OnCancel, so every way out of the dialog
            // blanks itemclone.
            content.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
            content.AddComponentParameter(18, "Size", nortetix.UI.Size.Small);
            content.CloseComponent();
            content.OpenComponent<nortetix.UI.P11Button>(19);
            content.AddComponentParameter(20, "Text", _appState.T("Save"));
            content.AddComponentParameter(21, "IconClass", "bi bi-check-circle");
            content.AddComponentParameter(22, "IconPosition", nortetix.UI.IconPosition.Left);
            content.AddComponentParameter(23, "ButtonVariant", nortetix.UI.ButtonVariant.Warning);
            // Save is handed to the inherited SaveArticle; the dialog's edits live in itemclone,
            // list_category_clone and list_addarticlelocation.
            content.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveArticle));
            content.AddComponentParameter(25, "Size", nortetix.UI.Size.Small);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        };

        // In admin mode the modal is always in the tree. Whether it shows depends only on
        // IsVisibleModalArticle, which VisibleChanged keeps in step when the modal closes itself.
        builder.OpenComponent<nortetix.UI.P11ModalNative>(34);
        builder.AddComponentParameter(35, "OnClose", EventCallback.Factory.Create(this, OnCancel));
        builder.AddComponentParameter(36, "Id", idArticle);
        builder.AddComponentParameter(37, "IsHeaderHide", false);
        builder.AddComponentParameter(38, "IsFooterHide", false);
        builder.AddComponentParameter(39, "NativeDevice", _appState.NativeDeviceType);
        builder.AddComponentParameter(40, "ShowHeaderSeparator", true);
        builder.AddComponentParameter(41, "CloseButtonText", _appState.T("Back"));
        // iOS gets a back chevron on the close button; other devices pass null.
        builder.AddComponentParameter(42, "CloseButtonIconCss", _appState.NativeDeviceType == nortetix.UI.NativeDevice.iOS ? "bi bi-chevron-left" : null);
        builder.AddComponentParameter(43, "AriaLabelledby", _appState.T("Article modal window"));
        builder.AddComponentParameter(44, "Size", nortetix.UI.Size.Large);
        builder.AddComponentParameter(45, "ShowDevelopmentErrors", true);
        builder.AddComponentParameter(46, "CssClassContent", "bg-dark border border-warning rounded-4");
        builder.AddComponentParameter(47, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
        builder.AddComponentParameter(48, "CssClassBody", "bg-dark bg-gradient py-4");
        builder.AddComponentParameter(49, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
        builder.AddComponentParameter(50, "Visible", IsVisibleModalArticle);
        builder.AddComponentParameter(51, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisibleModalArticle = value));
        builder.AddComponentParameter(52, "HeaderContent", headerContent);
        builder.AddComponentParameter(53, "BodyContent", bodyContent);
        builder.AddComponentParameter(54, "FooterContent", footerContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// This builds the "Add article" button as a separate fragment so a parent can place it
    /// outside this component's markup. It still opens this component's dialog.
    /// </summary>
    public RenderFragment GetAddButton()
    {
        return builder =>
        {
            builder.OpenComponent<nortetix.UI.P11Button>(0);
            builder.AddComponentParameter(1, "Text", _appState.T("Add article"));
            builder.AddComponentParameter(2, "class", "btn btn-warning fw-bold");
            builder.AddComponentParameter(3, "IconClass", "bi bi-plus-circle me-2");
            builder.AddComponentParameter(4, "ButtonVariant", nortetix.UI.ButtonVariant.Success);
            // The click runs OnClickNewArticle on this instance, wherever the parent places the
            // fragment.
            builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickNewArticle));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// In user mode the list is read again on every parameter change, so it follows the category
    /// and the selected location. Admin mode reads everything in SettingsAdmin's first render.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (Mode != "admin")
        {
            await LoadArticleByCategory();
        }
    }

    /// <summary>
    /// Only admin mode forwards to the base after-render logic. In user mode that logic is skipped
    /// on every render, so the admin reads never run there.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (Mode == "admin")
        {
            await base.OnAfterRenderAsync(firstRender);
        }
    }

    /// <summary>
    /// On success list_article is replaced. On a null result or a null list, the previous list
    /// stays and a message box appears, with out_err appended when it is set. Exceptions are caught
    /// and shown as well, so a failed read never throws out of OnParametersSetAsync.
    /// </summary>
    protected async Task LoadArticleByCategory()
    {
        try
        {
            var res = await _articleService.SelectByCategory_UnixTSLocation_UnixTS(Category_UnixTS);
            if (res != null && res.out_list != null)
            {
                // No explicit re-render is needed, because ComponentBase renders after
                // OnParametersSetAsync completes.
                list_article = res.out_list;
            }
            else
            {
                // A null result gives an empty error text, so the message then ends without a
                // description part.
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            // ex.Message goes through ErrorHelper.GetErrorContext with the method name as its
            // context.
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadArticleByCategory"));
        }
    }

    private async Task OnClickNewArticle()
    {
        // A new article starts without the delete button; itemclone is left as OnCancel last set
        // it.
        IsVisibleDeleteButton = false;
        await OpenArticle();
    }

    /// <summary>
    /// Fields are copied into itemclone, so edits in the dialog do not change the listed article
    /// until a save reloads the list.
    /// </summary>
    private async Task OnClickEdit(pE.DbApp.Models.ArticleModel item)
    {
        // Only these seven fields are copied; any other field of the clone keeps the model's
        // default.
        itemclone = new pE.DbApp.Models.ArticleModel { UnixTS = item.UnixTS, DisplayName = item.DisplayName, Details = item.Details, imgJpeg = item.imgJpeg, imgJpegThumbnail = item.imgJpegThumbnail, Price_std = item.Price_std, RecordStatus_std = item.RecordStatus_std };
        IsVisibleDeleteButton = true;
        await OpenArticle();
    }

    /// <summary>
    /// Categories and locations are read again, so those added in the other tabs are offered. The
    /// article's stored links tick them; a new article has none.
    /// </summary>
    private async Task OpenArticle()
    {
        // Both reloads must finish before the copies below are built from list_category and
        // list_location.
        await LoadCategory();
        await LoadLocation();
        // The result is matched against each category's UnixTS below.
        var categories = await GetArticleCategory();
        // Each category is copied with only UnixTS, DisplayName and its tick. For example,
        // categories C1 and C2 with a stored link to C2 give clones C1 unticked and C2 ticked.
        list_category_clone = list_category.Select(x => new pE.DbApp.Models.CategoryModel { UnixTS = x.UnixTS, DisplayName = x.DisplayName, Int__SelectedCategory = categories.Contains(x.UnixTS) }).ToList();
        // Clearing first drops the rows of the article opened before, so only rows left by
        // GetArticleLocation are matched below.
        list_addarticlelocation.Clear();
        await GetArticleLocation();
        // There is one row per location, in list_location order: the stored row when its
        // Location_UnixTS matches, else a new unticked row with that location's name. For example,
        // locations L1, L2 and L3 with a stored row for L2 give new L1, stored L2 and new L3. A
        // stored row whose location is no longer listed is dropped.
        list_addarticlelocation = list_location.Select(x => list_addarticlelocation.FirstOrDefault(a => a.Location_UnixTS == x.UnixTS) ?? new AddArticleLocationModel { DisplayName = x.DisplayName, Location_UnixTS = x.UnixTS }).ToList();
        // The dialog is shown last, so it never opens on half-built lists.
        IsVisibleModalArticle = true;
    }

    private async Task OnCancel()
    {
        // The blank itemclone means the next "Add article" opens with empty fields, since
        // OnClickNewArticle does not reset it.
        IsVisibleModalArticle = false;
        itemclone = new pE.DbApp.Models.ArticleModel();
    }
}
