// The pivot engine that 029's pivot classes (fields, field lists, keys, filters, the data view, the cube field and
// the MDX builder) are built around. It stands in no part: written from those callers, with the members they call,
// and the data source that a pivot is taken over. Its behaviour follows the older engine of the same design that
// the project holds under other names (229's C1OlapEngine: the field lists, the tally of every row and column key,
// the output table with grand totals).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using C1.FlexPivot.Internal;
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.FlexPivot
{
    /// <summary>
    /// Summarizes the items of a data source into a pivot table: the values of the <see cref="ValueFields"/>,
    /// aggregated by each field's <see cref="C1FlexPivotField.Subtotal"/>, for each combination of the values of
    /// the <see cref="RowFields"/> and <see cref="ColumnFields"/>, over the items that pass the field filters.
    /// </summary>
    public class C1FlexPivotEngine
    {
        IEnumerable _dataSource;
        readonly C1FlexPivotFieldList _fields, _rowFields, _columnFields, _valueFields, _filterFields;
        readonly C1FlexPivotFieldList[] _pivotLists;
        readonly DataTable _table = new DataTable();
        readonly Dictionary<DataRow, C1FlexPivotKey> _rowKeys = new Dictionary<DataRow, C1FlexPivotKey>();
        readonly Dictionary<C1FlexPivotKey, Dictionary<C1FlexPivotKey, C1FlexPivotTally>> _tallies =
            new Dictionary<C1FlexPivotKey, Dictionary<C1FlexPivotKey, C1FlexPivotTally>>();
        int _updating;
        bool _dirty, _validating;

        // The OLAP cube a cube field and the MDX commands work over (Analysis Services).
        internal AdomdConnection _connection;
        internal string _cubeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexPivotEngine"/> class.
        /// </summary>
        public C1FlexPivotEngine()
        {
            SyncRoot = new object();
            _fields = new C1FlexPivotFieldList(this);
            _rowFields = new C1FlexPivotFieldList(this);
            _columnFields = new C1FlexPivotFieldList(this);
            _valueFields = new C1FlexPivotFieldList(this);
            _filterFields = new C1FlexPivotFieldList(this);
            _pivotLists = new[] { _rowFields, _columnFields, _valueFields, _filterFields };
            _fields.ListChanged += Lists_ListChanged;
            foreach (var list in _pivotLists)
                list.ListChanged += Lists_ListChanged;
        }

        /// <summary>
        /// Gets or sets the items to summarize; the fields are made from their properties.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return _dataSource; }
            set
            {
                if (value == _dataSource)
                    return;
                var coll = _dataSource as INotifyCollectionChanged;
                if (coll != null)
                    coll.CollectionChanged -= DataSource_CollectionChanged;
                var bl = _dataSource as IBindingList;
                if (bl != null)
                    bl.ListChanged -= DataSource_ListChanged;
                _dataSource = value;
                coll = _dataSource as INotifyCollectionChanged;
                if (coll != null)
                    coll.CollectionChanged += DataSource_CollectionChanged;
                bl = _dataSource as IBindingList;
                if (bl != null)
                    bl.ListChanged += DataSource_ListChanged;
                GetFieldsFromDataSource();
            }
        }

        /// <summary>Gets all the fields of the data source.</summary>
        public C1FlexPivotFieldList Fields { get { return _fields; } }

        /// <summary>Gets the fields whose values make the pivot table's rows.</summary>
        public C1FlexPivotFieldList RowFields { get { return _rowFields; } }

        /// <summary>Gets the fields whose values make the pivot table's columns.</summary>
        public C1FlexPivotFieldList ColumnFields { get { return _columnFields; } }

        /// <summary>Gets the fields that are aggregated into the pivot table's cells.</summary>
        public C1FlexPivotFieldList ValueFields { get { return _valueFields; } }

        /// <summary>Gets the fields that only filter the items.</summary>
        public C1FlexPivotFieldList FilterFields { get { return _filterFields; } }

        /// <summary>
        /// Gets the pivot table: a string column for each row field, then a column of aggregates for each
        /// column key and value field; a row for each row key. Keys with fewer values than fields are the
        /// grand totals.
        /// </summary>
        public DataTable FlexPivotTable { get { return _table; } }

        /// <summary>Gets the object that serializes the commands sent to the cube.</summary>
        public object SyncRoot { get; private set; }

        internal C1FlexPivotFieldList[] PivotLists { get { return _pivotLists; } }

        bool IsViewDefined
        {
            get { return _valueFields.Count > 0 && (_rowFields.Count > 0 || _columnFields.Count > 0); }
        }

        /// <summary>Suspends the updates of the pivot table until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>Resumes the updates, updating the pivot table if anything changed meanwhile.</summary>
        public void EndUpdate()
        {
            _updating = Math.Max(0, _updating - 1);
            if (_updating == 0 && _dirty)
                Update();
        }

        /// <summary>
        /// Recalculates the pivot table from the data source (deferred inside BeginUpdate/EndUpdate).
        /// </summary>
        public void Update()
        {
            if (_updating > 0)
            {
                _dirty = true;
                return;
            }
            _dirty = false;
            _tallies.Clear();
            if (_dataSource != null)
            {
                foreach (var fld in _fields)
                    fld.Values.Clear();
                foreach (var item in _dataSource)
                {
                    foreach (var fld in _fields)
                    {
                        var value = fld.GetValue(item);
                        if (value != null)
                            fld.Values.Add(value);
                    }
                    if (IsViewDefined && PassesFilters(item))
                        Tally(item);
                }
            }
            UpdateTable();
        }

        // Adds the item to the tally of its row key and each column key, at full depth and at depth 0
        // (the grand totals).
        void Tally(object item)
        {
            for (int ri = 0; ri <= _rowFields.Count; ri += Math.Max(1, _rowFields.Count))
            {
                var rowKey = new C1FlexPivotKey(_rowFields, ri, item);
                Dictionary<C1FlexPivotKey, C1FlexPivotTally> cols;
                if (!_tallies.TryGetValue(rowKey, out cols))
                    _tallies[rowKey] = cols = new Dictionary<C1FlexPivotKey, C1FlexPivotTally>();
                for (int ci = 0; ci <= _columnFields.Count; ci += Math.Max(1, _columnFields.Count))
                {
                    for (int vi = 0; vi < _valueFields.Count; vi++)
                    {
                        var colKey = new C1FlexPivotKey(_columnFields, ci, _valueFields, vi, item);
                        C1FlexPivotTally tally;
                        if (!cols.TryGetValue(colKey, out tally))
                            cols[colKey] = tally = new C1FlexPivotTally();
                        tally.AddValue(_valueFields[vi].GetValue(item), _valueFields[vi].GetWeight(item));
                    }
                }
            }
        }

        bool PassesFilters(object item)
        {
            foreach (var fld in _fields)
            {
                if (fld.ParentList != null && fld.Filter.IsActive && !fld.Filter.Apply(fld.GetValue(item)))
                    return false;
            }
            return true;
        }

        void UpdateTable()
        {
            var dt = _table;
            dt.BeginLoadData();
            dt.Rows.Clear();
            dt.Columns.Clear();
            dt.DefaultView.Sort = null;
            _rowKeys.Clear();
            if (IsViewDefined)
            {
                var rowKeys = new ValueSet<C1FlexPivotKey>();
                var colKeys = new ValueSet<C1FlexPivotKey>();
                foreach (var pair in _tallies)
                {
                    rowKeys.Add(pair.Key);
                    foreach (var k in pair.Value.Keys)
                        colKeys.Add(k);
                }
                rowKeys.Sort();
                colKeys.Sort();
                foreach (var fld in _rowFields)
                    dt.Columns.Add(fld.Name, typeof(string));
                foreach (var key in colKeys)
                    dt.Columns.Add(key.ToString(), typeof(double)).DefaultValue = 0.0;
                foreach (var rowKey in rowKeys)
                {
                    var row = dt.NewRow();
                    _rowKeys[row] = rowKey;
                    for (int i = 0; i < rowKey.Values.Length; i++)
                        row[i] = rowKey.GetFormattedValue(i);
                    foreach (var pair in _tallies[rowKey])
                        row[pair.Key.ToString()] = pair.Value.GetAggregate(pair.Key.ValueField.Subtotal);
                    dt.Rows.Add(row);
                }
            }
            dt.EndLoadData();
        }

        /// <summary>
        /// Gets the rows of the pivot table that hold totals, which keep their place when the table is sorted.
        /// </summary>
        internal Dictionary<DataRow, bool> GetTotalRows()
        {
            var rows = new Dictionary<DataRow, bool>();
            foreach (DataRow row in _table.Rows)
            {
                C1FlexPivotKey key;
                if (!_rowKeys.TryGetValue(row, out key) || key.Values.Length < _rowFields.Count)
                    rows[row] = true;
            }
            return rows;
        }

        /// <summary>
        /// Gets the distinct values of a field over the first <paramref name="maxItems"/> items of the data source,
        /// at most <paramref name="maxValues"/> of them, sorted; null with the exception when the items can't be read.
        /// </summary>
        public List<object> GetUniqueValues(C1FlexPivotField field, out Exception ex, int maxItems, int maxValues)
        {
            ex = null;
            var values = new ValueSet<object>();
            try
            {
                if (_dataSource != null)
                {
                    int n = 0;
                    foreach (var item in _dataSource)
                    {
                        if (n++ >= maxItems || values.Count >= maxValues)
                            break;
                        var value = field.GetValue(item);
                        if (value != null)
                            values.Add(value);
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
                return null;
            }
            var list = new List<object>(values);
            try { list.Sort(); }
            catch (InvalidOperationException) { }
            return list;
        }

        // The fields are the item properties that can be grouped or aggregated (no arrays, lists or images),
        // sorted by name.
        void GetFieldsFromDataSource()
        {
            BeginUpdate();
            foreach (var list in _pivotLists)
                list.Clear();
            _fields.Clear();
            PropertyDescriptorCollection props = null;
            if (_dataSource is ITypedList)
                props = ((ITypedList)_dataSource).GetItemProperties(null);
            if (props == null && _dataSource != null)
            {
                foreach (var item in _dataSource)
                {
                    props = TypeDescriptor.GetProperties(item);
                    break;
                }
            }
            if (props != null)
            {
                var list = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor pd in props)
                {
                    var type = pd.PropertyType;
                    if (!type.IsArray && !typeof(System.Drawing.Image).IsAssignableFrom(type) && !typeof(IList).IsAssignableFrom(type))
                        list.Add(pd);
                }
                list.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
                foreach (var pd in list)
                    _fields.Add(new C1FlexPivotField(this, pd));
            }
            EndUpdate();
        }

        void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            Update();
        }

        // A field is in one pivot list at a time (added to another, it leaves the first), only once, and only if
        // it is one of the engine's fields; a list keeps at most its MaxItems, the field just added staying.
        void Lists_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_validating)
                return;
            try
            {
                _validating = true;
                var list = (C1FlexPivotFieldList)sender;
                C1FlexPivotField added = e.ListChangedType == ListChangedType.ItemAdded ? list[e.NewIndex] : null;
                foreach (var lst in _pivotLists)
                {
                    for (int i = lst.Count - 1; i >= 0; i--)
                    {
                        var fld = lst[i];
                        if (!_fields.Contains(fld) || lst.IndexOf(fld) < i || (fld == added && lst != list))
                            lst.RemoveAt(i);
                    }
                    int max = lst.MaxItems < 0 ? int.MaxValue : lst.MaxItems;
                    while (lst.Count > max)
                    {
                        int i = lst.Count - 1;
                        if (lst[i] == added && i > 0)
                            i--;
                        lst.RemoveAt(i);
                    }
                }
            }
            finally
            {
                _validating = false;
            }
            Update();
        }
    }
}
