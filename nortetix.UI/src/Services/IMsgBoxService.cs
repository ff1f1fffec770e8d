using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using System;
using System.Threading.Tasks;

namespace nortetix.UI.Services;

/// <summary>
/// Smaller dialog contract whose content template reports its result through an
/// Action&lt;object&gt; callback. ShowCustomAsync is typed T, so the object passed to that callback
/// has to be convertible to T by the implementation.
/// </summary>
public interface IMsgBoxService
{
    /// <summary>
    /// A host component has to subscribe to this event before any request can be displayed.
    /// </summary>
    event Func<MsgBoxRequest, Task>? OnShowMsgBoxRequested;

    /// <summary>
    /// Shows a UI message box with any Razor component 
    /// as content and allows you to wait for an input result.
    /// The template must have an Action&lt;object&gt; callback that is called with the result argument.
    /// The callback closes the message box automatically.
    /// </summary>
    Task<T> ShowCustomAsync<T>(RenderFragment<Action<object>> content, string title = "", bool showOk = true, string okText = "OK");
}
