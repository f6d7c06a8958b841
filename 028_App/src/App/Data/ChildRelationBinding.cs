/*
 * Keeps each source row linked to a target row that is reached through the parent binding's
 * matched row and a DataRelation, and caches that link. The key column holds the resolved target
 * row number, or -1 for none. The secondary column holds the stamp at which that link was
 * resolved, or -2 if it is not yet resolved. GetParentKey does the resolving, and GetRowIndex,
 * NotifyRowChanged and GetRowAt (used by SaveRow and LoadRow) run it first, so they never read a
 * stale link. HasRowMatch and InitializeRow reset rows to the unresolved pair. The parentBinding
 * must be set through RelationBinding.AddChild before any row is read.
 */
using System;
using System.Data;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class ChildRelationBinding : RelationBinding
    {
        /// <summary>
        /// Source storage column that caches the stamp at which the key column was last resolved.
        /// </summary>
        private int secondaryColumn;

        internal ChildRelationBinding(RowsetBase source, RowsetBase target, TableView view, int keyColumn, int secondaryColumn, System.Data.DataRelation relation, String label)
        :
      base(source, target, view, keyColumn, relation)
        {
            this.secondaryColumn = secondaryColumn;
            this.SetLabel(label);
        }

        /// <summary>
        /// Re-resolves one row, or every source row when rowNo is -1; unlike the base class it does
        /// not forward the call to the target's child links.
        /// </summary>
        internal override void NotifyRowChanged(int rowNo)
        {
            if (rowNo == -1)
            {
                for (int i = 0; i < this.source.GetItems().Count; i++)
                {
                    this.GetParentKey(i);
                }
                return;
            }
            this.GetParentKey(rowNo);
        }

        /// <summary>
        /// Resolves the link first, so the base's plain read of the key column sees a current
        /// target row number.
        /// </summary>
        internal override int GetRowIndex(int rowNo)
        {
            this.GetParentKey(rowNo);
            return base.GetRowIndex(rowNo);
        }

        /// <summary>
        /// Returns the stamp the row's link is valid for, re-resolving the link when it is stale.
        /// The stamp is the larger of the target's timestamp and the parent binding's own stamp, so
        /// a change anywhere up the chain invalidates this link. With a target timestamp of 7 and a
        /// parent stamp of 9 the stamp is 9: a stored 9 returns at once, while a stored 7 or -2
        /// resolves again.
        /// </summary>
        internal override long GetParentKey(int rowNo)
        {
            long stamp = this.Target().GetTimestamp();
            long parentStamp = this.parentBinding.GetParentKey(rowNo);
            if (parentStamp > stamp)
            {
                stamp = parentStamp;
            }
            long stored = this.source.GetLongValue(rowNo, this.secondaryColumn);
            if (stored != -2 && stored == stamp)
            {
                return stamp;
            }
            int oldIndex = (int)this.source.GetStorageRow(rowNo)[this.keyColumn];
            int newIndex = -1;
            // When the parent binding has no matched row, the link becomes -1.
            int parentIndex = this.parentBinding.GetRowIndex(rowNo);
            if (parentIndex != -1)
            {
                DataItem parentItem = (DataItem)this.parentBinding.Target().GetItems()[parentIndex];
                TableRow parentRow = parentItem.StorageRow;
                // Follows the relation from the parent's storage row and takes the first attached
                // row; detached rows are skipped, and with none attached the link stays -1.
                DataRow[] rows = parentRow.GetParentRows(this.dataRelation);
                TableRow found = null;
                for (int i = 0; i < rows.Length; i++)
                {
                    found = (TableRow)rows[i];
                    if (found.IsAttached())
                    {
                        break;
                    }
                    found = null;
                }
                if (found != null)
                {
                    newIndex = found.OriginalRowNo();
                }
            }
            // The new link and its stamp are written together, so the next call with an unchanged
            // stamp returns from the cache.
            TableRow row = this.source.GetStorageRow(rowNo);
            row[this.keyColumn] = newIndex;
            row[this.secondaryColumn] = stamp;
            // While the source row is being edited, the edit moves with the link: the old target
            // row's edit is ended and the new one's is begun. Indexes outside the target storage
            // are skipped.
            if (newIndex != oldIndex && row.HasVersion(DataRowVersion.Proposed))
            {
                if (oldIndex >= 0 && oldIndex < this.target.GetStorage().Rows.Count)
                {
                    DataItem oldItem = (DataItem)this.target.GetItems()[oldIndex];
                    oldItem.StorageRow.EndEdit();
                }
                if (newIndex >= 0 && newIndex < this.target.GetStorage().Rows.Count)
                {
                    DataItem newItem = (DataItem)this.target.GetItems()[newIndex];
                    newItem.StorageRow.BeginEdit();
                }
            }
            return stamp;
        }

        /// <summary>
        /// Invalidates the cached link of one item, or of every source item when item is null (as
        /// HasAnyRow passes). For null it returns whether the source has any items, so an empty
        /// source gives false.
        /// </summary>
        internal override bool HasRowMatch(DataItem item)
        {
            if (item != null)
            {
                item.StorageRow[this.keyColumn] = -1;
                item.StorageRow[this.secondaryColumn] = -2L;
                return true;
            }
            foreach (DataItem each in this.source.GetItems())
            {
                each.StorageRow[this.keyColumn] = -1;
                each.StorageRow[this.secondaryColumn] = -2L;
            }
            return !(this.source.GetItems().Count == 0);
        }

        /// <summary>
        /// New source rows start unlinked and unresolved, instead of getting a fresh target row as
        /// in the base class.
        /// </summary>
        internal override void InitializeRow(TableRow row)
        {
            row[this.keyColumn] = -1;
            row[this.secondaryColumn] = -2L;
        }

        /// <summary>
        /// Passes the resolved target row to each child binding; when the link is -1 or out of
        /// range nothing is saved, children included.
        /// </summary>
        internal override void SaveRow(int rowNo, TableRow row)
        {
            DataItem item = this.GetRowAt(rowNo);
            if (item == null)
            {
                return;
            }
            for (int i = 0; i < this.childBindings.Count; i++)
            {
                RelationBinding child = (RelationBinding)this.childBindings[i];
                child.SaveRow(rowNo, item.StorageRow);
            }
        }

        internal override void LoadRow(int rowNo, TableRow row)
        {
            DataItem item = this.GetRowAt(rowNo);
            for (int i = 0; i < this.childBindings.Count; i++)
            {
                RelationBinding child = (RelationBinding)this.childBindings[i];
                // Unlike SaveRow, the children still run when there is no linked row, and they
                // receive null.
                child.LoadRow(rowNo, item == null ? null : item.StorageRow);
            }
        }

        /// <summary>
        /// Row updates and new-row commits cannot go through this binding; deletes are already
        /// refused by the base.
        /// </summary>
        internal override bool IsValidFor(DataAction action)
        {
            if (action as UpdateRowOperation != null || action as CommitNewRowOperation != null)
            {
                return false;
            }
            return base.IsValidFor(action);
        }

        /// <summary>
        /// Never matches, so a row is never bound directly through this binding.
        /// </summary>
        internal override bool MatchesRow(DataItem item, RowBinding binding, int rowNo)
        {
            return false;
        }

        internal int SecondaryColumn()
        {
            return this.secondaryColumn;
        }

        /// <summary>
        /// The column of the source rows that an outer join fills for a row without a match.
        /// </summary>
        internal int ValueColumn
        {
            get { return this.secondaryColumn; }
        }
    }
}
