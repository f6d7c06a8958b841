using System;
using System.Collections.Generic;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Live rows of one table. Rows that are removed are kept in _deleted until changes are
    /// accepted or the collection is cleared.
    /// </summary>
    internal class DataRowCollection : UpdatableCollection<DataRow>
    {
        DataTable _table;
        List<DataRow> _deleted = new List<DataRow>();
        internal DataRowCollection(DataTable dataTable)
        {            
            _table = dataTable;            
        }
        #region Find by key values
        /// <summary>
        /// Gets the row specified by the primary key value.
        /// </summary>
        /// <param name="key">The primary key value of the DataRow to return.</param>
        /// <returns>The <see cref="DataRow"/> with the specified primary key value if found,otherwise null.</returns>
        public DataRow Find(object key)
        {
            var pKey = _table.PrimaryKey;
            if (pKey == null)
            {
                throw new InvalidOperationException("Table doesn't have a PrimaryKey column set.");
            }
            foreach (var row in this)
            {
                // A linear scan using Equals; returns the first match, or null.
                if (Equals(key, row[pKey]))
                {
                    return row;
                }
            }
            return null;
        }
        #endregion
        #region Add new rows
        /// <summary>
        /// Create a new DataRow object.
        /// </summary>
        /// <param name="values">Values for the new DataRow, it must be compatible with Table schema.</param>
        /// <returns>If values parameter is an DataRow, it just adds the argument to the collection, otherwise
        /// builds a new DataRow based on Table schema and fills values for each column by calling the
        /// DataRow constructor with values argument. The new DataRow object is added to the DataRowCollection.</returns>
        public DataRow Add(params object[] values)
        {
            // A single DataRow argument is added as it is instead of being treated as a value
            // list.
            if (values.Length == 1)
            {
                var row = values[0] as DataRow;
                if(row != null)
                {
                    base.Add(row);
                    return row;
                }
            }
            var dr = _table.NewRow();
            {
                // Extra values are ignored, and columns with no value keep their defaults.
                int n = Math.Min(values.Length, _table.Columns.Count);
                for (int i = 0; i < n; i++)
                {
                    dr[i] = values[i];
                }
            }
            base.Add(dr);
            return dr;
        }
        #endregion Add new rows                
        /// <summary>
        /// Called just before an item is added to the collection
        /// </summary>
        protected override void InsertItem(int index, DataRow item)
        {
            if (item.Table != _table)
            {
                throw new ArgumentException("This row does not belong to the table.");
            }
            // Only rows from NewRow, or removed rows, which are Detached, can be inserted.
            if (item.RowState != DataRowState.Detached)
            {
                throw new ArgumentException("This row already belongs to the table.");
            }

            if(_table.EnforceConstraints)
            {
                var pkey = _table.PrimaryKey;
                if(pkey != null)
                {
                    var pkValue = item[pkey];
                    // Find scans the whole collection, so each insert costs time linear in the row
                    // count.
                    if (Find(pkValue) != null)
                    {
                        throw new ArgumentException(string.Format("Column '{0}' is constrained to be unique. Value '{1}' is already present.", _table.PrimaryKey.Name, pkValue));
                    }
                }
                foreach (var col in _table.Columns)
                {
                    if (col.AllowDBNull == false && item[col] == null)
                    {
                        throw new ArgumentException(string.Format("Column '{0}' does not allow null values.", col.Name));
                    }
                    if (col.MaxLength >= 0)
                    {
                        col.CheckMaxLength(item);
                    }
                }
            }
            // A removed row that is re-added leaves the deleted list, so it is not reported as
            // both added and deleted.
            int deleteIndex = _deleted.IndexOf(item);
            if(deleteIndex > -1)
            {
                _deleted.RemoveAt(deleteIndex);
            }
            item.SetTable(_table);
            item.SetRowState(DataRowState.Added);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            if (item.Table != _table || item.RowState == DataRowState.Detached)
            {
                throw new ArgumentException("Row does not belong to this table.");
            }
            // The row is marked Detached rather than Deleted; the Deleted state appears only on
            // copies made by GetChanges.
            item.SetRowState(DataRowState.Detached);
            _deleted.Add(item);
            base.RemoveItem(index);
        }
        
        /// <summary>
        /// This hides the base Clear. Rows cleared through it are not recorded as deleted.
        /// </summary>
        public new void Clear()
        {
            foreach (var row in this)
            {
                row.SetRowState(DataRowState.Detached);                
            }
            _deleted.Clear();
            base.Clear();
        }

        internal List<DataRow> DeletedRows
        {
            get
            {
                return _deleted;
            }
        }
    }
}
