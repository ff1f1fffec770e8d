namespace pE.Services.SqlClient
{
    /// <summary>
    /// Result of a write, a scalar read or a storage read: the value in out_value_str, an error in out_err.
    /// </summary>
    public class ScalarModel
    {
        public string? out_err { get; set; }
        public string? out_value_str { get; set; }
    }

    /// <summary>
    /// Result of a list read: out_list is null on failure (out_err set) and empty when no row matched.
    /// </summary>
    public class ReadModel<T>
    {
        public List<T>? out_list { get; set; }
        public string? out_err { get; set; }
    }

    public enum STORAGE_LOCATION
    {
        Master = 0,
        DB,
        Database
    }
}
