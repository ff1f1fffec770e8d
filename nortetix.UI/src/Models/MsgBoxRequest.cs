/*
 * Describes one message box: a per-instance Guid, title, optional CSS class, an OK button shown by
 * default, and content that receives a result callback.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace nortetix.UI.Models
{
    public class MsgBoxRequest
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string? CssClass { get; set; }
        public string Title { get; set; } = string.Empty;
        public bool ShowDefaultOkButton { get; set; } = true;
        public string? OkButtonText { get; set; } = "OK";
        public RenderFragment<Action<object?>>? Content { get; set; }
        /// <summary>
        /// Internal, so only this assembly can attach the result handler.
        /// </summary>
        internal Action<object?>? OnResult { get; set; }
    }
}
