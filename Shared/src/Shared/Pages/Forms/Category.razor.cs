/*
 * Renders the categories as accordion panels, each hosting an Article component for that category,
 * plus one modal form that creates, edits and deletes a category. Category rows come from the
 * category service. Article-category links decide which categories appear outside admin mode. The
 * links load on every parameter set; the categories load only after the first render and after a
 * save or delete. The edit buttons and the GetAddButton fragment fill or reuse the shared
 * itemcategory object and open the modal, and Save, Delete and Cancel act on that object, reset it
 * to a fresh model and close the modal. Load, save and delete failures are shown in a message box
 * instead of being thrown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace Shared.Pages.Forms;

public partial class Category : ComponentBase
{
    /// <summary>
    /// Categories and their article links are read through the category service. The
    /// article-category service is used only to drop a category's links when that category is
    /// deleted.
    /// </summary>
    [Inject] private Services.Db.CategoryService _categoryService { get; set; }
    [Inject] private Services.Db.ArticleService _articleService { get; set; }
    [Inject] private Services.Db.ArticleCategoryService _articleCategoryService { get; set; }
    
    [Parameter] public bool UseNativeFeatures { get; set; } = false;
    /// <summary>
    /// Compared against "admin" by exact, case-sensitive match. Any other value, including the
    /// default, gives the user view: there are no edit buttons, and categories with no linked
    /// articles are hidden.
    /// </summary>
    [Parameter] public string Mode { get; set; } = "user";
    /// <summary>
    /// Passed unchanged to each Article child as its Location_UnixTS.
    /// </summary>
    [Parameter] public string SelectedLocation { get; set; } = string.Empty;
    /// <summary>
    /// Invoked with no argument after a successful save, once the category list has been reloaded;
    /// OnClickDelete works the same way after a delete.
    /// </summary>
    [Parameter] public EventCallback OnClickSave { get; set; }
    [Parameter] public EventCallback OnClickCancel { get; set; }
    [Parameter] public EventCallback OnClickDelete { get; set; }

    /// <summary>
    /// Checked only on the first render. The value "no_language" raises an error toast; other
    /// non-empty values are ignored.
    /// </summary>
    [Parameter] public string Error { get; set; }

    /// <summary>
    /// Null until LoadCategory succeeds, and no panels are rendered while it is null.
    /// </summary>
    private List<pE.DbApp.Models.CategoryModel> list_category;
    /// <summary>
    /// Reloaded on every parameter set. In user mode a category is shown only if one of these links
    /// points to it with a non-empty ArticleUnixTS.
    /// </summary>
    private List<pE.DbApp.Models.DisplayArticleCategoryModel> list_articlecategory;
    private List<pE.DbApp.Models.ArticleModel> list_article;

    /// <summary>
    /// Bound two-way to the modal's Visible parameter: handlers set it to open or close the form,
    /// and the modal writes back through VisibleChanged.
    /// </summary>
    private bool IsVisibleModalCategory = false;
    /// <summary>
    /// True when the modal edits an existing category (set by OnClickEdit) and false for a new one,
    /// so the delete button appears only for existing records.
    /// </summary>
    private bool IsVisibleDeleteButton = false;
    /// <summary>
    /// The record the modal form edits; inputs write into it directly, and save, delete and cancel
    /// replace it with a fresh instance so the next form starts blank.
    /// </summary>
    private pE.DbApp.Models.CategoryModel itemcategory = new pE.DbApp.Models.CategoryModel();
    private string ButtonMinWidth = "48px";
    private bool spinner = false;

    [Inject] private nortetix.UI.Services.IToastService _toastService { get; set; }
    [Inject] private pE.Services.Dam.IDamBase _dam { get; set; } = default!;
    [Inject] private pE.Services.AppState.IAppStateBase _appState { get; set; } = default!;
    [Inject] private pE.Services.GlobalState.IGlobalStateBase _globalState { get; set; } = default!;
    [Inject] private nortetix.UI.Services.IMessageBoxService MessageBoxService { get; set; } = default!;

    /// <summary>
    /// Generated once per component instance and passed as the modal Id, so two instances on one
    /// page get different modal ids.
    /// </summary>
    private Guid idCategory = System.Guid.NewGuid();
    private Guid idimgJpeg = System.Guid.NewGuid();

    /// <summary>
    /// Sequence numbers are fixed per source position, so the loop body reuses 4 to 20 for every
    /// category and the renderer diffs panels by position. Each RenderFragment lambda starts its
    /// own numbering at 0 because it renders as a separate fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "accordion");
        builder.AddAttribute(2, "id", "standardAccordion");
        builder.AddMarkupContent(3, "<br>");
        // Before the first LoadCategory completes this is null, so the first render emits only the
        // empty accordion and the modal.
        if (list_category != null)
        {
            foreach (var item in list_category)
            {
                // Admin mode shows every category. Otherwise a category needs a link whose
                // CategoryUnixTS equals its UnixTS and whose ArticleUnixTS is non-empty. For
                // example, category "A" with links {A, ""} and {B, "x"} stays hidden, and adding
                // {A, "x"} makes it appear. While the link list is null, user mode shows nothing.
                if (Mode == "admin" || (list_articlecategory != null && list_articlecategory.Any(x => x.CategoryUnixTS == item.UnixTS && !string.IsNullOrEmpty(x.ArticleUnixTS))))
                {
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "border border-warning rounded bg-dark bg-opacity-50");
                    builder.OpenElement(6, "div");
                    builder.AddAttribute(7, "class", "d-flex");
                    // The edit button sits left of the accordion in the same flex row and exists
                    // only in admin mode.
                    if (Mode == "admin")
                    {
                        builder.OpenComponent<nortetix.UI.P11Button>(8);
                        // The lambda captures the loop variable item; foreach gives each iteration
                        // its own variable, so each button passes its own row's UnixTS.
                        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(item.UnixTS)));
                        builder.AddComponentParameter(10, "AriaLabel", _appState.T("Edit"));
                        builder.AddComponentParameter(11, "IconClass", "bi bi-pencil");
                        builder.AddComponentParameter(12, "class", "btn btn-outline-warning d-flex align-items-center justify-content-center px-3 border-0");
                        builder.CloseComponent();
                    }

                    // Panel header: the category image as a 70 by 70 circle, or a placeholder when
                    // imgJpeg is null or empty, followed by the name and details.
                    RenderFragment title = content =>
                    {
                        content.OpenElement(0, "div");
                        content.AddAttribute(1, "class", "d-flex align-items-center p-3 m-0 w-100");
                        if (string.IsNullOrEmpty(item.imgJpeg))
                        {
                            content.AddMarkupContent(2, "<img src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\" width=\"70\" height=\"70\" class=\"img-thumbnail rounded-circle me-3 border-warning\">");
                        }
                        else
                        {
                            content.OpenElement(3, "img");
                            // Builds a data URL from the stored base64 text, with the MIME part
                            // taken from DetectMimeFromBase64 applied to the same text.
                            content.AddAttribute(4, "src", "data:" + pE.Utility.Appl.DetectMimeFromBase64(item.imgJpeg) + ";base64," + item.imgJpeg);
                            content.AddAttribute(5, "class", "img-thumbnail rounded-circle me-3 border-warning");
                            content.AddAttribute(6, "alt", item.DisplayName);
                            content.AddAttribute(7, "width", "70");
                            content.AddAttribute(8, "height", "70");
                            content.CloseElement();
                        }
                        content.OpenElement(9, "div");
                        content.OpenElement(10, "span");
                        content.AddAttribute(11, "class", "fw-semibold fs-5 d-block text-warning");
                        content.AddContent(12, item.DisplayName);
                        content.CloseElement();
                        content.OpenElement(13, "small");
                        content.AddAttribute(14, "class", "text-light");
                        content.AddContent(15, item.Details);
                        content.CloseElement();
                        content.CloseElement();
                        content.CloseElement();
                    };

                    // The panel body leaves article listing to the Article component, scoped by
                    // this category's UnixTS, the selected location and the current mode.
                    RenderFragment body = content =>
                    {
                        content.OpenElement(0, "div");
                        content.AddAttribute(1, "class", "border-top border-warning");
                        content.OpenElement(2, "div");
                        content.AddAttribute(3, "class", "container-fluid px-2 px-md-3 px-lg-4 px-xl-5");
                        content.OpenComponent<Article>(4);
                        content.AddComponentParameter(5, "Mode", Mode);
                        content.AddComponentParameter(6, "Category_UnixTS", item.UnixTS);
                        content.AddComponentParameter(7, "Location_UnixTS", SelectedLocation);
                        content.CloseComponent();
                        content.CloseElement();
                        content.CloseElement();
                    };

                    // Every panel gets the same ParentId, the id of the enclosing accordion div.
                    builder.OpenComponent<nortetix.UI.P11Accordion>(13);
                    builder.AddComponentParameter(14, "ParentId", "standardAccordion");
                    builder.AddComponentParameter(15, "CssClass", "flex-grow-1");
                    builder.AddComponentParameter(16, "HeaderBackgroundClass", "bg-dark bg-opacity-60 px-0");
                    builder.AddComponentParameter(17, "HeaderTextVariant", nortetix.UI.LabelVariant.Warning);
                    builder.AddComponentParameter(18, "BodyBackgroundClass", "bg-dark bg-opacity-60 px-0");
                    builder.AddComponentParameter(19, "Title", title);
                    builder.AddComponentParameter(20, "ChildContent", body);
                    builder.CloseComponent();
                    // Closes the flex row and then the bordered wrapper, in the reverse of the
                    // order they were opened.
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }
        // Closes the accordion div; the modal below is its sibling and is rendered once per
        // component, not once per category.
        builder.CloseElement();

        // Modal header: a fixed title and subtitle, both passed through the translation lookup.
        RenderFragment headerContent = content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-flex align-items-center w-100");
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "d-flex align-items-center");
            content.AddMarkupContent(4, "<i class=\"bi bi-folder-fill text-warning fs-4 me-3\"></i>");
            content.OpenElement(5, "div");
            content.OpenElement(6, "h5");
            content.AddAttribute(7, "class", "modal-title text-warning fw-bold mb-0");
            content.AddContent(8, _appState.T("Change category"));
            content.CloseElement();
            content.OpenElement(9, "small");
            content.AddAttribute(10, "class", "text-light opacity-75");
            content.AddContent(11, _appState.T("Edit category information"));
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        };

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
            // On phones the preview image and the remove-image button are left out; the Media
            // picker is still rendered.
            if (!_appState.IsPhone)
            {
                // The preview uses the thumbnail, not the full image, so an empty thumbnail shows
                // the placeholder even if imgJpeg is set.
                if (string.IsNullOrEmpty(itemcategory.imgJpegThumbnail))
                {
                    content.AddMarkupContent(14, "<img class=\"img-thumbnail border-warning rounded-4\" style=\"height: 150px; width: 150px; object-fit: cover;\" src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\">");
                }
                else
                {
                    content.OpenElement(15, "img");
                    content.AddAttribute(16, "src", "data:" + pE.Utility.Appl.DetectMimeFromBase64(itemcategory.imgJpegThumbnail) + ";base64," + itemcategory.imgJpegThumbnail);
                    content.AddAttribute(17, "class", "img-thumbnail border-warning rounded-4");
                    content.AddAttribute(18, "style", "height: 150px; width: 150px; object-fit: cover;");
                    content.CloseElement();
                }
            }
            content.CloseElement();

            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "d-grid gap-2");
            // Picker settings: quality 65, image size 300, square crop, thumbnail size 64. The
            // image and the thumbnail are each bound two-way: each change callback writes the new
            // data URL into itemcategory and re-renders so the preview follows.
            content.OpenComponent<pE.Services.Media.Media>(21);
            content.AddComponentParameter(22, "Size", nortetix.UI.Size.Small);
            content.AddComponentParameter(23, "ImageQuality", 65);
            content.AddComponentParameter(24, "ShowInlinePreview", false);
            content.AddComponentParameter(25, "ImageSize", 300);
            content.AddComponentParameter(26, "CropToSquare", true);
            content.AddComponentParameter(27, "ButtonOrientation", nortetix.UI.ButtonOrientation.Vertical);
            content.AddComponentParameter(28, "ImageDataUrl", itemcategory.imgJpeg);
            content.AddComponentParameter(29, "ThumbnailDataUrl", itemcategory.imgJpegThumbnail);
            content.AddComponentParameter(30, "ThumbnailSize", 64);
            content.AddComponentParameter(31, "ImageDataUrlChanged", EventCallback.Factory.Create<string>(this, newValue =>
            {
                itemcategory.imgJpeg = newValue;
                StateHasChanged();
            }));
            content.AddComponentParameter(32, "ThumbnailDataUrlChanged", EventCallback.Factory.Create<string>(this, newValue =>
            {
                itemcategory.imgJpegThumbnail = newValue;
                StateHasChanged();
            }));
            content.CloseComponent();
            // The remove button appears only when a thumbnail exists, since otherwise there is
            // nothing to clear.
            if (!_appState.IsPhone && !string.IsNullOrEmpty(itemcategory.imgJpegThumbnail))
            {
                content.OpenComponent<nortetix.UI.P11Button>(33);
                content.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    // Clears both strings so the saved record carries neither image; after the
                    // re-render the button disappears because the thumbnail is now empty.
                    itemcategory.imgJpeg = string.Empty;
                    itemcategory.imgJpegThumbnail = string.Empty;
                    StateHasChanged();
                }));
                content.AddComponentParameter(35, "IconClass", "bi bi-trash3");
                content.AddComponentParameter(36, "AriaLabel", _appState.T("Delete"));
                content.AddComponentParameter(37, "Size", nortetix.UI.Size.Small);
                content.AddComponentParameter(38, "Title", "textscategory.ButtonDeleteImage");
                content.AddComponentParameter(39, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineDanger);
                content.CloseComponent();
            }
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(40, "div");
            content.AddAttribute(41, "class", "col-md-8");
            content.OpenElement(42, "div");
            content.AddAttribute(43, "class", "bg-dark bg-opacity-75 rounded-4 p-4 border border-warning h-100");
            content.OpenElement(44, "h6");
            content.AddAttribute(45, "class", "text-warning fw-semibold mb-4");
            content.AddMarkupContent(46, "<i class=\"bi bi-info-circle me-2\"></i>");
            content.AddContent(47, _appState.T("Basic Information"));
            content.CloseElement();

            content.OpenElement(48, "div");
            content.AddAttribute(49, "class", "mb-4");
            content.OpenComponent<nortetix.UI.P11Input<string>>(50);
            content.AddComponentParameter(51, "Label", _appState.T("Name"));
            content.AddComponentParameter(52, "UseFloatingLabel", true);
            content.AddComponentParameter(53, "CssClass", "bg-dark text-light border-warning fs-6");
            content.AddComponentParameter(54, "Value", itemcategory.DisplayName);
            // Writes straight into itemcategory; nothing reaches the database until Save.
            content.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => itemcategory.DisplayName = value));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(56, "div");
            content.AddAttribute(57, "class", "mb-3");
            content.OpenComponent<nortetix.UI.P11Textarea<string>>(58);
            content.AddComponentParameter(59, "Rows", 4);
            content.AddComponentParameter(60, "Label", _appState.T("Description"));
            content.AddComponentParameter(61, "ShowDevelopmentErrors", false);
            content.AddComponentParameter(62, "CssClass", "bg-dark text-light border-warning");
            content.AddComponentParameter(63, "Placeholder", _appState.T("Category description, type..."));
            content.AddComponentParameter(64, "Value", itemcategory.Details);
            // Same direct binding as the name field, for the details text.
            content.AddComponentParameter(65, "ValueChanged", EventCallback.Factory.Create<string>(this, value => itemcategory.Details = value));
            content.CloseComponent();
            content.CloseElement();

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
            // Shown only in edit mode, so a not-yet-saved category offers no delete.
            if (IsVisibleDeleteButton)
            {
                content.OpenComponent<nortetix.UI.P11Button>(3);
                content.AddComponentParameter(4, "Text", _appState.T("Delete category"));
                content.AddComponentParameter(5, "IconClass", "bi bi-trash3");
                content.AddComponentParameter(6, "IconPosition", nortetix.UI.IconPosition.Left);
                content.AddComponentParameter(7, "ButtonVariant", nortetix.UI.ButtonVariant.OutlineDanger);
                // Clicking calls DeleteCategory directly, with no confirmation step in this
                // component.
                content.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteCategory));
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
            // Cancel and the modal's OnClose both go to OnCancel, which discards unsaved edits.
            content.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
            content.AddComponentParameter(18, "Size", nortetix.UI.Size.Small);
            content.CloseComponent();

            content.OpenComponent<nortetix.UI.P11Button>(19);
            content.AddComponentParameter(20, "Text", _appState.T("Save"));
            content.AddComponentParameter(21, "IconClass", "bi bi-check-circle");
            content.AddComponentParameter(22, "IconPosition", nortetix.UI.IconPosition.Left);
            content.AddComponentParameter(23, "ButtonVariant", nortetix.UI.ButtonVariant.Warning);
            content.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveCategory));
            content.AddComponentParameter(25, "Size", nortetix.UI.Size.Small);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        };

        // The modal stays in the render tree at all times; only Visible changes between opening
        // and closing.
        builder.OpenComponent<nortetix.UI.P11ModalNative>(21);
        builder.AddComponentParameter(22, "OnClose", EventCallback.Factory.Create(this, OnCancel));
        builder.AddComponentParameter(23, "Id", idCategory);
        builder.AddComponentParameter(24, "IsHeaderHide", false);
        builder.AddComponentParameter(25, "IsFooterHide", false);
        builder.AddComponentParameter(26, "NativeDevice", _appState.NativeDeviceType);
        builder.AddComponentParameter(27, "ShowHeaderSeparator", true);
        builder.AddComponentParameter(28, "CloseButtonText", _appState.T("Back"));
        // On iOS the close button gets a chevron icon; on every other device type the icon is
        // null.
        builder.AddComponentParameter(29, "CloseButtonIconCss", _appState.NativeDeviceType == nortetix.UI.NativeDevice.iOS ? "bi bi-chevron-left" : null);
        builder.AddComponentParameter(30, "AriaLabelledby", _appState.T("Category modal window"));
        builder.AddComponentParameter(31, "Size", nortetix.UI.Size.Large);
        builder.AddComponentParameter(32, "ShowDevelopmentErrors", true);
        builder.AddComponentParameter(33, "CssClassContent", "bg-dark border border-warning rounded-4");
        builder.AddComponentParameter(34, "CssClassHeader", "bg-dark bg-opacity-100 border-bottom border-warning rounded-top-4 py-3 btn-close-white");
        builder.AddComponentParameter(35, "CssClassBody", "bg-dark bg-gradient py-4");
        builder.AddComponentParameter(36, "CssClassFooter", "bg-dark bg-opacity-100 border-top border-warning rounded-bottom-4 py-3");
        builder.AddComponentParameter(37, "Visible", IsVisibleModalCategory);
        builder.AddComponentParameter(38, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisibleModalCategory = value));
        builder.AddComponentParameter(39, "HeaderContent", headerContent);
        builder.AddComponentParameter(40, "BodyContent", bodyContent);
        builder.AddComponentParameter(41, "FooterContent", footerContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns the add button as a fragment so a parent can place it elsewhere in its layout. The
    /// callback is bound to this instance, so clicking it opens this component's modal in
    /// new-category mode.
    /// </summary>
    public RenderFragment GetAddButton()
    {
        return builder =>
        {
            builder.OpenComponent<nortetix.UI.P11Button>(0);
            builder.AddComponentParameter(1, "Text", _appState.T("Add category"));
            builder.AddComponentParameter(2, "class", "btn btn-warning fw-bold");
            builder.AddComponentParameter(3, "IconClass", "bi bi-plus-circle me-2");
            builder.AddComponentParameter(4, "ButtonVariant", nortetix.UI.ButtonVariant.Success);
            builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickNewCategory));
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// Runs on the first parameter set and again whenever the parent passes parameters, so the link
    /// list refreshes each time while the category list does not.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        await LoadArticleCategory();
    }

    /// <summary>
    /// Work happens only on the first render: the optional no-language toast, loading the
    /// categories, a 30 ms wait and a re-render so the panels appear. Later renders do nothing
    /// here, and exceptions are rethrown unchanged.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            if(firstRender)
            {
                if (!string.IsNullOrEmpty(Error))
                {
                    if (Error == "no_language")
                    { 
                       await _toastService.ShowErrorAsync("no language selected!", "Error");
                    }
                }
                await LoadCategory();
                await Task.Delay(30);
                StateHasChanged();
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// On success list_article is replaced. On a null result or a null out_list the old list stays
    /// and a message box opens, with out_err appended when present; _err is empty when res is null,
    /// so the message then has no description suffix. Exceptions are caught and reported with
    /// context from GetErrorContext, tagged with this method's name.
    /// </summary>
    protected async Task LoadArticle()
    {
        try
        {
            var res = await _articleService.Select();
            if (res != null && res.out_list != null)
            {
                list_article = res.out_list;
            }
            else
            {
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.")+_appState.T("Info")+": "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadArticle"));

        }
    }
    /// <summary>
    /// Same success and failure handling as LoadArticle, for the article-category links that drive
    /// the user-mode filter.
    /// </summary>
    protected async Task LoadArticleCategory()
    {
        try
        {
            var res = await _categoryService.SelectArticleCategory();
            if (res != null && res.out_list != null)
            {
                list_articlecategory = res.out_list;
            }
            else
            {
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadArticleCategory"));

        }
    }
    /// <summary>
    /// Same handling again, for the category rows the accordion iterates.
    /// </summary>
    protected async Task LoadCategory()
    {
        try
        {
            var res = await _categoryService.Select();
            if (res != null && res.out_list != null)
            {
                list_category = res.out_list;
            }
            else
            {
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadCategory"));

        }
    }


    /// <summary>
    /// Hides the delete button and opens the modal. itemcategory is not reset here, so the form
    /// shows whatever it holds; after a save, delete or cancel that is a fresh model.
    /// </summary>
    private async Task OnClickNewCategory()
    {
        IsVisibleDeleteButton = false;
        IsVisibleModalCategory = true;
    }

    /// <summary>
    /// Success means a non-null result with an empty out_err. The modal then closes, the model
    /// resets, the categories reload and the parent is notified. On failure the modal stays open
    /// with the edits intact, and the error is shown.
    /// </summary>
    protected async Task SaveCategory()
    {
        pE.Services.SqlClient.ScalarModel res = new pE.Services.SqlClient.ScalarModel();
        try
        {
            res = await _categoryService.Save(itemcategory);
            if (res != null && string.IsNullOrEmpty(res.out_err))
            {
                IsVisibleModalCategory = false;
                itemcategory = new pE.DbApp.Models.CategoryModel();
                await LoadCategory();
                // The HasDelegate check skips the call when no parent handler is bound.
                if (OnClickSave.HasDelegate)
                {
                    await OnClickSave.InvokeAsync(null);
                }
            }
            else
            {
                string _err = res != null ? res.out_err : string.Empty;
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "SaveCategory"));
        }
    }
    /// <summary>
    /// Deletes the category first and removes its article links only if that succeeds. A failed
    /// category delete leaves the links, the modal and the form as they were.
    /// </summary>
    protected async Task DeleteCategory()
    {
        pE.Services.SqlClient.ScalarModel res = new pE.Services.SqlClient.ScalarModel();
        try
        {
                res = await _categoryService.Delete(itemcategory);
                if (res != null && string.IsNullOrEmpty(res.out_err))
                {
                    // Reads itemcategory.UnixTS here, before itemcategory is replaced two lines
                    // below; swapping that order would pass a fresh model's UnixTS instead.
                    res = await _articleCategoryService.DeleteCategory_UnixTS(itemcategory.UnixTS);
                    IsVisibleModalCategory = false;
                    itemcategory = new pE.DbApp.Models.CategoryModel();
                    // Reloads only the categories; the link list refreshes on the next parameter
                    // set.
                    await LoadCategory();
                    if (OnClickDelete.HasDelegate)
                    {
                        await OnClickDelete.InvokeAsync(null);
                    }
                }
                else
                {
                    string _err = res != null ? res.out_err : string.Empty;
                    await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(_err) ? "" : " " + _appState.T("Descrition") + ": " + _err))));
                }

        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "DeleteCategory"));
        }
    }

    /// <summary>
    /// Copies each field from the matching list entry into itemcategory instead of storing the
    /// entry itself, so form edits do not change list_category until a save and reload. If several
    /// entries share the UnixTS, the first match supplies every field.
    /// </summary>
    private async Task OnClickEdit(string _UnixTS)
    {
        if (list_category != null)
        {
            itemcategory.ID = list_category.Where(x=>x.UnixTS == _UnixTS).FirstOrDefault().ID;
            itemcategory.UnixTS = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().UnixTS;
            itemcategory.DisplayName = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().DisplayName;
            itemcategory.Details = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().Details;
            itemcategory.imgJpeg = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().imgJpeg;
            itemcategory.imgJpegThumbnail = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().imgJpegThumbnail;
            itemcategory.RecordStatus = list_category.Where(x => x.UnixTS == _UnixTS).FirstOrDefault().RecordStatus;
        }
        // Set even when list_category is null, so the modal then opens in edit mode on whatever
        // itemcategory already holds.
        IsVisibleDeleteButton = true;
        IsVisibleModalCategory = true;
    }

    /// <summary>
    /// Closes the modal and drops unsaved edits by replacing itemcategory; the loaded lists are
    /// left as they are.
    /// </summary>
    private async Task OnCancel()
    {
        IsVisibleModalCategory = false;
        itemcategory = new pE.DbApp.Models.CategoryModel();
    }

}
