using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Column returned by operations so they have a base table, for statically analyzing purposes
	/// </summary>
#if REPEATED_MEMBER
	[DataContract]
#endif
	public partial class ColumnDerived : Column
	{
#if REPEATED_MEMBER
		[DataMember]
		internal string BaseTableName
		{
			get
			{
				if (BaseTable != null)
				{
					return BaseTable.Name;
				}
				return _baseTableName;
			}
			private set { _baseTableName = value; }
		}
#endif

#if REPEATED_MEMBER
		internal ColumnDerived(Table table, string name)
			: base(table, name, null)
		{
			// The type is null here; subclasses set it after this base constructor runs.
			_baseTableName = string.Empty;
		}
#endif

#if REPEATED_MEMBER
		internal ColumnDerived()
		{
			_baseTableName = string.Empty;
		}
#endif

		internal override void Init(Workspace ws)
		{
			base.Init(ws);
			// BaseTableName has to name a table in ws.AllTables, so the base table must exist
			// before this column is initialized.
			BaseTable = ws.AllTables[BaseTableName];
		}
	}
}
