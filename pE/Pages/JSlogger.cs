using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using pE.Services.AppState;

namespace pE.Pages
{
    /// <summary>
    /// Renders nothing; forwards the app state's log lines to the browser console. It listens only
    /// after its first render, when the browser is connected; earlier lines reach the server log only.
    /// </summary>
    public class JSlogger : ComponentBase, IDisposable
    {
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private IJSRuntime _js { get; set; } = default!;

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
                _appState.OnLogWritten += Forward;
        }

        /// <summary>
        /// Not awaited: a line that cannot reach the console (browser gone) is dropped.
        /// </summary>
        private void Forward(string message, AppLogLevel level)
        {
            _ = _js.InvokeVoidAsync(level == AppLogLevel.Error ? "console.error" : "console.log", message).AsTask();
        }

        public void Dispose()
        {
            _appState.OnLogWritten -= Forward;
        }
    }
}
