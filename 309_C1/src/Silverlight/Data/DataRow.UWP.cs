/*
 * Holds one row's values in a dictionary keyed by column object and reads and writes them through
 * indexers that find a column by position, by name or by reference in the owning table's column
 * list. Every write goes through SetValue. SetValue checks read-only columns, raises the table's
 * ColumnChanging and ColumnChanged events when handlers exist, types an untyped column from the
 * first non-null value, enforces MaxLength, and moves an Unchanged row to Modified. DataTable and
 * DataRowCollection drive the row state through SetRowState. The table reference must be set
 * before any value is read or written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Silverlight.Data
{
    internal class DataRow : INotifyPropertyChanged
    {
        #region Fields
        DataTable _table;        
        DataRowState _state;
        /// <summary>
        /// A column with no entry reads as null; an entry appears only once SetValue stores a value
        /// for that column.
        /// </summary>
        Dictionary<DataColumn, object> _items = new Dictionary<DataColumn, object>();        
        #endregion

        #region Construction

        /// <summary>
        /// The builder only carries the owning table; DataTable.NewRow calls this through
        /// NewRowFromBuilder and then sets the table and the Detached state itself.
        /// </summary>
        protected internal DataRow(DataRowBuilder builder)
        {
            SetTable(builder._table);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the DataTable for which this row has a schema.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return _table;
            }
        }

        /// <summary>
        /// Gets the current state of the row in regards to its relationship to the 
        /// System.Data.DataRowCollection.
        /// </summary>
        public DataRowState RowState
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// Gets or sets the data stored in the column specified by index.
        /// </summary>
        public object this[int index]
        {
            get
            {                
                // The position is looked up in the table's current column order, so an index at or
                // past Columns.Count throws from the collection.
                return GetValue(_table.Columns[index]);
            }
            set
            {
                SetValue(_table.Columns[index], value);
            }
        }
        /// <summary>
        /// Gets or sets the data stored in the column specified by name.
        /// </summary>
        public object this[string columnName]
        {
            get
            {
                // Name lookup ignores case and also matches the column's escaped name. An unknown
                // name gives a null column, which GetValue rejects because the column list does
                // not contain it.
                DataColumn column = _table.Columns[columnName];
                return GetValue(column);
            }
            set
            {
                SetValue(_table.Columns[columnName], value);
            }
        }
        /// <summary>
        /// Gets or sets the data stored in the specified DataColumn.
        /// </summary>
        public object this[DataColumn column]
        {
            get
            {
                return GetValue(column);
            }
            set
            {
                SetValue(column, value);
            }
        }

        /// <summary>
        /// Gets or sets all of the values for this row
        /// </summary>
        public object[] ItemArray
        {
            get
            {
                var values = new List<object>();
                // Values come out in column order, so the array lines up with Columns by position.
                foreach (var col in _table.Columns)
                {
                    values.Add(GetValue(col));
                }
                return values.ToArray();
            }
            set
            {
                // The current values are copied aside and the dictionary cleared, so columns past
                // the end of the supplied array end up unset and read as null. For example, 2
                // values for 3 columns leaves the third null. If any SetValue throws, the saved
                // values are put back.
                var saved = new Dictionary<DataColumn, object>(_items);
                _items.Clear();
                try
                {
                    // Array elements past the column count are ignored; 4 values for 3 columns
                    // sets only the first 3.
                    for (int i = 0; i < Math.Min(value.Length, _table.Columns.Count); i++)
                    {
                        var col = _table.Columns[i];
                        SetValue(col, value[i]);
                    }
                }
                catch
                {
                    _items = saved;
                    throw;
                }
            }
        }        
        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes the row from its table.
        /// </summary>
        public void Delete()
        {
            // Removal goes through DataRowCollection.RemoveItem, which marks the row Detached and
            // keeps it in the deleted list for GetChanges; the row keeps its table reference.
            _table.Rows.Remove(this);                        
        }
        /// <summary>
        /// Commits all the changes made to this row since the last time
        /// AcceptChanges was called.
        /// </summary>
        public void AcceptChanges()
        {
            // The table sets the row to Unchanged and recomputes its HasChanges flag from the
            // remaining rows.
            _table.AcceptChanges(this);
        }        
        #endregion Public Methods

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }        
        #endregion

        #region Helper methods

        private void CheckColumn(DataColumn column)
        {
            if (column == null)
            {
                throw new ArgumentException("column can't be null.");
            }
            if (column.Table != _table)
            {
                throw new ArgumentException("Column does not belong to the table.");
            }
        }
        #endregion
        #region State methods
        internal void SetTable(DataTable value)
        {            
            _table = value;            
        }
        /// <summary>
        /// Any new state other than Unchanged, including Detached, flags the table as changed; the
        /// table's AcceptChanges methods clear that flag.
        /// </summary>
        internal void SetRowState(DataRowState state)
        {
            if (state != _state)
            {
                _state = state;
                if (_table != null && state != DataRowState.Unchanged)
                    _table.HasChanges = true;
            }
        }
        #endregion
        #region Data methods
        internal void SetValue(DataColumn col, object value)
        {
            // Detached rows skip the read-only check. This lets NewRow fill defaults and
            // auto-increment values, and lets row clones copy read-only columns, before the row
            // joins a table.
            if (col.ReadOnly && RowState != DataRowState.Detached)
            {
                throw new InvalidOperationException("Can't set value: Column is read-only.");
            }            
            DataColumnChangeEventArgs e = null;            
            // While any handler is attached, ColumnChanging is raised on every write, before the
            // value is compared with the stored one; ColumnChanged follows only when the value is
            // actually stored.
            if (_table.NeedColumnChangeEvents)
            {                                                
                e = new DataColumnChangeEventArgs(this, col, value);
                _table.OnColumnChanging(e);
            }
            object oldValue = null;
            _items.TryGetValue(col, out oldValue);
            // Equals treats two nulls as equal and compares boxed values by value, so writing 5
            // over a stored 5 changes nothing and raises no PropertyChanged.
            if (!Equals(value, oldValue))
            {
                // An untyped column takes the runtime type of the first non-null value written to
                // it; writing 42 makes its DataType int.
                if (col.DataType == null && value != null)
                {
                    col.DataType = value.GetType();
                }
                if(Table.EnforceConstraints)
                {
                    // Only string values longer than a non-negative MaxLength are rejected. With
                    // MaxLength 3, "abcd" throws while null and "abc" pass. With
                    // EnforceConstraints off, the value is stored as is.
                    if (col.DataType == typeof(string) && col.MaxLength >= 0 && value is string && ((string)value).Length > col.MaxLength)
                    {
                        throw new ArgumentException(string.Format("You cannot set value '{0}' because it exceeds the MaxLength allowed for the column '{1}'.", value, col.Name));
                    }                                        
                }
                if (!Equals(value, oldValue))
                {
                    _items[col] = value;
                    // Added and Detached rows keep their state; only an Unchanged row becomes
                    // Modified.
                    if (RowState == DataRowState.Unchanged)
                    {
                        SetRowState(DataRowState.Modified);
                    }
                    // Listeners receive the column name as the changed property name.
                    OnPropertyChanged(new PropertyChangedEventArgs(col.Name));
                    if (e != null)
                    {
                        _table.OnColumnChanged(e);
                    }
                }                                
            }         
        }
        internal object GetValue(DataColumn col)
        {
            object value = null;
            
            // Membership is checked against the table's column list, so a column that was removed
            // or that belongs to another table throws, even if this row still holds a value for
            // it.
            if (!_table.Columns.Contains(col))
                throw new ArgumentException("Column does not belong to the table.");
            
            _items.TryGetValue(col, out value);
            return value;
        }        
        #endregion
    }
}
