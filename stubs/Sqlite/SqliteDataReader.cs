// Stands in for Mono.Data.Sqlite's SqliteDataReader: a Microsoft.Data.Sqlite reader that, like Mono's, gives a column declared "boolean" back as a bool.
using System;
using System.Data;

namespace Mono.Data.Sqlite
{
    public class SqliteDataReader : IDataReader
    {
        private readonly Microsoft.Data.Sqlite.SqliteDataReader _inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader inner)
        {
            _inner = inner;
        }

        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(_inner.GetOrdinal(name)); } }

        /// <summary>
        /// The cell value; an integer in a column declared boolean becomes a bool, so ToString
        /// gives "True"/"False".
        /// </summary>
        public object GetValue(int i)
        {
            object value = _inner.GetValue(i);
            // Only a declared type named boolean, in any case, becomes a bool here; Mono's reader
            // maps declared types through its own type table, which also counts names such as bool
            // and bit as boolean, so a column declared that way comes back as a long in this stub.
            if (value is long && string.Equals(_inner.GetDataTypeName(i), "boolean", StringComparison.OrdinalIgnoreCase))
            {
                return (long)value != 0;
            }
            return value;
        }

        public bool Read() { return _inner.Read(); }
        public int FieldCount { get { return _inner.FieldCount; } }
        public int Depth { get { return _inner.Depth; } }
        public bool IsClosed { get { return _inner.IsClosed; } }
        public int RecordsAffected { get { return _inner.RecordsAffected; } }
        public void Close() { _inner.Close(); }
        public void Dispose() { _inner.Dispose(); }
        public bool NextResult() { return _inner.NextResult(); }
        public DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }

        public bool GetBoolean(int i) { return _inner.GetBoolean(i); }
        public byte GetByte(int i) { return _inner.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return _inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public char GetChar(int i) { return _inner.GetChar(i); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return _inner.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public IDataReader GetData(int i) { throw new NotSupportedException(); }
        public string GetDataTypeName(int i) { return _inner.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return _inner.GetDateTime(i); }
        public decimal GetDecimal(int i) { return _inner.GetDecimal(i); }
        public double GetDouble(int i) { return _inner.GetDouble(i); }
        public Type GetFieldType(int i) { return _inner.GetFieldType(i); }
        public float GetFloat(int i) { return _inner.GetFloat(i); }
        public Guid GetGuid(int i) { return _inner.GetGuid(i); }
        public short GetInt16(int i) { return _inner.GetInt16(i); }
        public int GetInt32(int i) { return _inner.GetInt32(i); }
        public long GetInt64(int i) { return _inner.GetInt64(i); }
        public string GetName(int i) { return _inner.GetName(i); }
        public int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
        public string GetString(int i) { return _inner.GetString(i); }
        public bool IsDBNull(int i) { return _inner.IsDBNull(i); }

        public int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }
    }
}
