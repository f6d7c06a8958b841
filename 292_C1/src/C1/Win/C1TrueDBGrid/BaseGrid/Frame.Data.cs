// Frame's data binding, which stands in no part (131's Frame files call it; its schema walk, deriveLayout,
// addAbsentFields and saveSchema are 131's): written from its callers. The grid binds through the form's
// BindingContext to a CurrencyManager: the list's item properties become the grid's columns (deriveLayout), its
// items the splits' rows; a list change lays the rows out again, a position change moves the current row. A cell's
// value is its column's property of the row's item; an unbound column (no DataField) asks UnboundColumnFetch.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>One level of the bound list's schema: its item properties and the list accessors that lead to it.</summary>
	internal class PropertyDesc
	{
		internal readonly PropertyDescriptorCollection PropertyDescriptors;
		internal readonly PropertyDescriptor[] ListAccessors;

		internal PropertyDesc(PropertyDescriptorCollection props, PropertyDescriptor[] listAccessors)
		{
			PropertyDescriptors = props;
			ListAccessors = listAccessors;
		}
	}

	public abstract partial class Frame
	{
		/// <summary>The cell being edited and its text, until the edit is written to the data.</summary>
		internal ModifiedCellData m_curCellModified;

		internal bool isDesignMode()
		{
			return DesignMode || (Site != null && Site.DesignMode);
		}

		/// <summary>Whether the grid is bound to a list.</summary>
		internal bool IsBoundMode
		{
			get { return m_currencyManager != null && (_unboundDS == null || m_data != _unboundDS); }
		}

		/// <summary>Binds the grid to a data source; holdFields keeps the columns the grid has.</summary>
		public void SetDataBinding(object dataSource, string dataMember, bool holdFields)
		{
			m_holdFields = holdFields;
			SetDataSource(dataSource, new BindingMemberInfo(dataMember ?? string.Empty), true);
			rebindData(holdFields);
			NotifyDataSourceChanged(EventArgs.Empty);
		}

		/// <summary>Takes the currency manager of a data source and member from the grid's BindingContext.</summary>
		internal virtual void SetDataSource(object dataSource, BindingMemberInfo member, bool force)
		{
			if (!force && dataSource == m_data && member.Equals(m_displayBindingMember) && m_currencyManager != null)
				return;
			m_data = dataSource;
			m_displayBindingMember = member;
			CurrencyManager cm = null;
			if (dataSource != null && BindingContext != null)
				cm = (CurrencyManager)BindingContext[dataSource, member.BindingMember];
			CurrencyManager old = m_currencyManager;
			BindToCurrencyManager(cm);
			// another list (a new data member): its columns and rows
			if (cm != null && cm != old && !m_initializing && !m_loadingLayout)
				rebindData(m_holdFields);
		}

		private void BindToCurrencyManager(CurrencyManager cm)
		{
			if (m_currencyManager == cm)
				return;
			if (m_currencyManager != null)
			{
				m_currencyManager.ListChanged -= OnListChanged;
				m_currencyManager.PositionChanged -= OnPositionChanged;
			}
			m_currencyManager = cm;
			if (cm != null)
			{
				cm.ListChanged += OnListChanged;
				cm.PositionChanged += OnPositionChanged;
			}
		}

		/// <summary>Rows added, removed or changed: the splits get the list's rows again.</summary>
		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (m_ignoreNotifications)
				return;
			if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
				|| e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
			{
				if (m_layout == LayoutEnum.None && !m_deserializing)
					deriveLayout();
				return;
			}
			if (e.ListChangedType == ListChangedType.ItemChanged)
			{
				m_views.RefreshVisibleRow(e.NewIndex);
				return;
			}
			m_views.InitializeRows(getMaxRows());
			if (m_currencyManager != null && m_currencyManager.Count > 0)
				SetCurrentRow(m_currencyManager.Position);
			m_views.OnSizeChanged();
			Invalidate();
		}

		private void OnPositionChanged(object sender, EventArgs e)
		{
			if (m_currencyManager != null && m_currencyManager.Position >= 0)
				SetCurrentRow(m_currencyManager.Position);
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if (m_data != null)
			{
				SetDataSource(m_data, m_displayBindingMember, true);
				rebindData(m_holdFields);
			}
		}

		internal void rebindData()
		{
			rebindData(m_holdFields);
		}

		/// <summary>
		/// Columns and rows from the bound list: new columns from its schema, or, holding the grid's columns,
		/// each column attached to the list's property of its DataField (the missing ones added).
		/// </summary>
		internal void rebindData(bool holdFields)
		{
			if (!holdFields || m_gridColumns.Count == 0)
			{
				deriveLayout();
				return;
			}
			if (m_currencyManager != null)
			{
				foreach (C1DataColumn dc in m_gridColumns)
					if (!dc.IsUnboundColumn)
					{
						PropertyDescriptor p = AttachSchemaCol(dc);
						if (p != null)
							dc.Attach(p);
					}
				m_views.InitializeRows(getMaxRows());
			}
			ComputeSize();
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>The number of rows of the bound list (0 unbound).</summary>
		internal int getMaxRows()
		{
			return m_currencyManager == null ? 0 : m_currencyManager.Count;
		}

		/// <summary>Makes a row current in every split and in the currency manager.</summary>
		internal virtual bool SetCurrentRow(int row)
		{
			if (row < 0 || row >= getMaxRows())
				return false;
			foreach (View v in m_splits)
				v.SetCurrentRow(row);
			if (m_currencyManager != null && m_currencyManager.Position != row)
				m_currencyManager.Position = row;
			return true;
		}

		/// <summary>The bound list's item at a row (null outside it).</summary>
		internal object RowItem(int row)
		{
			if (m_currencyManager == null || row < 0 || row >= m_currencyManager.Count)
				return null;
			return m_currencyManager.List[row];
		}

		internal object GetData(int row, C1DataColumn dc)
		{
			return GetData(row, dc, -1);
		}

		/// <summary>A cell's value: the column's property of the row's item; an unbound column's from UnboundColumnFetch.</summary>
		internal object GetData(int row, C1DataColumn dc, int originalRow)
		{
			if (dc.IsUnboundColumn || dc.m_desc == null)
			{
				UnboundColumnFetchEventArgs e = new UnboundColumnFetchEventArgs(row, m_gridColumns.IndexOf(dc), dc);
				NotifyUnboundColumnFetch(e);
				return e.Value ?? string.Empty;
			}
			object item = RowItem(originalRow >= 0 ? originalRow : row);
			return item == null ? null : GetData(item, dc.m_desc);
		}

		internal object GetData(int row, PropertyDescriptor pd)
		{
			object item = RowItem(row);
			return item == null ? null : GetData(item, pd);
		}

		private static object GetData(object item, PropertyDescriptor pd)
		{
			object v = pd.GetValue(item);
			return v ?? DBNull.Value;
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>A cell's text: its value in the column's NumberFormat ("" for null).</summary>
		internal virtual object GetDisplayData(int row, C1DataColumn dc, int originalRow = -1)
		{
			object v = GetData(row, dc, originalRow);
			return Util.NumberFormat.DoFormat(v, dc.NumberFormat ?? string.Empty, dc.m_desc);
		}

		/// <summary>The current row's text of a column.</summary>
		internal object GetDisplayData(C1DataColumn dc)
		{
			int row = m_currencyManager == null ? -1 : m_currencyManager.Position;
			return row < 0 ? string.Empty : GetDisplayData(row, dc);
		}

		/// <summary>The text of a column over several rows: the first row's.</summary>
		internal object GetDisplayData(int row, int[] rows, C1DataColumn dc)
		{
			return GetDisplayData(rows != null && rows.Length > 0 ? rows[0] : row, dc);
		}

		/// <summary>Writes a value to the current row's cell of a column.</summary>
		internal bool SetData(C1DataColumn dc, object val)
		{
			int row = m_currencyManager == null ? -1 : m_currencyManager.Position;
			return row >= 0 && SetData(row, dc, val);
		}

		internal bool SetData(int[] rows, C1DataColumn dc, object val)
		{
			bool ok = rows != null && rows.Length > 0;
			if (ok)
				foreach (int r in rows)
					ok &= SetData(r, dc, val);
			return ok;
		}

		/// <summary>
		/// Writes a value to a cell: the column's property of the row's item, converted to the property's type
		/// (an empty text is null); an unbound column's through UnboundColumnUpdated.
		/// </summary>
		internal bool SetData(int row, C1DataColumn dc, object val)
		{
			if (dc.IsUnboundColumn || dc.m_desc == null)
			{
				NotifyUnboundColumnUpdated(new UnboundColumnFetchEventArgs(row, m_gridColumns.IndexOf(dc), dc, val == null ? null : val.ToString()));
				return true;
			}
			object item = RowItem(row);
			if (item == null || dc.m_desc.IsReadOnly)
				return false;
			Type t = Nullable.GetUnderlyingType(dc.m_desc.PropertyType) ?? dc.m_desc.PropertyType;
			object v = val;
			if (v is string && ((string)v).Length == 0 && t != typeof(string))
				v = DBNull.Value;
			else if (v != null && v != DBNull.Value && !t.IsInstanceOfType(v))
				v = Convert.ChangeType(v, t, System.Globalization.CultureInfo.CurrentCulture);
			if (v == DBNull.Value && !(item is System.Data.DataRowView))
				v = null;
			dc.m_desc.SetValue(item, v);
			m_views.RefreshVisibleRow(row);
			return true;
		}
	}
}
