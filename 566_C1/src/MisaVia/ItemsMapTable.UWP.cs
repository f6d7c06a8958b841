// The table of 309_C1's SourceToCollectionItemsMap (MisaViaStorage.SL.cs), which keeps one row per item of a
// bound list with the collection item it stands for; no UWP file declares it (the Windows Forms copy, 115_C1's
// SourceToCollectionItemsMap.cs, builds it on System.Data). Written from its callers on C1.Silverlight.Data.
using System;
using C1.Silverlight.Data;

namespace C1.MisaVia
{
	internal class ItemsMapTable : DataTable
	{
		public const string CollectionItemColumnName = "CollectionItem";

		private readonly DataColumn columnCollectionItem;

		internal ItemsMapTable()
		{
			columnCollectionItem = new DataColumn(CollectionItemColumnName, typeof(Object));
			Columns.Add(columnCollectionItem);
		}

		public DataColumn CollectionItemColumn
		{
			get { return columnCollectionItem; }
		}

		public new ItemsMapTableRow NewRow()
		{
			return (ItemsMapTableRow)base.NewRow();
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new ItemsMapTableRow(builder);
		}
	}
}
