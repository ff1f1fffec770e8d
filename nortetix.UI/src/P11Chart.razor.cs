using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using nortetix.UI.Models;
using nortetix.UI.Services;

namespace nortetix.UI;

/// <summary>
/// Chart component. It validates Config on every parameter set and registers it with the
/// event-state service. The browser chart is created only on a later render, once the chart engine
/// reports ready. After that, each render either recreates the chart when the type changes or
/// pushes new data.
/// </summary>
public class P11Chart : ComponentBase, IAsyncDisposable
{
    // 1. Identitäts- und Referenz-Verwaltung
    [Parameter] 
    public string Id { get; set; } = $"nortetix-chart-{Guid.NewGuid().ToString("N").Substring(0, 8)}";
    private global::Microsoft.AspNetCore.Components.ElementReference _canvasReference;

    // 2. Interne Status-Parameter
    private bool _hasConfigurationError;
    private string _configurationErrorMessage = string.Empty;
    private bool _isInitialized;
    private string? _lastRenderedType;
    private string? _lastRenderedId;

    // 3. Referenz für JS-Interoperabilität (C# -> JS)
    private DotNetObjectReference<P11Chart>? _dotNetRef;

    // 4. Flags für die verzögerte JS-Initialisierung
    private bool _isVisibleInternal = false;
    /// <summary>
    /// This is set before the awaited JS call so an overlapping render cannot start a second init.
    /// It is reset to false on failure so the next render retries.
    /// </summary>
    private bool _jsInitializedForCurrentSession = false;
    #region Registration Flag

    /// <summary>
    /// Ensures a chart is registered only once per-component-instance.
    /// </summary>
    private bool _isRegistered;
    #endregion Registration Flag

    #region Injections
    // Exposes the IJSRuntime JavaScript integration framework.
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;
    [Inject]
    private IEventStateService EventState { get; set; } = default!;
    #endregion Injections

    #region Properties
    [Parameter]
    public P11ChartConfig? Config { get; set; }
    [Parameter]
    public string? Style { get; set; }
    [Parameter]
    public string? Height { get; set; }
    [Parameter] public string? Width { get; set; }

    [Parameter] public bool SkipValidation { get; set; } = false;
    [Parameter] public string? AriaLabel { get; set; }

    /// <summary>
    /// For example, Height "300px", Width null and Style "color:red" give "height:300px;
    /// color:red". Empty parts still leave their separating space.
    /// </summary>
    private string ComputedStyle =>
        (string.IsNullOrWhiteSpace(Height) ? "" : $"height:{Height};") + " " +
        (string.IsNullOrWhiteSpace(Width) ? "" : $"width:{Width};") + " " +
        (Style ?? "").Trim();

    #endregion Properties

    #region Private Methods
    protected override void OnInitialized()
    {
        // Config may still be null here and is passed as is. The flag keeps registration to once
        // per instance.
        if (!_isRegistered)
        {
            EventState.RegisterChart(Config);
            _isRegistered = true;
        }
    }

    protected override void OnParametersSet()
    {
        ValidateConfiguration();
    }

    private void ValidateConfiguration()
    {
        // This returns before the error state is reset or AriaLabel is defaulted. BuildRenderTree
        // ignores any error while SkipValidation is true.
        if (SkipValidation) return;

        _hasConfigurationError = false;
        _configurationErrorMessage = string.Empty;

        if (Config == null)
        {
            SetError("The 'Config' parameter is required. Use the P11ChartConfig builder to create the blueprint.");
            return;
        }

        // Robust validation against delayed JS initialization or partial state propagation
        if (Config.Data == null || Config.Data.Datasets == null || !Config.Data.Datasets.Any())
        {
            SetError("The configuration must contain at least one Dataset.");
            return;
        }

        // This is reached only with a Config that has datasets. The default label then feeds both
        // the canvas and the hidden table.
        if (string.IsNullOrWhiteSpace(AriaLabel))
        {
            AriaLabel = "Data Visualization Chart";
        }
    }

    private void SetError(string message)
    {
        _hasConfigurationError = true;
        _configurationErrorMessage = message;
    }
    #endregion Private Methods

    #region Protected Methods

    /// <summary>
    /// Life-cycle hook: During first render the chart engine is prepared. Afterwards I listen for visual updates.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The first render with a Config only prepares. It registers, requests the engine and forces another
        // render. The JS chart is created in the next branch on a later render, when the canvas
        // reference is captured and the engine is ready.
        if (!_isVisibleInternal)
        {
            // --- INITIALIZATION PHASE (FIRST RENDER) ---

            // Prevent premature access during dashboard caching restores
            if (Config == null)
            {
                // I suppress the execution here because Config is not yet propagated by the state container
                return;
            }

            if (!_isRegistered)
            {
                EventState.RegisterChart(Config);
                _isRegistered = true;
            }

            // This marks that the first render ran with a Config. The init branch requires it.
            _isVisibleInternal = true;

            // Trigger load of CDN libs if necessary
            await EventState.EnsureChartEngineReadyAsync();

            // Subscribe to the script load event or force a UI redraw if the engine is ready
            if (!EventState.IsChartJsReady)
            {
                // If the engine loads after first render, this handler re-renders the component so
                // the init branch below can run.
                EventState.OnJsReady += async () =>
                {
                    await InvokeAsync(StateHasChanged);
                };
            }
            // EXPLICIT UI FORCE REDRAW
            // This forces the rendering engine to actually paint the <canvas> element.
            StateHasChanged();
        }
        else if (_isVisibleInternal && !_jsInitializedForCurrentSession && EventState.IsChartJsReady && Config != null)
        {
            // I am now starting the actual JS chart initialization once the chart engine is ready.
            _jsInitializedForCurrentSession = true;
            // JS receives this reference to call back into this instance. DisposeAsync disposes
            // it.
            _dotNetRef = DotNetObjectReference.Create(this);

            try
            {
                // STABLE ID FOR INTEROP
                var stableId = Config.ConfigId.ToString();
                // This is recorded before the init call so the later branch can compare it against
                // Config.Type.
                _lastRenderedType = Config.Type;
                _lastRenderedId = stableId;

                await UiUtilities.InitializeChartAsync(JSRuntime, _canvasReference, stableId, _dotNetRef, Config);
                _isInitialized = true;
                await EventState.LogDebugAsync(nameof(P11Chart), "Chart Engine success. ID: {0}", stableId);
            }
            catch (Exception ex)
            {
                // Trigger re-init logic on next render pass if setup failed
                _jsInitializedForCurrentSession = false;
                await EventState.LogDebugAsync(nameof(P11Chart), "JS Init failed: {0}", ex.Message);
            }
        }
        else if (_isInitialized && Config != null)
        {
            // Check if the canvas context needs recreation due to type change (e.g. Pie -> Bar)
            var stableId = Config.ConfigId.ToString();
            // A type or id change recreates the chart through the init call, destroying a chart under
            // a previous id first. Any other render only sends data.
            if (_lastRenderedType != Config.Type || _lastRenderedId != stableId)
            {
                if (_lastRenderedId != null && _lastRenderedId != stableId)
                {
                    await UiUtilities.DisposeChartAsync(JSRuntime, _lastRenderedId);
                }
                _lastRenderedId = stableId;
                _lastRenderedType = Config.Type;
                await UiUtilities.InitializeChartAsync(JSRuntime, _canvasReference, stableId, _dotNetRef, Config);
                await EventState.LogDebugAsync(nameof(P11Chart), "Chart Type changed to {0}", Config.Type);
            }
            // --- LIVE UPDATE PHASE (SUBSEQUENT RENDERS) ---
            // If the data has changed (triggered by EventState notifications), update the chart via JS interop
            else
            {
                await UiUtilities.UpdateChartDataAsync(JSRuntime, stableId, Config);
                await EventState.LogDebugAsync(nameof(P11Chart), "Chart Data updated for ID: {0}", stableId);
            }
        }
    }

    /// <summary>
    /// The chart is unregistered by ConfigId, and the JS chart is destroyed only if init succeeded.
    /// The object reference is disposed last, after the JS chart is gone.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (Config != null)
        {
            EventState.UnregisterChart(Config.ConfigId);

            if (_isInitialized)
            {
                await UiUtilities.DisposeChartAsync(JSRuntime, Config.ConfigId.ToString());
            }
        }
        _dotNetRef?.Dispose();
    }
    #endregion Protected Methods

    /// <summary>
    /// Overriden to integrate the unstyled-native Validation Boundary view.
    /// </summary>

    protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // A config error replaces the whole chart with a message and returns, so no canvas is
        // rendered.
        if (_hasConfigurationError && !SkipValidation)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "nortetix-chart-error alert alert-danger");
            builder.AddAttribute(2, "style", "border: 2px solid red; padding: 15px; margin: 10px 0; font-family: sans-serif;");

            builder.AddMarkupContent(3, "<h5 style=\"margin-top: 0; color: #721c24;\">P11Chart Configuration Error</h5>\r\n        ");
            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "style", "margin-bottom: 10px;");
            builder.AddContent(6, _configurationErrorMessage);
            builder.CloseElement();

            builder.AddMarkupContent(7, "\r\n        <hr style=\"border: 0; border-top: 1px solid #f5c6cb;\">\r\n        ");
            builder.OpenElement(8, "small");
            builder.AddAttribute(9, "style", "display: block; color: #856404;");
            builder.AddMarkupContent(10, @"<strong>Pro-Tip:</strong> Set ");
            builder.OpenElement(11, "code");
            builder.AddContent(12, "SkipValidation");
            builder.AddContent(13, "=\"true\"");
            builder.CloseElement();
            builder.AddMarkupContent(14, " to suppress this if handling dynamic states.\r\n        ");
            builder.CloseElement();

            builder.CloseElement();
            return;
        }

        // The boundary shows ErrorContent instead of the chart when rendering the content below
        // throws.
        builder.OpenComponent<ErrorBoundary>(15);

        builder.AddAttribute(16, "ChildContent", (RenderFragment)((ErrorBuilder) =>
        {
            ErrorBuilder.OpenElement(17, "div");
            ErrorBuilder.AddAttribute(18, "class", "nortetix-chart-container position-relative w-100 overflow-hidden");
            ErrorBuilder.AddAttribute(19, "style", ComputedStyle);

            ErrorBuilder.OpenElement(20, "canvas");
            // With a Config, the canvas id equals the ConfigId string passed to JS as stableId. Id
            // is used only when Config is null.
            ErrorBuilder.AddAttribute(21, "id", Config?.ConfigId.ToString() ?? Id);
            ErrorBuilder.AddAttribute(22, "class", "mw-100 mh-100");
            ErrorBuilder.AddAttribute(23, "role", "img");
            ErrorBuilder.AddAttribute(24, "aria-label", AriaLabel);
            // Get literal reference of the current canvas context once layout has been processed 
            ErrorBuilder.AddElementReferenceCapture(25, __value => _canvasReference = __value);
            ErrorBuilder.CloseElement();

            // Accessibility table
            if (Config?.Data?.Labels != null && Config.Data.Labels.Any())
            {
                ErrorBuilder.OpenElement(26, "div");
                ErrorBuilder.AddAttribute(27, "class", "visually-hidden");
                ErrorBuilder.OpenElement(28, "table");
                ErrorBuilder.AddAttribute(29, "aria-label", AriaLabel ?? "Data Table");

                ErrorBuilder.OpenElement(30, "caption");
                ErrorBuilder.AddContent(31, AriaLabel ?? "Chart Data Source");
                ErrorBuilder.CloseElement();

                ErrorBuilder.AddMarkupContent(32, "\r\n                            ");
                ErrorBuilder.OpenElement(33, "thead");
                ErrorBuilder.OpenElement(34, "tr");
                ErrorBuilder.AddMarkupContent(35, "<th scope=\"col\">Category</th>");
                foreach (var ds in Config.Data.Datasets)
                {
                    ErrorBuilder.OpenElement(36, "th");
                    ErrorBuilder.AddAttribute(37, "scope", "col");
                    ErrorBuilder.AddContent(38, ds.Label);
                    ErrorBuilder.CloseElement();
                }
                ErrorBuilder.CloseElement();
                ErrorBuilder.CloseElement();

                ErrorBuilder.AddMarkupContent(39, "\r\n                            ");
                ErrorBuilder.OpenElement(40, "tbody");

                // Each label gives one row, with one cell per dataset. A cell shows "-" when that
                // dataset's data is null or too short: 3 labels with a 2-value dataset give "-" in
                // row 3.
                for (int i = 0; i < Config.Data.Labels.Count; i++)
                {
                    ErrorBuilder.OpenElement(41, "tr");
                    ErrorBuilder.OpenElement(42, "th");
                    ErrorBuilder.AddAttribute(43, "scope", "row");
                    ErrorBuilder.AddContent(44, Config.Data.Labels[i]);
                    ErrorBuilder.CloseElement();

                    foreach (var ds in Config.Data.Datasets)
                    {
                        ErrorBuilder.OpenElement(45, "td");
                        ErrorBuilder.AddContent(46, ds.Data != null && i < ds.Data.Count
                            ? ds.Data[i]?.ToString()
                            : "-");
                        ErrorBuilder.CloseElement();
                    }
                    ErrorBuilder.CloseElement();
                }

                ErrorBuilder.CloseElement();
                ErrorBuilder.CloseElement();
                ErrorBuilder.CloseElement();
            }

            ErrorBuilder.CloseElement();
        }));

        builder.AddAttribute(47, "ErrorContent", (RenderFragment<Exception>)(ex => (childBuilder) =>
        {
            childBuilder.OpenElement(48, "div");
            childBuilder.AddAttribute(49, "class", "nortetix-chart-runtime-error alert alert-warning");

            childBuilder.AddMarkupContent(50, "<strong>Visualization unavailable</strong><br>\r\n                ");
            childBuilder.OpenElement(51, "small");
            childBuilder.AddContent(52, ex.Message);
            childBuilder.CloseElement();

            childBuilder.CloseElement();
        }));

        builder.CloseComponent();
    }
}
