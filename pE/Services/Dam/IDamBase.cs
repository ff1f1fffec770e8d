using pE.Services.SqlClient;

namespace pE.Services.Dam
{
    /// <summary>
    /// Data access for the app's Db services. Every call takes one dictionary: "@Case_" names the
    /// command ("Save>>Category"), the other "@" keys are its parameters. No method returns null or
    /// throws; a failure comes back in out_err.
    /// </summary>
    public interface IDamBase
    {
        /// <summary>Insert-or-update and status writes; out_value_str holds the affected row count on success.</summary>
        Task<ScalarModel> Save(Dictionary<string, string> param);

        /// <summary>Deletes; out_value_str holds the affected row count on success.</summary>
        Task<ScalarModel> ExecQuery(Dictionary<string, string> param);

        /// <summary>First column of the first row as text in out_value_str (null when no row).</summary>
        Task<ScalarModel> Scalar(Dictionary<string, string> param);

        /// <summary>Rows mapped onto T by column name; out_list is empty when no row matched and null on failure.</summary>
        Task<ReadModel<T>> ReadData<T>(Dictionary<string, string> param);

        /// <summary>Adjusts a Save dictionary for the storage it goes to; runs after every key is in place.</summary>
        void SetMigrationFlags(ref Dictionary<string, string> param, STORAGE_LOCATION storageLocation);
    }
}
