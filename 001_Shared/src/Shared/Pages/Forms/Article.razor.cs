using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace Shared.Pages.Forms;

/// <summary>
/// In user mode the articles of one category at the selected location, each with a button that
/// puts it in the cart. In admin mode every article, each opening the article dialog. The dialog's
/// fields, reads, save and delete are the ones of SettingsAdmin, which this form derives from.
/// </summary>
public class Article : SettingsAdmin
{
    [Inject] private Services.App.DrawerService _drawerService { get; set; }

    [Parameter] public string Mode { get; set; } = "user";
    [Parameter] public string Category_UnixTS { get; set; } = string.Empty;
    [Parameter] public string Location_UnixTS { get; set; } = string.Empty;

    private bool IsVisibleDeleteButton = false;
    private Guid idArticle = System.Guid.NewGuid();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row g-3 py-3");
        if (list_article != null)
        {
            foreach (var item in list_article)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col-12 col-md-6 col-xl-4 d-flex");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "card w-100 rounded-4 border-warning bg-dark bg-opacity-50 text-light");
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "card-body d-flex align-items-center text-start");
                if (string.IsNullOrEmpty(item.imgJpeg))
                {
                    builder.AddMarkupContent(8, "<img src=\"_content/pE/img/empty.jpg\" alt=\"Empty image\" width=\"70\" height=\"70\" class=\"img-thumbnail rounded-circle me-3 border-warning\">");
                }
                else
                {
                    builder.OpenElement(9, "img");
                    builder.AddAttribute(10, "src", "data:" + pE.Utility.Appl.DetectMimeFromBase64(item.imgJpeg) + ";base64," + item.imgJpeg);
                    builder.AddAttribute(11, "class", "img-thumbnail rounded-circle me-3 border-warning");
                    builder.AddAttribute(12, "alt", item.DisplayName);
                    builder.AddAttribute(13, "width", "70");
                    builder.AddAttribute(14, "height", "70");
                    builder.CloseElement();
                }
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
                builder.OpenComponent<nortetix.UI.P11Button>(26);
                if (Mode == "admin")
                {
                    builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClickEdit(item)));
                    builder.AddComponentParameter(28, "AriaLabel", _appState.T("Edit"));
                    builder.AddComponentParameter(29, "IconClass", "bi bi-pencil");
                }
                else
                {
                    builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                    {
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

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (Mode == "admin")
        {
            await base.OnAfterRenderAsync(firstRender);
        }
    }

    protected async Task LoadArticleByCategory()
    {
        try
        {
            var res = await _articleService.SelectByCategory_UnixTSLocation_UnixTS(Category_UnixTS);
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
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + pE.Utility.ErrorHelper.GetErrorContext(ex.Message, "LoadArticleByCategory"));
        }
    }

    private async Task OnClickNewArticle()
    {
        IsVisibleDeleteButton = false;
        IsVisibleModalArticle = true;
    }

    private async Task OnClickEdit(pE.DbApp.Models.ArticleModel item)
    {
        IsVisibleDeleteButton = true;
        IsVisibleModalArticle = true;
    }
}
