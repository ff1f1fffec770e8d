/*
 * Shows whether the browser is online. After the first render it registers this component with a
 * browser script, which reports each change through SetOnline. Disposal stops the watcher before
 * releasing the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using pE.Services.AppState;

namespace pE.Services.Platform
{
    public partial class ConnectivityStatus : ComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime _js { get; set; } = default!;
        [Inject] private IAppStateBase _appState { get; set; } = default!;

        /// <summary>
        /// Assumed online until the script reports otherwise.
        /// </summary>
        private bool _online = true;
        private DotNetObjectReference<ConnectivityStatus>? _ref;
        private IJSObjectReference? _watch;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!firstRender)
            {
                return;
            }
            _ref = DotNetObjectReference.Create(this);
            var module = await _js.InvokeAsync<IJSObjectReference>("import", "./_content/pE/js/connectivity.js");
            _watch = await module.InvokeAsync<IJSObjectReference>("watch", _ref);
        }

        [JSInvokable]
        public Task SetOnline(bool online)
        {
            _online = online;
            // The script calls in from outside the render cycle, so the re-render is dispatched
            // through InvokeAsync.
            return InvokeAsync(StateHasChanged);
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                if (_watch != null)
                {
                    await _watch.InvokeVoidAsync("stop");
                }
            }
            catch (JSDisconnectedException)
            {
            }
            // Released only after the watcher was told to stop, or after that call failed on a
            // lost connection.
            _ref?.Dispose();
        }
    }
}
