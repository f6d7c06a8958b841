/*
 * Maps rows one-to-one between source and target, so indices pass through unchanged, and rebuilds
 * pending changes against the source rowset's item at the same row number.
 */
namespace C1.Data
{
	internal class RowTableView : RowBinding
	{
		internal RowTableView(RowsetBase source, RowsetBase target, C1.Data.SchemaObjects.TableView view) : base(source, target, view) { }
		internal override int GetRowIndex(int row)
		{
			return row;
		}

		internal override void InitializeRow(TableRow row)
		{
			// Only forwards the row to each child link of the target.
			foreach (RowBinding g in target.GetChildLinks())
				g.InitializeRow(row);
		}

		internal override void CollectRows(System.Collections.ArrayList rows, int row)
		{
			rows.Add(row);
		}

		internal override int FindFirstRow(int row)
		{
			return row;
		}

		internal override PendingChange CreateChangeArgs(PendingChange change)
		{
			if (change.Item == null)
				return base.CreateChangeArgs(change);
			// Indexes the source items by the changed item's RowNo, which needs matching row
			// numbering.
			return new PendingChange(source, (DataItem)source.GetItems()[change.Item.RowNo], ChangeOrigin.Tree, change.ChangeType, change.OldRowset, change.OldItem, change.OldState, change.Listener);
		}
	}
}
