using Microsoft.JSInterop;
using pE.Services.Platform;

namespace Extensions.Services.Platform
{
    public interface IPlatform : IPlatformBase
    {
        PLATFORMS GetCurrPlatform();
        Task RegisterNativeNavigationAsync<T>(DotNetObjectReference<T> reference) where T : class;
        Task NavigateBackAsync();
        Task ExitAppAsync();
    }

    /// <summary>
    /// The platform of this web program: a browser.
    /// </summary>
    public class Platform : PlatformBase, IPlatform
    {
        public Platform(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public PLATFORMS GetCurrPlatform() => PLATFORMS.WEB;

        /// <summary>
        /// A browser has no native back bridge: its own Back button moves through the history,
        /// which the router follows. So there is nothing to register.
        /// </summary>
        public Task RegisterNativeNavigationAsync<T>(DotNetObjectReference<T> reference) where T : class => Task.CompletedTask;

        /// <summary>
        /// Steps back only when the history holds an earlier page of this app: the Navigation API
        /// counts this origin's entries alone. Otherwise it does nothing, so a page opened by its
        /// address is not left for the browser's previous page.
        /// </summary>
        public async Task NavigateBackAsync()
        {
            if (await JSRuntime.GetValueAsync<bool>("navigation.canGoBack"))
            {
                await JSRuntime.InvokeVoidAsync("history.back");
            }
        }

        /// <summary>
        /// A browser cannot leave an app: this asks to close the window, which the browser allows
        /// only for a window that a script opened, and ignores otherwise.
        /// </summary>
        public async Task ExitAppAsync() => await JSRuntime.InvokeVoidAsync("window.close");
    }
}
