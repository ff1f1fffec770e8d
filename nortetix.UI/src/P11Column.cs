using Microsoft.AspNetCore.Components;

namespace nortetix.UI
{
    /// <summary>
    /// One column of a P11Table. It renders nothing itself; it registers with the table it sits
    /// in, which draws the header and calls CellContent for each item.
    /// </summary>
    public class P11Column<TItem> : ComponentBase
    {
        [CascadingParameter] public P11Table<TItem> Table { get; set; }
        [Parameter] public string Header { get; set; } = string.Empty;
        [Parameter] public RenderFragment<TItem> CellContent { get; set; }

        protected override void OnInitialized()
        {
            Table?.AddColumn(this);
        }
    }
}
