/*
 * Defines a column that copies another column, taking that column's type and table. It stores the
 * base column by name so that Init can find it again in the base table after deserialization.
 */
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public partial class ColumnCopy : ColumnDerived
    {
		[DataMember]
		internal string BaseColumnName
        {
			get { return BaseColumn != null ? BaseColumn.Name : _baseColumnName; }
			private set { _baseColumnName = value; }
		}

		internal ColumnCopy(Table table, string name, Column baseColumn)
			: base(table, name)
		{
            _baseColumnName = string.Empty;
			BaseColumn = baseColumn;
			BaseTable = baseColumn.Table;
			Type = baseColumn.Type;
		}

        [IgnoreDataMember]
        internal override Table OriginalTable { get { return IsVirtual ? BaseColumn.OriginalTable : Table; } }

        internal override void Init(Workspace ws)
		{
			base.Init(ws);
			// base.Init runs first because it restores BaseTable, which this lookup searches.
			BaseColumn = BaseTable.Columns.Find(col => col.Name == BaseColumnName);
        }
    }
}
