// Stand-in for System.Data.OleDb.OleDbCommandBuilder: builds the commands that an OleDbDataAdapter
// lacks (here, its InsertCommand) from the schema of its select, with @ parameters.
using System.Data.Common;

namespace System.Data.OleDb
{
    public class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            DataAdapter = adapter;
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            ((OleDbDataAdapter)adapter).RowUpdating += (sender, e) => RowUpdatingHandler(e);
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // The builder sets Size 0, which Microsoft.Data.Sqlite takes as a limit: store text and dates whole
            parameter.Size = -1;
        }

        protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => "@" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;
    }
}
