/*
 * Gives a column a base table, serialized by name and looked up again in the workspace's table
 * list when Init runs.
 */
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public partial class ColumnDerived : Column
    {
		[DataMember]
		internal string BaseTableName
        {
			get { return BaseTable != null ? BaseTable.Name : _baseTableName; }
			private set { _baseTableName = value; }
		}

        internal ColumnDerived(Table table, string name)
            : base(table, name, null)
        {
            _baseTableName = string.Empty;
        }

        internal ColumnDerived()
        {
            _baseTableName = string.Empty;
        }

        internal override void Init(Workspace ws)
		{
			base.Init(ws);
			// base.Init runs first, so the column's Type is restored before the table is set.
			BaseTable = ws.AllTables[BaseTableName];
		}
	}
}
