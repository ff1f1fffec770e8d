using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace nortetix.UI.Services;

/// <summary>
/// Contract for dialogs that are shown by raising ShowMessageBoxRequested, so a host component
/// subscribed to that event does the rendering. Every Show, Input and Select method returns a task
/// that completes only when the user picks a result or closes the box. Prefer the RenderFragment
/// overload of ShowAsync, because the component-type overload is marked as needing unreferenced
/// code and can fail when trimming is enabled.
/// </summary>
public interface IMessageBoxService
{
    /// <summary>
    /// Raised once per dialog request. The event is nullable, so a request made while nothing is
    /// subscribed has no host to render it.
    /// </summary>
    event Func<MessageBoxRequest, Task>? ShowMessageBoxRequested;

    /// <summary>
    /// Shows a generic message box with strictly typed content.
    /// </summary>
    Task<TResult?> ShowAsync<TResult>(
        RenderFragment<Action<TResult>> content,
        string title = "Information",
        string? cssClassContent = null,
        bool showCloseButton = true);

    /// <summary>
    /// Shows a standard OK message box.
    /// </summary>
    Task<MessageBoxResult> ShowOkAsync(
        string title,
        string message,
        DialogPurpose purpose = DialogPurpose.Information,
        string oktext = "Ok",
        RenderFragment? customBody = null,
        bool showCloseButton = true);

    /// <summary>
    /// Shows a standard Yes/No message box.
    /// </summary>
    Task<MessageBoxResult> ShowYesNoAsync(
        string title,
        string message,
        DialogPurpose purpose = DialogPurpose.Question,
        string yestext = "Yes",
        string notext = "No",
        bool showCloseButton = true);

    /// <summary>
    /// Shows a standard Yes/No/Cancel message box.
    /// </summary>
    Task<MessageBoxResult> ShowYesNoCancelAsync(
        string title,
        string message,
        DialogPurpose purpose = DialogPurpose.Question,
        string yestext = "Yes",
        string notext = "No",
        string canceltext = "Cancel",
        bool showCloseButton = true);

    /// <summary>
    /// Shows a custom message box with a generic result type. 
    /// Return type is determined by the content's invocation of the Action callback.
    /// </summary>
    [RequiresUnreferencedCode("This method uses reflection to dynamically render components and set parameters, which may break when trimming is enabled. Consider using the 'ShowAsync(RenderFragment<Action<TResult>> content, ...)' overload for full AOT safety.")]
    Task<TResult?> ShowAsync<TComponent, TResult>(
        object? parameters,
        string title = "Information",
        string? cssClassContent = null,
        bool showCloseButton = true)
        where TComponent : IComponent;

    /// <summary>
    /// Shows an input message box.
    /// </summary>
    Task<string?> InputAsync(
        string title = "Input",
        string? cssClassContent = null,
        string label = "User input",
        string description = "Confirm entry with OK",
        string defaultValue = "",
        string textOk = "Ok",
        string textCancel = "Cancel",
        InputLabelDisplayMode inputLabelDisplayMode = InputLabelDisplayMode.FloatingLabel,
        string cssClassInput = "p-1",
        string cssClassButtons = "d-flex w-100 gap-4 mt-4");

    /// <summary>
    /// Shows a single-select dropdown message box.
    /// </summary>
    Task<string?> SelectAsync(
        List<string> valueList,
        string title = "Selection",
        string? cssClassContent = null,
        string label = "User selection",
        string placeholderText = "Select an item",
        string description = "Confirm selection with OK",
        string defaultSelection = "",
        string textOk = "Ok",
        string textCancel = "Cancel",
        bool labelVertical = false,
        string cssClassInput = "p-1",
        string cssClassButtons = "d-flex w-100 gap-4 mt-4");

    /// <summary>
    /// Shows a multi-select dropdown message box.
    /// </summary>
    Task<ICollection<string>?> MultiSelectAsync(
        List<string> valueList,
        string title = "Multi Selection",
        string? cssClassContent = null,
        string label = "User selection",
        string placeholderText = "Select items",
        string description = "Confirm selection with OK",
        List<string>? defaultSelections = null,
        string textOk = "Ok",
        string textCancel = "Cancel",
        bool labelVertical = false,
        string cssClassInput = "p-1",
        string cssClassButtons = "d-flex w-100 gap-4 mt-4");

    /// <summary>
    /// Shows an input message box with validation logic.
    /// </summary>
    /// <param name="title">Title of the dialog.</param>
    /// <param name="cssClassContent">Custom CSS classes for the content area.</param>
    /// <param name="label">Label above the input field.</param>
    /// <param name="description">Description below the input field.</param>
    /// <param name="defaultValue">Default value in the input field.</param>
    /// <param name="textOk">Text for the OK button.</param>
    /// <param name="textCancel">Text for the Cancel button.</param>
    /// <param name="inputLabelDisplayMode">Display mode for the input label.</param>
    /// <param name="cssClassInput">Custom CSS classes for the input field.</param>
    /// <param name="cssClassButtons">Custom CSS classes for the button container.</param>
    /// <returns>The input value, or null if cancelled.</returns>
    Task<string?> RangeAsync(
        string title = "Input",
        string? cssClassContent = null,
        string label = "User input",
        string description = "Confirm entry with OK",
        string defaultValue = "",
        string textOk = "Ok",
        string textCancel = "Cancel",
        InputLabelDisplayMode inputLabelDisplayMode = InputLabelDisplayMode.FloatingLabel,
        string cssClassInput = "p-1",
        string cssClassButtons = "d-flex w-100 gap-4 mt-4");
}
