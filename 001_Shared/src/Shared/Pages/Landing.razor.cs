using System;

namespace Shared.Pages
{
    public class LandingModel
    {
        /// <summary>
        /// Each Guid is generated once per LandingModel instance, so dialog identifiers stay stable
        /// for that model's lifetime but differ between instances.
        /// </summary>
        public Guid IdAbout = Guid.NewGuid();
        public Guid IdDonate = Guid.NewGuid();
        public Guid IdCookies = Guid.NewGuid();
        public Guid IdManageAccount = Guid.NewGuid();
        /// <summary>
        /// All flags default to false, so a new model starts with login hidden and every dialog and
        /// dropdown closed.
        /// </summary>
        public bool IsVisibleLogin { get; set; }
        public bool IsOpenModalAbout { get; set; }
        public bool IsOpenModalDonate { get; set; }
        public bool IsOpenModalCookies { get; set; }
        public bool IsOpenModalManageAccount { get; set; }
        public bool IsOpenDropdownDownloadApp { get; set; }
    }
}
