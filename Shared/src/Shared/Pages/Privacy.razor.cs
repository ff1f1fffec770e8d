/*
 * Code-behind for a page that reacts to the global back-navigation event from the event state
 * service by re-rendering, waiting 300 ms and navigating to /landing. The subscription made in
 * OnInitialized is undone in Dispose, so later events no longer reach this instance.
 */
using Microsoft.AspNetCore.Components;
using nortetix.UI;
using pE.Services.AppState;

namespace Shared.Pages 
{
    public partial class Privacy : ComponentBase, IDisposable
    {

        [Inject] private IAppStateBase _appState { get; set; }
        [Inject] protected NavigationManager _navigationManager { get; set; }
        [Inject] protected nortetix.UI.Services.IEventStateService EventStateService { get; set; } = default!;

        private Guid _pageId = Guid.NewGuid();
        private bool _showHeader = true;

        protected override void OnInitialized()
        {
            EventStateService.OnGlobalBackNavigationRequested += HandleGlobalBack;
        }

        private async Task HandleGlobalBack()
        {
            await InvokeAsync(StateHasChanged);
            await Task.Delay(300);
            _navigationManager.NavigateTo("/landing", forceLoad: false, replace: false);
        }

        public void Dispose()
        {
            // The same method reference is removed here that OnInitialized added.
            EventStateService.OnGlobalBackNavigationRequested -= HandleGlobalBack;
        }
    }
}
