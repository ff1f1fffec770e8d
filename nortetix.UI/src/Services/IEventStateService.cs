using nortetix.UI.Models;

namespace nortetix.UI.Services
{
    /// <summary>
    /// Service for event forwarding from the JS layer to .NET and state management in .NET.
    /// </summary>
    public interface IEventStateService : IDisposable
    {
        /// <summary>
        /// Initializes the service and completes the async startup process.
        /// </summary>
        Task InitializeAsync(NativeDevice device);



        /// <summary>
        /// Presentation Layers: 
        /// Native Drawers (Lv 1) -> Web Drawers (Lv 2) -> Native Modals/Page overlays (Lv 3) -> Specialized Web/Floating (Lv 4) -> Toasts (Lv 5)
        /// Current swiping configuration with trigger width and predefined view layers/panels.
        /// </summary>
        SwipeConfigurationModel SwipeConfig { get; set; }

        /// <summary>
        /// Syncs the current swipe configuration to the JavaScript layer.
        /// </summary>
        Task SyncSwipeConfigAsync();


        /// <summary>
        /// Gets the current stack of registered layers with their IDs and Z-indexes.
        /// </summary>
        IReadOnlyCollection<(Guid Id, int ZIndex)> LayerStack { get; }

        /// <summary>
        /// Returns the Z-index for a given layer ID. 
        /// If not registered yet, returns a suggested z-index based on the current top layer of that type.
        /// </summary>
        int GetZIndex(Guid id, int currentZIndex = 0);


        /// <summary>
        /// Gets the number of currently registered layers.
        /// </summary>
        int LayerCount { get; }

        /// <summary>
        /// Gets the ID of the topmost registered layer, or Guid.Empty if no layers are registered.
        /// </summary>
        Guid TopLayerId { get; }

        /// <summary>
        /// Event raised when a component is requested to close itself (e.g. by swiping back).
        /// </summary>
        event Action<Guid> OnCloseRequested;

        /// <summary>
        /// Event raised when the layer stack changes (e.g. a new layer is registered or unregistered).
        /// </summary>
        event Action OnStackChanged;

        /// <summary>
        /// Registers a new layer in the stack with its UI type and assigns a virtual z-index.
        /// </summary>
        void RegisterLayer(Guid id, UiLayerType type);

        /// <summary>
        /// Unregisters a layer from the stack.
        /// </summary>
        void UnregisterLayer(Guid id);

        /// <summary>
        /// Tries to close the topmost interactive layer. Returns true if a layer was closed.
        /// </summary>
        Task<bool> TryCloseTopLayerAsync();

        /// <summary>
        /// Returns true if there is at least one registered open UI overlay layer.
        /// </summary>
        bool IsAnyLayerOpen { get; }

        /// <summary>
        /// Returns true if a layer with the specified ID is currently registered in the stack.
        /// </summary>
        bool IsLayerRegistered(Guid id);

        /// <summary>
        /// Returns true if the specified layer ID is the topmost layer in the stack.
        /// </summary>
        bool IsLayerOnTop(Guid id);

        /// <summary>
        /// Returns true if Chart.js has been successfully loaded and connected to NORTETIX state service.
        /// </summary>
        bool IsChartJsReady { get; }

        /// <summary>
        /// Completes when Chart.js has been loaded and connected to the NORTETIX state service.
        /// </summary>
        Task EnsureChartEngineReadyAsync();

        /// <summary>
        /// Registers a NORTETIX chart in the global chart registry.
        /// </summary>
        void RegisterChart(P11ChartConfig config);

        /// <summary>
        /// Unregisters a NORTETIX chart from the global chart registry.
        /// </summary>
        void UnregisterChart(Guid chartId);

        /// <summary>
        /// Handles a chart click event from JavaScript and raises OnChartClicked if structured click events are being observed.
        /// </summary>
        Task HandleChartClick(Guid chartId, int datasetIndex, int dataIndex);

        /// <summary>
        /// Event raised when a chart is clicked (only when observers are attached).
        /// </summary>
        event Func<P11ChartClickMessage, Task> OnChartClicked;

        /// <summary>
        /// Gets or sets whether debug mode is enabled.
        /// </summary>
        bool DebugMode { get; set; }

        /// <summary>
        /// Toggles debug mode globally.
        /// </summary>
        Task SetDebugModeAsync(bool enabled);

        /// <summary>
        /// Logs a debug message to the console (asynchronous).
        /// </summary>
        Task LogDebugAsync(string source, string message, params object[] args);

        /// <summary>
        /// Logs a debug message to the console (synchronous fire-and-forget).
        /// </summary>
        void LogDebug(string source, string message, params object[] args);

        /// <summary>
        /// Event raised when a global back navigation request is received.
        /// </summary>
        event Func<Task> OnGlobalBackNavigationRequested;

        /// <summary>
        /// Notifies all subscribers that a global back navigation is requested.
        /// </summary>
        Task NotifyGlobalBackNavigationAsync();

        /// <summary>
        /// Handles a native back swipe gesture or hardware back button.
        /// Closes the top registered layer, or if no layer is registered, notifies global back navigation.
        /// </summary>
        Task HandleNativeBack(bool isSwipe, Guid? targetedLayerId = null);

        /// <summary>
        /// Gets the number of currently registered layers of a specific type.
        /// </summary>
        int GetLayerCount(UiLayerType type);

        /// <summary>
        /// Gets the ID of the topmost registered layer of a specific type, or Guid.Empty if none.
        /// </summary>
        Guid GetTopLayerId(UiLayerType type);

        /// <summary>
        /// Returns true if there is at least one registered open UI overlay layer of a specific type.
        /// </summary>
        bool IsAnyLayerOfTypeOpen(UiLayerType type);

        /// <summary>
        /// Sets the last tracked click or touch position (in client coordinates).
        /// </summary>
        void SetLastClickPosition(double x, double y);

        /// <summary>
        /// Gets the last tracked click or touch position (in client coordinates).
        /// </summary>
        (double X, double Y) GetLastClickPosition();

        /// <summary>
        /// Notifies the service that the JavaScript side is ready.
        /// </summary>
        void NotifyJsReady();

        /// <summary>
        /// Gets whether the JavaScript side is ready.
        /// </summary>
        bool IsJsReady { get; }

        /// <summary>
        /// Event raised when the JavaScript side is ready.
        /// </summary>
        event Action OnJsReady;
    }
}
