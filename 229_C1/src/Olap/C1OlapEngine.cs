using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
#if SILVERLIGHT
using C1.Silverlight.Data;
#else
using System.Data;
#endif
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.IO;

namespace C1.Olap
{
	/// <summary>
	/// Provides data operations related to a C1OlapPage. 
	/// </summary>
	public partial class C1OlapEngine
	{
		IEnumerable _dataSource;
		C1OlapFieldList _fields, _rowFields, _columnFields, _filterFields, _valueFields;
		C1OlapFieldList[] _fieldLists;
        DataTable _olapTable;
		ShowTotals _showTotalsCols, _showTotalsRows;
        bool _showZeros = true, _showKeyColumns, _totalsBeforeData;
		int _updating;
		bool _validatingLists, _dirty, _dataChanged, _fieldsDirty;
		int _itemCount, _filteredItemCount;
		Dictionary<DataColumn, C1OlapKey> _columnKeys;
		Dictionary<DataRow, C1OlapKey> _rowKeys;
		Dictionary<C1OlapKey, KeyTallyDictionary> _tallies;
#if SILVERLIGHT
		ICollectionView _defaultView;
#else
		IBindingList _defaultView;
#endif

        #region ** initialization

		/// <summary>
		/// Initializes a new instance of a C1OlapEngine class.
		/// </summary>
		public C1OlapEngine()
		{
			_olapTable = new DataTable();
			_fields = new C1OlapFieldList(this);
			_rowFields = new C1OlapFieldList(this);
			_columnFields = new C1OlapFieldList(this);
			_valueFields = new C1OlapFieldList(this);
			_filterFields = new C1OlapFieldList(this);

			_valueFields.MaxItems = 1;
			_fieldLists = new C1OlapFieldList[] { _rowFields, _columnFields, _valueFields, _filterFields };

			_fields.ListChanged += _fields_ListChanged;
			_rowFields.ListChanged += _fields_ListChanged;
			_columnFields.ListChanged += _fields_ListChanged;
			_valueFields.ListChanged += _fields_ListChanged;
			_filterFields.ListChanged += _fields_ListChanged;

			_columnKeys = new Dictionary<DataColumn, C1OlapKey>();
			_rowKeys = new Dictionary<DataRow, C1OlapKey>();
			_tallies = new Dictionary<C1OlapKey, KeyTallyDictionary>();

			_showTotalsCols = ShowTotals.GrandTotals;
			_showTotalsRows = ShowTotals.GrandTotals;

		}
        #endregion

		#region ** object model

        /// <summary>
        /// Gets or sets the IEnumerable containing the data to be analyzed.
        /// </summary>
		public IEnumerable DataSource
		{
			get { return _dataSource; }
			set
			{
				if (value != _dataSource)
				{
					// unhook old data
					INotifyCollectionChanged coll = _dataSource as INotifyCollectionChanged;
					if (coll != null)
                    {
						coll.CollectionChanged -= _dataSource_ListChanged;
                    }
#if !SILVERLIGHT
					// Windows Forms data (a DataView, a BindingList) tells its changes through IBindingList
					var bl = _dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged -= _dataSource_BindingListChanged;
#endif

					// save new data, add events
					_dataSource = value;
					coll = _dataSource as INotifyCollectionChanged;
					if (coll != null)
                    {
						coll.CollectionChanged += _dataSource_ListChanged;
                    }
#if !SILVERLIGHT
					bl = _dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged += _dataSource_BindingListChanged;
#endif

					// recreate from data source
					_dataChanged = true;
					GetFieldsFromDataSource();
				}
			}
		}

		/// <summary>
		/// Gets a C1OlapFieldCollection containing all available fields.
		/// </summary>
		public C1OlapFieldList Fields
		{
			get { return _fields; }
		}
		/// <summary>
		/// Gets a C1OlapFieldCollection containing row fields.
		/// </summary>
		public C1OlapFieldList RowFields
		{
			get { return _rowFields; }
		}
		/// <summary>
		/// Gets a C1OlapFieldCollection containing column fields.
		/// </summary>
		public C1OlapFieldList ColumnFields
		{
			get { return _columnFields; }
		}
		/// <summary>
		/// Gets a C1OlapFieldCollection containing value fields.
		/// </summary>
		public C1OlapFieldList ValueFields
		{
			get { return _valueFields; }
		}
		/// <summary>
		/// Gets the first C1OlapField in the <see cref="ValueFields" /> collection.  This
		/// property is a convenient shortcut for quick access to the single value field 
		/// provided for compatibility with previous versions of the library.
		/// </summary>
		public C1OlapField ValueField
		{
			get { return _valueFields.Count > 0 ? _valueFields[0] : null; }
		}
		/// <summary>
		/// Transposes the <see cref="RowFields"/> and <see cref="ColumnFields"/> lists.
		/// </summary>
		public void TransposeFields()
		{
			var colFields = new List<C1OlapField>();
			var rowFields = new List<C1OlapField>();
			foreach (var fld in RowFields) rowFields.Add(fld);
			foreach (var fld in ColumnFields) colFields.Add(fld);
			try
			{
				BeginUpdate();
				RowFields.Clear();
				ColumnFields.Clear();
				foreach (var fld in rowFields) ColumnFields.Add(fld);
				foreach (var fld in colFields) RowFields.Add(fld);
			}
			finally
			{
				EndUpdate();
			}
		}
		/// <summary>
		/// Gets a collecion containing C1OlapField objects used to filter the data.
		/// </summary>
		public C1OlapFieldList FilterFields
		{
			get { return _filterFields; }
		}
		/// <summary>
		/// Gets a value indicating whether the view is properly defined.
		/// </summary>
		public bool IsViewDefined
		{
			get { return _valueFields.Count > 0 && (_rowFields.Count > 0 || _columnFields.Count > 0); }
		}
        /// <summary>
        /// Gets or sets whether rows subtotals/grand totals are displayed.
        /// </summary>
        public ShowTotals ShowTotalsRows
        {
            get { return _showTotalsRows; }
            set { if (value != _showTotalsRows) { _showTotalsRows = value; Update(); } }
        }
		/// <summary>
		/// Gets or sets whether columns subtotals/totals are displayed.
		/// </summary>
		public ShowTotals ShowTotalsColumns
		{
			get { return _showTotalsCols; }
			set { if (value != _showTotalsCols) { _showTotalsCols = value; Update(); } }
		}
		/// <summary>
		/// Gets or sets whether rows totals/subtotals are displayed.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use ShowTotalsRows instead.")]
		public bool ShowTotalsRow
		{
			get { return _showTotalsRows != ShowTotals.None; }
			set { if (value != ShowTotalsRow) { _showTotalsRows = value ? ShowTotals.GrandTotals : ShowTotals.None; Update(); } }
		}
		/// <summary>
		/// Gets or sets whether columns totals/subtotals are displayed.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use ShowTotalsColumns instead.")]
		public bool ShowTotalsColumn
		{
			get { return _showTotalsCols != ShowTotals.None; }
			set { if (value != ShowTotalsColumn) { _showTotalsCols = value ? ShowTotals.GrandTotals : ShowTotals.None; Update(); } }
		}
		/// <summary>
		/// Gets or sets whether the output should display key columns.
		/// </summary>
		public bool ShowKeyColumns
		{
			get { return _showKeyColumns; }
			set { if (value != _showKeyColumns) { _showKeyColumns = value; Update(); } }
		}
		/// <summary>
		/// Gets or sets whether the output should display zeros when there is no data.
		/// </summary>
		public bool ShowZeros
		{
			get { return _showZeros; }
			set { if (value != _showZeros) { _showZeros = value; Update(); } }
		}
		/// <summary>
		/// Gets or sets whether the totals rows and columns come before the data they total.
		/// </summary>
		public bool TotalsBeforeData
		{
			get { return _totalsBeforeData; }
			set { if (value != _totalsBeforeData) { _totalsBeforeData = value; Update(); } }
		}
		/// <summary>
		/// Gets the DataTable that contains the PivotTable data.
		/// </summary>
        public DataTable OlapTable
		{
			get { return _olapTable; }
		}
		/// <summary>
		/// Gets a collection view over the source data collection.
		/// </summary>
#if SILVERLIGHT
		public ICollectionView OlapDefaultView
#else
		public IBindingList OlapDefaultView
#endif
		{
			get
			{
				if (_defaultView == null)
                {
#if SILVERLIGHT
					_defaultView = new C1OlapCollectionView(this);
#else
					_defaultView = _olapTable.DefaultView;
#endif
                }
				return _defaultView;
			}
		}
        #endregion

		#region ** miscellaneous

        /// <summary>
        /// Gets an integer that shows the total number of data items read from the data source.
        /// </summary>
        /// <remarks>
        /// This value is the same as the count of items in the source collection or data reader.
        /// </remarks>
		public int ItemCount
		{
			get { return _itemCount; }
		}
        /// <summary>
        /// Gets an integer that shows how many items passed the filter criteria and were included
        /// in the analysis.
        /// </summary>
		public int FilteredItemCount
		{
			get { return _filteredItemCount; }
		}
		/// <summary>
		/// Returns a default title describing the current view.
		/// </summary>
		/// <returns>The title of the current page view.</returns>
		public string GetViewTitle()
		{
#if SILVERLIGHT
			string by = C1.Silverlight.Olap.Resources.Resources.By.ToLower();
			string and = C1.Silverlight.Olap.Resources.Resources.And.ToLower();
#else
			string by = C1.Win.Olap.Properties.Resources.TitleBy;
			string and = C1.Win.Olap.Properties.Resources.TitleAnd;
#endif

			return GetViewTitle(by, and);
		}
		/// <summary>
		/// Returns a default title describing the current view using the given localized strings.
		/// </summary>
		/// <param name="by">The word for "by".</param>
		/// <param name="and">The word for "and".</param>
		/// <returns>The localized title of the current page view.</returns>
		public string GetViewTitle(string by, string and)
		{
			var values = GetTitle(ValueFields);
			var rows = GetTitle(RowFields);
			var cols = GetTitle(ColumnFields);
			return string.Format("{0} {1} {2}{3}{4}",
				values,
				by, 
				rows,
				(rows.Length > 0 && cols.Length > 0) ? string.Format(" {0} ", and) : string.Empty,
				cols);
		}
		string GetTitle(C1OlapFieldList fields)
		{
			var sb = new StringBuilder();
			foreach (var fld in fields)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(fld.Caption);
			}
			return sb.ToString().Trim();
		}

	    #endregion

        #region ** updating

        /// <summary>
        /// Suspends recalculation of the pivot table until <see cref="EndUpdate" /> 
        /// is called.
        /// </summary>
        /// <remarks>
        /// BeginUpdate/EndUpdate allows you to make changes to the C1OlapEngine
        /// object's properties without causing the pivot table to be recalculated.
        /// BeginUpdate/BeginUpdate can be nested.
        /// </remarks>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Resumes recalculation of the pivot table previously suspended with the
        /// <see cref="BeginUpdate" /> method.
        /// </summary>
        public void EndUpdate()
        {
            // EndUpdate without a matching BeginUpdate clamps the counter at 0 instead of letting
            // it go negative and suppress all later updates.
            _updating--;
            if (_updating <= 0)
            {
                _updating = 0;
                if (_dirty)
                    Update();
            }
        }

        /// <summary>
        /// Occurs before the pivot table is updated.
        /// </summary>
        /// <remarks>
        /// You can use this event to perform last-minute changes to the fields or settings 
        /// before the pivot table is updated.  Changes you make to fields inside this event
        /// do not cause infinite recursion.
        /// </remarks>
        public event EventHandler Updating;
        /// <summary>
        /// Raises the <see cref="Updating" /> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> containing the event data.</param>
        protected virtual void OnUpdating(EventArgs e)
        {
            if (Updating != null)
                Updating(this, e);
        }

        /// <summary>
        /// Occurs after the pivot table has been updated.
        /// </summary>
		/// <remarks>
		/// You can use this event to react to pivot updates (for example, to update
		/// user interface elements that display the output table).
		/// </remarks>
        public event EventHandler Updated;
        /// <summary>
        /// Raises the <see cref="Updated" /> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> containing the event data.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
            if (Updated != null)
                Updated(this, e);
        }

        /// <summary>
        /// Occurs after the fields have been populated with data.
        /// </summary>
        /// <remarks>
        /// You may use this event to define view definitions (see <see cref="C1OlapPage.LoadViewDefinition"/>)
        /// such as aggregate types.
        /// </remarks>
        public event EventHandler LoadedFields;
        /// <summary>
        /// Raises the <see cref="LoadedFields" /> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> containing the event data.</param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null)
                LoadedFields(this, e);
        }
        #endregion

        #region ** pivot table calcs

        /// <summary>
        /// Updates the output data.
        /// </summary>
		/// <remarks>
		/// This method is called whenever you change the data source or one 
		/// of the view parameters (field lists, filter, show totals, etc). 
		/// The recalculation doesn't occur until you call EndUpdate, after you 
		/// make the changes. 
		/// </remarks>
		public void Update()
		{
			// Inside BeginUpdate/EndUpdate the recalculation is deferred; the dirty flag makes the
			// outermost EndUpdate run it once.
			if (_updating > 0)
			{
				_dirty = true;
				return;
			}

			// Updating is raised before the tallies are built; field changes made inside the
			// handler are deferred and picked up by this pass.
			_updating++;
			try
			{
				OnUpdating(EventArgs.Empty);
			}
			finally
			{
				_updating--;
			}

			_itemCount = _filteredItemCount = 0;
            // A data source whose items were unreadable when it was assigned leaves the field list
            // empty, so fields are retried here before aggregating.
            if (Fields.Count == 0 && _dataSource != null)
            {
                _updating++;
                GetFieldsFromDataSource();
                _updating--;
            }

            // Distinct field values are rebuilt only when the data or the field list changed;
            // otherwise the values from the previous pass are kept to avoid rescanning every field
            // per item.
            if (_dataChanged || _fieldsDirty)
            {
                if (_dataSource != null)
                {
                    foreach (var fld in Fields)
                    {
                        fld.Values.Clear();
                    }
                }
            }

			// clear tallies before update
			_tallies.Clear();

            if (_dataSource != null)
            {
				// calculate the totals
				foreach (var item in _dataSource)
				{
					// do delayed stuff if items changed
					if (_dataChanged || _fieldsDirty)
					{
						foreach (var fld in _fields)
						{
							var value = fld.GetValue(item);
							if (value != null)
                            {
								fld.Values.Add(value);
                            }
						}
					}

					// count items
					_itemCount++;

					// skip filtered-out items
					if (!IsViewDefined || !ApplyFilter(item))
                    {
						continue;
                    }
					_filteredItemCount++;

					// calculate indices 
					int r0 = _showTotalsRows == ShowTotals.None ? _rowFields.Count : 0;
					// Math.Max keeps the step at least 1 when there are no row fields, so the loop
					// still advances past depth 0 instead of spinning forever.
					int rInc = _showTotalsRows == ShowTotals.GrandTotals ? Math.Max(1, _rowFields.Count) : 1;
					// Columns follow the same depth rule as rows: None tallies only the full
					// column depth, GrandTotals tallies depth 0 and full depth, anything else
					// tallies every depth.
					int c0 = _showTotalsCols == ShowTotals.None ? _columnFields.Count : 0;
					int cInc = _showTotalsCols == ShowTotals.GrandTotals ? Math.Max(1, _columnFields.Count) : 1;

					// update one tally for each combination of row and column "folders"
					for (int ri = r0; ri <= _rowFields.Count; ri += rInc)
					{
						var rowKey = new C1OlapKey(_rowFields, ri, item);
						KeyTallyDictionary colKeys;
						if (!_tallies.TryGetValue(rowKey, out colKeys))
						{
							colKeys = new KeyTallyDictionary();
							_tallies[rowKey] = colKeys;
						}

						for (int ci = c0; ci <= _columnFields.Count; ci += cInc)
						{
							for (int vi = 0; vi < _valueFields.Count; vi++)
							{
								// Each column key combines a column depth with one value field, so
								// every value field gets its own set of output columns and its own
								// tally per cell.
								var colKey = new C1OlapKey(_columnFields, ci, _valueFields, vi, item);
								C1OlapTally tally;
								if (!colKeys.TryGetValue(colKey, out tally))
                                {
									tally = colKeys[colKey] = new C1OlapTally();
								}
								var value = _valueFields[vi].GetValue(item);
								var weight = _valueFields[vi].GetWeight(item);
								tally.AddValue(value, weight);
							}
						}
					}
				}
			}

			// done gathering
			_dataChanged = false;
			_dirty = false;
			// the output table is rebuilt from the collected tallies
			UpdateOutputTable();
			OnUpdated(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the C1OlapKey associated with the given pivot table column.
		/// </summary>
		/// <param name="column">Pivot table column.</param>
		/// <returns>The OLAP key associated with the given column.</returns>
		public C1OlapKey GetOlapKey(DataColumn column)
		{
			C1OlapKey key;
			return _columnKeys.TryGetValue(column, out key) ? key : null;
		}
		/// <summary>
		/// Gets the C1OlapKey associated with the given pivot table row.
		/// </summary>
		/// <param name="row">Pivot table row.</param>
		/// <returns>The OLAP key associated with the given row.</returns>
		public C1OlapKey GetOlapKey(DataRow row)
		{
			C1OlapKey key;
			return _rowKeys.TryGetValue(row, out key) ? key : null;
		}
		/// <summary>
		/// Gets the C1OlapTally that corresponds to the given pair of row and column keys.
		/// </summary>
		/// <param name="rowKey"><see cref="C1OlapKey"/> that aggregates the row.</param>
		/// <param name="colKey"><see cref="C1OlapKey"/> that aggregates the column.</param>
		/// <returns>A C1OlapTally containing the result of aggregating values for the given row and column keys.</returns>
		C1OlapTally GetOlapTally(C1OlapKey rowKey, C1OlapKey colKey)
		{
            // Returns null keys as aggregates: a null column key sums the whole row, a null row
            // key sums one column across all rows, and both null sum every tally.
            KeyTallyDictionary kk;

			// aggregate cell
			if (rowKey != null && colKey != null)
			{
				// Both keys must already exist in the tallies, otherwise the indexer throws;
				// callers pass only keys that came from the tallies.
				kk = _tallies[rowKey];
				return kk[colKey];
			}

			// aggregate row
			if (rowKey != null)
			{
				var tally = new C1OlapTally();
				kk = _tallies[rowKey];
				foreach (var key in kk.Keys)
                {
					tally.AddTally(kk[key]);
                }
				return tally;
			}

			// aggregate column
			if (colKey != null)
			{
				var tally = new C1OlapTally();
                foreach (var key in _tallies.Keys)
                {
                    kk = _tallies[key];
                    C1OlapTally ct;
                    if (kk.TryGetValue(colKey, out ct))
                    {
                        tally.AddTally(ct);
                    }
                }
				return tally;
			}

			// aggregate total
			else
			{
				var tally = new C1OlapTally();
				foreach (var k  in _tallies.Values)
				{
					foreach (var v in k.Values)
						tally.AddTally(v);
				}
				return tally;
			}
		}
		/// <summary>
		/// Gets an IList containing all the data items used to calculate a cell.
		/// </summary>
		/// <param name="row">The DataRow containing the cell.</param>
		/// <param name="column">The DataColumn containing the cell.</param>
        /// <returns>A collection of objects that aggregate in the given cell.</returns>
		public IList GetDetail(DataRow row, DataColumn column)
		{
			// A null key from an unknown row or column means that dimension is not restricted, so
			// the detail covers the whole row, the whole column or every filtered item.
			var rowKey = GetOlapKey(row);
			var colKey = GetOlapKey(column);
			var items = new List<object>();
			// The detail is recomputed by scanning the source again with the current filter, so it
			// reflects the data as it is now, which can differ from the last Update if items
			// changed since then.
			foreach (var o in _dataSource)
			{
				if (ApplyFilter(o))
				{
					if (rowKey == null || rowKey.MatchesItem(o))
					{
						if (colKey == null || colKey.MatchesItem(o))
						{
							items.Add(o);
						}
					}
				}
			}
			return items;
		}
        /// <summary>
        /// Gets an IList containing all the data items used to calculate a cell.
        /// </summary>
        /// <param name="row">The DataRow containing the cell.</param>
        /// <param name="columnName">The name of the DataColumn containing the cell.</param>
        /// <returns>A collection of objects that aggregate in the given cell.</returns>
        public IList GetDetail(DataRow row, string columnName)
		{
			return GetDetail(row, _olapTable.Columns[columnName]);
		}
        #endregion

        #region ** implementation

        class KeyTallyDictionary : Dictionary<C1OlapKey, C1OlapTally>
        { }
        class PropertyDescriptorNameComparer : IComparer<PropertyDescriptor>
        {
            public int Compare(PropertyDescriptor x, PropertyDescriptor y)
            {
                return string.Compare(x.Name, y.Name);
            }
        }
        internal C1OlapFieldList[] PivotLists
        {
            get { return _fieldLists; }
        }
        /// <summary>
        /// Fields are rebuilt inside BeginUpdate so the clear and the adds cause one recalculation
        /// at EndUpdate instead of one per change.
        /// </summary>
        void GetFieldsFromDataSource()
        {
            // clear current lists
            BeginUpdate();
            _fields.Clear();

            // get properties from data source
            PropertyDescriptorCollection props = null;
            if (_dataSource != null)
            {
                // get fields from item type
                if (_dataSource is ITypedList)
                    props = ((ITypedList)_dataSource).GetItemProperties(null);

                // from the first item in the list
                if (props == null)
                {
                    foreach (var item in _dataSource)
                    {
                        props = TypeDescriptor.GetProperties(item);
                        break;
                    }
                }

                // from generic definition
                if (props == null)
                {
                    Type[] types = _dataSource.GetType().GetGenericArguments();
                    if (types.Length == 1)
                        props = TypeDescriptor.GetProperties(types[0]);
                }
            }

            // populate field list
            if (props != null)
            {
                // get list of properties and sort by name
                List<PropertyDescriptor> list = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor pd in props)
                {
                    var type = pd.PropertyType;
                    // Arrays, images and list-valued properties cannot act as grouping or value
                    // keys and are left out of the field list.
                    if (!type.IsArray && !typeof(
#if SILVERLIGHT
                        System.Windows.Controls.Image
#else
                        System.Drawing.Image
#endif
                        ).IsAssignableFrom(type) && !typeof(IList).IsAssignableFrom(type))
                        list.Add(pd);
                }
                // Fields are sorted by property name so the field list order does not depend on
                // reflection order.
                list.Sort(new PropertyDescriptorNameComparer());

                // add a field for each property in sorted order
                foreach (var pd in list)
                    _fields.Add(new C1OlapField(this, pd));
            }

            // get captions from data table
            var dv = _dataSource as DataView;
            if (dv != null)
            {
                var dt = dv.Table;
                foreach (var fld in _fields)
                {
                    if (dt.Columns.Contains(fld.Name))
                    {
                        var dc = dt.Columns[fld.Name];
                        // A caption is copied only when it differs from the column name, so fields
                        // keep their own default caption otherwise.
                        if (dc.Caption != dc.ColumnName)
                        {
                            fld.Caption = dc.Caption;
                        }
                    }
                }
            }

            // done
            if (_fields.Count > 0)
            {
                _fieldsDirty = false;
                OnLoadedFields(EventArgs.Empty);
            }
            EndUpdate();
        }
        void _dataSource_ListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _dataChanged = true;
            Update();
        }
#if !SILVERLIGHT
        void _dataSource_BindingListChanged(object sender, ListChangedEventArgs e)
        {
            _dataChanged = true;
            Update();
        }
#endif
        void _fields_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only changes to the master field list mark the distinct values stale; moving fields
            // between pivot lists does not.
            if (sender == _fields)
            {
                _fieldsDirty = true;
            }
            // Validation itself edits the lists and raises ListChanged again; the flag stops that
            // re-entry from validating and updating recursively.
            if (!_validatingLists)
            {
                try
                {
                    _validatingLists = true;
                    ValidateLists(sender, e);
                }
                finally
                {
                    _validatingLists = false;
                }
                Update();
            }
        }
        private void ValidateLists(object sender, ListChangedEventArgs e)
        {
            var list = sender as C1OlapFieldList;

            // remove duplicate items added to a list
            RemoveDuplicateFields(_fields);
            foreach (var lst in this.PivotLists)
                RemoveDuplicateFields(lst);

            // remove fields in the pivot lists that do not belong to the collection of 'real' fields
            foreach (var lst in this.PivotLists)
            {
                // Decrementing after RemoveAt keeps the index on the item that slid into the
                // removed slot.
                for (int i = 0; i < lst.Count; i++)
                {
                    if (!_fields.Contains(lst[i]))
                    {
                        lst.RemoveAt(i);
                        i--;
                    }
                }
            }

            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                var fld = list[e.NewIndex];

                // if the field was moved, it should be removed from its old owner
                if (list != _fields)
                {
                    foreach (var lst in this.PivotLists)
                    {
                        if (lst != list && lst.Contains(fld))
                        {
                            lst.Remove(fld);
                        }
                    }
                }
            }

            // make sure each list has not too many items:
            // remove excess items; never remove the item that was just added
            foreach (var lst in this.PivotLists)
            {
                int max = (lst.MaxItems < 0) ? int.MaxValue : lst.MaxItems;
                if (lst.Count > max)
                {
                    // The newly added item is protected: when it is last, the item before it is
                    // removed instead. With MaxItems 1 and an item just added to the value list,
                    // the older value field is dropped and the new one stays.
                    var itemAdded = (e != null && e.NewIndex > -1) ? list[e.NewIndex] : null;
                    while (lst.Count > max) // may need to remove more than 1 item!
                    {
                        int i = lst.Count - 1;
                        // When only the added item is left (i equals 0) it is removed anyway,
                        // since the limit must still hold.
                        if (lst[i] == itemAdded && i > 0)
                        {
                            i--;
                        }
                        lst.RemoveAt(i);
                    }
                }
            }
        }

        private void RemoveDuplicateFields(C1OlapFieldList list)
        {
            // The outer loop stops one short of the end because the last item has nothing after it
            // to compare against.
            for (int p = 0; p < list.Count - 1; p++) // not last
            {
                for (int q = p + 1; q < list.Count; q++)
                {
                    if (object.Equals(list[p], list[q]))
                    {
                        list.RemoveAt(q);
                        q--;
                    }
                }
            }
        }
        bool ApplyFilter(object dataObject)
        {
            foreach (var fld in _fields)
            {
                // Only fields that belong to a pivot list (nonnull ParentList) filter; an active
                // filter on a field left in the master list alone has no effect.
                if (fld.ParentList != null && fld.Filter.IsActive)
                {
                    var value = fld.GetValue(dataObject);
                    if (!fld.Filter.Apply(value))
                        return false;
                }
            }
            return true;
        }
        void UpdateOutputTable()
        {
            var dt = _olapTable;
            // Constraints are switched off during the rebuild so that clearing and refilling the
            // columns and rows does not check each step.
#if SILVERLIGHT
            dt.EnforceConstraints = false;
#endif
            dt.BeginLoadData();
            dt.Columns.Clear();
            dt.Rows.Clear();
            dt.DefaultView.Sort = null;
            dt.DefaultView.RowFilter = null;
            _columnKeys.Clear();
            _rowKeys.Clear();

            // add columns and rows to the output table
            if (IsViewDefined)
            {
                // get a list of row keys
                var rowKeys = new ValueSet<C1OlapKey>();
                foreach (var k in _tallies.Keys)
                    rowKeys.Add(k);
                rowKeys.Sort();

                // get a list of all unique keys
                var colKeys = new ValueSet<C1OlapKey>();
                foreach (var k in _tallies.Keys)
                {
                    var kk = _tallies[k];
                    foreach (var ka in kk.Keys)
                        colKeys.Add(ka);
                }
                colKeys.Sort();

                // add key columns to output
                if (ShowKeyColumns)
                {
                    foreach (var fld in RowFields)
                    {
                        dt.Columns.Add(fld.Name, typeof(string));
                    }
                }

                // add column for each unique key
                foreach (var key in colKeys)
                {
                    var name = key.ToString();
                    var col = dt.Columns.Add(name, typeof(double));
                    // With ShowZeros each value column defaults to 0, so cells with no tally read
                    // 0 instead of empty.
                    if (ShowZeros)
                    {
                        col.DefaultValue = 0.0;
                    }
                    _columnKeys[col] = key;
                }

                // add a data row for each row key
                foreach (var rowKey in rowKeys)
                {
                    // create row
                    var row = dt.NewRow();
                    _rowKeys[row] = rowKey;

                    // store key values in row
                    if (ShowKeyColumns)
                    {
                        for (int i = 0; i < RowFields.Count; i++)
                        {
                            var fld = RowFields[i].Name;
                            row[fld] = rowKey.GetFormattedValue(i);
                        }
                    }

                    // get all tallies corresponding to this row key
                    var kk = _tallies[rowKey];
                    foreach (var colKey in kk.Keys)
                    {
                        // get aggregated value from data tally
                        if (colKey.ValueField != null)
                        {
                            var aggregate = colKey.ValueField.Subtotal;
                            var tally = GetOlapTally(rowKey, colKey);
                            var name = colKey.ToString();
                            var v = tally.GetAggregate(aggregate);

                            // add value to cell
                            if (ShowZeros || v != 0.0)
                            {
                                row[name] = v;
                            }
                        }
                    }
#if SILVERLIGHT
                    dt.Rows.Add(row);
#else
                    dt.Rows.Add(row);
#endif
                }
            }
            dt.EndLoadData();
#if SILVERLIGHT
            dt.EnforceConstraints = true;
#endif
        }
        internal Dictionary<DataRow, bool> GetTotalRows()
        {
            var rows = new Dictionary<DataRow, bool>();
            foreach (DataRow row in _olapTable.Rows)
            {
                var key = GetOlapKey(row);
                // A row key with fewer values than there are row fields belongs to a subtotal or
                // grand total row; a row with no key is treated as a total too.
                if (key == null || key.Values.Length < RowFields.Count)
                    rows[row] = true;
            }
            return rows;
        }
        internal Dictionary<DataColumn, bool> GetTotalColumns()
        {
            var cols = new Dictionary<DataColumn, bool>();
            foreach (DataColumn col in _olapTable.Columns)
            {
                var key = GetOlapKey(col);
                if (key == null || key.Values.Length < ColumnFields.Count)
                    cols[col] = true;
            }
            return cols;
        }
        #endregion

        #region ** serialization

        /// <summary>
        /// Saves the view definition (layout) to an XML file.
        /// </summary>
        /// <param name="xw">An <see cref="XmlWriter" /> to use for saving the view.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("C1OlapEngine");
            xw.WriteAttributeString("ShowZeros", ShowZeros.ToString());
            xw.WriteAttributeString("ShowTotalsRows", ShowTotalsRows.ToString());
            xw.WriteAttributeString("ShowTotalsColumns", ShowTotalsColumns.ToString());

            // save all field info
            bool weights = false;
            xw.WriteStartElement("Fields");
            foreach (var fld in Fields)
            {
                fld.WriteXml(xw);
                weights |= fld.WeightField != null;
            }
            xw.WriteEndElement();

            // save field weights info
            if (weights)
            {
                xw.WriteStartElement("FieldWeights");
                foreach (var fld in Fields)
                {
                    if (fld.WeightField != null)
                    {
                        xw.WriteStartElement("Field");
                        xw.WriteAttributeString("field", fld.Name);
                        xw.WriteAttributeString("weight", fld.WeightField.Name);
                        xw.WriteEndElement();
                    }
                }
                xw.WriteEndElement();
            }

            // save all fields
            WritePivotFields(xw, "RowFields", RowFields);
            WritePivotFields(xw, "ColumnFields", ColumnFields);
            WritePivotFields(xw, "ValueFields", ValueFields);
            WritePivotFields(xw, "FilterFields", FilterFields);
            xw.WriteEndElement();
        }

        private static void WritePivotFields(XmlWriter xw, string name, C1OlapFieldList fields)
        {
            // The value list is capped at 1 item by default, the other lists are unlimited (-1);
            // MaxItems is written only when it differs from that default, and an empty list with
            // the default limit writes no element at all.
            var defaultMaxItems = name == "ValueFields" ? 1 : -1;
            if (fields.MaxItems != defaultMaxItems || fields.Count > 0)
            {
                xw.WriteStartElement(name);
                if (fields.MaxItems != defaultMaxItems)
                {
                    xw.WriteAttributeString("MaxItems", fields.MaxItems.ToString());
                }
                foreach (var fld in fields)
                {
                    xw.WriteStartElement("Field");
                    xw.WriteAttributeString("name", fld.Name);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Saves the view definition (layout) to an XML file.
        /// </summary>
        /// <param name="path">Name of the file to use for saving the view.</param>
        public void WriteXml(string path)
        {
            using (var fs = new FileStream(path, FileMode.Create))
            {
                using (var xw = XmlWriter.Create(fs, GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Loads the view definition (layout) from an XML file.
        /// </summary>
        /// <param name="xr">An <see cref="XmlReader" /> to use for loading the view.</param>
        public void ReadXml(XmlReader xr)
        {
            try
            {
                BeginUpdate();

                // set defaults before applying saved values and clear lists
                ShowTotalsRows = ShowTotals.GrandTotals;
                ShowTotalsColumns = ShowTotals.GrandTotals;
                ShowZeros = true;
                RowFields.Clear();
                ColumnFields.Clear();
                ValueFields.Clear();
                FilterFields.Clear();
                foreach (var fld in Fields)
                {
                    fld.WeightField = null;
                }

                // The loop reads until the end of the document or the closing C1OlapEngine
                // element, whichever comes first.
                for (bool done = false; !done; done = !xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        switch (xr.Name)
                        {
                            case "C1OlapEngine":
                                if (xr.MoveToAttribute("ShowTotalsRows"))
                                    ShowTotalsRows = (ShowTotals)Enum.Parse(typeof(ShowTotals), xr.Value, true);
                                if (xr.MoveToAttribute("ShowTotalsColumns"))
                                    ShowTotalsColumns = (ShowTotals)Enum.Parse(typeof(ShowTotals), xr.Value, true);
                                // The older boolean attributes are still read and override the
                                // enum ones when both are present, because they are handled later.
                                if (xr.MoveToAttribute("ShowTotalsRow"))
                                    ShowTotalsRows = bool.Parse(xr.Value) ? ShowTotals.GrandTotals : ShowTotals.None;
                                if (xr.MoveToAttribute("ShowTotalsColumn"))
                                    ShowTotalsColumns = bool.Parse(xr.Value) ? ShowTotals.GrandTotals : ShowTotals.None;
                                if (xr.MoveToAttribute("ShowZeros"))
                                    ShowZeros = bool.Parse(xr.Value);
                                break;
                            case "Fields":
                                // Fields are reloaded before the saved field settings are applied,
                                // so the settings match the current data source.
                                if (_fieldsDirty)
                                {
                                    GetFieldsFromDataSource();
                                }
                                ReadFields(xr, Fields);
                                break;
                            case "FieldWeights":
                                ReadFieldWeights(xr, Fields);
                                break;
                            case "RowFields":
                                ReadFieldNames(xr, this.RowFields, -1);
                                break;
                            case "ColumnFields":
                                ReadFieldNames(xr, this.ColumnFields, -1);
                                break;
                            case "ValueFields":
                                ReadFieldNames(xr, this.ValueFields, 1);
                                break;
                            case "FilterFields":
                                ReadFieldNames(xr, this.FilterFields, -1);
                                break;
                        }
                    }

                    // stop at end of element
                    if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapEngine")
                    {
                        break;
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        static void ReadFields(XmlReader xr, C1OlapFieldList list)
        {
            // get reader to read all child elements
            xr = xr.ReadSubtree();

            // keep track of fields not read (not in xml file)
            var fieldsNotRead = new List<C1OlapField>(list);

            // loop, read fields
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element || xr.Name != "Field")
                    continue;

                // look for a field that matches the xml element
                if (xr.MoveToAttribute("name"))
                {
                    var field = list[xr.Value];
                    if (field != null)
                    {
                        xr.MoveToElement();
                        field.ReadXml(xr.ReadSubtree());
                        fieldsNotRead.Remove(field);
                    }
                }
            }

            // remove *only* the fields that were not defined in the xml
            foreach (var fnr in fieldsNotRead)
                list.Remove(fnr);
        }

        static void ReadFieldWeights(XmlReader xr, C1OlapFieldList list)
        {
            xr = xr.ReadSubtree();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element || xr.Name != "Field")
                    continue;
                if (xr.MoveToAttribute("field"))
                {
                    var field = list[xr.Value];
                    if (xr.MoveToAttribute("weight"))
                    {
                        // The field attribute is looked up without a null check, so an unknown
                        // field name here stops the load with an exception.
                        field.WeightField = list[xr.Value];
                    }
                }
            }
        }

        static void ReadFieldNames(XmlReader xr, C1OlapFieldList list, int maxItems)
        {
            var s = xr.GetAttribute("MaxItems");
            // A missing or unparsable MaxItems keeps the default limit passed in by the caller.
            if (s != null) int.TryParse(s, out maxItems);
            list.MaxItems = maxItems;
            xr = xr.ReadSubtree();
            list.Clear();
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType != XmlNodeType.Element || xr.Name != "Field")
                    continue;
                if (xr.MoveToAttribute("name"))
                {
                    // Fields are added by name; validation of the lists afterwards drops names
                    // that are not in the master field list.
                    list.Add(xr.Value);
                }
            }
        }

        /// <summary>
        /// Loads the view definition (layout) from an XML file.
        /// </summary>
        /// <param name="path">Name of the file containing the view to be loaded.</param>
        public void ReadXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        /// <summary>
        /// Gets or sets an XML string defining the pivot page's layout (field lists, fields,
        /// sort and filter settings, etc).
        /// </summary>
        /// <remarks>
        /// Use this property to save and retrieve the configuration of the olap engine to/from a 
        /// string, efficiently storable in for example, a database.
        /// </remarks>
        public string ViewDefinition
        {
            get
            {
                var sb = new StringBuilder();
                using (var xw = XmlWriter.Create(sb, GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
                return sb.ToString();
            }
            set
            {
                var tr = new StringReader(value);
                var xr = XmlReader.Create(tr);
                ReadXml(xr);
            }
        }

        internal static XmlWriterSettings GetXmlWriterSettings()
        {
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            // The declaration is left out so the layout string can be embedded or stored as a
            // plain fragment.
            settings.OmitXmlDeclaration = true;
            return settings;
        }
        #endregion
    }
}
