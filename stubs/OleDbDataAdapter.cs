// Stand-in for System.Data.OleDb.OleDbDataAdapter: fills DataSets through an OleDbCommand and
// updates them with its UpdateCommand, or with the InsertCommand that OleDbCommandBuilder builds.
using System.Data.Common;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        /// <summary>
        /// The real adapter's event uses OleDbRowUpdatingEventArgs.
        /// </summary>
        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }
    }
}
