namespace pE.Services.LocalStorage
{
    /// <summary>
    /// Prefixes of the platform storage keys; callers append Appl.ApplicationName.
    /// </summary>
    public class LocalStorageKeys
    {
        public string language { get; } = "language__";
        public string showlanding { get; } = "showlanding__";
    }
}
