/*
 * Presents a TableImpl as a read-only, sortable list for data binding, and as a forward-only
 * IDataReader. Sorting builds an index from one column or from a MultiColumn, executes it, and
 * stores a projection of every table column; GetValue then reads through those projections. A
 * descending single-column sort is handled by reversing positions: GetItem, Find and the
 * enumerator translate between view position i and raw row Table.Count-1-i. A positive view limit
 * caps how many rows are exposed, and the reader's field accessors all go through GetItem at the
 * cursor position that Read advances. Deleting the table through its metadata clears the view and
 * raises a Reset notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Implements IDataReader and IList for use with DataGrids and the like.
    /// </summary>
    internal partial class TableView : IDataList, IDataReader, IList, ITypedList, IBindingListView
    {
        /// <summary>
        /// Initializes a new instance of an TableView.
        /// </summary>
        internal TableView(TableImpl table, int viewLimit = 0)
            : base()
        {
            // Starts with an empty sort list and no projections, so GetValue reads table columns
            // directly until a sort is applied; position -1 places the reader cursor before the
            // first row, as Read expects.
            _sorts = new ListSortDescriptionCollection();
            _projections = new Dictionary<ColumnImpl, ColumnImpl>();
            _position = -1;
            // A limit of zero or less means no limit; see GetViewCount.
            _viewLimit = viewLimit;
            Table = table;
            // The view listens for table deletions through the shared metadata, and the finalizer
            // removes this handler.
            table.Meta.TableDeleted += Metadata_TableDeleted;
        }

        private void Metadata_TableDeleted(object sender, TableDeletedEventArgs e)
        {
            // A null table name is treated as matching every table, so this view resets as well.
            if (e.TableName == null || e.TableName == Table.Name)
            {
                Table.Clear();
                // Only the schema's columns are cleared; the cached DataTable instance is kept, so
                // GetSchemaTable returns it afterwards rather than rebuilding it.
                if (_schemaTable != null)
                    _schemaTable.Columns.Clear();
                ((IDataReader)this).Close();
                // Reset tells bound controls to reread the whole list.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
            }
        }
        ~TableView()
        {
            Table.Meta.TableDeleted -= Metadata_TableDeleted;
        }
        #region IDataList interface
        long IDataList.Size
        {
            // Reports the full table row count, not the limited view count that GetItem checks
            // against.
            get { return Table.Count; }
        }
        IDataRecord IDataList.GetItem(long index)
        {
            // Bounds are checked against the view count, so with a limit of 3 on 10 rows only
            // indices 0 to 2 are valid.
            if (index < 0 || index >= GetViewCount())
                throw new ArgumentOutOfRangeException();
            if (sortDescending)
                index = Table.Count - 1 - index;
            return new TableItem(this, index);
        }
        int IDataList.ViewLimit
        {
            get { return _viewLimit; }
            set
            {
                // Setting the same limit again raises no notification.
                if (_viewLimit == value)
                    return;
                _viewLimit = value;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1, -1));
            }
        }
        #endregion
        #region IList interface
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The enumerator receives the current sort direction and keeps it, so a later sort
            // change does not affect an enumeration already in progress.
            return new DataEngineTableEnumerator(this, sortDescending);
        }

        int ICollection.Count
        {
            get { return GetViewCount(); }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Fails before writing anything if the space remaining from index is smaller than the
            // view count.
            if (array.Length - index < GetViewCount())
                throw new OverflowException();

            // Copies in enumeration order, which already follows the descending reversal and the
            // view limit.
            foreach (var item in this)
                array.SetValue(item, index++);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // Locking is done on the underlying table.
            get { return Table; }
        }
        #endregion

        object IList.this[int index]
        {
            // Goes through GetItem, so the index is bounds-checked and reversed when descending.
            get { return ((IDataList)this).GetItem(index); }
            set { throw new NotSupportedException(); }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }
        #region search index for IList.Contains/IndexOf
        bool IList.Contains(object value)
        {
            // Scans through IndexOf, so the cost grows with the view count.
            return ((IList)this).IndexOf(value) != -1;
        }

        int IList.IndexOf(object value)
        {
            // When descending, the indexer maps each view position to its raw row.
            if (sortDescending)
            {
                for (var i = 0; i < GetViewCount(); i++)
                {
                    if (((IList)this)[i].Equals(value))
                        return i;
                }
                return -1;
            }
            // Both branches scan view positions through the indexer, and each comparison uses the
            // Equals of the item it returns.
            for (var i = 0; i < GetViewCount(); i++)
            {
                if (((IList)this)[i].Equals(value))
                    return i;
            }
            return -1;
        }
        #endregion
        #region IBindingList interface
        bool IBindingList.AllowEdit
        {
            get { return false; }
        }

        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        bool IBindingList.AllowRemove
        {
            get { return false; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return true; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return true; }
        }

        public event ListChangedEventHandler ListChanged;
        #region Not supported IBindingList methods and properties
        object IBindingList.AddNew()
        {
            throw new NotSupportedException();
        }

        bool IBindingList.IsSorted
        {
            // Only the sort list decides this; the descending flag alone does not count.
            get { return _sorts.Count > 0; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            // Reports descending only through the flag, which ApplySort clears for multi-column
            // sorts.
            get { return sortDescending ? ListSortDirection.Descending : ListSortDirection.Ascending; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                if (_sorts.Count == 0)
                    return null;
                // With several sort columns, only the first is reported.
                return _sorts[0].PropertyDescriptor;
            }
        }

        /// <summary>
        /// Does nothing; Find takes its search index from the column itself.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }
        #endregion

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            var sd = new ListSortDescription(property, direction);
            // Set here and set again by the view-level ApplySort from the same description.
            sortDescending = sd.SortDirection == ListSortDirection.Descending;
            var l = new ListSortDescriptionCollection(new[] { sd });
            ((IBindingListView)this).ApplySort(l);
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            // The column's index is looked up only when the searched column changes;
            // _searchColName is set after the null check, so a failed lookup is retried on the
            // next call.
            if (_searchColName != property.Name)
                _searchIndex = GetColumn(property).Index;
            if (_searchIndex == null)
                throw new Exception("Column does not exist: " + property.Name);
            _searchColName = property.Name;
            // When descending, the visible rows are the last viewCount raw rows, so the search
            // covers [Count - viewCount, Count); for example, 10 rows with a limit of 3 search
            // rows 7 to 9.
            var start = sortDescending ? Table.Count - GetViewCount() : 0;
            var end = sortDescending ? Table.Count : GetViewCount();
            var result = (int)Utils.FindFirst(key, _searchIndex.Values, start, end);
            // Converts a non-negative result r to end - 1 - r, the inverse of the mapping in
            // GetItem: with end 10, r 8 gives view index 1.
            if (sortDescending && result >= 0)
                result = (int)end - 1 - result;
            return result;
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveSort()
        {
            // The flag is cleared first because the view-level ApplySort leaves it unchanged when
            // given an empty list.
            sortDescending = false;
            ((IBindingListView)this).ApplySort(new ListSortDescriptionCollection());
        }
        #endregion
        #region ITypedList interface
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Creates one descriptor per table column; listAccessors is ignored.
            var result = Table.Columns.Select(col => new DataEnginePropertyDescriptor(this, col));
            return new PropertyDescriptorCollection(result.Cast<PropertyDescriptor>().ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "DataEngine.TableView";
        }
        #endregion



        #region IBindingListView interface
        string IBindingListView.Filter
        {
            // Filtering is not supported: the filter always reads as empty, and setting it throws.
            get { return ""; }
            set { throw new NotSupportedException(); }
        }

        ListSortDescriptionCollection IBindingListView.SortDescriptions
        {
            get { return _sorts; }
        }

        bool IBindingListView.SupportsFiltering
        {
            get { return false; }
        }

        bool IBindingListView.SupportsAdvancedSorting
        {
            get { return true; }
        }

        void IBindingListView.ApplySort(ListSortDescriptionCollection sorts)
        {
            // Compared by reference, so passing the collection that is already current does
            // nothing and raises no notification.
            if (sorts == _sorts)
                return;
            _sorts = sorts;
            // Old projections belong to the previous index and are discarded before a new one is
            // built.
            _projections.Clear();
            // A null or empty list removes the index, so GetValue falls back to the table's own
            // columns; sortDescending is left as it is.
            if (_sorts == null || _sorts.Count == 0)
                _index = null;
            else if (_sorts.Count == 1)
            {
                // A single column uses that column's own index, and descending order is then
                // handled by position reversal in this class.
                _index = GetColumn(_sorts[0].PropertyDescriptor).Index;
                sortDescending = _sorts[0].SortDirection == ListSortDirection.Descending;
            }
            else
            {
                // Several columns are combined into a MultiColumn whose index covers all of them;
                // sortDescending is cleared so this view applies no reversal.
                var cols = new ColumnImpl[_sorts.Count];
                for (var i = 0; i < _sorts.Count; i++)
                    cols[i] = GetColumn(_sorts[i].PropertyDescriptor);
                _index = new MultiColumn(cols).Index;
                sortDescending = false;
            }
            if (_index != null)
            {
                // The index is executed before any projections are requested from it.
                _index.Exec();
                foreach (var col in Table.Columns)
                    _projections.Add(col, _index.GetProjection(col, null));
            }
            // The notification carries the first sort column, or null when the sort was removed.
            OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, ((IBindingList)this).SortProperty));
        }

        void IBindingListView.RemoveFilter()
        {
        }
        #endregion

        internal virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Handlers run synchronously, on the caller's thread.
            if (ListChanged != null)
                ListChanged(this, e);
        }

        #region helper methods
        internal object GetValue(ColumnImpl col, long offset)
        {
            // With an index in place, the value is read from the column's projection rather than
            // from the column itself; a column without a projection throws.
            if (_index != null)
            {
                ColumnImpl projection;
                if (!_projections.TryGetValue(col, out projection))
                    throw new Exception("Internal error: Column has no projection");
                col = projection;
            }
            // Each read is bracketed by BeginRead and EndRead on the column that is actually read.
            col.BeginRead();
            object result = col.Read(offset);
            col.EndRead();
            return result;
        }

        internal int GetViewCount()
        {
            // For example, on 20 rows a limit of 0 gives 20, a limit of 5 gives 5, and a limit of
            // 50 gives 20.
            return _viewLimit <= 0 ? (int)Table.Count : Math.Min(_viewLimit, (int)Table.Count);
        }
        #endregion

        private ColumnImpl GetColumn(PropertyDescriptor property)
        {
            // Resolves the descriptor by name: the name is qualified with this table through
            // ColumnId, then looked up in the metadata by its full name.
            var id = new ColumnId(property.Name, Table);
            return Table.Meta.Find(id.FullName, (BaseQueryImpl)null, true);
        }

        #region IDataReader interface
        void IDataReader.Close()
        {
            // Only marks the reader closed, which IsClosed then reports.
            _closed = true;
        }

        int IDataReader.Depth
        {
            get { return 0; }
        }

        DataTable IDataReader.GetSchemaTable()
        {
            // Built once and cached; later calls return the same instance.
            if (_schemaTable != null)
                return _schemaTable;
            _schemaTable = new DataTable();
            _schemaTable.Columns.Add("name", typeof(string));
            _schemaTable.Columns.Add("type", typeof(string));
            _schemaTable.Columns.Add("caption", typeof(string));
            foreach (var col in Table.Columns)
                _schemaTable.Rows.Add(col.Name, col.DisplayType.ToString(), col.Info.DisplayName);
            return _schemaTable;
        }

        bool IDataReader.IsClosed
        {
            get { return _closed; }
        }

        bool IDataReader.NextResult()
        {
            // The view exposes a single result set.
            return false;
        }

        bool IDataReader.Read()
        {
            // Advances the cursor while a next row exists in the view: with 3 visible rows, Read
            // succeeds three times, leaving the cursor at 0, 1 and 2, then returns false.
            if (_position + 1 >= ((ICollection)this).Count)
                return false;
            _position++;
            return true;
        }

        int IDataReader.RecordsAffected
        {
            // -1 is the usual value for a reader that makes no changes.
            get { return -1; }
        }

        void IDisposable.Dispose()
        {
        }

        int IDataRecord.FieldCount
        {
            // Counts the table's columns by enumerating them on each call.
            get { return Table.Columns.Count(); }
        }

        bool IDataRecord.GetBoolean(int i)
        {
            // Every field accessor reads from a fresh item at the cursor; before the first Read
            // the cursor is -1, and GetItem throws ArgumentOutOfRangeException.
            return ((IDataList)this).GetItem(_position).GetBoolean(i);
        }

        byte IDataRecord.GetByte(int i)
        {
            return ((IDataList)this).GetItem(_position).GetByte(i);
        }

        long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return ((IDataList)this).GetItem(_position).GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        char IDataRecord.GetChar(int i)
        {
            return ((IDataList)this).GetItem(_position).GetChar(i);
        }

        long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return ((IDataList)this).GetItem(_position).GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        IDataReader IDataRecord.GetData(int i)
        {
            return ((IDataList)this).GetItem(_position).GetData(i);
        }

        string IDataRecord.GetDataTypeName(int i)
        {
            return ((IDataList)this).GetItem(_position).GetDataTypeName(i);
        }

        DateTime IDataRecord.GetDateTime(int i)
        {
            return ((IDataList)this).GetItem(_position).GetDateTime(i);
        }

        decimal IDataRecord.GetDecimal(int i)
        {
            return ((IDataList)this).GetItem(_position).GetDecimal(i);
        }

        double IDataRecord.GetDouble(int i)
        {
            return ((IDataList)this).GetItem(_position).GetDouble(i);
        }

        Type IDataRecord.GetFieldType(int i)
        {
            return ((IDataList)this).GetItem(_position).GetFieldType(i);
        }

        float IDataRecord.GetFloat(int i)
        {
            return ((IDataList)this).GetItem(_position).GetFloat(i);
        }

        Guid IDataRecord.GetGuid(int i)
        {
            return ((IDataList)this).GetItem(_position).GetGuid(i);
        }

        short IDataRecord.GetInt16(int i)
        {
            return ((IDataList)this).GetItem(_position).GetInt16(i);
        }

        int IDataRecord.GetInt32(int i)
        {
            return ((IDataList)this).GetItem(_position).GetInt32(i);
        }

        long IDataRecord.GetInt64(int i)
        {
            return ((IDataList)this).GetItem(_position).GetInt64(i);
        }

        string IDataRecord.GetName(int i)
        {
            return ((IDataList)this).GetItem(_position).GetName(i);
        }

        int IDataRecord.GetOrdinal(string name)
        {
            return ((IDataList)this).GetItem(_position).GetOrdinal(name);
        }

        string IDataRecord.GetString(int i)
        {
            return ((IDataList)this).GetItem(_position).GetString(i);
        }

        object IDataRecord.GetValue(int i)
        {
            return ((IDataList)this).GetItem(_position).GetValue(i);
        }

        int IDataRecord.GetValues(object[] values)
        {
            return ((IDataList)this).GetItem(_position).GetValues(values);
        }

        bool IDataRecord.IsDBNull(int i)
        {
            return ((IDataList)this).GetItem(_position).IsDBNull(i); ;
        }

        object IDataRecord.this[string name]
        {
            get { return ((IDataList)this).GetItem(_position)[name]; }
        }

        object IDataRecord.this[int i]
        {
            get { return ((IDataList)this).GetItem(_position)[i]; }
        }
        #endregion
        private DataEnginePropertyDescriptor CreatePropertyDescriptor(ColumnImpl col)
        {
            // Builds the same kind of descriptor that GetItemProperties creates for each column.
            return new DataEnginePropertyDescriptor(this, col);
        }
    }
    /// <summary>
    /// Walks the raw row positions of a TableView in view order, counting down from the last row
    /// when descending, and returns a TableItem for each.
    /// </summary>
    internal class DataEngineTableEnumerator : IEnumerator
    {
        private int _position;
        private TableView _tableView;
        private bool _sortDescending;

        public DataEngineTableEnumerator(TableView tableView, bool sortDescending)
        {
            // Overwritten by Reset below, which picks the start from the direction.
            _position = -1;
            _tableView = tableView;
            _sortDescending = sortDescending;
            ((IEnumerator)this).Reset();
        }
        #region IEnumerator Members
        bool IEnumerator.MoveNext()
        {
            // Steps down when descending, so with 10 rows and a limit of 3, positions 9, 8 and 7
            // pass the check and 6 ends the walk.
            _position += _sortDescending ? -1 : 1;
            if (_sortDescending)
                return _position >= _tableView.Table.Count - _tableView.GetViewCount()
                    && _position < _tableView.Table.Count;
            // Ascending walks from 0 up to the view count minus one.
            return _position >= 0
                && _position < _tableView.GetViewCount();
        }

        void IEnumerator.Reset()
        {
            // Starting at Table.Count makes the first MoveNext land on the last row; ascending
            // starts at -1, so the first step lands on row 0.
            _position = _sortDescending ? (int)_tableView.Table.Count : -1;
        }

        object IEnumerator.Current
        {
            // The raw position is passed as it is, matching the row GetItem would produce for the
            // same view index.
            get { return new TableItem(_tableView, _position); }
        }
        #endregion
    }
}
