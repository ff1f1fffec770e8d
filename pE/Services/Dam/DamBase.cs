/*
 * Runs the named SQL commands of DamCases against one SQLite file. Each call opens its own
 * connection, creates the schema when the file holds no objects yet, and looks up the SQL by the
 * "@Case_" entry. It binds every other entry as a text parameter and closes the connection when
 * done. Failures never throw to the caller: the exception message lands in out_err of the returned
 * model.
 */
using System.Globalization;
using Dapper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using pE.Services.SqlClient;

namespace pE.Services.Dam
{
    /// <summary>
    /// IDamBase on one SQLite database file. The connection string is ConnectionStrings:pE
    /// ("Data Source=&lt;file&gt;"); the schema (Schema.sql) is created when the database is new.
    /// </summary>
    public class DamBase : IDamBase
    {
        /// <summary>
        /// Read once from the embedded resource when the type is first used. A missing resource
        /// makes that first use throw.
        /// </summary>
        private static readonly string Schema = ReadSchema();

        // Keys a case may leave out; they are bound as NULL so the SQL takes its default.
        private static readonly string[] OptionalKeys = { "@IsMigration", "@LastUpdateUnixTS" };

        private readonly string _connectionString;

        public DamBase(IConfiguration configuration)
        {
            // Without a configured string, the file pE.db relative to the working directory is
            // used.
            _connectionString = configuration.GetConnectionString("pE") ?? "Data Source=pE.db";
        }

        public Task<ScalarModel> Save(Dictionary<string, string> param) => Execute(param);

        public Task<ScalarModel> ExecQuery(Dictionary<string, string> param) => Execute(param);

        public async Task<ScalarModel> Scalar(Dictionary<string, string> param)
        {
            var result = new ScalarModel();
            try
            {
                using var conn = await Open();
                var value = await conn.ExecuteScalarAsync(CaseSql(param), Parameters(param));
                // Null and DBNull both become a null string. Other values are formatted
                // invariantly, so a REAL 3.3 comes back as "3.3" whatever the current culture.
                result.out_value_str = value is null or DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }
            return result;
        }

        public async Task<ReadModel<T>> ReadData<T>(Dictionary<string, string> param)
        {
            var result = new ReadModel<T>();
            try
            {
                using var conn = await Open();
                result.out_list = (await conn.QueryAsync<T>(CaseSql(param), Parameters(param))).ToList();
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Every storage location addresses this one database, so the caller's keys stay as they are.
        /// </summary>
        public void SetMigrationFlags(ref Dictionary<string, string> param, STORAGE_LOCATION storageLocation)
        {
        }

        private async Task<ScalarModel> Execute(Dictionary<string, string> param)
        {
            var result = new ScalarModel();
            try
            {
                using var conn = await Open();
                // The returned text is the affected-row count, e.g. "0" for a delete that matched
                // nothing.
                result.out_value_str = (await conn.ExecuteAsync(CaseSql(param), Parameters(param))).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }
            return result;
        }

        private async Task<SqliteConnection> Open()
        {
            var conn = new SqliteConnection(_connectionString);
            await conn.OpenAsync();
            // An empty sqlite_master means a new file. Any existing object, even one the schema
            // does not know, skips the schema script.
            if (await conn.ExecuteScalarAsync<long>("SELECT COUNT(*) FROM sqlite_master") == 0)
            {
                await conn.ExecuteAsync(Schema);
            }
            return conn;
        }

        private static string CaseSql(Dictionary<string, string> param)
        {
            // A missing "@Case_" leaves name null, which, like an unknown name, ends in the
            // KeyNotFoundException that the calling method turns into out_err.
            param.TryGetValue("@Case_", out var name);
            return name is not null && DamCases.Sql.TryGetValue(name, out var sql)
                ? sql
                : throw new KeyNotFoundException($"No SQL for case '{name}'.");
        }

        private static DynamicParameters Parameters(Dictionary<string, string> param)
        {
            var parameters = new DynamicParameters();
            // Every value is bound as a string, so the SQL does its own casts.
            foreach (var (key, value) in param.Where(x => x.Key != "@Case_")) {
                parameters.Add(key, value);
            }
            // Example: a save without "@IsMigration" binds it as NULL. The LastUpdate expression
            // then takes its ELSE branch and stamps the current time.
            foreach (var key in OptionalKeys.Where(x => !param.ContainsKey(x))) {
                parameters.Add(key, null);
            }
            return parameters;
        }

        private static string ReadSchema()
        {
            using var stream = typeof(DamBase).Assembly.GetManifestResourceStream("pE.Services.Dam.Schema.sql")!;
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
