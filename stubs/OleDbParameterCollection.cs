// Stand-in for System.Data.OleDb.OleDbType and the OleDbParameterCollection's Add(name, OleDbType):
// an OleDbCommand's parameters are Microsoft.Data.Sqlite's, and dates are bound as text, as everywhere else.
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer,
        Date,
        VarChar
    }

    public static class OleDbParameterCollection
    {
        public static SqliteParameter Add(this SqliteParameterCollection parameters, string parameterName, OleDbType oleDbType)
        {
            // Date binds as text, not DBTYPE_DATE.
            return parameters.Add(parameterName, oleDbType == OleDbType.Integer ? SqliteType.Integer : SqliteType.Text);
        }
    }
}
