// Stand-in for System.Data.OleDb.OleDbCommand: runs Jet SQL on the SQLite database of an
// OleDbConnection, rewriting what SQLite does not take (Select Top N, AUTOINCREMENT PRIMARY KEY),
// and reads rows through OleDbDataReader, which gives Jet's column types. Like Jet, it takes one statement a command.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : SqliteCommand
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
            : base(cmdText, connection)
        {
        }

        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                // Throws here, when the text is set, whereas OleDbCommand leaves this to Jet,
                // which fails on execution with OleDbException.
                if (Regex.IsMatch(Regex.Replace(value, "'[^']*'", ""), @";\s*\S"))
                    throw new InvalidOperationException("Characters found after end of SQL statement.");
                base.CommandText = ToSqlite(value);
            }
        }

        public new OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(base.ExecuteReader());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(base.ExecuteReader(behavior));
        }

        private static string ToSqlite(string strJetSql)
        {
            string strSql = Regex.Replace(strJetSql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", "select $2 limit $1",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Replace(strSql, @"\bAUTOINCREMENT\s+PRIMARY\s+KEY\b", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        }
    }
}
