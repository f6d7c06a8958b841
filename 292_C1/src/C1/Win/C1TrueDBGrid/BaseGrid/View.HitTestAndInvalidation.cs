// More of View's members, which stand in no part: written from their callers (the column collection's change
// notifications, the accessible objects, FormView, C1TrueDBDropdown). Hit tests of the header, footer and filter
// bar bands, the invalidation of a cell, column, header, footer or record selector, selection helpers, and the
// overloads the callers use.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		internal Border3DStyle m_borderStyle = Border3DStyle.Flat;
		/// <summary>The width the columns shared when their spring ratios were taken.</summary>
		internal int _springWidth;
		/// <summary>The data area's width before the split was last sized.</summary>
		internal int _originalClientWidth;
		/// <summary>Whether the columns stretch to fill the split.</summary>
		internal bool m_springMode;
		/// <summary>The data rows of the selected rows (SaveSelectionState), to select them again after the rows changed.</summary>
		private ArrayList _savedSelection;

		/// <summary>How the split's border is drawn.</summary>
		public Border3DStyle BorderStyle
		{
			get { return m_borderStyle; }
			set { m_borderStyle = value; Invalidate(); }
		}

		internal void Invalidate(Rectangle r)
		{
			if (m_owner != null)
				m_owner.Invalidate(Rectangle.Intersect(r, m_clientRect));
		}

		/// <summary>Lays the split out; refresh false only takes the new layout.</summary>
		internal void OnSize(bool refresh)
		{
			LayoutRects();
			if (refresh)
				Invalidate();
		}

		internal void SetCurrentRow(int row, bool refresh)
		{
			// the grid's current row (and the data's position) where the data has the row (a view row's data row)
			if (m_owner == null || !m_owner.SetCurrentRow(GetDataRowIndex(row)))
				SetCurrentRow(row);
			if (refresh)
				Invalidate();
		}

		internal void SetCurrentColumn(int col, bool refresh)
		{
			SetCurrentColumn(col);
			if (refresh)
				Invalidate();
		}

		internal void SetCurrentRowAndCol(int row, int col)
		{
			if (row != m_currentRow)
				m_owner.SetCurrentRow(GetDataRowIndex(row));
			SetCurrentColumn(col);
		}

		internal int ViewColumnWidth
		{
			get { return m_owner.m_viewColumnWidth; }
			set { m_owner.m_viewColumnWidth = value; }
		}

		internal int ViewCaptionWidth
		{
			get { return m_owner.m_viewCaptionWidth; }
			set { m_owner.m_viewCaptionWidth = value; }
		}

		#region hit tests
		/// <summary>The cell under a point: its row and column (false outside the data area).</summary>
		internal bool ClickedCell(Point p, out int row, out int col)
		{
			row = -1;
			return ColumnAt(p, out col) & RowAt(p, out row);
		}

		/// <summary>The column whose header is under a point, or -1.</summary>
		internal int PointInColHeader(Point p)
		{
			int col;
			return m_headerRect.Contains(p) && ColumnAt(new Point(p.X, m_dataRect.Y), out col) ? col : -1;
		}

		/// <summary>The column whose footer is under a point, or -1.</summary>
		internal int PointInColFooter(Point p)
		{
			int col;
			return m_footerRect.Contains(p) && ColumnAt(new Point(p.X, m_dataRect.Y), out col) ? col : -1;
		}

		/// <summary>The column whose filter cell is under a point, or -1 (the filter bar is the first band below the headers).</summary>
		internal int PointInFilterBar(Point p)
		{
			if (m_owner is C1TrueDBGrid && !((C1TrueDBGrid)m_owner).FilterBar)
				return -1;
			Rectangle bar = new Rectangle(m_dataRect.X, m_headerRect.Bottom, m_dataRect.Width, RowHeight);
			int col;
			return bar.Contains(p) && ColumnAt(new Point(p.X, m_dataRect.Y), out col) ? col : -1;
		}
		#endregion

		#region invalidation
		internal void InvalidateCell(int row, int col)
		{
			if (row >= 0 && col >= 0 && col < MaxCols)
				Invalidate(GetCellRect(row, col));
		}

		internal void InvalidateColumn(int col)
		{
			if (col >= 0 && col < MaxCols)
				Invalidate(new Rectangle(GetColumnLeft(col), m_clientRect.Y, m_columns[col].Width, m_clientRect.Height));
		}

		internal void InvalidateColHeader(int col)
		{
			if (col >= 0 && col < MaxCols)
				Invalidate(GetColumnHeadingRect(col));
		}

		internal void InvalidateColFooter(int col)
		{
			if (col >= 0 && col < MaxCols)
				Invalidate(GetColumnFooterRect(col));
		}

		internal void InvalidateRecordSelectors(int row)
		{
			if (row >= 0 && row < MaxRows)
				Invalidate(GetRecordSelectorRect(row));
		}

		internal void UpdateHeadingHeight()
		{
			Style s = m_styleCaption ?? m_owner.m_styleHeading;
			m_colHeaderHeight = s.Font.Height + 4;
			OnSize();
		}

		internal void UpdateFooterHeight()
		{
			Style s = m_styleFooter ?? m_owner.m_styleFooter;
			m_colFooterHeight = s.Font.Height + 4;
			OnSize();
		}
		#endregion

		#region the display columns changed
		internal void displayCollectionAdded(C1DisplayColumnCollection c)
		{
			OnSize();
		}

		internal void displayCollectionRemoved(C1DisplayColumnCollection c, int index, object value)
		{
			if (m_currentColumn >= index && m_currentColumn > 0)
				m_currentColumn--;
		}

		internal void displayCollectionRemoveComplete(C1DisplayColumnCollection c)
		{
			OnSize();
		}

		internal void displayCollectionCleared(C1DisplayColumnCollection c)
		{
			m_currentColumn = 0;
			m_leftCol = 0;
		}

		internal void displayCollectionClearedComplete(C1DisplayColumnCollection c)
		{
			OnSize();
		}
		#endregion

		#region selection
		/// <summary>Clears the selected rows and columns.</summary>
		internal void DeselectAll()
		{
			m_owner.m_selRows.Clear();
			m_owner.m_selCols.Clear();
			Invalidate();
		}

		/// <summary>Keeps the data rows of the selected rows, to select them again after the rows change.</summary>
		internal void SaveSelectionState(bool clear)
		{
			_savedSelection = new ArrayList();
			foreach (int row in m_owner.m_selRows)
			{
				object item = m_owner.RowItem(row);
				if (item != null)
					_savedSelection.Add(item);
			}
			if (clear)
				m_owner.m_selRows.Clear();
		}

		/// <summary>Selects again the saved data rows that are still in the list; whether any was.</summary>
		internal bool MaybeRestoreSelectionState()
		{
			if (_savedSelection == null || m_owner.m_currencyManager == null)
				return false;
			IList list = m_owner.m_currencyManager.List;
			bool any = false;
			foreach (object item in _savedSelection)
			{
				int row = list.IndexOf(item);
				if (row >= 0 && m_owner.m_selRows.IndexOf(row) < 0)
				{
					m_owner.m_selRows.Add(row);
					any = true;
				}
			}
			_savedSelection = null;
			return any;
		}
		#endregion
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>Saves the selected rows in the current split (see View.SaveSelectionState).</summary>
		internal void SaveSelectionState()
		{
			if (m_views != null && m_views.CurrentView != null)
				m_views.CurrentView.SaveSelectionState(false);
		}

		internal bool MaybeRestoreSelectionState()
		{
			return m_views != null && m_views.CurrentView != null && m_views.CurrentView.MaybeRestoreSelectionState();
		}

		/// <summary>Binds the grid to a data source and member, taking the source's columns.</summary>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			SetDataBinding(dataSource, dataMember, false);
		}

		internal object GetData(C1DataColumn dc)
		{
			int row = m_currencyManager == null ? -1 : m_currencyManager.Position;
			return row < 0 ? null : GetData(row, dc);
		}

		/// <summary>Whether a cell edit waits to be written.</summary>
		internal bool IsDirty()
		{
			return m_curCellModified != null;
		}

		/// <summary>Whether a column's cell edit waits to be written.</summary>
		internal bool IsDirty(C1DataColumn dc)
		{
			return m_curCellModified != null && m_curCellModified.dc == dc;
		}

		/// <summary>Drops a column's edit: the cell shows its data again.</summary>
		internal void ResetData(C1DataColumn dc)
		{
			if (IsDirty(dc))
				m_curCellModified = null;
			m_views.RefreshColumn(dc);
		}

		/// <summary>A column's name is valid when no other grid column has it as its DataField.</summary>
		internal bool IsValidColumnName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;
			int n = 0;
			foreach (C1DataColumn c in m_gridColumns)
				if (string.Equals(c.DataField, name, StringComparison.OrdinalIgnoreCase))
					n++;
			return n <= 1;
		}

		/// <summary>A grid column added: every split shows it; a bound one takes its property.</summary>
		internal void AttachDataColumn(C1DataColumn dc)
		{
			if (m_currencyManager != null && !dc.IsUnboundColumn)
			{
				System.ComponentModel.PropertyDescriptor p = AttachSchemaCol(dc);
				if (p != null)
					dc.Attach(p);
			}
			m_views.AddDisplayCol(dc);
		}

		/// <summary>A grid column removed: it leaves every split.</summary>
		internal void DetachDataColumn(C1DataColumn dc)
		{
			m_views.RemoveDisplayCol(dc);
		}

		/// <summary>Adds a new row to the bound list; whether one was added.</summary>
		internal bool AddNewRec()
		{
			if (m_currencyManager == null)
				return false;
			m_currencyManager.AddNew();
			return true;
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		/// <summary>After a range was extended: the selection cleared first (clear), the saved rows selected again, the split repainted (refresh).</summary>
		internal bool MaybeRestoreSelectionState(bool clear, bool refresh, bool save)
		{
			if (clear)
				m_owner.m_selRows.Clear();
			bool any = MaybeRestoreSelectionState();
			if (save)
				SaveSelectionState(false);
			if (refresh)
				Invalidate();
			return any;
		}
	}
}
