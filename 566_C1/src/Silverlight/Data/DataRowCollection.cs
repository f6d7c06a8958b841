/*
 * Holds a table's attached rows and checks rows as they are inserted. A row must already name this
 * table and be detached, and when the table enforces constraints its primary key must be unique,
 * columns that disallow null must have values, and strings must fit MaxLength. Add(params) goes
 * through the base Add, which reaches InsertItem, so added rows get the same checks. Removing a
 * row detaches it and records it in the deleted list, and re-inserting it takes it back out. Clear
 * detaches every row but empties that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Contains the collection of <see cref="DataRow"/> objects for a <see cref="DataTable"/>.
    /// </summary>
    internal class DataRowCollection : UpdatableCollection<DataRow>
    {
        DataTable _table;
        internal DataRowCollection(DataTable dataTable)
        {
            _table = dataTable;
        }

        /// <summary>
        /// Finds a row in the collection by the specified primary key value.
        /// </summary>
        /// <param name="key">Primary key value.</param>
        /// <returns></returns>
        public DataRow Find(object key)
        {
            // Linear scan using object.Equals, so a null key matches a row whose key value is
            // null; returns the first match, or null if none.
            var primaryKey = _table.PrimaryKey;
            if (primaryKey == null)
                throw new InvalidOperationException("Table doesn't have a PrimaryKey column set.");

            foreach (var row in this)
            {
                if (object.Equals(key, row[primaryKey]))
                    return row;
            }

            return null;
        }

        /// <summary>
        /// Creates and adds a new <see cref="DataRow"/> to the collection.
        /// </summary>
        /// <param name="values">Optional values to initialize the row.</param>
        /// <returns>The new row.</returns>
        public DataRow Add(params object[] values)
        {
            DataRow row;
            // A single argument that is a DataRow is added as-is; any other single value falls
            // through and fills column 0 of a new row.
            if (values.Length == 1)
            {
                // workaround for clr ambiguity
                row = values[0] as DataRow;
                if (row != null)
                {
                    base.Add(row);
                    return row;
                }
            }

            row = _table.NewRow();
            // Extra values are ignored and missing ones leave those columns as NewRow set them:
            // with 2 columns, Add(1, 2, 3) assigns columns 0 and 1 only.
            var fieldCount = Math.Min(values.Length, _table.Columns.Count);
            for (var i = 0; i < fieldCount; i++)
            {
                row[i] = values[i];
            }
            base.Add(row);
            return row;
        }

        protected override void InsertItem(int index, DataRow item)
        {
            if (item.Table != _table)
                throw new ArgumentException("This row does not belong to the table.");

            if (item.RowState != DataRowState.Detached)
                throw new ArgumentException("This row already belongs to the table.");

            // The value checks below are skipped when EnforceConstraints is false; the ownership
            // and state checks above always run.
            if (_table.EnforceConstraints)
            {
                if (_table.PrimaryKey != null)
                {
                    var key = item[_table.PrimaryKey];
                    // The search runs before the row is in the collection, so the row cannot match
                    // itself.
                    if (Find(key) != null)
                    {
                        var message = string.Format(
                            "Column '{0}' is constrained to be unique. Value '{1}' is already present.",
                            _table.PrimaryKey.Name, key);
                        throw new ArgumentException(message);
                    }
                }

                foreach (var column in _table.Columns)
                {
                    var value = item[column];

                    if (!column.AllowDBNull && value == null)
                    {
                        var message = string.Format(
                            "Column '{0}' does not allow null values.",
                            column.Name);
                        throw new ArgumentException(message);
                    }

                    if (column.MaxLength >= 0)
                    {
                        column.CheckMaxLength(item);
                    }
                }
            }

            // A previously removed row that is added again is dropped from the deleted list, so it
            // is not listed as both present and deleted.
            var removedDeleted = _deleted.IndexOf(item);
            if (removedDeleted > -1)
            {
                _deleted.RemoveAt(removedDeleted);
            }
            item.SetTable(_table);
            item.SetRowState(DataRowState.Added);

            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var row = this[index];
            if (row.Table != _table || row.RowState == DataRowState.Detached)
                throw new ArgumentException("Row does not belong to this table.");

            // update state and add row to removed rows
            row.SetRowState(DataRowState.Detached);
            // Detached rows stay referenced here and are exposed through DeletedRows.
            _deleted.Add(row);
            base.RemoveItem(index);
        }

        public new void Clear()
        {
            // update state for all rows
            foreach (var row in this)
            {
                row.SetRowState(DataRowState.Detached);
            }
            // Cleared rows are detached but not recorded as deleted, and earlier deletions are
            // discarded too.
            _deleted.Clear();
            base.Clear();
        }

        List<DataRow> _deleted = new List<DataRow>();
        internal List<DataRow> DeletedRows
        {
            get { return _deleted; }
        }
    }
}
