/*
 * Shows the name of the SQLite database file, using the same connection string and fallback as
 * DamBase.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;

namespace pE.Services.Platform
{
    public partial class StorageLocation : ComponentBase
    {
        [Inject] private IConfiguration _configuration { get; set; } = default!;

        /// <summary>
        /// Only the file name is kept, e.g. "Data Source=data/pE.db" gives "pE.db".
        /// </summary>
        private string DatabaseFile => Path.GetFileName(new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder(_configuration.GetConnectionString("pE") ?? "Data Source=pE.db").DataSource);
    }
}
