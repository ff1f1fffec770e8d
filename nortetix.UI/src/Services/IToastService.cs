using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using System;
using System.Threading.Tasks;

namespace nortetix.UI.Services;

/// <summary>
/// Every Show method raises ShowToastRequested, so toasts appear only when a host component has
/// subscribed. Info, success, warning and custom toasts default to a duration of 5000 ms, while
/// error toasts default to 0 ms. The meaning of 0 is left to the component that handles the
/// request.
/// </summary>
public interface IToastService
{
    /// <summary>
    /// A subscriber receives one ToastRequest per Show call and controls when the returned task
    /// completes.
    /// </summary>
    event Func<ToastRequest, Task>? ShowToastRequested;

    /// <summary>
    /// Opens an informational toast notification.
    /// </summary>
    Task ShowInfoAsync(string message, string title = "Information", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd);

    /// <summary>
    /// Opens a success toast notification.
    /// </summary>
    Task ShowSuccessAsync(string message, string title = "Success", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd);

    /// <summary>
    /// Opens a warning toast notification.
    /// </summary>
    Task ShowWarningAsync(string message, string title = "Warning", int durationMs = 5000, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd);

    /// <summary>
    /// Opens an error toast notification.
    /// </summary>
    Task ShowErrorAsync(string message, string title = "Error", int durationMs = 0, bool isDismissible = true, ToastPosition position = ToastPosition.BottomEnd);

    /// <summary>
    /// Opens a custom toast notification with custom RenderFragment content.
    /// </summary>
    Task ShowCustomAsync(RenderFragment content, string title = "Custom Notification", int durationMs = 5000, bool isDismissible = true, string ariaLiveMode = "polite", ToastPosition position = ToastPosition.BottomEnd);
}
