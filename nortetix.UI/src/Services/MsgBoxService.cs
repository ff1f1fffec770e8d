using Microsoft.AspNetCore.Components;
using System.Diagnostics.CodeAnalysis;
using nortetix.UI.Models;

namespace nortetix.UI.Services;
/// <summary>
/// Represents a service responsible for displaying message boxes with customizable content and configurations.
/// </summary>
/// <remarks>This service is designed to facilitate the rendering of dialogs or message boxes in an application.
/// It supports customizable content, optional default buttons, and results of various types through generic typing. 
/// Subscribing to the <see cref="OnShowMsgBoxRequested"/> event enables the handling of message box requests.</remarks>
public class MsgBoxService : IMsgBoxService
{
    /// <summary>
    /// Event that is triggered when a request to show a message box is initiated.
    /// </summary>
    /// <remarks>This event can be subscribed to in order to handle message box display logic.
    /// Subscribers will receive the message box request details in the form of a <see cref="MsgBoxRequest"/> object.
    /// </remarks>
    public event Func<MsgBoxRequest, Task>? OnShowMsgBoxRequested;

    /// <summary>
    /// Displays a message box with custom content and returns a result of a specified type.
    /// </summary>
    /// <remarks>This method allows for full customization of the message box content and behavior.
    /// The provided <paramref name="content"/> fragment can include UI elements and user interaction logic, while the
    /// <paramref name="showOk"/> and <paramref name="okText"/> parameters control the presence and label of the default
    /// "OK" button. The result of the operation is wrapped in a <see cref="Task{TResult}"/> for asynchronous
    /// handling.</remarks>
    /// <typeparam name="T">The type of the result returned by the message box. This can be any type depending on the use case.</typeparam>
    /// <param name="content">The custom content to display in the message box. This is defined as a <see cref="RenderFragment{TResult}"/>,
    /// where the result setter allows the content to set the message box result.</param>
    /// <param name="title">The title displayed at the top of the message box. This is optional and can be null.</param>
    /// <param name="showOk">Indicates whether the default "OK" button should be displayed in the message box. If <see langword="true"/>, 
    /// the button is shown using the specified <paramref name="okText"/>.</param>
    /// <param name="okText">The text displayed on the default "OK" button if <paramref name="showOk"/> is <see langword="true"/>. Defaults to "OK".</param>
    /// <returns>A <see cref="Task{TResult}"/> that resolves with the result of type <typeparamref name="T"/> set by the user
    /// interacting with the message box content or the "OK" button.</returns>
    /// <example>
    /// The following example demonstrates how to show an error message box with custom content:
    /// <code>
    /// var result = await MsgBoxService.ShowCustomAsync&lt;ErrorMsgBox&gt;(
    ///     content: props => builder =>
    ///     {
    ///         builder.OpenComponent&lt;ErrorMsgBox&gt;(0);
    ///         builder.AddAttribute(1, nameof(ErrorMsgBox.ErrorText), "An unexpected error occurred!");
    ///         builder.AddAttribute(2, nameof(ErrorMsgBox.ExpandedPanelSize), "40%");
    ///         builder.AddAttribute(3, nameof(ErrorMsgBox.OnResult), new Action&lt;ErrorMsgBoxResult&gt;(props));
    ///         builder.CloseComponent();
    ///     },
    ///     title: "Attention!",
    ///     showOk: true,
    ///     okText: "Acknowledged"
    /// );
    /// if (result is ErrorMsgBoxResult errorResult)
    /// {
    ///     Console.WriteLine($"Error Message: {errorResult.Message}, Code: {errorResult.Code}");
    /// }
    /// </code>
    /// </example>
    public async Task<T> ShowCustomAsync<T>(RenderFragment<Action<object>> content, string title = "", bool showOk = true, string okText = "OK")
    {
        // Completed only from OnResult; since the method awaits this task, it does not return
        // until the UI reports a result.
        var tcs = new TaskCompletionSource<T>();

        // Content receives an Action<object>, so the component may report any type; conversion to
        // T happens in OnResult.
        var request = new MsgBoxRequest
        {
            Title = title,
            Content = content,
            ShowDefaultOkButton = showOk,
            OkButtonText = okText,
            OnResult = (result) =>
            {
                // A matching value completes the task; later calls are ignored by TrySetResult.
                if (result is T t)
                {
                    // The first result wins; repeated callbacks do not throw.
                    tcs.TrySetResult(t);
                }
                else
                {
                    // A wrong type or null yields default(T) instead of an exception, so callers
                    // cannot tell a mismatch from a real default value.
                    tcs.TrySetResult(default!); // Fallback bei falschem Typ
                }
            }
        };

        // Trigger des Events
        if (OnShowMsgBoxRequested != null)
        {
            // The handler is awaited, but only the last subscriber's task is awaited if several
            // are attached.
            await OnShowMsgBoxRequested(request);
        }

        // With no subscriber the request is never shown and this await never completes.
        return await tcs.Task;
    }
}
