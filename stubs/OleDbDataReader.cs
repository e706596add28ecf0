// Stand-in for System.Data.OleDb.OleDbDataReader: reads the rows of a Microsoft.Data.Sqlite reader
// with Jet's column types, taken from the type that the schema declares (YESNO as bool,
// DATETIME as DateTime, INTEGER as int, TEXT as string).
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Types follow only the column's declared name; any other declared name falls back to
        /// Microsoft.Data.Sqlite's own type, where the real OleDbDataReader reports the type from
        /// the Jet provider.
        /// </summary>
        public override Type GetFieldType(int ordinal)
        {
            switch (reader.GetDataTypeName(ordinal).ToUpperInvariant())
            {
                case "YESNO": return typeof(bool);
                case "DATETIME": return typeof(DateTime);
                case "INTEGER": return typeof(int);
                case "TEXT": return typeof(string);
                default: return reader.GetFieldType(ordinal);
            }
        }

        public override object GetValue(int ordinal)
        {
            if (reader.IsDBNull(ordinal))
                return DBNull.Value;
            // Each value is converted with Convert.ChangeType to that declared type, so it comes
            // back as the declared type rather than the type SQLite stored.
            return Convert.ChangeType(reader.GetValue(ordinal), GetFieldType(ordinal), CultureInfo.InvariantCulture);
        }

        public override int GetValues(object[] values)
        {
            int i = 0;
            for (; i < values.Length && i < FieldCount; i++)
                values[i] = GetValue(i);
            return i;
        }

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override bool HasRows => reader.HasRows;
        public override int FieldCount => reader.FieldCount;
        public override int Depth => reader.Depth;
        public override bool IsClosed => reader.IsClosed;
        public override int RecordsAffected => reader.RecordsAffected;
        public override bool Read() => reader.Read();
        public override bool NextResult() => reader.NextResult();
        public override void Close() => reader.Close();
        public override DataTable GetSchemaTable() => reader.GetSchemaTable();
        public override string GetName(int ordinal) => reader.GetName(ordinal);
        public override int GetOrdinal(string name) => reader.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => reader.GetDataTypeName(ordinal);
        public override bool IsDBNull(int ordinal) => reader.IsDBNull(ordinal);
        public override bool GetBoolean(int ordinal) => reader.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => reader.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => reader.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int ordinal) => reader.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => reader.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => reader.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => reader.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => reader.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => reader.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => reader.GetInt64(ordinal);
        public override string GetString(int ordinal) => reader.GetString(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
