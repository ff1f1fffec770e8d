/*
 * Provides key-value storage in the user's browser through JS interop, plus the list of platforms.
 * Reads report a missing key as null and an error inside the model, while writes and removals let
 * exceptions propagate.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using pE.Services.SqlClient;

namespace pE.Services.Platform
{
    /// <summary>
    /// WEB is 0, and the others follow as 1 to 4 in declared order.
    /// </summary>
    public enum PLATFORMS
    {
        WEB = 0,
        ANDROID,
        IOS,
        WINDOWS,
        MAC
    }

    public interface IPlatformBase
    {
        /// <summary>
        /// The stored value in out_value_str, a failure in out_err; null when the key was never stored.
        /// </summary>
        Task<ScalarModel?> GetAsync(string key);
        Task SetAsync(string key, string value);
        Task RemoveAsync(string key);
    }

    /// <summary>
    /// Storage is the browser's localStorage of the user.
    /// </summary>
    public class PlatformBase : IPlatformBase
    {
        protected IJSRuntime JSRuntime { get; }

        public PlatformBase(IServiceProvider serviceProvider)
        {
            JSRuntime = serviceProvider.GetRequiredService<IJSRuntime>();
        }

        public async Task<ScalarModel?> GetAsync(string key)
        {
            try
            {
                // localStorage returns null for an absent key, which becomes a null model rather
                // than an empty value.
                string? value = await JSRuntime.InvokeAsync<string?>("localStorage.getItem", key);
                return value == null ? null : new ScalarModel { out_value_str = value };
            }
            catch (Exception ex)
            {
                return new ScalarModel { out_err = ex.Message };
            }
        }

        /// <summary>
        /// There is no catch here, so a failed interop call reaches the caller.
        /// </summary>
        public async Task SetAsync(string key, string value) => await JSRuntime.InvokeVoidAsync("localStorage.setItem", key, value);

        public async Task RemoveAsync(string key) => await JSRuntime.InvokeVoidAsync("localStorage.removeItem", key);
    }
}
