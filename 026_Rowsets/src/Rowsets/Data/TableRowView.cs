/*
 * Maps rows one-to-one between two rowsets, so an index names the same row in both.
 */
using System.Collections;

namespace C1.Data
{
	internal class TableRowView : RowLink
	{
		internal TableRowView(RowsetBase source, RowsetBase target, C1.Data.SchemaObjects.TableView tableView)
			: base(source, target, tableView)
		{
		}

		/// <summary>
		/// Identity mapping: row 5 of the target is row 5 of the source.
		/// </summary>
		internal override int FindRowIndex(int index)
		{
			return index;
		}

		internal override void InitializeRow(StorageDataRow row)
		{
			// Hands the row to every relation of the target table.
			foreach (RowLink link in targetTable.GetRelations())
			{
				link.InitializeRow(row);
			}
		}

		internal override void CollectRows(ArrayList rows, int index)
		{
			rows.Add(index);
		}

		internal override int FindFirstRow(int index)
		{
			return index;
		}

		internal override PendingChange RemapChange(PendingChange change)
		{
			if (change.item == null)
			{
				return base.RemapChange(change);
			}
			else
			{
				// Points the change at the source item with the same row number, keeping its other
				// fields.
				return new PendingChange(this.sourceTable, (DataItem)this.sourceTable.GetItems()[change.item.RowNo], SortOrder.Option2, change.changeType, change.relatedRowset, change.relatedItem, change.column, change.relation);
			}
		}
	}
}
