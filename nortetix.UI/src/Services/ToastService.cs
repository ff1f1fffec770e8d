/*
 * Turns toast calls into ToastRequest objects and passes each one to the handlers subscribed to
 * ShowToastRequested. Each public method fixes a ToastType and an aria-live mode and forwards to a
 * single private builder. The builder adds a new Guid and the current UTC time. With no
 * subscriber, the request is built and dropped, and the returned task still completes.
 */
using System;
using System.Threading.Tasks;
using nortetix.UI.Models;

namespace nortetix.UI.Services
{
    public class ToastService : IToastService
    {
        /// <summary>
        /// With several subscribers, Invoke runs them in turn but returns only the last one's task,
        /// so the await covers that handler alone.
        /// </summary>
        public event Func<ToastRequest, Task>? ShowToastRequested;

        /// <summary>
        /// A null message becomes an empty string, so handlers never see a null Message.
        /// </summary>
        private async Task ShowToastInternal(string message, string title, ToastType type, int durationMs, bool isDismissible, string? iconClass, Microsoft.AspNetCore.Components.RenderFragment? customContent, string ariaLiveMode, ToastPosition position)
        {
            var request = new ToastRequest
            {
                Id = Guid.NewGuid(),
                Title = title,
                Message = message ?? string.Empty,
                Type = type,
                DurationMs = durationMs,
                IsDismissible = isDismissible,
                IconClass = iconClass,
                CustomContent = customContent,
                AriaLiveMode = ariaLiveMode,
                Position = position,
                Timestamp = DateTime.UtcNow
            };

            // Skipping the call when nothing is subscribed avoids invoking a null delegate.
            if (ShowToastRequested != null)
            {
                await ShowToastRequested.Invoke(request);
            }
        }

        public Task ShowInfoAsync(string message, string title = "Information", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd)
        {
            return ShowToastInternal(message, title, ToastType.Info, durationMs, isDismissible, null, null, "polite", position);
        }

        public Task ShowSuccessAsync(string message, string title = "Success", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd)
        {
            return ShowToastInternal(message, title, ToastType.Success, durationMs, isDismissible, null, null, "polite", position);
        }

        public Task ShowWarningAsync(string message, string title = "Warning", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd)
        {
            return ShowToastInternal(message, title, ToastType.Warning, durationMs, isDismissible, null, null, "polite", position);
        }

        /// <summary>
        /// Unlike the other presets, errors default to a duration of 0 and the "assertive" live
        /// mode; the handler decides what 0 means.
        /// </summary>
        public Task ShowErrorAsync(string message, string title = "Error", int durationMs = 0, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd)
        {
            return ShowToastInternal(message, title, ToastType.Error, durationMs, isDismissible, null, null, "assertive", position);
        }

        public Task ShowCustomAsync(Microsoft.AspNetCore.Components.RenderFragment content, string title = "Custom Notification", int durationMs = 5000, bool isDismissible = true, string ariaLiveMode = "polite", ToastPosition position = ToastPosition.BottomEnd)
        {
            // Passes no message on purpose; the builder turns it into an empty string and the
            // content fragment is shown instead.
            return ShowToastInternal(null!, title, ToastType.Custom, durationMs, isDismissible, null, content, ariaLiveMode, position);
        }
    }
}
