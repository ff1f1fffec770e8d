using pE.DbApp.Models;

namespace Shared.Services.App
{
    /// <summary>
    /// Holds the cart as one list entry per unit; quantity is the number of entries sharing a
    /// UnixTS.
    /// </summary>
    public class DrawerService
    {
        public event Action<bool>? OnDrawerStateChanged;
        public event Action<ArticleModel, string>? OnDrawerAddArticle;
        public event Action? OnChange;

        public List<ArticleModel> ListArticle = new List<ArticleModel>();
        public void CloseDrawer()
        {
            OnDrawerStateChanged?.Invoke(false); // Notify listeners that drawer should close
        }
        public void OpenDrawer(ArticleModel item, string location_UnixTS)
        {
            OnDrawerAddArticle?.Invoke(item, location_UnixTS); // Notify listeners that drawer should open
        }



        public void AddItem(ArticleModel article)
        {
            ListArticle.Add(article);
            OnChange?.Invoke();
        }

        public void DecreaseQuantity(string unixTS)
        {
            // Quantity never drops below one here; removing the last unit is left to RemoveItem.
            // An unknown ID does nothing and raises no event.
            if (ListArticle.Count(x => x.UnixTS == unixTS) >1 )
            {
                var rem = ListArticle.First(x => x.UnixTS == unixTS);
                ListArticle.Remove(rem);
                OnChange?.Invoke();
            }
        }
        public   void RemoveItem(string unixTS)
        {
            // Removes every unit of the article and always raises OnChange, even when nothing
            // matched.
            ListArticle.RemoveAll(x => x.UnixTS ==unixTS);
            OnChange?.Invoke();
        }
        public void ClearCart()
        {
            ListArticle.Clear();
            OnChange?.Invoke();
        }
        public List<(ArticleModel, int)> GetGroupedItems()
        {
            // Groups are ordered by the position of each group's first entry, newest first. For
            // example, adding A, B, A yields B then A.
            return ListArticle
                .GroupBy(x => x.UnixTS)
                .OrderByDescending(g => ListArticle.IndexOf(g.First()))
                .Select(g => (g.First(), g.Count()))
                .ToList();
        }
        public double TotalPrice()
        {
            // Each group is priced from its first entry, so every unit is charged at that entry's
            // price: two units at 4.5 give 9. The sum is rounded to cents, so three units at 1.1 give 3.3.
            return Math.Round(ListArticle
                .GroupBy(x => x.UnixTS)
                .Sum(g => g.First().Int__Price * g.Count()), 2);
        }
    }

}
