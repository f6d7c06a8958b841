/*
 * Tracks whether each row's validation result for a rowset is current. An extra long column holds
 * either a small negative state marker or the timestamp at which the row was last validated.
 * AddTable collects the rowsets whose timestamps count, and a row goes stale once any of them is
 * newer than its stored value. ValidateRow recomputes stale rows by asking each registered
 * ICalculationContext in turn, and marks the row in progress meanwhile to catch cycles.
 */
using System;
using System.Data;
using System.Collections;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Tracks the calculation state of the rows of a rowset.
    /// </summary>
    internal class RowValidator
    {
        protected ArrayList tables = new ArrayList();

        protected ArrayList validators = new ArrayList();

        protected RowsetBase table;

        protected int columnIndex;

        protected bool validationEnabled = true;

        internal RowValidator(RowsetBase table)
        {
            this.table = table;
            // The added column holds each row's state, and its index is reused by every read and
            // write below.
            this.columnIndex = table.AddColumn(RowsetBase.LongType);
        }

        internal void AddTable(RowsetBase rowset)
        {
            // Duplicates are ignored. Rowsets other than the owner register it as referencing
            // them, and every listed rowset's timestamp feeds GetMaxTimestamp.
            if (this.tables.IndexOf(rowset) < 0)
            {
                this.tables.Add(rowset);
                if (!object.ReferenceEquals(rowset, this.table))
                {
                    rowset.RegisterReferencing(this.table);
                }
            }
        }

        internal void AddValidator(ICalculationContext validator)
        {
            if (this.validators.IndexOf(validator) < 0)
            {
                this.validators.Add(validator);
            }
        }

        internal RowState2 GetRowState(int row)
        {
            long num = this.table.GetLongValue(row, this.columnIndex);
            // Values from -3 to -1 are stored state markers, and any other value is a timestamp.
            // For example, a stored 7 with listed rowsets at 5 and 8 gives 8 > 7, so the row is
            // stale (b).
            if ((num <= -1L) && (num >= -3L))
            {
                return (RowState2)((int)num);
            }
            if (this.GetMaxTimestamp() > num)
            {
                return RowState2.b;
            }
            return RowState2.a;
        }

        internal void ClearRowState(int row)
        {
            DataItem item = (DataItem)this.table.GetItems()[row];
            TableRow storageRow = item.StorageRow;
            // Writing the marker edits the storage row, so an unmodified row has the change
            // accepted afterwards, and a pending proposed version is reopened with BeginEdit.
            bool modified = item.Modified;
            bool flag2 = item.StorageRow.HasVersion(DataRowVersion.Proposed);
            storageRow[this.columnIndex] = RowState2.b;
            if (!modified)
            {
                storageRow.AcceptChanges();
                if (flag2)
                {
                    storageRow.BeginEdit();
                }
            }
        }

        internal bool ValidateRow(int row)
        {
            switch (this.GetRowState(row))
            {
                // A current row returns true without consulting the validators.
                case RowState2.a:
                    return true;

                case RowState2.c:
                    throw new ExpressionException(Messages.CircularExpressionError);

                case RowState2.b:
                default:
                    {
                        DataItem item = (DataItem)this.table.GetItems()[row];
                        TableRow storageRow = item.StorageRow;
                        bool modified = item.Modified;
                        bool flag2 = item.StorageRow.HasVersion(DataRowVersion.Proposed);
                        // The in-progress marker makes a nested validation of this same row hit
                        // the circular-expression case.
                        storageRow[this.columnIndex] = RowState2.c;
                        bool flag = false;
                        try
                        {
                            if (!this.validationEnabled)
                            {
                                // With validation disabled, the row reads as current during the
                                // loop, so a nested call returns true instead of throwing.
                                storageRow[this.columnIndex] = this.GetMaxTimestamp();
                            }
                            // Stops at the first validator that reports the row visible; with no
                            // validators the result is false.
                            for (int i = 0; !flag && (i < this.validators.Count); i++)
                            {
                                flag = ((ICalculationContext)this.validators[i]).IsRowVisible(row);
                            }
                        }
                        finally
                        {
                            // Runs even when a validator throws, so the row never stays in the
                            // in-progress state.
                            storageRow[this.columnIndex] = this.GetMaxTimestamp();
                            if (!modified)
                            {
                                storageRow.AcceptChanges();
                                if (flag2)
                                {
                                    storageRow.BeginEdit();
                                }
                            }
                        }
                        return flag;
                    }
            }
        }

        private long GetMaxTimestamp()
        {
            // Starts at 0, so with no listed rowsets any stored timestamp of 0 or more counts as
            // current.
            long num = 0L;
            foreach (RowsetBase rowset in this.tables)
            {
                if (rowset.GetTimestamp() > num)
                {
                    num = rowset.GetTimestamp();
                }
            }
            return num;
        }

        internal RowsetBase GetTable()
        {
            return this.table;
        }

        internal bool IsValidationEnabled()
        {
            return this.validationEnabled;
        }

        internal void SetValidationEnabled(bool value)
        {
            this.validationEnabled = value;
        }

        internal int GetColumnIndex()
        {
            return this.columnIndex;
        }
    }
}
