// Stand-in for Mono.Data.Sqlite: hands on to Microsoft.Data.Sqlite, translating Mono's
// "URI=file:PATH" connection string. Written from its callers in src/ (only SqliteConnection).
namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(Translate(connectionString))
        {
        }

        // Mono's connections are not pooled, so each Close releases the file.
        static string Translate(string connectionString)
        {
            const string prefix = "URI=file:";
            if (connectionString == null || !connectionString.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase))
                return connectionString;
            var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
            {
                DataSource = connectionString.Substring(prefix.Length),
                Pooling = false
            };
            return builder.ToString();
        }
    }
}
