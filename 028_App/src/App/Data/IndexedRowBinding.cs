/*
 * Links each source row to a target row by storing the target's row number in a key column of the
 * source storage. Lookups read that column forward (GetRowIndex) or search it backward with a
 * DataTable filter (CollectRows). BeginRebuild and EndRebuild bracket an operation that renumbers
 * target rows. BeginRebuild records, for each source row, the target row number it should hold
 * afterwards, and EndRebuild writes those numbers back without leaving new pending edits. The two
 * must be called as a pair, and they do nothing for bindings that do not allow direct edit.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Runtime;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class IndexedRowBinding : RowBinding
    {
        /// <summary>
        /// Index of the source storage column that holds the target row number.
        /// </summary>
        protected int keyColumn;
        protected bool activeFlag = true;
        private int[] rebuildKeys;
        private bool rebuilding;
        private bool rebuildSkipped;

        internal IndexedRowBinding(RowsetBase source, RowsetBase target, TableView view, int keyColumn)
        :
      base(source, target, view)
        {
            this.keyColumn = keyColumn;
        }

        internal override int GetRowIndex(int rowNo)
        {
            return (int)this.source.GetStorageRow(rowNo)[this.keyColumn];
        }

        /// <summary>
        /// Collects the original row numbers of all attached source rows whose key equals rowNo.
        /// For a key column named Key and rowNo 5 the filter is [Key]=5. A name that already starts
        /// with a bracket is used as it is. The number is formatted with the invariant culture, so
        /// the expression does not depend on the current culture.
        /// </summary>
        internal override void CollectRows(ArrayList rows, int rowNo)
        {
            String filter = this.source.GetStorage().Columns[this.keyColumn].ColumnName;
            if (filter[0] != '[')
            {
                filter = "[" + filter + "]";
            }
            filter = filter + "=" + rowNo.ToString(CultureInfo.InvariantCulture);
            DataRow[] found = this.source.GetStorage().Select(filter);
            if (found == null)
            {
                return;
            }
            for (int i = 0; i < found.Length; i++)
            {
                TableRow row = (TableRow)found[i];
                if (row.IsAttached())
                {
                    rows.Add(row.OriginalRowNo());
                }
            }
        }

        internal override void ResetState()
        {
            this.activeFlag = true;
            base.ResetState();
        }

        /// <summary>
        /// Each new source row gets a brand new target row, flagged as temporary so that
        /// ParentRelationBinding.LoadRow can later keep it or merge it into an existing row.
        /// </summary>
        internal override void InitializeRow(TableRow row)
        {
            DataItem item = this.target.AddNew();
            item.TempNewlyAdded = true;
            row[this.keyColumn] = item.RowNo;
        }

        /// <summary>
        /// When the other binding is this same link, the item is bound directly to target row
        /// rowNo; a number past the end of the target items throws ArgumentException.
        /// </summary>
        internal override bool MatchesRow(DataItem item, RowBinding binding, int rowNo)
        {
            if (this.IsSameBinding(binding))
            {
                if (rowNo >= this.target.GetItems().Count)
                {
                    throw new ArgumentException();
                }
                item.StorageRow[this.keyColumn] = rowNo;
                return true;
            }
            return base.MatchesRow(item, binding, rowNo);
        }

        /// <summary>
        /// Ignored for bindings without direct edit and while a rebuild is already running. Keys
        /// are captured only when the source reports events; otherwise EndRebuild finds no keys and
        /// does nothing.
        /// </summary>
        internal void BeginRebuild()
        {
            if (!this.AllowsDirectEdit() || this.rebuilding)
            {
                return;
            }
            this.rebuilding = true;
            this.rebuildSkipped = false;
            this.rebuildKeys = null;
            if (HasLabelledSource(this))
            {
                this.CaptureKeys();
            }
        }

        internal void EndRebuild()
        {
            // Returns early when there are no captured keys. Each key that changed is written, and
            // accepted on rows with no other pending edits, so it does not show up as a pending edit.
            this.rebuilding = false;
            if (!this.AllowsDirectEdit() || this.rebuildSkipped || this.rebuildKeys == null)
            {
                return;
            }
            try
            {
                RowsetTable table = this.Source().GetStorage();
                // rebuildKeys is read by row position here, matching the order in which
                // CaptureKeys filled it.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    if (row.RowState == DataRowState.Deleted)
                    {
                        // A deleted row is restored to write its key and then deleted again.
                        if (!row[this.KeyColumn(), DataRowVersion.Original].Equals(this.rebuildKeys[i]))
                        {
                            row.RejectChanges();
                            try
                            {
                                row[this.KeyColumn()] = this.rebuildKeys[i];
                                row.AcceptChanges();
                            }
                            finally
                            {
                                row.Delete();
                            }
                        }
                        continue;
                    }
                    if (!row[this.KeyColumn()].Equals(this.rebuildKeys[i]))
                    {
                        // An unchanged row is accepted after the write, so the key change alone
                        // does not mark it modified; rows that are already modified keep their
                        // other edits pending.
                        bool unchanged = row.RowState == DataRowState.Unchanged;
                        row[this.KeyColumn()] = this.rebuildKeys[i];
                        if (unchanged)
                        {
                            row.AcceptChanges();
                        }
                    }
                }
            }
            finally
            {
                this.rebuildKeys = null;
            }
        }

        internal static bool HasLabelledSource(RowBinding binding)
        {
            return binding != null && binding.Source() != null && binding.Source().HasEvents();
        }

        /// <summary>
        /// Computes, for each source row, the target row number it will have once the target's
        /// Added rows are gone. shifts holds, for every target row that is not Added, minus the
        /// count of Added rows before it. With target states Unchanged, Added, Unchanged, Added,
        /// Unchanged the shifts are 0, 0, -1, 0, -2, so a key of 4 is recorded as 2.
        /// </summary>
        private void CaptureKeys()
        {
            RowsetTable targetTable = this.Target().GetStorage();
            int targetCount = targetTable.Rows.Count;
            int[] shifts = new int[targetCount];
            int shift = 0;
            int i;
            for (i = 0; i < targetCount; i++)
            {
                if (targetTable.Rows[i].RowState != DataRowState.Added)
                {
                    shifts[i] = shift;
                }
                else
                {
                    shift--;
                }
            }
            RowsetTable sourceTable = this.Source().GetStorage();
            int sourceCount = sourceTable.Rows.Count;
            this.rebuildKeys = new int[sourceCount];
            int index = 0;
            // Source rows in the Added state get no entry, so entries are packed by position among
            // the remaining rows.
            for (int j = 0; j < sourceCount; j++)
            {
                TableRow row = (TableRow)sourceTable.Rows[j];
                if (row.RowState != DataRowState.Added)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        // A deleted row's current values cannot be read, so the row is restored
                        // briefly to read its key and is deleted again in the finally block.
                        row.RejectChanges();
                        try
                        {
                            int key = (int)row[this.KeyColumn()];
                            this.rebuildKeys[index] = key + shifts[key];
                        }
                        finally
                        {
                            row.Delete();
                        }
                    }
                    else
                    {
                        int key = (int)row[this.KeyColumn()];
                        // Live rows use the target item's current row number rather than the
                        // stored key, so a target row that has moved is recorded at its present
                        // position.
                        int current = ((DataItem)this.Target().GetItems()[key]).StorageRow.CurrentRowNo();
                        this.rebuildKeys[index] = current + shifts[current];
                    }
                    index++;
                }
            }
        }

        internal int KeyColumn()
        {
            return this.keyColumn;
        }

        internal bool IsActive()
        {
            return this.activeFlag;
        }

        internal void SetActive(bool active)
        {
            this.activeFlag = active;
        }

        /// <summary>
        /// Links a source row to a target row: the key column stores the target row number.
        /// </summary>
        internal void SetRowIndex(int rowNo, int targetRowNo)
        {
            this.source.GetStorageRow(rowNo)[this.keyColumn] = targetRowNo;
        }
    }
}
