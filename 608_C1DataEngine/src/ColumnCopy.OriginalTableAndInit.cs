using System;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Represents a column that is a copy of another column
	/// </summary>
#if REPEATED_MEMBER
	[DataContract]
#endif
	public partial class ColumnCopy : ColumnDerived
	{
#if REPEATED_MEMBER
		[DataMember]
		internal string BaseColumnName
		{
			get
			{
				if (BaseColumn != null)
				{
					return BaseColumn.Name;
				}
				return _baseColumnName;
			}
			private set { _baseColumnName = value; }
		}
#endif

		[IgnoreDataMember]
		internal override Table OriginalTable
		{
			get
			{
				// A virtual copy reads from the table of its base column, following the chain to
				// where the data is stored.
				if (IsVirtual)
				{
					return BaseColumn.OriginalTable;
				}
				return Table;
			}
		}

#if REPEATED_MEMBER
		internal ColumnCopy(Table table, string name, Column baseColumn)
			: base(table, name)
		{
			_baseColumnName = string.Empty;
			BaseColumn = baseColumn;
			// The base table and the type come from the source column, so baseColumn must already
			// belong to a table.
			BaseTable = baseColumn.Table;
			Type = baseColumn.Type;
		}
#endif

		internal override void Init(Workspace ws)
		{
			base.Init(ws);
			// Find returns null if no column in the base table matches the stored name.
			BaseColumn = BaseTable.Columns.Find(col => col.Name == BaseColumnName);
		}
	}
}
