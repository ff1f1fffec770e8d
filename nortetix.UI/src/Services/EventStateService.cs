/*
 * Tracks the UI's stacked overlay layers and their z-index values, bridges back-navigation,
 * click-position and chart-click callbacks coming from JavaScript, and writes debug logs.
 * Components register a layer with RegisterLayer, read or raise its z-index through GetZIndex, and
 * remove it with UnregisterLayer. Back events from JavaScript and TryCloseTopLayerAsync only raise
 * OnCloseRequested, so removing the layer is left to whoever handles that event. InitializeAsync
 * and EnsureChartEngineReadyAsync each hand a DotNetObjectReference to JavaScript before the
 * JSInvokable methods can be reached. Any location change wipes the layer stack, the
 * JavaScript-side modals and the chart registry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using nortetix.UI.Models;


namespace nortetix.UI.Services;

public class EventStateService : IEventStateService, IDisposable
{
    private readonly IJSRuntime _js;
    private NavigationManager? _navigation;
    /// <summary>
    /// Created once by InitializeAsync and used there as the guard against a second initialization;
    /// disposed in Dispose.
    /// </summary>
    private DotNetObjectReference<EventStateService>? _selfReference;
    /// <summary>
    /// A second reference to this same instance, handed to the chart bridge; its existence alone
    /// makes IsChartJsReady true.
    /// </summary>
    private DotNetObjectReference<EventStateService>? _chartEngineReference;
    private double _lastClickX;
    private double _lastClickY;
    public bool IsChartJsReady => _chartEngineReference != null;
    /// <summary>
    /// List order is stack order: the last entry is the top layer, which is not necessarily the
    /// entry with the highest ZIndex.
    /// </summary>
    private readonly List<(Guid Id, int ZIndex)> _layerStack = new();
    private bool _debugMode = true;
    /// <summary>
    /// Type of each registered layer, used to group layers for z-index calculation and the per-type
    /// queries. HandleNavigationCleanup clears the stack but not this map.
    /// </summary>
    private readonly Dictionary<Guid, UiLayerType> _layerTypes = new();
    /// <summary>
    /// Final z-index is 1000 plus the offset plus 20 for each earlier layer of the same type, so
    /// the first page layer gets 0, the first drawer 1000, the first native modal 2050 and the
    /// first modal 2100. Types absent here use offset 0.
    /// </summary>
    private readonly Dictionary<UiLayerType, int> _offsets = new()
    {
        { UiLayerType.P11PageNative, -1000 }, // The base
        { UiLayerType.P11DrawerNative, 0 },
        { UiLayerType.P11ModalNative, 1050 }, // Above Drawer
        { UiLayerType.P11Modal, 1100 },       // Above Native Modals
        { UiLayerType.P11MessageBox, 2000 },    // High prio
        { UiLayerType.P11Toast, 3000 },         // System-level
        { UiLayerType.P11FloatingPanel, 5000 }  // Top-most utility
    };

    public IReadOnlyCollection<(Guid Id, int ZIndex)> LayerStack => _layerStack.AsReadOnly();
    /// <summary>
    /// Guid.Empty when the stack is empty.
    /// </summary>
    public Guid TopLayerId => _layerStack.Count > 0 ? _layerStack.Last().Id : Guid.Empty;
    public int LayerCount => _layerStack.Count;
    public SwipeConfigurationModel SwipeConfig { get; set; } = new();
    private readonly Dictionary<Guid, P11ChartConfig> _chartRegistry = new();

    public event Func<Task>? OnGlobalBackNavigationRequested;

    public EventStateService(IJSRuntime js, NavigationManager? navigation = null)
    {
        _js = js;
        _navigation = navigation;

        if(_navigation != null)
            _navigation.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// Returns early for the same instance so the handler is not subscribed twice; otherwise moves
    /// the LocationChanged subscription from the old manager to the new one.
    /// </summary>
    public void SetNavigationManager(NavigationManager nav)
    {
        if(_navigation == nav) return;
        
        if(_navigation != null)
            _navigation.LocationChanged -= OnLocationChanged;
        
        _navigation = nav;

        if(_navigation != null)
            _navigation.LocationChanged += OnLocationChanged;
    }

    public (double X, double Y) GetLastClickPosition() => (_lastClickX, _lastClickY);

    /// <summary>
    /// Runs once per instance: the reference check makes later calls no-ops, even with a different
    /// device value. Only Android and iPhone get native navigation setup.
    /// </summary>
    public async Task InitializeAsync(NativeDevice device)
    {
        if(_selfReference != null) return;
        _selfReference = DotNetObjectReference.Create(this);

        await UiUtilities.SetEventStateRef(_js, _selfReference);

        bool isAndroid = device == NativeDevice.ANDROID;
        bool isIPhone = device == NativeDevice.IPHONE;

        if(isAndroid || isIPhone)
        {
            // History monitoring is switched on only for iPhone; Android is flagged separately
            // through the last argument.
            bool useHistoryMon = isIPhone;
            
            await UiUtilities.InitializeP11Navigation<EventStateService>(_js, _selfReference, useHistoryMon, isAndroid);
        }
    }


    [JSInvokable("NotifyJsReady")]
    public void NotifyJsReady()
    {
        // The flag is set before OnJsReady fires, so handlers already see IsJsReady as true.
        IsJsReady = true;
        LogDebug("Utility", "JS Ready Signal empfangen.");
        OnJsReady?.Invoke();
    }

    /// <summary>
    /// Idempotent. The reference is assigned before the JavaScript call, so IsChartJsReady is
    /// already true while that call is pending or if it throws.
    /// </summary>
    public async Task EnsureChartEngineReadyAsync()
    {
        if(_chartEngineReference != null)
            return;
        _chartEngineReference = DotNetObjectReference.Create(this);
        await UiUtilities.SetChartEventRef<EventStateService>(_js, _chartEngineReference);
        LogDebug("ChartEngine", "Standalone Chart-Bridge initialized.");
    }

    /// <summary>
    /// A duplicate id is ignored and keeps its first z-index and type. Example: with no modal
    /// registered, P11Modal gives newZ 2100, the empty default 2080, and the result 2100. A second
    /// modal then gets 2120.
    /// </summary>
    public void RegisterLayer(Guid id, UiLayerType type)
    {
        if(!_layerStack.Any(x => x.Id == id))
        {
            int offset = _offsets.GetValueOrDefault(type, 0);
            int newZ = 1000 + offset;
            int currentMaxInType = _layerStack
                                  .Where(x => _layerTypes.TryGetValue(x.Id, out var t) && t == type)
                                  .Select(x => x.ZIndex)
                                  .DefaultIfEmpty(newZ - 20)
                                  .Max();

            newZ = currentMaxInType + 20;

            _layerStack.Add((id, newZ));
            _layerTypes[id] = type;
            LogDebug("EventStateService", "Registered {0} with ID {1}. Assigned Z-Index: {2}", type, id, newZ);
            OnStackChanged?.Invoke();
        }
    }


    /// <summary>
    /// The task from HandleNavigationCleanup is not awaited, so this handler returns before the
    /// JavaScript modal cleanup finishes and before the chart registry is cleared.
    /// </summary>
    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        HandleNavigationCleanup();
    }

    public async Task SyncSwipeConfigAsync()
    {
        try {
            await UiUtilities.SyncSwipeConfig(_js, SwipeConfig);
            LogDebug("EventState", "Swipe configuration synchronized with JavaScript.");
        }
        catch (Exception ex) {
            LogDebug("EventState", "Failed to sync SwipeConfig: {0}", ex.Message);
        }
    }

    /// <summary>
    /// Writes the field directly rather than through DebugMode, so the property setter is not
    /// re-entered. Any failure of the JavaScript call is ignored.
    /// </summary>
    public async Task SetDebugModeAsync(bool enabled)
    {
        _debugMode = enabled;
        try { await UiUtilities.SetJsDebugMode(_js, enabled); } catch { }
    }

    /// <summary>
    /// Logs to the browser console through JS interop and falls back to standard output when that
    /// call throws.
    /// </summary>
    public async Task LogDebugAsync(string source, string message, params object[] args)
    {
        if(!DebugMode) return;
        string output = FormatLog(source, message, args);
        try { await _js.InvokeVoidAsync("console.log", output); }
        catch { Console.WriteLine(output); }
    }

    public void LogDebug(string source, string message, params object[] args)
    {
        if(!DebugMode) return;
        string output = FormatLog(source, message, args);
        Console.WriteLine(output);
    }

    private string FormatLog(string source, string message, object[] args)
    {
        var time = DateTime.Now.ToString("HH:mm:ss.fff");
        // string.Format runs only when arguments are given, so a message containing braces but no
        // arguments is printed unchanged.
        string content = args?.Length > 0 ? string.Format(message, args) : message;
        return $"[nortetix-UI] [{time}] [{source}] {content}";
    }

    public bool IsLayerRegistered(Guid id) => _layerStack.Any(x => x.Id == id);
    public bool IsLayerOnTop(Guid id) => TopLayerId == id;

    public bool DebugMode
    {
        get => _debugMode;
        set
        {
            if(_debugMode != value)
            {
                _debugMode = value;
                // Started without being awaited; SetDebugModeAsync catches its own JavaScript
                // failure.
                SetDebugModeAsync(value);
            }
        }
    }

    public void UnregisterLayer(Guid id)
    {
        // When no entry matches, FirstOrDefault returns the default tuple whose Id is Guid.Empty,
        // which the next check treats as not found.
        var layer = _layerStack.FirstOrDefault(x => x.Id == id);

        if(layer.Id != Guid.Empty)
        {
            _layerStack.Remove(layer);

            _layerTypes.Remove(id);

            LogDebug("EventState", "Layer unregistered: {0}. Current stack count: {1}", id, _layerStack.Count);

            // Body styles are cleared only when the last layer leaves the stack.
            if(_layerStack.Count == 0)
                UiUtilities.ClearBodyStyles(_js);

            OnStackChanged?.Invoke();
        }
    }

    /// <summary>
    /// Never removes the layer itself. It raises OnCloseRequested for the last stack entry and
    /// returns true, so the stack shrinks only if a handler later calls UnregisterLayer. On an
    /// empty stack it returns false without raising anything.
    /// </summary>
    public async Task<bool> TryCloseTopLayerAsync()
    {
        if(!_layerStack.Any()) return false;

        var topLayerInfo = _layerStack.Last();
        Guid topId = topLayerInfo.Id;
        LogDebug("EventState", "Requesting close for top layer: {0} (Current Z-Index: {1})", topId, topLayerInfo.ZIndex);

        OnCloseRequested?.Invoke(topId);

        return await Task.FromResult(true);
    }


    /// <summary>
    /// Returns 1000 for an unknown id. It also returns 1000 for an id whose type is still recorded
    /// after HandleNavigationCleanup emptied the stack. A currentZIndex of zero or below just reads
    /// the stored value; a positive one brings the layer forward.
    /// </summary>
    public int GetZIndex(Guid id, int currentZIndex = 0)
    {
        if(!_layerTypes.TryGetValue(id, out var targetType))
            return 1000;

        int stackIndex = _layerStack.FindIndex(x => x.Id == id);
        if(stackIndex == -1) return 1000;

        if (currentZIndex <= 0) 
            return _layerStack[stackIndex].ZIndex;

        int offset = _offsets.GetValueOrDefault(targetType, 0);
        int baseOffset = 1000 + offset;

        int currentMaxInType = _layerStack
                              .Where(x => _layerTypes.TryGetValue(x.Id, out var t) && t == targetType)
                              .Select(x => x.ZIndex)
                              .DefaultIfEmpty(baseOffset)
                              .Max();

        // Example: modal A sits at 2100 and modal B at 2120. GetZIndex(A, 2100) finds the maximum
        // 2120 and gives A 2140.
        int newZ = currentMaxInType + 20;
        
        var layer = _layerStack[stackIndex];
        _layerStack.RemoveAt(stackIndex);
        // Moving the entry to the end also makes it TopLayerId, so back handling closes it first.
        _layerStack.Add(layer with { ZIndex = newZ });
        
        LogDebug("EventStateService", "Z-Index increased for {0}. Old: {1}, New: {2}", id, currentZIndex, newZ);
        OnStackChanged?.Invoke();
        
        return newZ;
    }



    /// <summary>
    /// Order: the stack is cleared and subscribers are notified first, then the JavaScript modal
    /// cleanup is awaited. The chart registry is cleared only after that call returns.
    /// </summary>
    public async Task HandleNavigationCleanup()
    {
        _layerStack.Clear();
        OnStackChanged?.Invoke();
        await UiUtilities.ClearAllModals(_js);
        _chartRegistry.Clear();
    }

    // --- JAVASCRIPT BRIDGE CALLBACKS ---

    [JSInvokable("HandleNativeBack")]
    public async Task HandleNativeBack(bool isSwipe, Guid? targetedLayerId = null)
    {
        LogDebug("EventState", "Native back detected. IsSwipe: {0}, Target: {1}", isSwipe, targetedLayerId);

        // A layer targeted by JavaScript is closed even if it is not the top one. An unregistered
        // or missing id falls through to normal top-layer handling.
        if(targetedLayerId.HasValue && IsLayerRegistered(targetedLayerId.Value))
        {
            LogDebug("EventState", "No id! targetedLayerId.HasValue && IsLayerRegistered(targetedLayerId.Value)", isSwipe, targetedLayerId);
            OnCloseRequested?.Invoke(targetedLayerId.Value);
            return;
        }

        // With no layer open, the back press is passed on as global back navigation.
        if(IsAnyLayerOpen)
        {
            await TryCloseTopLayerAsync();
        }
        else
        {
            await NotifyGlobalBackNavigationAsync();
        }
    }

    [JSInvokable("SetLastClickPosition")]
    public void SetLastClickPosition(double x, double y)
    {
        _lastClickX = x;
        _lastClickY = y;
        if(DebugMode)
            LogDebug("EventState", "Stored Click Position: {0}/{1}", x, y);
    }

    public async Task NotifyGlobalBackNavigationAsync()
    {
        LogDebug("EventState", "Global back navigation requested.");
        // Invoking a multicast Func<Task> awaits only the task returned by the last subscriber;
        // earlier handlers run but their tasks are not awaited.
        if(OnGlobalBackNavigationRequested != null)
            await OnGlobalBackNavigationRequested.Invoke();
        else
            LogDebug("EventState", "Warning: OnGlobalBackNavigationRequested has no subscribers.");
    }

    // --- PUBLIC PROPERTIES & EVENTS ---

    public bool IsAnyLayerOpen => _layerStack.Any();
    public bool IsJsReady { get; private set; }

    public int GetLayerCount(UiLayerType type) => _layerStack.Count(x => _layerTypes.TryGetValue(x.Id, out var t) && t == type);

    /// <summary>
    /// Returns Guid.Empty when no layer of that type is open, since LastOrDefault yields the
    /// default tuple.
    /// </summary>
    public Guid GetTopLayerId(UiLayerType type)
    {
        var layer = _layerStack.LastOrDefault(x => _layerTypes.TryGetValue(x.Id, out var t) && t == type);
        return layer.Id;
    }

    public bool IsAnyLayerOfTypeOpen(UiLayerType type)
    {
        return _layerStack.Any(x => _layerTypes.TryGetValue(x.Id, out var t) && t == type);
    }

    public event Action<Guid>? OnCloseRequested;
    public event Action? OnStackChanged;
    public event Action? OnJsReady;

    public event Func<P11ChartClickMessage, Task>? OnChartClicked;
    public void RegisterChart(P11ChartConfig config)
    {
        if(config == null) return;
        _chartRegistry[config.ConfigId] = config;
        LogDebug("ChartEngine", "Registered chart configuration for ID: {0}", config.ConfigId);
    }

    public void UnregisterChart(Guid chartId)
    {
        if(_chartRegistry.Remove(chartId))
        {
            LogDebug("ChartEngine", "Unregistered chart and cleaned up registry for ID: {0}", chartId);
        }
    }
    /// <summary>
    /// Called from JavaScript with indexes into the registered config. Out-of-range label or
    /// dataset indexes fall back to "Unknown" labels instead of throwing.
    /// </summary>
    [JSInvokable("HandleChartClick")]
    public async Task HandleChartClick(Guid chartId, int datasetIndex, int dataIndex)
    {
        if(_chartRegistry.TryGetValue(chartId, out var config))
        {
            var label = config.Data?.Labels?.ElementAtOrDefault(dataIndex) ?? "Unknown";
            var dataset = config.Data?.Datasets?.ElementAtOrDefault(datasetIndex);
            double? value = dataset?.Data?.ElementAtOrDefault(dataIndex);
            var datasetLabel = dataset?.Label ?? "Unknown";

            LogDebug("ChartEngine", "Interaction: {0} | Point: {1} (Value: {2})", chartId, label, value);

            var clickData = new P11ChartClickMessage
            {
                ConfigId = chartId,
                DatasetIndex = datasetIndex,
                DataIndex = dataIndex,
                Label = label,
                DatasetLabel = datasetLabel,
                Value = value,
                Config = config
            };

            // As with the back event, only the last subscriber's task is awaited.
            if(OnChartClicked != null)
                await OnChartClicked.Invoke(clickData);
        }
        else {
            LogDebug("ChartEngine", "Warning: Received click for unknown ID: {0}", chartId);
        }
    }

    // --- CLEANUP ---

    public void Dispose()
    {
        // Both references are disposed but stay assigned, so a later InitializeAsync or
        // EnsureChartEngineReadyAsync call returns early.
        if(_navigation != null) _navigation.LocationChanged -= OnLocationChanged;
        _chartRegistry.Clear();

        _selfReference?.Dispose();
        _chartEngineReference?.Dispose();
    }
}
