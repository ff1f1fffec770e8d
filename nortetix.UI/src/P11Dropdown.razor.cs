using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace nortetix.UI
{
    /// <summary>
    /// Represents a Blazor component that implements an accessible Bootstrap-based dropdown menu.
    /// The component handles ARIA roles, keyboard navigation (Escape, Tab trapping), 
    /// and JS interop for modal focus management, including the click-away overlay.
    /// </summary>
    public class P11Dropdown : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Reference to the trigger <see cref="IJSRuntime"/>, required for Focus-Trap-Operations.
        /// We inject it, because we need to focus the drop-down box after opening it. This ensures that keyboard navigation and screen readers work correctly.
        /// </summary>
        [Inject]
        public IJSRuntime JSRuntime { get; set; } = null!;

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown menu is currently open.
        /// This is the primary state parameter, usable with @bind-IsOpen.
        /// </summary>
        [Parameter]
        public bool IsOpen { get; set; }

        /// <summary>
        /// Gets or sets the callback triggered when the dropdown open state changes.
        /// Use this to keep parent components in sync with the 'IsOpen' state.
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsOpenChanged { get; set; }

        /// <summary>
        /// Gets or sets the content that triggers the dropdown behavior when clicked.
        /// This should typically contain the dropdown toggle button (e.g., an <c>&lt;i class="fa fa-bars">&lt;/i></c> icon or something).
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Gets or sets the content that appears inside the open dropdown menu.
        /// This is where we place the dropdown-menu-panel container including the menu items.
        /// </summary>
        [Parameter]
        public RenderFragment? DropdownContent { get; set; }

        /// <summary>
        /// Additional CSS class appended to the outer dropdown container.
        /// </summary>
        [Parameter]
        public string CssClass { get; set; } = null!;

        /// <summary>
        /// Alignment of the dropdown relative to the trigger button (Default: BottomEnd).
        /// </summary>
        [Parameter]
        public DropdownAlignment Alignment { get; set; } = DropdownAlignment.BottomEnd;

        /// <summary>
        /// Allows you to customize the Div wrapping the dropdown panel.
        /// </summary>
        [Parameter] public string CssClassPanel { get; set; } = string.Empty;

        /// <summary>
        /// Safety width for the panel in pixels (Default: 250).
        /// </summary>
        [Parameter] public int MinWidth { get; set; } = 250;        

        /// <summary>
        /// Explicit aria-label for the dropdown panel. (Default: Dropdown panel)
        /// </summary>
        [Parameter] public string AriaLabel { get; set; } = "Dropdown panel";

        /// <summary>
        /// The unit in which the minimum width of the window (see <see cref="MinWidth"/>) is given. Default is Pixel.
        /// </summary>
        [Parameter] public CssUnit MinWidthUnit { get; set; } = CssUnit.Px;

        /// <summary>
        /// Allows passing additional inline style to the panel menu.
        /// </summary>
        [Parameter] public string StylePanel { get; set; } = string.Empty;

        /// <summary>
        /// Allows unmatched attributes to be placed on the inner container (dropdown div).
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = new();

        /// <summary>
        /// Closes open dropdowns on a click anywhere outside (Click-Away).
        /// </summary>
        [Parameter]
        public bool CloseOnOutsideClick { get; set; } = true;

        /// <summary>
        /// Created on the first render and released in DisposeAsync. Nothing in this class passes
        /// it to JS, so HandleEscapeKey is reachable only through whatever else holds this
        /// reference.
        /// </summary>
        private DotNetObjectReference<P11Dropdown>? _dotNetRef;

        /// <summary>
        /// A internal unique ID to bind aria attributes.
        /// </summary>
        protected string _dropdownId = $"p11dropdown_{Guid.NewGuid()}";
        /// <summary>
        /// Rebuilt on every parameter set. When it is true, BuildRenderTree renders only the alert
        /// and skips the trigger, the overlay and the panel.
        /// </summary>
        protected bool _hasConfigurationError = false;
        protected string? _configurationErrorMessage;

        /// <summary>
        /// Holds IsOpen as it was at the end of the last render, so the panel is focused once per
        /// closed-to-open transition and not on every re-render while it stays open.
        /// </summary>
        private bool _previousIsOpen;

        /// <summary>
        /// Reference to the dropdown panel element, which is needed for the JS-Interop-Focus-Operation.
        /// </summary>
        protected ElementReference DropdownPanelReference;

        /// <summary>
        /// Style for the dropdown panel, including z-index and safety widths.
        /// </summary>
        protected string PanelStyle => $"min-width: {MinWidth}{UnitToString(MinWidthUnit)}; z-index: {GetPanelZIndex()};{StylePanel}";

        /// <summary>
        /// Dynamic z-index for the dropdown panel to ensure it appears above the click-away overlay - which also needs a dynamic (but lower) z-index.
        /// </summary>
        /// <returns></returns>
        private int GetPanelZIndex()
        {
            // Base 10000 bleibt gleich
            // Nutzt Math.Abs, falls HashCode negativ ist
            return Math.Abs(_dropdownId.GetHashCode()) % 10000 + 10000;
        }

        /// <summary>
        /// Computes the CSS classes for the dropdown menu based on its alignment and whether it's open.
        /// </summary>
        /// <remarks>
        /// This includes the required Bootstrap classes for alignment and display state, as well as any custom classes defined in CssClassPanel.
        /// The alignment is derived from the 'Alignment' parameter, converting the enum to a lowercase string (e.g., "end", "stretch").
        /// </remarks>
        /// <returns></returns>
        protected string GetDropdownMenuClass()
        {
            // Bootstrap displays the menu only when it carries "show", so this class alone decides
            // visibility. The alignment class comes from the enum name in lower case; BottomEnd,
            // for example, gives "nortetix-dropdown-bottomend".
            return $"dropdown-menu nortetix-dropdown-menu p-3 nortetix-dropdown-{Alignment.ToString().ToLower()} {(IsOpen ? "show" : "")} {CssClassPanel}";
        }

        /// <summary>
        /// Validates the component's required parameters after they have been set. Specifically, ensures that both ChildContent (representing the dropdown trigger) and DropdownContent (representing the dropdown panel) are provided. If either is missing, it records a configuration error message to display in the UI.
        /// </summary>
        protected override void OnParametersSet()
        {
            // The error state is reset on every parameter update, so supplying the missing
            // fragments later clears the alert without remounting the component.
            base.OnParametersSet();
            _hasConfigurationError = false;
            _configurationErrorMessage = null;

            // Both missing fragments are collected, one per line, so a single alert can report
            // both problems at once.
            var sb = new StringBuilder();

            if (ChildContent == null)
            {
                sb.AppendLine("'ChildContent' (the trigger) is missing.");
            }
            if (DropdownContent == null)
            {
                sb.AppendLine("'DropdownContent' (the dropdown menu) is missing.");
            }

            // Trim removes the trailing newline that AppendLine leaves after the last message.
            if (sb.Length > 0)
            {
                _hasConfigurationError = true;
                _configurationErrorMessage = sb.ToString().Trim();
            }
        }

        /// <summary>
        /// Handles component lifecycle events after a render. On first render, creates a DotNetObjectReference for JSInterop. When the dropdown transitions to open state, focuses the dropdown panel for accessibility.
        /// </summary>
        /// <param name="firstRender">True if this is the first render of the component.</param>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Guarded by firstRender so only one reference exists per component instance; creating
            // another on each render would leak the earlier ones.
            if (firstRender)
            {
                // Created after the first render because JS interop is not available during
                // prerendering.
                _dotNetRef = DotNetObjectReference.Create(this);
            }

            // Prüft, ob das Dropdown gerade GEÖFFNET wurde (1. Parameter-Set-Zyklus war False, 2. ist True)
            if (IsOpen && !_previousIsOpen)
            {
                // Nutzt die neue, JS-safe Focus-Methode
                await UiUtilities.FocusElementAsync(JSRuntime, DropdownPanelReference);
            }

            // Aktualisiert den internen Zustand für den nächsten OnAfterRender-Aufruf
            _previousIsOpen = IsOpen;

            // The base implementation does nothing here; the call is kept for symmetry with other
            // overrides.
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// JS-Interop method to handle Escape key press from the overlay or dropdown panel, closing the dropdown if it's open.
        /// </summary>
        /// <remarks>
        /// This method is invoked via JS-Interop when the Escape key is pressed while the dropdown is focused. 
        /// It checks if the dropdown is currently open and, if so, toggles it closed to restore accessibility and prevent the dropdown from remaining open after the user has pressed Escape.
        /// </remarks>
        /// <returns></returns>
        [JSInvokable("HandleEscapeKey")]
        public async Task HandleEscapeKey()
        {
            // Nothing happens when the dropdown is already closed, so a duplicate Escape from JS
            // does not raise IsOpenChanged a second time.
            if (IsOpen)
            {
                await ToggleDropdown(false);
            }
        }

        /// <summary>
        /// Handles key press events on the panel: Escape for closing and Tab for JS Focus-Trap.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected async Task HandleKeyDown(KeyboardEventArgs e)
        {
            // Key presses that reach a closed panel are ignored, so a focused but hidden panel
            // cannot send Tab into the trap.
            if (!IsOpen)
            {
                return;
            }

            // 1. Escape schließt das Dropdown
            if (e.Key == "Escape")
            {
                // Returning here keeps Escape from also being handled as a Tab key below.
                await ToggleDropdown(false);
                return;
            }

            // 2. Tab muss abgefangen werden
            if (e.Key == "Tab")
            {
                // If the focus-trap call fails, focus could escape an open menu. Closing the
                // dropdown in that case avoids leaving it open without a working trap.
                try
                {
                    await UiUtilities.HandleTabTrapAsync(JSRuntime, e, DropdownPanelReference);
                }
                catch (JSException ex)
                {
                    // Console output is the only record of the failure; the exception is not
                    // rethrown.
                    Console.WriteLine($"P11Dropdown: JS Interop failed... {ex.Message}");
                    // Closing here runs the normal close path, so the parent still receives
                    // IsOpenChanged(false).
                    await ToggleDropdown(false);
                }
            }
        }

        /// <summary>
        /// Toggles the dropdown state and notifies the parent component.
        /// </summary>
        /// <param name="newState">
        /// Optional.
        /// If specified, forces the dropdown to that state (true = open, false = closed).
        /// If omitted or null, the dropdown toggles to the opposite of its current state.
        /// Use this primarily for "Close" actions (e.g., ToggleDropdown(false)) or in response to explicit user interactions like "clicking the toggle button" (where we want "flip state" behavior).
        /// </param>
        /// <remarks>
        /// If the new state differs from the current state, this updates the internal state,
        /// raises the <see cref="IsOpenChanged"/> callback, and requests a UI refresh.
        /// Used for interactions like clicking the overlay or toggling via button.
        /// </remarks>
        public async Task ToggleDropdown(bool? newState = null)
        {
            // A null argument flips the current state; a concrete value forces that state. The
            // call is therefore idempotent for explicit open or close requests.
            bool targetState = newState ?? !IsOpen;

            // When the state does not change, no callback fires and no render is requested. This
            // prevents two-way binding from echoing the same value back and forth.
            if (IsOpen != targetState)
            {
                IsOpen = targetState;
                // The local field is set first so that a re-render triggered by the parent's
                // handler already sees the new state.
                await IsOpenChanged.InvokeAsync(IsOpen);
                StateHasChanged();
            }
        }

        /// <summary>
        /// Disposes the dropdown component by releasing the DotNetObjectReference for JS interop, preventing memory leaks and ensuring necessary cleanup on component removal.
        /// </summary>
        /// <returns></returns>
        public async ValueTask DisposeAsync()
        {
            // The reference is nulled after disposal so a second DisposeAsync call does nothing.
            _dotNetRef?.Dispose();
            _dotNetRef = null;
            // Nothing here is actually awaited; this line only satisfies the async signature.
            await ValueTask.CompletedTask;
        }

        /// <summary>
        /// Converts a CssUnit enum value to its corresponding CSS unit string representation.
        /// </summary>
        /// <param name="unit">The CssUnit value to convert (e.g., Px, Percent, Em).</param>
        /// <returns>A string representing the CSS unit (e.g., "px", "%", "em") for use in inline styles.</returns>
        private static string UnitToString(CssUnit unit) => unit switch
        {
            CssUnit.Px => "px",
            CssUnit.Percent => "%",
            CssUnit.Em => "em",
            CssUnit.Rem => "rem",
            CssUnit.Vh => "vh",
            CssUnit.Vw => "vw",
            _ => throw new NotImplementedException($"No mapping implemented for {unit}") // fail fast when encountering an unmapped CssUnit
        };

        /// <summary>
        /// Renders either the configuration error message or the click-away overlay, the trigger and the dropdown panel inside an error boundary.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A configuration error replaces the whole component output, and the early return
            // skips the overlay, the trigger and the panel.
            if (_hasConfigurationError)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "alert alert-danger border-2");
                builder.AddAttribute(2, "role", "alert");
                // The sequence numbers in this method are fixed literals so Blazor can diff the
                // render tree. When editing, keep each number tied to its own call.
                builder.AddMarkupContent(3, "<h6 class=\"alert-heading\">P11Dropdown Configuration Error</h6>\r\n        ");
                builder.OpenElement(4, "p");
                builder.AddAttribute(5, "class", "mb-1");
                builder.AddContent(6, _configurationErrorMessage);
                builder.CloseElement();
                builder.AddMarkupContent(7, "\r\n        <hr>\r\n        ");
                builder.AddMarkupContent(8, "<p class=\"mb-0 small\">Bitte korrigieren Sie die Parameter (ChildContent und/oder DropdownContent).</p>");
                builder.CloseElement();
                return;
            }

            // The ErrorBoundary contains exceptions thrown by the caller-supplied fragments so
            // they do not take down the surrounding page.
            builder.OpenComponent<ErrorBoundary>(9);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                // Click-Away-Overlay unterhalb des Panels
                if (IsOpen && CloseOnOutsideClick)
                {
                    // This full-area layer catches clicks outside the panel. Its fixed z-index of
                    // 9995 sits below the panel, whose value from GetPanelZIndex is always between
                    // 10000 and 19999.
                    content.OpenElement(11, "div");
                    content.AddAttribute(12, "class", "nortetix-dropdown-overlay");
                    content.AddAttribute(13, "style", "z-index: 9995;");
                    content.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleDropdown(false)));
                    content.CloseElement();
                }

                content.OpenElement(15, "div");
                content.AddAttribute(16, "class", "dropdown " + CssClass);
                content.AddAttribute(17, "id", _dropdownId);
                // Unmatched attributes are added after the class and id attributes; in Blazor a
                // later attribute with the same name replaces the earlier one.
                content.AddMultipleAttributes(18, AdditionalAttributes);
                content.AddContent(19, ChildContent);

                // Fallback-Trigger, falls kein ChildContent angegeben ist
                if (ChildContent == null)
                {
                    // This fallback is unreachable while OnParametersSet flags a missing
                    // ChildContent, because the error branch returns first.
                    content.OpenElement(20, "button");
                    content.AddAttribute(21, "class", "btn btn-secondary dropdown-toggle");
                    content.AddAttribute(22, "type", "button");
                    content.AddAttribute(23, "aria-haspopup", "true");
                    content.AddAttribute(24, "aria-expanded", IsOpen);
                    content.AddAttribute(25, "aria-controls", _dropdownId + "_menu");
                    // A null argument means a plain toggle, so the button both opens and closes
                    // the menu.
                    content.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleDropdown(null)));
                    content.AddMarkupContent(27, "\r\n                        Toggle Dropdown\r\n                    ");
                    content.CloseElement();
                }

                content.OpenElement(28, "div");
                content.AddAttribute(29, "class", GetDropdownMenuClass());
                // A tabindex of -1 makes the panel focusable from code (the focus call after
                // opening) without adding it to the Tab order.
                content.AddAttribute(30, "tabindex", "-1");
                content.AddAttribute(31, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
                // Clicks and mousedowns inside the panel stop propagating here, so they never
                // reach the click-away overlay and close the menu.
                content.AddEventStopPropagationAttribute(32, "onclick", true);
                content.AddEventStopPropagationAttribute(33, "onmousedown", true);
                content.AddAttribute(34, "style", PanelStyle);
                content.AddAttribute(35, "id", _dropdownId + "_menu");
                content.AddAttribute(36, "aria-labelledby", _dropdownId);
                // The reference is captured on every render; OnAfterRenderAsync reads it
                // afterwards to move focus and to trap Tab.
                content.AddElementReferenceCapture(37, value => DropdownPanelReference = value);

                if (DropdownContent != null)
                {
                    content.AddContent(38, DropdownContent);
                }
                else
                {
                    // Like the fallback trigger, this placeholder cannot show while the
                    // configuration error branch returns early.
                    content.AddMarkupContent(39, "<span class=\"dropdown-item-text text-muted\">No content provided for DropdownContent.</span>");
                }

                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
