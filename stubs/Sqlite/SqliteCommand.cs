// Stands in for Mono.Data.Sqlite's SqliteCommand: a Microsoft.Data.Sqlite command whose readers give booleans back as bool.
using System.Data;

namespace Mono.Data.Sqlite
{
    public class SqliteCommand : IDbCommand
    {
        private readonly Microsoft.Data.Sqlite.SqliteCommand _inner;
        private readonly SqliteConnection _connection;

        internal SqliteCommand(Microsoft.Data.Sqlite.SqliteCommand inner, SqliteConnection connection)
        {
            _inner = inner;
            _connection = connection;
        }

        public string CommandText { get { return _inner.CommandText; } set { _inner.CommandText = value; } }
        public int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        /// <summary>
        /// Setting Connection throws in this stub, unlike Mono.Data.Sqlite, which lets a command be
        /// given another connection; a command here stays on the connection that created it.
        /// </summary>
        public IDbConnection Connection { get { return _connection; } set { throw new System.NotSupportedException(); } }
        public IDataParameterCollection Parameters { get { return _inner.Parameters; } }
        public IDbTransaction Transaction { get { return _inner.Transaction; } set { _inner.Transaction = (Microsoft.Data.Sqlite.SqliteTransaction)value; } }
        public UpdateRowSource UpdatedRowSource { get { return _inner.UpdatedRowSource; } set { _inner.UpdatedRowSource = value; } }

        public void Cancel() { _inner.Cancel(); }
        public IDbDataParameter CreateParameter() { return _inner.CreateParameter(); }
        public int ExecuteNonQuery() { return _inner.ExecuteNonQuery(); }
        public object ExecuteScalar() { return _inner.ExecuteScalar(); }
        public void Prepare() { _inner.Prepare(); }
        public void Dispose() { _inner.Dispose(); }

        /// <summary>
        /// Runs the statements at once (an INSERT/UPDATE/DROP is done when this returns) and gives
        /// the reader of the first one that has rows.
        /// </summary>
        public IDataReader ExecuteReader()
        {
            return new SqliteDataReader(_inner.ExecuteReader());
        }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqliteDataReader(_inner.ExecuteReader(behavior));
        }
    }
}
