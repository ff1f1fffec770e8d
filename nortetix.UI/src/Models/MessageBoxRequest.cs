using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace nortetix.UI.Models
{
    /// <summary>
    /// Represents the full state and configuration of a specific instance of a Message Box.
    /// </summary>
    public class MessageBoxRequest
    {
        /// <summary>
        /// A unique identifier for this specific Message Box instance. 
        /// Allows multiple message boxes to be managed independently.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>
        /// The title displayed in the dialog header.
        /// </summary>
        public string? Title { get; set; }

        /// <summary>
        /// The styling intent of the message box (Informative, Confirmation, Warning, etc.).
        /// </summary>
        public DialogPurpose Purpose { get; set; } = DialogPurpose.Custom;

        /// <summary>
        /// CSS class applied to the content inside the dialog area.
        /// </summary>
        public string? CssClassContent { get; set; }

        /// <summary>
        /// Font Awesome icon class (e.g., "fa-solid fa-circle-info").
        /// </summary>
        public string? IconClass { get; set; }

        /// <summary>
        /// The main text or HTML message content. Ignored if CustomContent is provided.
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// Optional RenderFragment provided by the service consumer to render custom layouts.
        /// Accepts the SetResult action as a parameter to invoke from inside consumer content.
        /// </summary>
        public Func<Action<object?>, RenderFragment>? CustomContent { get; set; }

        /// <summary>
        /// Internal, so consumers cannot set it; CustomContent is given this action so consumer
        /// content can report a result.
        /// </summary>
        internal Action<object?>? SetResultCallback { get; set; }
        /// <summary>
        /// Whether to show the standard 'X' close button in the header.
        /// </summary>
        public bool ShowCloseButton { get; set; } = true;

        /// <summary>
        /// Optional custom RenderFragment to be rendered in the 'MessageBoxElementOptional' 
        /// UI element below the main content area.
        /// </summary>
        public RenderFragment? CustomOptionalBody { get; set; }

        /// <summary>
        /// A list of buttons to display as the primary actions or directly in the footer.
        /// Text and the resulting MessageBoxResult.
        /// </summary>
        public List<(string Text, MessageBoxResult Result)> Buttons { get; set; } = new ();

    }
}
