// Stand-in for System.Data.OleDb.OleDbConnection to an Access (Jet) database, which does not run on
// Linux: the file that the connection string's Data Source names is an SQLite database, opened
// through Microsoft.Data.Sqlite, with Jet's Now() and DateAdd('m', n, date) and its table schema.
using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : SqliteConnection
    {
        public OleDbConnection(string connectionString)
            : base(new SqliteConnectionStringBuilder
            {
                DataSource = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"]
            }.ToString())
        {
            // Dates are stored as the text that Microsoft.Data.Sqlite writes for a DateTime, which orders by time
            CreateFunction("Now", () => DateTime.Now);
            CreateFunction("DateAdd", (string interval, int number, DateTime date) =>
                interval.ToLowerInvariant() == "m" ? date.AddMonths(number) : throw new NotSupportedException("DateAdd interval " + interval));
        }

        /// <summary>
        /// Jet's "tables" schema: a row for each table named by the third restriction
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            OleDbCommand cmdTables = new OleDbCommand("select name as TABLE_NAME from sqlite_master where type = 'table' and name = @name collate nocase", this);
            cmdTables.Parameters.AddWithValue("@name", restrictionValues[2]);
            DataTable dtTables = new DataTable(collectionName);
            new OleDbDataAdapter(cmdTables).Fill(dtTables);
            return dtTables;
        }
    }
}
