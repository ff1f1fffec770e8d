/*
 * Carries one toast's content and options. Each new instance gets a fresh Id and a UTC creation
 * Timestamp, and unset options give a dismissible Info toast at BottomEnd.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace nortetix.UI.Models
{
    public class ToastRequest
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Title { get; set; }
        public string Message { get; set; }
        public ToastType Type { get; set; } = ToastType.Info;
        public ToastPosition Position { get; set; } = ToastPosition.BottomEnd;
        public bool IsDismissible { get; set; } = true;
        public int DurationMs { get; set; }
        public string IconClass { get; set; }
        public RenderFragment CustomContent { get; set; }
        /// <summary>
        /// polite is an aria-live value: screen readers announce the toast without interrupting
        /// current speech.
        /// </summary>
        public string AriaLiveMode { get; set; } = "polite";
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;

        // ✅ Render-only callback (set by service)
        internal Action<Guid> DismissCallback { get; set; }
    }
}
