/*
 * Admin page for articles and how they link to categories and locations. After the first render it
 * loads articles, categories, locations and article-category display rows into list fields, one
 * after another. Later calls act on the article being edited in itemclone. Saving writes the
 * article, then replaces its category links and then its location links, by deleting the stored
 * links and inserting the selected ones. Every load and save catches its own failures and reports
 * them in a message box instead of throwing. GetArticleLocation looks up names in list_location,
 * so LoadLocation must run before it.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using nortetix.UI.Services;
using pE.DbApp.Models;
using pE.Models;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.SqlClient;
using pE.Utility;
using Shared.Pages.Forms;
using Shared.Services.Db;

namespace Shared.Pages;

[Route("/settingsadmin")]
public partial class SettingsAdmin: ComponentBase
{
    /// <summary>
    /// Gives the article list used on the page, and saves and deletes the article held in
    /// itemclone.
    /// </summary>
    [Inject]
    protected ArticleService _articleService { get; set; } = default!;

    [Inject]
    private CategoryService _categoryService { get; set; } = default!;

    [Inject]
    private LocationService _locationService { get; set; } = default!;

    [Inject]
    private ArticleCategoryService _articleCategoryService { get; set; } = default!;

    [Inject]
    private ArticleLocationService _articleLocationService { get; set; } = default!;

    /// <summary>
    /// Route or query value read once, on the first render; only the exact value "no_language"
    /// shows the error toast.
    /// </summary>
    [Parameter]
    public string? Error { get; set; }

    [Inject]
    private IToastService _toastService { get; set; } = default!;

    [Inject]
    protected IMessageBoxService MessageBoxService { get; set; } = default!;

    [Inject]
    private pE.Services.Dam.IDamBase _dam { get; set; } = default!;

    [Inject]
    protected IAppStateBase _appState { get; set; } = default!;

    [Inject]
    private IGlobalStateBase _globalState { get; set; } = default!;

    /// <summary>
    /// These lists stay null until their load succeeds, and a failed load leaves them null, so code
    /// reading them must allow for null.
    /// </summary>
    protected List<ArticleModel> list_article = null!;
    protected List<CategoryModel> list_category = null!;
    protected List<LocationModel> list_location = null!;
    /// <summary>
    /// Rebuilt from Clone() of each location on every successful LoadLocation, and set to an empty
    /// list after a successful save.
    /// </summary>
    protected List<LocationModel> list_location_clone = null!;

    /// <summary>
    /// SaveArticle reads this list after deleting the article's category links and stores a link
    /// for each entry with Int__SelectedCategory set. If nothing has filled it, the article ends up
    /// with no category links.
    /// </summary>
    protected List<CategoryModel> list_category_clone = new List<CategoryModel>();

    protected List<DisplayArticleCategoryModel> list_articlecategory = null!;
    /// <summary>
    /// Filled by GetArticleLocation with the stored rows, each marked selected. SaveArticle writes
    /// one link for each entry that is still selected, with that entry's Price and ArticleStatus.
    /// </summary>
    protected List<AddArticleLocationModel> list_addarticlelocation = new List<AddArticleLocationModel>();

    /// <summary>
    /// The article being edited. Its UnixTS keys every link query, link delete and link save, and
    /// it is replaced with a new empty model after a successful save or delete.
    /// </summary>
    protected ArticleModel itemclone = new ArticleModel(){};

    protected ArticleCategoryModel item_ArticleCategory = new ArticleCategoryModel(){};
    protected ArticleLocationModel item_ArticleLocation = new ArticleLocationModel(){};

    protected bool tmp;

    /// <summary>
    /// Set to false after a successful save or delete. A failure leaves it as it is, so the edit
    /// stays open.
    /// </summary>
    protected bool IsVisibleModalArticle;

    protected override void OnParametersSet()
    {
        
    }    
    
    /// <summary>
    /// All loading happens on the first render only. Later renders pass through without reloading.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            if(firstRender)
            {
                // The toast is shown before the data loads, so it appears even if a later load
                // fails.
                if(!string.IsNullOrEmpty(Error) && Error == "no_language")
                {
                    await _toastService.ShowErrorAsync("no language selected!", "Error", 0, true, nortetix.UI.ToastPosition.MiddleCenter);
                }

                // Each load catches its own errors and returns after showing a message, so a
                // failed load does not stop the ones after it. Locations are loaded here so
                // GetArticleLocation can later resolve their display names.
                await LoadArticle();
                await LoadCategory();
                await LoadLocation();                
                await LoadArticleCategory();

                await Task.Delay(30);
                                                
                // Needed because data assigned in OnAfterRenderAsync does not re-render the page
                // by itself. Without this call the loaded lists would not show until something
                // else triggered a render.
                this.StateHasChanged();
            }
        }
        catch (Exception)
        {
            
            throw;
        }        
    }

    /// <summary>
    /// On success the result's out_list replaces list_article. On a null result or null out_list, a
    /// message shows out_err if there is one. Exceptions are shown too, not rethrown, so the
    /// callers carry on.
    /// </summary>
    protected async Task LoadArticle()
    {
        try
        {
            ReadModel<ArticleModel> article_output = await _articleService.Select();

            if(article_output != null && article_output.out_list != null)
            {
                list_article = article_output.out_list;
            }
            else
            {
                string err = (article_output != null) ? article_output.out_err : string.Empty;
                                                            
                // Example: out_err "timeout" gives "An unexpected error occurred. Descrition:
                // timeout", passed through T. An empty out_err gives only the first sentence.
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }        
    }

    /// <summary>
    /// Same pattern as LoadArticle, filling list_category from the category service.
    /// </summary>
    protected async Task LoadCategory()
    {
        try
        {
            ReadModel<CategoryModel> category_output = await _categoryService.Select();

            if(category_output != null && category_output.out_list != null)
            {
                list_category = category_output.out_list;
            }
            else
            {
                string err = (category_output != null) ? category_output.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }        
    }

    /// <summary>
    /// Reads the link display rows through _categoryService.SelectArticleCategory, not
    /// _articleCategoryService, and covers all articles rather than only itemclone.
    /// </summary>
    protected async Task LoadArticleCategory()
    {        
        try
        {
            ReadModel<DisplayArticleCategoryModel> articlecategory_output = await _categoryService.SelectArticleCategory();

            if(articlecategory_output != null && articlecategory_output.out_list != null)
            {
                list_articlecategory = articlecategory_output.out_list;
            }
            else
            {
                string err = (articlecategory_output != null) ? articlecategory_output.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }
    }
    
    protected async Task LoadLocation()
    {
        
        try
        {
            ReadModel<LocationModel> location_output = await _locationService.Select();
            if (location_output != null && location_output.out_list != null)
            {                
                list_location = location_output.out_list;
                // The copies are built from list_location right after it is assigned.
                list_location_clone = list_location?.Select(x => (LocationModel)x.Clone()).ToList();
            }
            else
            {
                string err = (location_output != null) ? location_output.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }            
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }
    }
    
    /// <summary>
    /// Returns the Category_UnixTS of each stored link for itemclone. For example, links to
    /// categories A and B give ["A", "B"]. On any failure it shows a message and returns the empty
    /// collection, so the caller sees the same result as an article with no links.
    /// </summary>
    protected async Task<System.Collections.Generic.ICollection<string>> GetArticleCategory()
    {
        System.Collections.Generic.ICollection<string> list_result = new System.Collections.Generic.List<string>();
        
        try
        {
            ReadModel<ArticleCategoryModel> list_articlecategory = await _articleCategoryService.SelectByArticle_UnixTS(itemclone.UnixTS);
                                    
            if(list_articlecategory != null && list_articlecategory.out_list != null)
            {                            
                list_articlecategory.out_list
                    .ForEach(delegate (ArticleCategoryModel item)
                    {                            
                        list_result.Add(item.Category_UnixTS);                            
                    });
            }
            else
            {
                string err = (list_articlecategory != null) ? list_articlecategory.out_err : string.Empty;
                
                await MessageBoxService
                    .ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService
                .ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }

        return list_result;
    }

    /// <summary>
    /// Rebuilds list_addarticlelocation from the stored location links of itemclone, marking each
    /// one selected so that saving again without changes keeps it.
    /// </summary>
    protected async Task GetArticleLocation()
    {
        
        try
        {
            ReadModel<ArticleLocationModel> task_list_articlelocation = await _articleLocationService.SelectByArticle_UnixTS(itemclone.UnixTS);
                                                    
            if(task_list_articlelocation != null && task_list_articlelocation.out_list != null)
            {
                // Cleared only on success, so repeated calls do not pile up rows. On failure the
                // previous entries stay in place.
                list_addarticlelocation.Clear();
                
                foreach (var item in task_list_articlelocation.out_list)
                {
                    // The display name is looked up in list_location, so LoadLocation must have
                    // filled it first. A stored row whose location is not in that list makes
                    // FirstOrDefault return null. The row is then kept with no display name.
                    list_addarticlelocation
                    .Add(new AddArticleLocationModel()
                    {
                        DisplayName = list_location
                            .Where(x => x.UnixTS == item.Location_UnixTS).FirstOrDefault()?.DisplayName,
                        Price = item.Price,
                        ArticleStatus = item.ArticleStatus,
                        Location_UnixTS = item.Location_UnixTS,
                        Article_UnixTS = item.Article_UnixTS,
                        Int__SelectedLocation = true
                    });
                }
            }
            else
            {
                string err = (task_list_articlelocation != null) ? task_list_articlelocation.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }            
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }
    }
    
    /// <summary>
    /// Runs the steps in order: save the article, replace its category links, then replace its
    /// location links. It stops at the first failure, and steps already done are not undone here.
    /// For example, if the category links are saved but deleting the location links fails, the
    /// article and its new category links are stored while the old location links remain.
    /// </summary>
    protected async Task SaveArticle()
    {
        try
        {
            var output = await _articleService.Save(itemclone, storagelocation:STORAGE_LOCATION.DB);
            
            if(output != null && string.IsNullOrEmpty(output.out_err))
            {
                //Delete Article_Category
                output = await _articleCategoryService.DeleteArticle_UnixTS(itemclone.UnixTS);
                
                if(output != null && string.IsNullOrEmpty(output.out_err))
                {
                    //Save Article_Category
                    foreach (var item in list_category_clone)
                    {                        
                        if(item.Int__SelectedCategory)
                        {
                            var item_ArticleCategory = new ArticleCategoryModel();
                            
                            item_ArticleCategory.Article_UnixTS = itemclone.UnixTS;
                            item_ArticleCategory.Category_UnixTS = item.UnixTS;
                            
                            var output_ArticleCategory = await _articleCategoryService.Save(item_ArticleCategory, storagelocation:STORAGE_LOCATION.DB);
                            
                            // Only a non-empty out_err counts as a failure here. A null result
                            // from Save lets the loop go on.
                            if(output_ArticleCategory != null && !string.IsNullOrEmpty(output_ArticleCategory.out_err))
                            {
                                await MessageBoxService
                                    .ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(output_ArticleCategory.out_err) ? "" : " " + _appState.T("Descrition") + ": " + output_ArticleCategory.out_err))));
                                // Skips the remaining categories and the whole location step, and
                                // leaves the edit open with itemclone intact.
                                return;
                            }
                        }
                    }
                    
                    // The article's location links are deleted only after all category links have
                    // been saved.
                    output = await _articleLocationService.DeleteArticle_UnixTS(itemclone.UnixTS);

                    if(output != null && string.IsNullOrEmpty(output.out_err))
                    {
                        // Entries with Int__SelectedLocation cleared are left out. Since their
                        // stored rows were just deleted, they are removed from the article.
                        foreach (var item in list_addarticlelocation)
                        {
                            if(item.Int__SelectedLocation)
                            {
                                var item_ArticleLocation = new ArticleLocationModel();
                            
                                item_ArticleLocation.Article_UnixTS = itemclone.UnixTS;
                                item_ArticleLocation.Location_UnixTS = item.Location_UnixTS;
                                item_ArticleLocation.Price = item.Price;
                                item_ArticleLocation.ArticleStatus = item.ArticleStatus;
                                
                                var output_ArticleLocation = await _articleLocationService.Save(item_ArticleLocation, storagelocation:STORAGE_LOCATION.DB);
                                
                                if(output_ArticleLocation != null && !string.IsNullOrEmpty(output_ArticleLocation.out_err))
                                {
                                    await MessageBoxService
                                        .ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(output_ArticleLocation.out_err) ? "" : " " + _appState.T("Descrition") + ": " + output_ArticleLocation.out_err))));
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        string err = (output != null) ? output.out_err : string.Empty;

                        await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
                        return;
                    }
                }
                else
                {
                    string err = (output != null) ? output.out_err : string.Empty;

                    await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
                    return;
                }
                
                // Reached only when every step succeeded: the edit is closed, its state reset and
                // the article list reloaded. The location copies are emptied rather than reloaded.
                this.IsVisibleModalArticle = false;
                itemclone = new ArticleModel();
                list_category_clone = new System.Collections.Generic.List<CategoryModel>();
                list_location_clone = new System.Collections.Generic.List<LocationModel>();
                await LoadArticle();
            }
            else
            {
                string err = (output != null) ? output.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }
    }
    
    /// <summary>
    /// Deletes itemclone through the article service. This method itself issues no category or
    /// location link deletes. On success it closes the edit and reloads the articles. On failure it
    /// leaves both as they are.
    /// </summary>
    protected async Task DeleteArticle()
    {
        try
        {
            var output = await _articleService.Delete(itemclone);
            
            if(output != null && string.IsNullOrEmpty(output.out_err))
            {
                this.IsVisibleModalArticle = false;
                itemclone = new ArticleModel();
                await LoadArticle();
            }
            else
            {
                string err = (output != null) ? output.out_err : string.Empty;
                                                            
                await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred." + (string.IsNullOrEmpty(err) ? "" : " " + _appState.T("Descrition") + ": " + err))));
            }
        }
        catch (Exception ex)
        {
            await MessageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
        }
    }  
    
    /// <summary>
    /// References to the Location, Category and Article form components. They are nullable and
    /// start as null, so code using them must check them first.
    /// </summary>
    protected Shared.Pages.Forms.Location? locationFormsRef;
    protected Shared.Pages.Forms.Category? categoryFormsRef;
    protected Shared.Pages.Forms.Article? articleFormsRef;
}
