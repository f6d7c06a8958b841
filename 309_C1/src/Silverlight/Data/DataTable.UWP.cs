/*
 * Holds a column list and a row collection for a table, tracks whether rows changed since the last
 * accept, and enforces an optional single-column primary key plus non-null and MaxLength rules.
 * NewRow builds a Detached row and fills its defaults and auto-increment values; adding it to Rows
 * is left to the caller, where DataRowCollection checks constraints. Row state changes set
 * HasChanges, and AcceptChanges and GetChanges work from that state together with the deleted-row
 * list kept by Rows. Switching EnforceConstraints back on rescans every row and throws, leaving
 * enforcement off, if any rule is broken.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.Silverlight.Data
{
    public interface IIndexList
    {
        bool InsertItem(object item);
    }
    /// <summary>
    /// A list kept sorted by the default comparer of T. InsertItem reports a duplicate instead of
    /// adding it, which is how EnableConstraints finds repeated primary key values.
    /// </summary>
    internal class IndexList<T> : List<T>, IIndexList
    {
        bool InsertItem(T item)
        {
            int position = BinarySearch(item);
            // A non-negative result means an equal item is already present.
            if (position >= 0)
            {
                return false;
            }
            // When the item is absent, BinarySearch returns the bitwise complement of the
            // insertion point. Inserting 2 into [1,3] gives ~1, so position becomes 1 and the list
            // becomes [1,2,3].
            position = ~position;
            Insert(position, item);
            return true;
        }

        /// <summary>
        /// Entry point for callers that only know the key type at run time; the item must be
        /// castable to T.
        /// </summary>
        public bool InsertItem(Object item)
        {
            return InsertItem((T)item);
        }
    }
    internal class DataTable : NamedObject
    {
        #region Fields
        DataColumnList _columns;
        DataRowCollection _rows;
        DataColumn _pk;
        bool _hasChanges;

        bool _caseSensitive;
        bool _caseSensitiveUserSet;
        CultureInfo _culture;
        bool _cultureUserSet;
        CompareInfo _compareInfo;

        /// <summary>
        /// The handlers are held in explicit fields so NeedColumnChangeEvents can tell whether any
        /// subscriber exists.
        /// </summary>
        DataColumnChangeEventHandler _onColumnChangedDelegate;
        DataColumnChangeEventHandler _onColumnChangingDelegate;
        #endregion
        #region Events
        public event DataColumnChangeEventHandler ColumnChanging
        {
            add
            {
                _onColumnChangingDelegate += value;
            }
            remove
            {
                _onColumnChangingDelegate -= value;
            }
        }
        public event DataColumnChangeEventHandler ColumnChanged
        {
            add
            {
                _onColumnChangedDelegate += value;
            }
            remove
            {
                _onColumnChangedDelegate -= value;
            }
        }

        protected internal virtual void OnColumnChanging(DataColumnChangeEventArgs e)
        {
            if (_onColumnChangingDelegate != null)
            {
                _onColumnChangingDelegate(this, e);
            }
        }
        protected internal virtual void OnColumnChanged(DataColumnChangeEventArgs e)
        {
            if (_onColumnChangedDelegate != null)
            {
                _onColumnChangedDelegate(this, e);
            }
        }

        /// <summary>
        /// DataRow.SetValue checks this before creating event arguments, so writes with no
        /// subscribers skip both events.
        /// </summary>
        internal bool NeedColumnChangeEvents
        {
            get
            {
                return _onColumnChangingDelegate != null || _onColumnChangedDelegate != null;                
            }
        }
        #endregion
        bool _enforceConstraints = true;
        #region Construction

        public DataTable() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the DataTable class with the specified table name.
        /// </summary>
        public DataTable(string tableName)
        {
            _enforceConstraints = true;
            // The current culture is captured once here; CompareInfo is later derived from it.
            _culture = CultureInfo.CurrentCulture;
            // Both collections get a back-reference to this table: the column list uses it to set
            // each added column's Table, and the row collection uses it to check row ownership.
            _columns = new DataColumnList(this);
            _rows = new DataRowCollection(this);
            Name = tableName;
            
            _columns.CollectionChanged += new NotifyCollectionChangedEventHandler(_columns_CollectionChanged);
        }



        #endregion Construction

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the DataTable.
        /// </summary>
        public string TableName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        /// <summary>
        /// Gets the collection of columns that belong to this table.
        /// </summary>
        public DataColumnList Columns
        {
            get
            {
                return _columns;
            }
        }        
        /// <summary>
        /// Gets the collection of rows that belong to this table.
        /// </summary>
        public DataRowCollection Rows
        {
            get
            {
                return _rows;
            }
        }

        /// <summary>
        /// Gets or sets the column that functions as the primary key for the data table.
        /// </summary>
        public DataColumn PrimaryKey
        {
            get
            {
                return _pk;
            }
            set
            {
                // Assigning a key does not re-check existing rows; duplicates already present are
                // only found when EnforceConstraints is switched back on.
                _pk = value;
            }
        }
        #endregion

        #region Public Methods
        #region New rows
        /// <summary>
        /// Creates a new DataRow with the same schema as the table.
        /// </summary>
        /// <returns>A DataRow with the same schema as the table.</returns>
        public virtual DataRow NewRow()
        {                        
            // Passing true uses up the next auto-increment value of each AutoIncrement column; the
            // row stays Detached until it is added to Rows.
            return NewRow(true);
        }
        #endregion

        #region AcceptChanges, BeginLoadData, EndLoadData, GetChanges
        /// <summary>
        /// Commits all the changes made to this table since the last time
        /// System.Data.DataTable.AcceptChanges was called.
        /// </summary>        
        public void AcceptChanges()
        {
            // Every live row becomes Unchanged and the deleted list is emptied, so removed rows no
            // longer appear in GetChanges.
            foreach (DataRow row in Rows)
            {
                row.SetRowState(DataRowState.Unchanged);
            }
            Rows.DeletedRows.Clear();

            _hasChanges = false;
        }
        /// <summary>
        /// Gets a copy of the DataTable that contains all changes made to it since it was last loaded
        /// </summary>
        /// <param name="state">A One of the <see cref="DataRowState"/> values.</param>
        /// <returns>A DataTable.</returns>
        public DataTable GetChanges(DataRowState state)
        {                        
            // A request that includes Unchanged always goes ahead, because unchanged rows can
            // exist while HasChanges is false.
            if (!_hasChanges && (state & DataRowState.Unchanged) == 0)
            {                
                return null;
            }
            // The clone shares this table's column list and primary key column rather than copying
            // them, so column settings and auto-increment counters are the same objects in both
            // tables.
            var clone = new DataTable(Name);
            clone._columns = Columns;
            clone.PrimaryKey = PrimaryKey;
            foreach (var r in Rows)
            {
                // States are flags, so a row matches when its state shares any bit with the
                // request; Added|Modified picks up Added and Modified rows but not Unchanged ones.
                if ((r.RowState & state) != 0)
                {
                    clone.AddRowClone(r);
                }
            }
			if ((state & DataRowState.Deleted) != 0)
            {
                foreach (var r in Rows.DeletedRows)
                {
                    // Deleted rows are copied from the deleted list and then marked Deleted in the
                    // clone; in this table they remain Detached.
                    clone.AddRowClone(r).SetRowState(DataRowState.Deleted);                    
                }
            }

            // An empty result is returned as null rather than as an empty table.
            if (0 >= clone.Rows.Count)
            {                
                return null;
            }            
            return clone;
        }
        /// <summary>
        /// Gets a copy of the DataTable containing all changes made to it since it was last loaded or AcceptChanges was called.
        /// </summary>
        /// <returns>A copy of the DataTable containing all changes made to it since it was last loaded.</returns>
        public DataTable GetChanges()
        {
            // After one row is added and another removed, both appear: the first as Added and the
            // second as Deleted.
            return GetChanges(DataRowState.Added | DataRowState.Modified | DataRowState.Deleted);
        }
        
        /// <summary>
        /// 	Turns off change notifications while loading data.
        /// </summary>        
        public void BeginLoadData()
        {
            // Only change notifications are held back; rows and columns are still added and
            // removed. Each call must be paired with EndLoadData.
            Rows.BeginUpdate();
            Columns.BeginUpdate();
        }
        /// <summary>
        /// Ends loading data.
        /// </summary>
        public void EndLoadData()
        {
            // Each collection raises a single Reset once its update count returns to zero.
            Rows.EndUpdate();
            Columns.EndUpdate();            
        }
        /// <summary>
        /// Creates a new row of DataRow type using the specified DataRowBuilder.
        /// </summary>
        /// <param name="builder">A DataRowBuilder.</param>
        /// <returns>A new DataRow of DataRow type.</returns>
        protected virtual DataRow NewRowFromBuilder(DataRowBuilder builder)
        {            
            // Subclasses can override this to return a derived row type; NewRow sets the table and
            // the state afterwards.
            return new DataRow(builder);
        }
        #endregion AcceptChanges, BeginLoadData, EndLoadData, GetChanges
        #region EnforceConstraints

        /// <summary>
        /// Gets or sets a value indicating whether constraint rules are observed when attempting any update operation.
        /// </summary>
        public bool EnforceConstraints
        {
            get
            {
                return _enforceConstraints;
            }
            set
            {
                // Turning enforcement on validates the existing rows first; turning it off never
                // throws.
                if (_enforceConstraints != value)
                {
                    if (value)
                    {
                        // On a violation EnableConstraints sets the field to false itself and
                        // throws before the assignment below runs, so enforcement stays off.
                        EnableConstraints();
                    }
                    _enforceConstraints = value;
                }
            }
        }

        internal void EnableConstraints()
        {            
            bool constarintsViolated = false;
            if (_pk != null)
            {                                
                // A sorted list typed to the key column's DataType collects the key values, and
                // the first value already present marks a violation. With keys 3, 1, 3, the third
                // insert finds 3 and stops the scan.
                var idxType = typeof(IndexList<>).MakeGenericType(_pk.DataType);
                var idx = Activator.CreateInstance(idxType) as IIndexList;
                foreach (DataRow row in Rows)
                {
                    if (!idx.InsertItem(row[_pk]))
                    {
                        constarintsViolated = true;
                        break;
                    }
                }               
            }
            foreach (DataColumn column in Columns)
            {
                // The row scan for each non-nullable column stops at its first null, but the outer
                // loop still goes on through the other columns.
                if (!column.AllowDBNull)
                {
                    foreach (DataRow row in Rows)
                    {
                        if (row[column] == null)
                        {
                            constarintsViolated = true;
                            break;
                        }
                    }
                }
                if(column.MaxLength >= 0)
                {
                    // Reached only for a non-negative MaxLength, where IsMaxLengthViolated reports
                    // whether any stored string is longer than the limit.
                    if (column.IsMaxLengthViolated())
                    {
                        constarintsViolated = true;                        
                    }
                }                
            }
            if (constarintsViolated)
            {
                // The field is set directly, not through the property, so a failed enable leaves
                // enforcement off.
                _enforceConstraints = false;
                throw new ArgumentException("Failed to enable constraints. One or more rows contain values violating non-null, unique, or foreign-key constraints.");
            }            
        }
        #endregion EnforceConstraints
        #endregion Public Methods
        #region Protected/Internal methods
        internal DataRow NewRow(bool increment)
        {
            // The table and the Detached state are set before any value is assigned, so SetValue
            // can reach the table's events and constraint flag and can skip the read-only check.
            DataRow row = NewRowFromBuilder(new DataRowBuilder(this));
            row.SetTable(this);
            row.SetRowState(DataRowState.Detached);
            foreach (DataColumn col in Columns)
            {
                // Defaults are written first, so an AutoIncrement column's generated value
                // replaces any default; with increment false, the default instead feeds the
                // counter check below.
                if (col.DefaultValue != null)
                {
                    row[col] = col.DefaultValue;
                }
                if (col.AutoIncrement)
                {
                    if (increment)
                    {
                        // With seed 10 and step 5 and no earlier rows, the first row gets 10 and
                        // the next gets 15, because the counter advances after each use.
                        row[col] = col.AutoIncrementValue;
                        col.AutoIncrementValue += col.AutoIncrementStep;
                    }
                    else
                    {
                        var value = row[col];
                        // This runs before any values are copied, so the value read is the column
                        // default, if any. With no default the candidate is the step itself: step
                        // 1 raises a counter of 0 to 1 and leaves a counter of 5 alone.
                        int nextAutoInc = value == null ? col.AutoIncrementStep : (int)value + col.AutoIncrementStep;
                        if (nextAutoInc > col.AutoIncrementValue)
                        {
                            col.AutoIncrementValue = nextAutoInc;
                        }
                    }
                }
            }
            return row;
        }
        internal bool HasChanges
        {
            get
            {
                return _hasChanges;
            }
            set
            {
                _hasChanges = value;
            }
        }
        internal void AcceptChanges(DataRow row)
        {

            // A row that is already Unchanged needs no work and leaves HasChanges as it is.
            if (row.RowState == DataRowState.Unchanged)
                return;

            var deletedRows = Rows.DeletedRows;
            if (deletedRows.Contains(row))
            {
                deletedRows.Remove(row);
            }
            row.SetRowState(DataRowState.Unchanged);

            // HasChanges is recomputed: it stays true while any deleted row remains or any live
            // row is Added or Modified.
            bool changes = deletedRows.Count > 0;
            if (!changes)
            {
                foreach (DataRow r in Rows)
                {
                    if (r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified)
                    {
                        changes = true;
                        break;
                    }
                }
            }
            _hasChanges = changes;
        }
        #endregion Protected/Internal methods
        #region Helper methods
        /// <summary>
        /// Called by GetChanges on the clone table. The new row is built with increment false so
        /// copying does not use up auto-increment values.
        /// </summary>
        DataRow AddRowClone(DataRow dr)
        {
            var row = NewRow(false);

            var values = dr.ItemArray;
            for (int j = 0; j < values.Length; ++j)
            {
                try
                {
                    // A value that throws when written, such as one longer than MaxLength while
                    // constraints are enforced, is skipped and the remaining columns are still
                    // copied.
                    row[j] = values[j];
                }
                catch { }
            }
            // Add with a single DataRow inserts that row directly, which runs the clone table's
            // key, null and MaxLength checks and sets the row to Added; the next line then
            // restores the source row's state.
            Rows.Add(row);
            row.SetRowState(dr.RowState);            
            return row;
        }
        private CompareInfo CompareInfo
        {
            get
            {
                // The comparer is taken from the captured culture on first use and cached.
                if (_compareInfo == null)
                {
                    _compareInfo = _culture.CompareInfo;
                }
                return _compareInfo;
            }
        }
        #endregion Helper methods

        void _columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
    }
}
