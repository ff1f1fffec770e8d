using System;

namespace Shared.Pages
{
    /// <summary>
    /// The layout's account dropdown: whether it is open, and the id of its dialog.
    /// </summary>
    public class HomeModel
    {
        public Guid IdAccount = Guid.NewGuid();
        public bool IsOpenDropdownAccount { get; set; }
        public bool IsFooterHide { get; set; }
    }
}
