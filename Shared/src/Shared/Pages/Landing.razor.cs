using System;
using Microsoft.AspNetCore.Components;
using pE.Services.AppState;

namespace Shared.Pages
{
    /// <summary>
    /// The root page at "/" and "/landing": the application's name and the way on to /userhome.
    /// While it is shown the app state counts it as the root page (MainLayout's back logic).
    /// </summary>
    public partial class Landing : ComponentBase, IDisposable
    {
        [Inject] private IAppStateBase _appState { get; set; }

        protected override void OnInitialized() => _appState.UpdateIsRootPageLoaded(true);

        public void Dispose() => _appState.UpdateIsRootPageLoaded(false);
    }

    public class LandingModel
    {
        /// <summary>
        /// Each Guid is generated once per LandingModel instance, so dialog identifiers stay stable
        /// for that model's lifetime but differ between instances.
        /// </summary>
        public Guid IdAbout = Guid.NewGuid();
        public Guid IdDonate = Guid.NewGuid();
        public Guid IdCookies = Guid.NewGuid();
        public Guid IdManageAccount = Guid.NewGuid();
        /// <summary>
        /// All flags default to false, so a new model starts with login hidden and every dialog and
        /// dropdown closed.
        /// </summary>
        public bool IsVisibleLogin { get; set; }
        public bool IsOpenModalAbout { get; set; }
        public bool IsOpenModalDonate { get; set; }
        public bool IsOpenModalCookies { get; set; }
        public bool IsOpenModalManageAccount { get; set; }
        public bool IsOpenDropdownDownloadApp { get; set; }
    }
}
