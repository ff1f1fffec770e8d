/*
 * Renders a Bootstrap-styled HTML table. Its rows come from Items and its columns from the
 * P11Column instances passed to AddColumn. After the table markup, it wraps ChildContent in a
 * CascadingValue that carries the table itself, so descendants can reach it. Because ChildContent
 * is rendered after the table markup, columns added while it renders show up only on a later
 * render, and OnAfterRenderAsync requests one such render after the first. Before every render,
 * OnParametersSet rebuilds the configuration message and the CSS class string.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using System;

namespace nortetix.UI
{
    /// <summary>
    /// The DynamicallyAccessedMembers annotation asks the trimmer to preserve the public properties
    /// of whatever type is used as TItem.
    /// </summary>
    public class P11Table<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] TItem> : ComponentBase
    {
        /// <summary>
        /// Null and empty both render one "No data available." row; a non-empty sequence is
        /// enumerated twice, once by Any and once by the row loop.
        /// </summary>
        [Parameter] public IEnumerable<TItem> Items { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public string Caption { get; set; } = string.Empty;
        [Parameter] public bool IsStriped { get; set; } = false;
        [Parameter] public bool IsResponsive { get; set; } = true;
        [Parameter] public bool IsHoverable { get; set; } = false;
        [Parameter] public bool IsBordered { get; set; } = false;
        [Parameter] public bool IsSmall { get; set; } = false;
        [Parameter] public bool IsDark { get; set; } = false;
        [Parameter] public string CssClass { get; set; } = string.Empty;
        /// <summary>
        /// When false, configuration messages are still collected, but the table renders normally
        /// instead of the error box.
        /// </summary>
        [Parameter] public bool ShowDevelopmentErrors { get; set; } = true;

        protected string CalculatedCssClass { get; set; } = string.Empty;
        /// <summary>
        /// Insertion order here is the left-to-right order of header cells and row cells; the list
        /// lives for the component's lifetime and is never cleared.
        /// </summary>
        protected List<P11Column<TItem>> _columns = new List<P11Column<TItem>>();
        protected bool _hasConfigurationError = false;
        protected StringBuilder _configurationErrorMessage = new StringBuilder();

        /// <summary>
        /// Adding the same instance a second time is ignored (Contains uses default equality), so
        /// repeated registration does not duplicate a column.
        /// </summary>
        public void AddColumn(P11Column<TItem> column)
        {
            if (!_columns.Contains(column))
            {
                _columns.Add(column);
            }
        }

        protected override void OnParametersSet()
        {
            // Clearing first stops messages from an earlier parameter set from piling up, since
            // ValidateConfiguration only appends.
            _configurationErrorMessage.Clear();
            ValidateConfiguration();
            GenerateCssClasses();
            base.OnParametersSet();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // On the first render the table is built before ChildContent has run, so _columns may
            // still be empty; this extra render lets columns registered since then appear. It
            // happens only once, and columns added later wait for the next parameter or state
            // change.
            if (firstRender)
            {
                await InvokeAsync(StateHasChanged);
            }
        }

        private void GenerateCssClasses()
        {
            var classBuilder = new StringBuilder();
            classBuilder.Append("nortetix-table table");

            if (IsStriped) classBuilder.Append(" table-striped");
            if (IsHoverable) classBuilder.Append(" table-hover");
            if (IsBordered) classBuilder.Append(" table-bordered");
            if (IsSmall) classBuilder.Append(" table-sm");
            if (IsDark) classBuilder.Append(" table-dark");
            if (!string.IsNullOrWhiteSpace(CssClass)) classBuilder.Append($" {CssClass}");
            
            // For example, IsStriped and IsSmall with CssClass "x" give "nortetix-table table
            // table-striped table-sm x".
            CalculatedCssClass = classBuilder.ToString().Trim();
        }

        private void ValidateConfiguration()
        {
            // Only a TItem of exactly object is flagged; every other type passes.
            if (typeof(TItem) == typeof(object))
            {
                _configurationErrorMessage.AppendLine("P11Table AOT/Trimming Warning: Using 'object' as TItem is highly discouraged for AOT compilation and trimming. The linker cannot determine which properties of 'object' might be accessed dynamically, leading to larger bundle sizes or runtime errors. Consider using a specific type for TItem that explicitly defines the properties accessed by P11Column components, or ensure that all relevant types are preserved by the linker if AOT compatibility is critical.");
            }

            // Both a message and ShowDevelopmentErrors are needed, so with ShowDevelopmentErrors
            // false an object table still renders normally.
            _hasConfigurationError = _configurationErrorMessage.Length > 0 && ShowDevelopmentErrors;
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The error box replaces the whole table, but the cascading value and ChildContent at
            // the end render in both branches.
            if (_hasConfigurationError)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "alert alert-danger");
                __builder.AddAttribute(2, "style", "border: 2px solid red; padding: 10px; margin: 5px 0; font-size: 0.9em;");
                __builder.AddMarkupContent(3, "<p><strong>P11Table Configuration Error:</strong></p>\r\n        ");
                __builder.OpenElement(4, "p");
                __builder.AddContent(5, _configurationErrorMessage);
                __builder.CloseElement();
                __builder.AddMarkupContent(6, "\r\n        ");
                __builder.AddMarkupContent(7, "<p>This message is only visible during development. Please correct the parameters or set <code>ShowDevelopmentErrors</code> to <code>false</code> to suppress this warning.</p>");
                __builder.CloseElement();
            }
            else
            {
                // Bootstrap's wrapper lets a wide table scroll sideways inside its container.
                if (IsResponsive)
                {
                    __builder.OpenElement(33, "div");
                    __builder.AddAttribute(34, "class", "table-responsive");
                }
                __builder.OpenElement(8, "table");
                __builder.AddAttribute(9, "class", CalculatedCssClass);

                if (!string.IsNullOrWhiteSpace(Caption))
                {
                    __builder.OpenElement(10, "caption");
                    __builder.AddContent(11, Caption);
                    __builder.CloseElement();
                }
                
                __builder.OpenElement(12, "thead");
                __builder.OpenElement(13, "tr");
                // With no registered columns, a single placeholder header keeps the thead from
                // being empty.
                if (_columns.Any())
                {
                    foreach (var col in _columns)
                    {
                        __builder.OpenElement(14, "th");
                        __builder.AddAttribute(15, "scope", "col");
                        __builder.AddContent(16, col.Header);
                        __builder.CloseElement();
                    }
                }
                else
                {
                    __builder.AddMarkupContent(17, "<th scope=\"col\">No Columns Defined</th>");
                }
                __builder.CloseElement(); // tr
                __builder.CloseElement(); // thead

                __builder.AddMarkupContent(18, "\r\n        ");
                __builder.OpenElement(19, "tbody");
                if (Items != null && Items.Any())
                {
                    foreach (var item in Items)
                    {
                        __builder.OpenElement(20, "tr");
                        // One td per registered column, in _columns order, each filled by that
                        // column's CellContent for the current item.
                        foreach (var col in _columns)
                        {
                            __builder.OpenElement(21, "td");
                            __builder.AddContent(22, col.CellContent(item));
                            __builder.CloseElement();
                        }
                        __builder.CloseElement(); // tr
                    }
                }
                else
                {
                    __builder.OpenElement(23, "tr");
                    __builder.OpenElement(24, "td");
                    // colspan stretches the placeholder cell across the header, e.g. 3 registered
                    // columns give colspan 3, and with none it is 1 to match the single
                    // placeholder th.
                    __builder.AddAttribute(25, "colspan", _columns.Any() ? _columns.Count : 1);
                    __builder.AddAttribute(26, "class", "text-center nortetix-table-no-data");
                    __builder.AddMarkupContent(27, "\r\n                        No data available.\r\n                    ");
                    __builder.CloseElement(); // td
                    __builder.CloseElement(); // tr
                }
                __builder.CloseElement(); // tbody
                __builder.CloseElement(); // table
                if (IsResponsive)
                {
                    __builder.CloseElement(); // div.table-responsive
                }
            }

            __builder.OpenComponent<CascadingValue<P11Table<TItem>>>(28);
            __builder.AddComponentParameter(29, "Value", this);
            // IsFixed tells Blazor the cascaded value never changes, which holds here because
            // Value is always this same table instance.
            __builder.AddComponentParameter(30, "IsFixed", true);
            __builder.AddComponentParameter(31, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
            {
                __builder2.AddContent(32, ChildContent);
            }));
            __builder.CloseComponent();
        }
    }
}
