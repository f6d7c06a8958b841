using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Data;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List.ListBase
{
	// The frame's data binding: the data source through the form's CurrencyManager (C1CurrencyManager),
	// the columns derived from its item properties, the cell values read and written through the
	// columns' property descriptors, sorting through IBindingList and filtering through IBindingListView.
	public abstract partial class Frame
	{
		#region data source
		/// <summary>Gets or sets the data source that is bound to the list.</summary>
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[C1Category("Data")]
		[C1Description("Frame.DataSource", "Specifies the data source object used to bind the control to.")]
		public object DataSource
		{
			get { return m_data; }
			set
			{
				if (value != m_data)
				{
					SetDataSource(value, new BindingMemberInfo(""), false);
					OnDataSourceChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>Gets or sets the sub-list of the data source that is bound to the list.</summary>
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Category("Data")]
		[C1Description("Frame.DataMember", "Returns or sets the name of the data member used to populate the control.")]
		public string DataMember
		{
			get { return m_displayBindingMember.BindingMember; }
			set
			{
				BindingMemberInfo old = m_displayBindingMember;
				try
				{
					SetDataSource(m_data, new BindingMemberInfo(value), false);
				}
				catch (Exception)
				{
					m_displayBindingMember = old;
				}
			}
		}

		/// <summary>Sets the data source and data member at once.</summary>
		[C1Description("Frame.SetDataBinding", "Sets the DataSource and DataMember properties at run time.")]
		public void SetDataBinding(object dataSource, string dataMember, bool holdFields)
		{
			m_holdFields = holdFields;
			SetDataSource(dataSource, new BindingMemberInfo(dataMember), true);
			OnDataSourceChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Binds the control to a data source and member: takes its CurrencyManager from the binding
		/// context, derives the columns from its item properties (unless the fields are held) and sizes
		/// the views to its rows. A source that is no list (or no binding context yet) binds nothing.
		/// </summary>
		protected virtual void SetDataSource(object datasource, BindingMemberInfo newDisplayMember, bool force)
		{
			if (!force && datasource == m_data && newDisplayMember.Equals(m_displayBindingMember) && m_currencyManager != null)
				return;
			m_data = datasource;
			m_displayBindingMember = newDisplayMember;
			m_C1DataSource = datasource as IC1DataSource;
			if (m_C1DataSource != null)
				m_C1DataSource.SetBoundControl(this, "DataSource");

			CurrencyManager cm = null;
			if (datasource != null && (datasource is IList || datasource is IListSource))
			{
				BindingContext ctx = BindingContext;
				if (ctx == null)
					ctx = new BindingContext();
				cm = ctx[datasource, newDisplayMember.BindingMember] as CurrencyManager;
			}
			BindToCurrencyManager(cm);

			if (m_loadingLayout || Initializing)
				return;
			if (m_holdFields && m_gridColumns.Count > 0)
			{
				AttachSchema(0, null, null);
				InitializeRows();
			}
			else
				deriveLayout();
			m_holdFields = false;
		}

		private void BindToCurrencyManager(CurrencyManager cm)
		{
			if (_cm != null)
			{
				_cm.ListChanged -= OnListChanged;
				_cm.PositionChanged -= OnPositionChanged;
			}
			_cm = cm;
			m_currencyManager = cm == null ? null : new C1CurrencyManager(cm);
			m_bindingList = cm == null ? null : cm.List as IBindingList;
			if (_cm != null)
			{
				_cm.ListChanged += OnListChanged;
				_cm.PositionChanged += OnPositionChanged;
			}
		}
		private CurrencyManager _cm;

		/// <summary>Rebinds to the binding context of the form the control now stands on.</summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			DoBindingContextChanged();
			base.OnBindingContextChanged(e);
		}

		internal void DoBindingContextChanged()
		{
			if (m_data != null && BindingContext != null)
				SetDataSource(m_data, m_displayBindingMember, true);
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (m_ignoreNotifications)
				return;
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemChanged:
					if (e.NewIndex >= 0)
						m_views.RefreshRow(e.NewIndex);
					break;
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorChanged:
				case ListChangedType.PropertyDescriptorDeleted:
					if (!m_holdFields)
						deriveLayout();
					break;
				default:
					Reset();
					OnListCountChangedInternal();
					break;
			}
		}

		internal virtual void OnListCountChangedInternal()
		{
		}

		private void OnPositionChanged(object sender, EventArgs e)
		{
			if (m_ignoreNotifications || _cm == null)
				return;
			OnCurrentPositionChanged(_cm.Position);
		}

		internal virtual void OnCurrentPositionChanged(int newpos)
		{
			if (newpos >= 0 && newpos < getMaxRows())
				m_views.SetCurrentRowIndex(newpos);
			Invalidate();
		}

		/// <summary>The position of the current row in the data source; -1 when unbound.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int RowPosition
		{
			get { return m_currencyManager != null ? m_currencyManager.Position : -1; }
		}

		/// <summary>Moves the data source's position; false when it could not.</summary>
		internal virtual bool SetCurrentRow(int row)
		{
			if (m_currencyManager == null)
				return true;
			if (row < 0 || row >= m_currencyManager.Count)
				return false;
			m_currencyManager.Position = row;
			return m_currencyManager.Position == row;
		}

		/// <summary>Suspends the data binding notifications.</summary>
		public virtual void SuspendBinding()
		{
			if (m_currencyManager != null)
				m_currencyManager.SuspendBinding();
		}

		/// <summary>Resumes the data binding notifications.</summary>
		public virtual void ResumeBinding()
		{
			if (m_currencyManager != null)
				m_currencyManager.ResumeBinding();
		}

		/// <summary>Rebinds the data source; holdFields keeps the columns.</summary>
		internal void rebindData()
		{
			rebindData(false);
		}

		internal void rebindData(bool holdFields)
		{
			m_holdFields = holdFields;
			SetDataSource(m_data, m_displayBindingMember, true);
		}

		/// <summary>Re-reads the rows of the data source into the views.</summary>
		internal void Reset()
		{
			InitializeRows();
			m_views.OnSizeChanged();
			Invalidate();
		}

		private void InitializeRows()
		{
			int rows = getMaxRows();
			if (IsDesignMode() && m_currencyManager == null)
				rows = 2;
			int pos = RowPosition;
			if (pos >= 0 && pos < rows)
				m_views.InitializeRows(rows, pos);
			else
				m_views.InitializeRows(rows);
		}

		/// <summary>The number of rows of the data source.</summary>
		internal int getMaxRows()
		{
			if (m_currencyManager == null)
				return 0;
			return m_currencyManager.List == null ? 0 : m_currencyManager.List.Count;
		}
		#endregion

		#region columns
		internal virtual C1DataColumn createDataColumn(PropertyDescriptor p)
		{
			return new C1DataColumn(p, this);
		}

		/// <summary>
		/// Builds the columns from the data source's item properties (lists among them are left out) and
		/// lays them out in every split.
		/// </summary>
		internal void deriveLayout()
		{
			m_gridColumns.Clear();
			m_views.InitializeColumns(null);
			m_views.InitializeRows(0);
			m_propertyDesc.Clear();
			if (m_currencyManager != null)
			{
				PropertyDescriptorCollection props = m_currencyManager.GetItemProperties();
				m_propertyDesc.Add(props);
				int ordinal = 0;
				foreach (PropertyDescriptor p in props)
				{
					if (typeof(IList).IsAssignableFrom(p.PropertyType))
						continue;
					C1DataColumn dc = createDataColumn(p);
					dc.Ordinal = ordinal++;
					m_gridColumns.Add(dc);
				}
				m_views.InitializeColumns(m_gridColumns);
				m_layout = m_gridColumns.Count > 0 && DesignMode ? LayoutEnum.Modified : LayoutEnum.None;
			}
			InitializeRows();
			_computeViewSize();
			m_holdFields = false;
		}

		/// <summary>
		/// Binds the columns a layout holds to the data source's properties of their DataField names.
		/// </summary>
		internal void AttachSchema(int level, PropertyDescriptorCollection props, object relation)
		{
			if (props == null && m_currencyManager != null)
				props = m_currencyManager.GetItemProperties();
			m_propertyDesc.Clear();
			if (props == null)
				return;
			m_propertyDesc.Add(props);
			foreach (C1DataColumn dc in m_gridColumns)
				dc.Attach(props);
		}

		/// <summary>The property descriptor of the column's DataField in the bound schema, or null.</summary>
		internal PropertyDescriptor AttachSchemaCol(C1DataColumn dc)
		{
			if (m_propertyDesc.Count == 0 && m_currencyManager != null)
				m_propertyDesc.Add(m_currencyManager.GetItemProperties());
			if (m_propertyDesc.Count == 0 || string.IsNullOrEmpty(dc.DataField))
				return null;
			return ((PropertyDescriptorCollection)m_propertyDesc[0]).Find(dc.DataField, true);
		}

		/// <summary>Hooks a column added through the Columns collection to the frame and its schema.</summary>
		internal void _attachDataColumn(C1DataColumn dc)
		{
			dc.Attach(this);
			PropertyDescriptor pd = AttachSchemaCol(dc);
			if (pd != null)
				dc.m_desc = pd;
		}

		internal C1DataColumn getGridColumn(int ordinal)
		{
			foreach (C1DataColumn dc in m_gridColumns)
				if (dc.Ordinal == ordinal)
					return dc;
			return ordinal >= 0 && ordinal < m_gridColumns.Count ? m_gridColumns[ordinal] : null;
		}

		/// <summary>Removes the columns and restores the default layout.</summary>
		[C1Description("Frame.ClearFields", "Restores the default list layout.")]
		public void ClearFields()
		{
			m_layout = LayoutEnum.None;
			m_gridColumns.Clear();
			m_views.InitializeColumns(null);
			m_views.InitializeRows(IsDesignMode() ? 2 : 0);
			_computeViewSize();
			Invalidate();
		}
		#endregion

		#region cell values
		private object RowItem(int row)
		{
			if (m_currencyManager == null || m_currencyManager.List == null)
				return null;
			IList list = m_currencyManager.List;
			return row >= 0 && row < list.Count ? list[row] : null;
		}

		private int CurrentRowIndex
		{
			get
			{
				View v = m_views.CurrentView;
				return v != null ? v.m_currentRow : RowPosition;
			}
		}

		/// <summary>The value of the column in the row; null outside the rows or unbound.</summary>
		internal object GetData(int row, C1DataColumn dc)
		{
			object item = RowItem(row);
			if (item == null || dc == null)
				return null;
			PropertyDescriptor pd = dc.m_desc;
			if (pd == null)
				pd = dc.m_desc = AttachSchemaCol(dc);
			return pd == null ? null : pd.GetValue(item);
		}

		/// <summary>The value of the property in the row; null outside the rows or unbound.</summary>
		internal object GetData(int row, PropertyDescriptor pd)
		{
			object item = RowItem(row);
			return item == null || pd == null ? null : pd.GetValue(item);
		}

		internal object GetData(C1DataColumn dc)
		{
			return GetData(CurrentRowIndex, dc);
		}

		/// <summary>The text of the column's value in the row (empty for null and DBNull).</summary>
		internal virtual string GetDisplayData(int row, C1DataColumn dc)
		{
			object v = GetData(row, dc);
			if (v == null || v == DBNull.Value)
				return string.Empty;
			IFormattable f = v as IFormattable;
			return f != null ? f.ToString(null, CultureInfo.CurrentCulture) : v.ToString();
		}

		internal string GetDisplayData(C1DataColumn dc)
		{
			return GetDisplayData(CurrentRowIndex, dc);
		}

		/// <summary>The text of the first of the rows.</summary>
		internal string GetDisplayData(int[] rows, C1DataColumn dc)
		{
			return rows == null || rows.Length == 0 ? string.Empty : GetDisplayData(rows[0], dc);
		}

		/// <summary>
		/// Writes the text into the current row's value of the column, converted to the column's type;
		/// false when the value does not convert or the source is read-only.
		/// </summary>
		internal bool SetData(C1DataColumn dc, string val)
		{
			return SetData(CurrentRowIndex, dc, (object)val);
		}

		internal bool SetData(int[] rows, C1DataColumn dc, string val)
		{
			bool ok = true;
			foreach (int row in rows)
				ok &= SetData(row, dc, (object)val);
			return ok;
		}

		private bool SetData(int row, C1DataColumn dc, object val)
		{
			object item = RowItem(row);
			PropertyDescriptor pd = dc == null ? null : (dc.m_desc ?? (dc.m_desc = AttachSchemaCol(dc)));
			if (item == null || pd == null || pd.IsReadOnly)
				return false;
			try
			{
				object value = val;
				string s = val as string;
				Type t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
				if (s != null && t != typeof(string))
				{
					if (s.Length == 0)
						value = pd.PropertyType.IsValueType && Nullable.GetUnderlyingType(pd.PropertyType) == null ? (object)DBNull.Value : null;
					else
						value = TypeDescriptor.GetConverter(t).ConvertFromString(null, CultureInfo.CurrentCulture, s);
				}
				if (value == DBNull.Value && !(item is DataRowView))
					value = null;
				pd.SetValue(item, value);
				_dirtyCols[dc] = true;
				m_views.RefreshRow(row);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>Whether some column (or the column) holds a value written since the last update.</summary>
		internal bool isDirty()
		{
			return _dirtyCols.Count > 0 || m_curCellModified != null;
		}

		internal bool isDirty(C1DataColumn dc)
		{
			return _dirtyCols.ContainsKey(dc);
		}

		/// <summary>Drops the pending edit of the column and shows the source's value again.</summary>
		internal void ResetData(C1DataColumn dc)
		{
			m_curCellModified = null;
			_dirtyCols.Remove(dc);
			if (m_currencyManager != null)
				m_currencyManager.CancelCurrentEdit();
			m_views.RefreshColumn(dc);
		}

		/// <summary>Adds a record to the data source and makes it current; false when it could not.</summary>
		internal bool AddNewRec()
		{
			if (m_currencyManager == null || !m_allowAddnew)
				return false;
			try
			{
				m_currencyManager.AddNew();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>Deletes the current record when the data source allows it (raising BeforeDelete and AfterDelete).</summary>
		internal void RemoveRow()
		{
			int row = RowPosition;
			if (m_currencyManager == null || row < 0 || m_bindingList == null || !m_bindingList.AllowRemove)
				return;
			CancelEventArgs ce = new CancelEventArgs();
			OnBeforeDelete(ce);
			if (ce.Cancel)
				return;
			m_currencyManager.RemoveAt(row);
			OnAfterDelete(EventArgs.Empty);
		}

		/// <summary>Sorts the data source on the column, flipping the direction of a column already sorted.</summary>
		internal void SortData(C1DataColumn dc)
		{
			if (!canSort() || dc.m_desc == null)
				return;
			ListSortDirection dir = ListSortDirection.Ascending;
			if (dc.m_sortDir == SortDirEnum.ASC)
				dir = ListSortDirection.Descending;
			ClearSorts();
			dc.m_sortDir = dir == ListSortDirection.Ascending ? SortDirEnum.ASC : SortDirEnum.DESC;
			m_bindingList.ApplySort(dc.m_desc, dir);
			OnAfterSort(new FilterEventArgs(dc.DataField));
		}

		/// <summary>Clears the sort indicators of the columns.</summary>
		internal void ClearSorts()
		{
			foreach (C1DataColumn dc in m_gridColumns)
				dc.m_sortDir = SortDirEnum.None;
			Invalidate();
		}

		/// <summary>Filters the data source with the expression (IBindingListView.Filter).</summary>
		internal void FilterData(string expr)
		{
			IBindingListView view = m_bindingList as IBindingListView;
			if (view == null || !view.SupportsFiltering)
				return;
			if (string.IsNullOrEmpty(expr))
				view.RemoveFilter();
			else
				view.Filter = expr;
			OnFilter(new FilterEventArgs(expr));
		}

		/// <summary>Raises the Filter event.</summary>
		protected virtual void OnFilter(FilterEventArgs e)
		{
		}

		/// <summary>Raises the BeforeDelete event.</summary>
		protected virtual void OnBeforeDelete(CancelEventArgs e)
		{
		}

		/// <summary>Raises the AfterDelete event.</summary>
		protected virtual void OnAfterDelete(EventArgs e)
		{
		}
		#endregion

		#region selection and scrolling
		/// <summary>Clears the selected rows (and, if asked, the selected columns).</summary>
		internal void ClearSelections(bool clearCols)
		{
			m_selRows.Clear();
			if (clearCols)
				m_selCols.internalClear();
			Invalidate();
		}

		/// <summary>The number of rows the current split shows.</summary>
		internal int GetVisibleRowCount()
		{
			View v = m_views.CurrentView;
			return v == null ? 0 : v.getBottomRow() - v.getTopRow() + 1;
		}

		/// <summary>Scrolls the current split by columns and rows.</summary>
		internal void scrollControl(int cols, int rows)
		{
			View v = m_views.CurrentView;
			if (v == null)
				return;
			if (rows != 0)
				v.SetTopRow(Math.Max(0, v.getTopRow() + rows));
			if (cols != 0)
				v.SetLeftColumn(Math.Max(0, v.getLeftCol() + cols));
			Invalidate();
		}
		#endregion
	}
}
