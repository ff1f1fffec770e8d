namespace pE.Models
{
    /// <summary>The app's data for a signed-in user: display name, role and thumbnail.</summary>
    public class AuthUsersExtendModel
    {
        public string UnixTS { get; set; }
        /// <summary>The sign-in user's UnixTS.</summary>
        public string AuthUsers_UnixTS { get; set; }
        public string DisplayName { get; set; }
        public string UserRole { get; set; }
        public string imgJpegThumbnail { get; set; }
    }
}
