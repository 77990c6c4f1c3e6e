// Stands in for Mono.Data.Sqlite's SqliteConnection: hands the work on to Microsoft.Data.Sqlite.
using System.Data;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDbConnection
    {
        private readonly Microsoft.Data.Sqlite.SqliteConnection _inner;

        /// <summary>
        /// Takes Mono's "URI=file:&lt;path&gt;" form; other parts are passed on as they are.
        /// </summary>
        public SqliteConnection(string connectionString)
        {
            _inner = new Microsoft.Data.Sqlite.SqliteConnection(Translate(connectionString));
        }

        private static string Translate(string connectionString)
        {
            Microsoft.Data.Sqlite.SqliteConnectionStringBuilder builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            foreach (string part in connectionString.Split(';'))
            {
                string trimmed = part.Trim();
                if (trimmed.Length == 0)
                    continue;
                int eq = trimmed.IndexOf('=');
                string key = trimmed.Substring(0, eq).Trim();
                string value = trimmed.Substring(eq + 1).Trim();
                if (string.Equals(key, "URI", System.StringComparison.OrdinalIgnoreCase))
                {
                    builder.DataSource = value.StartsWith("file:") ? value.Substring("file:".Length) : value;
                }
                else if (!string.Equals(key, "Version", System.StringComparison.OrdinalIgnoreCase))
                {
                    builder[key] = value;
                }
            }
            // Mono keeps no pool: a closed connection releases the file.
            builder.Pooling = false;
            return builder.ToString();
        }

        public string ConnectionString
        {
            get { return _inner.ConnectionString; }
            set { _inner.ConnectionString = Translate(value); }
        }

        public int ConnectionTimeout { get { return _inner.ConnectionTimeout; } }
        public string Database { get { return _inner.Database; } }
        public ConnectionState State { get { return _inner.State; } }

        public void Open()
        {
            _inner.Open();
            // Mono's SQLite reads a double-quoted word that names no column as a string, as SQLite long did; the
            // packaged SQLite is built without that, so it is turned back on for each connection.
            SQLitePCL.raw.sqlite3_db_config(_inner.Handle, SQLitePCL.raw.SQLITE_DBCONFIG_DQS_DML, 1, out int _);
        }
        public void Close() { _inner.Close(); }
        public void Dispose() { _inner.Dispose(); }
        public void ChangeDatabase(string databaseName) { _inner.ChangeDatabase(databaseName); }
        public IDbTransaction BeginTransaction() { return _inner.BeginTransaction(); }
        public IDbTransaction BeginTransaction(IsolationLevel il) { return _inner.BeginTransaction(il); }

        public IDbCommand CreateCommand()
        {
            return new SqliteCommand(_inner.CreateCommand(), this);
        }
    }
}
