using Microsoft.AspNetCore.Components;
using nortetix.UI.Models;

namespace nortetix.UI.Services;

/// <summary>
/// Represents a service for displaying message boxes with customizable buttons and actions.
/// </summary>
/// <remarks>This service simplifies the process of creating and showing message boxes in an application. It
/// supports generic usage, allowing the developer to define custom actions and responses based on the user's input.
/// Examples include displaying simple alerts, confirmation dialogs, or advanced message boxes with custom buttons and
/// handlers.</remarks>
public class MessageBoxService : IMessageBoxService
{
    #region Events
    // Event to notify the UI that a message box has been requested
    public event Func<MessageBoxRequest, Task>? ShowMessageBoxRequested;
    #endregion

    #region Generic Methods
    // Generic method: can display any component
    /// <summary>
    /// Opens a flexible MessageBox with custom content of arbitrary type.
    /// The content receives a callback to set the result.
    /// </summary>
    /// <typeparam name="TResult">Return value from the content component to the method caller.</typeparam>
    /// <param name="content">The display component for the message box as an lambda expression.</param>
    /// <param name="title">The title of the message box. Default: Information</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="showclosebutton">Should the close button be displayed. Default: true</param>
    /// <example> 
    /// <code>
    /// var result = await YourMessageBoxService.ShowAsync&lt;string&gt;(
    ///     content: setResult => builder =&gt;
    ///     {
    ///         builder.OpenComponent&lt;DemoMessageBoxCustomContent&gt;(0);
    ///         builder.AddAttribute(1, "OnResult", setResult);
    ///         builder.CloseComponent();
    ///     },
    ///     title: "Your Message Box Title",
    ///     cssClassContent: "your-css-class",
    ///     showclosebutton: false
    /// );
    /// </code>
    /// </example>
    public Task<TResult> ShowAsync<TResult>(RenderFragment<Action<TResult>> content, string title = "Information",string? cssClassContent = null, bool showclosebutton = true)
    {
        // The source is completed only through SetResultCallback; if no subscriber is attached to
        // ShowMessageBoxRequested, the returned task never completes.
        var tcs = new TaskCompletionSource<TResult>();

        // CustomContent works with an object? setter so one request type can carry any TResult;
        // the typed wrapper below converts back at the caller's boundary.
        var request = new MessageBoxRequest
        {
            Title = title,
            CssClassContent = cssClassContent,
            ShowCloseButton = showclosebutton,
            CustomContent = unifiedSetterForMessageBox => builder =>
            {
                // 'content' is the MessageBoxContent<TResult> delegate from ShowAsync.
                Action<TResult> typedResultSetterForUser = (TResult customContentResult) =>
                {
                    // When the user sets the typed result, call the unified setter (from message box, which is object?),
                    // the orchestrator (_setResultCallback) will handle the object?.
                    unifiedSetterForMessageBox(customContentResult);
                };
                // Generate RenderFragment from MessageBoxContent<TResult> with the typed result setter
                // and render properly into the provided RenderTreeBuilder.
                RenderFragment typedContentFromUser = content(typedResultSetterForUser);
                // Sequence 0 is enough here because this fragment adds exactly one frame; the
                // user's own fragment keeps its own sequence numbers.
                builder.AddContent(0, typedContentFromUser);
            },
            Purpose = DialogPurpose.Custom,
            SetResultCallback = resultFromMessageBox =>
            {
                // resultFromMessageBox is the object? set in UnifiedResultSetter
                if (!tcs.Task.IsCompleted)
                {
                    // The IsCompleted check and TrySet* make repeated callbacks harmless: only the
                    // first result reaches the caller, later ones are dropped.
                    if (resultFromMessageBox is TResult typedCustomResult)
                    {
                        // A null result never matches this pattern, even for a nullable TResult;
                        // Cancel (null) is handled by the null branch below.
                        tcs.TrySetResult(typedCustomResult);
                    }
                    else if (resultFromMessageBox is MessageBoxResult mbResult)
                    {
                        // Special case: If TResult is MessageBoxResult and the MessageBox set MessageBoxResult directly.
                        if (typeof(TResult) == typeof(MessageBoxResult))
                        {
                            // The double cast through object is required because the compiler
                            // cannot convert MessageBoxResult to an open generic TResult directly.
                            tcs.TrySetResult((TResult)(object)mbResult);
                        }
                        else
                        {
                            // Type mismatch or MessageBox set a default value
                            tcs.TrySetResult(default(TResult)!);
                        }
                    }
                    else if (resultFromMessageBox is null && default(TResult) is null)
                    {
                        tcs.TrySetResult(default(TResult)!);
                    }
                    else
                    {
                        // Unexpected type or null if TResult is not nullable and MessageBox returned unexpected type
                        // This can happen if the user forgot to call the result setter or if the type does not match.
                        tcs.TrySetException(new InvalidOperationException($"ShowAsync: Unexpected or incompatible result type from message box. Expected '{typeof(TResult).Name}', received '{resultFromMessageBox?.GetType().Name ?? "null"}'."));
                    }
                }
            }
        };
        // Invocation is not awaited, so the task is returned to the caller before any subscriber
        // finishes showing the box; exceptions from an async handler are not observed here.
        ShowMessageBoxRequested?.Invoke(request);
        // Callers await this task; it completes when the message box reports a result through
        // SetResultCallback.
        return tcs.Task;
    }

    #endregion

    #region Create message boxes with a specific structure

    // Shortcut methods for specific result types
    /// <summary>
    /// Opens a standard MessageBox with an Ok button.
    /// The Ok button corresponds to the Ok value of the MessageBoxResult enum.
    /// </summary>
    /// <param name="title">The title of the message box.</param>
    /// <param name="message">The message text to display.</param>
    /// <param name="purpose">The purpose of the message box, which can affect styling and icons. Default: Information</param>
    /// <param name="oktext">The text for the Ok button. If null, no button will be shown. These buttons, too, close the MessageBox.</param>
    /// <param name="customBody">An optional custom RenderFragment to replace the default body and display buttons, an icon and a border around the body.</param>
    /// <param name="showclosebutton">Should the close button be displayed. Default: true</param>
    /// <returns>A task that represents the asynchronous operation, containing the result of the message box interaction.</returns>
    /// <example>
    /// <code>
    /// var result = await YourMessageBoxService.ShowOkAsync(
    ///     title: "Your Title",
    ///     message: "Your Message here",
    ///     oktext: "Accept & Close",
    ///     showclosebutton: false);
    /// </code>
    /// </example>
    public Task<MessageBoxResult> ShowOkAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Information, string oktext = "Ok", RenderFragment? customBody = null, bool showclosebutton = true)
    {
        // Completed with TrySetResult so a second click or a close after a button press cannot
        // throw on an already completed task.
        var tcs = new TaskCompletionSource<MessageBoxResult>();

        // Only one button is supplied, so the expected results are Ok or, when the box is closed
        // otherwise, any non-MessageBoxResult which maps to None.
        var request = new MessageBoxRequest
        {
            Title = title,
            Message = message,
            Purpose = purpose,
            CustomOptionalBody = customBody,
            Buttons = new List<(string Text, MessageBoxResult Result)>
                                                            {
                                                                (oktext, MessageBoxResult.Ok)
                                                            },
            SetResultCallback = result => // Result is object?
            {
                // Anything that is not a MessageBoxResult, including null from the close button,
                // becomes None rather than an exception.
                if (result is MessageBoxResult res)
                    tcs.TrySetResult(res);
                else
                    tcs.TrySetResult(MessageBoxResult.None); // Fallback, falls null
            },
            ShowCloseButton = showclosebutton
        };

        // Without a subscriber the returned task stays pending forever.
        ShowMessageBoxRequested?.Invoke(request);
        return tcs.Task;
    }
    /// <summary>
    /// Opens a standard MessageBox with Yes/No buttons that returns MessageBoxResult.Yes or MessageBoxResult.No.
    /// </summary>
    /// <param name="title">The title of the message box window.</param>
    /// <param name="message">The message text to display.</param>
    /// <param name="purpose">The purpose of the message box, which can affect styling and icons. Default: Question</param>
    /// <param name="yestext">The text for the Yes button. If null, no button will be shown. The button closes the message box.</param>
    /// <param name="notext">The text for the No button. If null, no button will be shown. The button closes the message box.</param>
    /// <param name="showclosebutton">Should the close button be displayed. Default: true</param>
    /// <returns>A task that represents the asynchronous operation containing the result of the message box interaction.</returns>
    /// <example>
    /// <code>
    /// var result = await YourMessageBoxService.ShowYesNoAsync(
    ///     title: "Your Title",
    ///     message: "Your Message here",
    ///     yestext: "Yes, I agree",
    ///     notext: "No, thank you",
    ///     showclosebutton: false);
    /// </code>
    /// </example>
    public Task<MessageBoxResult> ShowYesNoAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Question, string yestext = "Yes", string notext = "No", bool showclosebutton = true)
    {
        // Same completion pattern as ShowOkAsync; the first reported result wins.
        var tcs = new TaskCompletionSource<MessageBoxResult>();

        // Button order in the list is the display order: Yes before No.
        var request = new MessageBoxRequest
        {
            Title = title,
            Message = message,
            Purpose = purpose,
            Buttons = new List<(string Text, MessageBoxResult Result)>
                                                            {
                                                                (yestext, MessageBoxResult.Yes),
                                                                (notext, MessageBoxResult.No),
                                                            },
            SetResultCallback = result => // Result is object?
            {
                // A close without choosing a button yields None, so callers must treat None as
                // distinct from No.
                if (result is MessageBoxResult res)
                    tcs.TrySetResult(res);
                else
                    tcs.TrySetResult(MessageBoxResult.None); // Fallback if result is null or not of the expected type (Yes/No)
            },
            ShowCloseButton = showclosebutton
        };

        // Fire-and-forget invocation; the task completes only when the UI calls back.
        ShowMessageBoxRequested?.Invoke(request);
        return tcs.Task;
    }
    /// <summary>
    /// Opens a standard MessageBox with Yes/No buttons that returns MessageBoxResult.Yes, MessageBoxResult.No
    /// or MessageBoxResult.Cancel.
    /// </summary>
    /// <param name="title">The title of the message box window.</param>
    /// <param name="message">The message text to display.</param>
    /// <param name="purpose">The purpose of the message box, which can affect styling and icons. Default: Question</param>
    /// <param name="yestext">The text for the Yes button. If null, no button will be shown. The button closes the message box.</param>
    /// <param name="notext">The text for the No button. If null, no button will be shown. The button closes the message box.</param>
    /// <param name="canceltext">The text for the Cancel button. If null, no button will be shown. The button closes the message box.</param>
    /// <param name="showclosebutton">Should the close button be displayed. Default: true</param>
    /// <returns>A task that represents the asynchronous operation containing the result of the message box interaction.</returns>
    public Task<MessageBoxResult> ShowYesNoCancelAsync(string title, string message, DialogPurpose purpose = DialogPurpose.Question, string yestext = "Yes", string notext = "No", string canceltext = "Cancel", bool showclosebutton = true)
    {
        // Same completion pattern as ShowYesNoAsync, with Cancel as a third explicit result.
        var tcs = new TaskCompletionSource<MessageBoxResult>();

        // Cancel is a real button result here; None still signals a close that delivered no
        // MessageBoxResult.
        var request = new MessageBoxRequest
        {
            Title = title,
            Message = message,
            Purpose = purpose,
            Buttons = new List<(string Text, MessageBoxResult Result)>
                                                            {
                                                                (yestext, MessageBoxResult.Yes),
                                                                (notext, MessageBoxResult.No),
                                                                (canceltext, MessageBoxResult.Cancel)
                                                            },
            SetResultCallback = result => // Result is object?
            {
                // Non-MessageBoxResult values, including null, map to None instead of faulting the
                // task.
                if (result is MessageBoxResult res)
                    tcs.TrySetResult(res);
                else
                    tcs.TrySetResult(MessageBoxResult.None); // Fallback if result is null or not of the expected type (Yes/No/Cancel)
            },
            ShowCloseButton = showclosebutton
        };

        // Without a subscriber the returned task never completes.
        ShowMessageBoxRequested?.Invoke(request);
        return tcs.Task;
    }
    /// <summary>
    /// Opens a standard MessageBox, whose content is specified by any component 
    /// it can also return a result. 
    /// Type parameter T is used to indirectly specify the type of the parameter 'parameters'.
    /// </summary>
    /// <param name="parameters">Parameter from any object this methode is calling.</param>
    /// <param name="title">The title of the message box. Default: Information</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="showclosebutton">Should the close button be displayed. Default: true</param>
    /// <returns>Returns a task containing the value of 'any' returned by the component used, 
    /// but in the form of the object returned by the sender of the message box.</returns>
    /// <example>
    /// <code>
    /// // Don’t use a generic type, define a class!
    /// public class MeinErgebnis
    /// {
    ///     public bool Bestätigt { get; init; }
    ///     public DateTime Zeitstempel { get; init; }
    /// }
    /// var result = await YourMessageBoxService.ShowAsync&lt;MeinMessageBox,MeinErgebnis&gt;(
    ///     new { events = events },
    ///     title: "Your Message Box Title",
    ///     cssClassContent: "your-css-class",
    ///     showclosebutton: false
    /// );
    /// </code>
    /// </example>
    [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("This method uses reflection to dynamically render components and set parameters, which may break when trimming is enabled. Consider using the 'ShowAsync(RenderFragment<Action<TResult>> content, ...)' overload for full AOT safety.")]
    [System.Diagnostics.CodeAnalysis.DynamicDependency(System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties, typeof(object))]
    public Task<TResult> ShowAsync<TComponent, TResult>(object parameters, string title = "Information", string? cssClassContent = null, bool showclosebutton = true) where TComponent : IComponent
    {
        // Delegates to the fragment-based overload so result conversion and completion rules stay
        // in one place.
        return ShowAsync<TResult>(
            content: (Action<TResult> setter) => builder =>
            {
                // Any TComponent implementing IComponent can be opened; parameter names must match
                // its [Parameter] properties or rendering fails at runtime.
                builder.OpenComponent<TComponent>(0);

                // Set custom parameters
                if (parameters != null)
                {
                    // Reflection over the runtime type, so anonymous objects work; every public
                    // property is passed, and each one must exist as a parameter on TComponent.
                    var props = parameters.GetType().GetProperties();
                    // Sequence numbers start at 1 because 0 is taken by OpenComponent; they grow
                    // with the property count.
                    int seq = 1;
                    foreach (var prop in props)
                    {
                        // Null values are passed through unchanged as attribute values.
                        object? value = prop.GetValue(parameters);
                        // Example: new { events = x, mode = 2 } yields attributes "events" at seq
                        // 1 and "mode" at seq 2.
                        builder.AddAttribute(seq++, prop.Name, value);
                    }
                }

                // Set callback for result TResult
                // Find parameter of type Action<TResult>
                var paramInfo = typeof(TComponent).GetProperties()
                    .FirstOrDefault(p => p.PropertyType == typeof(Action<TResult>) && p.GetCustomAttributes(typeof(ParameterAttribute), true).Any());

                // Without a [Parameter] of type exactly Action<TResult>, no callback is wired and
                // the component cannot return a result.
                if (paramInfo != null)
                {
                    // Ensures the callback is typed correctly
                    builder.AddAttribute(9999, paramInfo.Name, setter);
                }

                // The 9999 sequence above stays clear of the reflected parameters unless more than
                // 9998 properties are passed.
                builder.CloseComponent();
            },
            title: title,
            cssClassContent: cssClassContent,
            showclosebutton: showclosebutton
        );
    }
    /// <summary>
    /// Displays a MessageBox with a TextBox. Use result value string from OnResult/SetResult.
    /// </summary>
    /// <param name="title">The title of the message box. Default: Input</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="label">The label of the TextBox. Default: User input</param>
    /// <param name="description">The description text of the Ok-Button. Default: Confirm entry with OK</param>
    /// <param name="defaultValue">The prefilled value for the TextBox. Default: Empty string</param>
    /// <param name="textOk">The description text of the Ok-Button. Default: Ok</param>
    /// <param name="textCancel">The description text of the Cancel-Button. Default: Cancel</param>
    /// <param name="inputLabelDisplayMode">The display mode for the input label. Default: FloatingLabel</param>
    /// <param name="cssClassInput">The CSS class for the input field. Default: "p-1"</param>
    /// <param name="cssClassButtons">The CSS class for the buttons. Default: "d-flex w-100 gap-4 mt-4"</param>
    /// <returns>A task containing the result from the input TextBox, null for Cancel.</returns>
    public Task<string?> InputAsync(string title = "Input", string? cssClassContent = null, string label = "User input", string description = "Confirm entry with OK", string defaultValue = "", string textOk = "Ok", string textCancel = "Cancel", InputLabelDisplayMode inputLabelDisplayMode = InputLabelDisplayMode.FloatingLabel, string cssClassInput = "p-1", string cssClassButtons = "d-flex w-100 gap-4 mt-4")
    {
        // The input component reports null on Cancel, which the generic overload passes on as a
        // null result.
        return ShowAsync<string?>(
            content: (Action<string?> setResult) => builder =>
            {
                // Parameter names below must match P11InputBox's parameters exactly, since they
                // are passed as strings.
                builder.OpenComponent<Components.P11InputBox>(0);
                builder.AddAttribute(1, "Label", label);
                builder.AddAttribute(2, "Description", description);
                builder.AddAttribute(3, "DefaultValue", defaultValue);
                builder.AddAttribute(4, "TextOk", textOk);
                builder.AddAttribute(5, "TextCancel", textCancel);
                builder.AddAttribute(6, "InputLabelDisplayMode", inputLabelDisplayMode);
                builder.AddAttribute(7, "CssClassInput", cssClassInput);
                builder.AddAttribute(8, "CssClassButtons", cssClassButtons);
                // OnResult is how the component completes the dialog; without it the task never
                // finishes.
                builder.AddAttribute(9, "OnResult", setResult);
                // The close button uses the generic default of shown, since showclosebutton is not
                // forwarded.
                builder.CloseComponent();
            },
            title: title,
            cssClassContent: cssClassContent
        );
    }
    /// <summary>
    /// Displays a MessageBox with a Selection Box. Use result value string from OnResult/SetResult.
    /// </summary>
    /// <param name="valueList">The list of values to be prefilled into the Select combobox of our component.</param>
    /// <param name="title">The title of the message box. Default: Selection</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="label">The label of the SelectBox. Default: User selection</param>
    /// <param name="placeholderText">The description text of the SelectBox. Default: Select an item</param>
    /// <param name="description">The description text of the Ok-Button. Default: Confirm selection with OK</param>
    /// <param name="defaultSelection">The prefilled value for the SelectBox. Default: Empty string</param>
    /// <param name="textOk">The description text of the Ok-Button. Default: Ok</param>
    /// <param name="textCancel">The description text of the Cancel-Button. Default: Cancel</param>
    /// <param name="labelVertical">Alignment of the label and selection box next to each other or vertical. Default: false (i.e. next to each other)</param>
    /// <param name="cssClassInput">The CSS class for the Combobox. Default: "p-1"</param>
    /// <param name="cssClassButtons">The CSS class for the buttons. Default: "d-flex w-100 gap-4 mt-4"</param>
    /// <returns>A task containing the result from the input SelectBox, null for Cancel.</returns>
    public Task<string?> SelectAsync(List<string> valueList, string title = "Selection", string? cssClassContent = null, string label = "User selection", string placeholderText = "Select an item", string description = "Confirm selection with OK", string defaultSelection = "", string textOk = "Ok", string textCancel = "Cancel", bool labelVertical = false, string cssClassInput = "p-1", string cssClassButtons = "d-flex w-100 gap-4 mt-4")
    {
        // Same result rules as InputAsync: a null from the component yields a null result.
        return ShowAsync<string?>(
            content: (Action<string?> setResult) => builder =>
            {
                // Attribute names must match P11SelectBox's parameters exactly.
                builder.OpenComponent<P11SelectBox>(0);
                builder.AddAttribute(1, "ValueList", valueList);
                builder.AddAttribute(2, "Label", label);
                builder.AddAttribute(3, "PlaceholderText", placeholderText);
                builder.AddAttribute(4, "Description", description);
                builder.AddAttribute(5, "DefaultSelection", defaultSelection);
                builder.AddAttribute(6, "TextOk", textOk);
                builder.AddAttribute(7, "TextCancel", textCancel);
                builder.AddAttribute(8, "LabelVertical", labelVertical);
                builder.AddAttribute(9, "CssClassInput", cssClassInput);
                builder.AddAttribute(10, "CssClassButtons", cssClassButtons);
                // The component completes the dialog only through this callback.
                builder.AddAttribute(11, "OnResult", setResult);
                builder.CloseComponent();
            },
            title: title,
            cssClassContent: cssClassContent
        );
    }
    /// <summary>
    /// Displays a MessageBox with a Multiselection Box. Use result value string from OnResult/SetResult.
    /// </summary>
    /// <param name="valueList">The list of values to be prefilled into the Select combobox of our component.</param>
    /// <param name="title">The title of the message box. Default: Multi Selection</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="label">The label of the 'Add new item to list'. Default: User selection</param>
    /// <param name="placeholderText">The description text of the SelectBox. Default: Select items</param>
    /// <param name="description">The description text of the Ok-Button. Default: Confirm selection with OK</param>
    /// <param name="defaultSelections">A list of prefilled values for the Multibox. Default: an empty list</param>
    /// <param name="textOk">The description text of the Ok-Button. Default: Ok</param>
    /// <param name="textCancel">The description text of the Cancel-Button. Default: Cancel</param>
    /// <param name="labelVertical">Alignment of the label and selection box next to each other or vertical. Default: false (i.e. next to each other)</param>
    /// <param name="cssClassInput">The CSS class for the Combobox. Default: "p-1"</param>
    /// <param name="cssClassButtons">The CSS class for the buttons. Default: "d-flex w-100 gap-4 mt-4"</param>
    /// <returns>A task containing the result from the input Multibox, null for Cancel.</returns>
    public Task<ICollection<string>?> MultiSelectAsync(List<string> valueList, string title = "Multi Selection", string? cssClassContent = null, string label = "User selection", string placeholderText = "Select items", string description = "Confirm selection with OK", List<string>? defaultSelections = null, string textOk = "Ok", string textCancel = "Cancel", bool labelVertical = false, string cssClassInput = "p-1", string cssClassButtons = "d-flex w-100 gap-4 mt-4")
    {
        // The collection type must match the component's callback type exactly, or the cast in the
        // result check fails.
        return ShowAsync<ICollection<string>?>(
            content: (Action<ICollection<string>?> setResult) => builder =>
            {
                // Attribute names must match P11SelectmultiBox's parameters exactly.
                builder.OpenComponent<P11SelectmultiBox>(0);
                builder.AddAttribute(1, "ValueList", valueList);
                builder.AddAttribute(2, "Label", label);
                builder.AddAttribute(3, "PlaceholderText", placeholderText);
                builder.AddAttribute(4, "Description", description);
                // A null defaultSelections is replaced by an empty list so the component always
                // receives a collection.
                builder.AddAttribute(5, "DefaultSelections", defaultSelections ?? []);
                builder.AddAttribute(6, "TextOk", textOk);
                builder.AddAttribute(7, "TextCancel", textCancel);
                builder.AddAttribute(8, "LabelVertical", labelVertical);
                builder.AddAttribute(9, "CssClassInput", cssClassInput);
                builder.AddAttribute(10, "CssClassButtons", cssClassButtons);
                // The component completes the dialog only through this callback.
                builder.AddAttribute(11, "OnResult", setResult);
                builder.CloseComponent();
            },
            title: title,
            cssClassContent: cssClassContent
        );
    }
    /// <summary>
    /// Opens a MessageBox with an input field and returns the result as a string value when the user clicks the OK button.
    /// </summary>
    /// <param name="title">The title of the message box. Default: Input</param>
    /// <param name="cssClassContent">CSS class for content div. Default: none</param>
    /// <param name="label">The label of the TextBox. Default: User input</param>
    /// <param name="description">The description text of the Ok-Button. Default: Confirm entry with OK</param>
    /// <param name="defaultValue">The prefilled value for the TextBox. Default: Empty string</param>
    /// <param name="textOk">The description text of the Ok-Button. Default: Ok</param>
    /// <param name="textCancel">The description text of the Cancel-Button. Default: Cancel</param>
    /// <param name="cssClassInput">The CSS class for the input size. Default: "p-1"</param>
    /// <param name="inputLabelDisplayMode">The display mode for the input label. Default: FloatingLabel</param>
    /// <param name="cssClassButtons">The CSS class for the buttons. Default: "d-flex w-100 gap-4 mt-4"</param>
    /// <returns>A task containing the result from the input TextBox, null for Cancel.</returns>
    public Task<string?> RangeAsync(string title = "Input", string? cssClassContent = null, string label = "User input", string description = "Confirm entry with OK", string defaultValue = "", string textOk = "Ok", string textCancel = "Cancel", InputLabelDisplayMode inputLabelDisplayMode = InputLabelDisplayMode.FloatingLabel, string cssClassInput = "p-1", string cssClassButtons = "d-flex w-100 gap-4 mt-4")
    {
        // Renders the same P11InputBox with the same parameters as InputAsync, so its behaviour is
        // identical.
        return ShowAsync<string?>(
            content: (Action<string?> setResult) => builder =>
            {
                // Attribute names must match P11InputBox's parameters exactly.
                builder.OpenComponent<Components.P11InputBox>(0);
                builder.AddAttribute(1, "Label", label);
                builder.AddAttribute(2, "Description", description);
                builder.AddAttribute(3, "DefaultValue", defaultValue);
                builder.AddAttribute(4, "TextOk", textOk);
                builder.AddAttribute(5, "TextCancel", textCancel);
                builder.AddAttribute(6, "InputLabelDisplayMode", inputLabelDisplayMode);
                builder.AddAttribute(7, "CssClassInput", cssClassInput);
                builder.AddAttribute(8, "CssClassButtons", cssClassButtons);
                // The component completes the dialog only through this callback.
                builder.AddAttribute(9, "OnResult", setResult);
                builder.CloseComponent();
            },
            title: title,
            cssClassContent: cssClassContent
        );
    }

    #endregion
}
