// More of Frame's members, which stand in no part: written from their callers (131's Frame files, View, the data
// columns, C1TrueDBDropdown, the type editor of the drop-downs). Dragging the split sizers, the editor's mouse
// events passed on as the grid's, cell tips, the grid's resource pictures, the schema attach of a column, and
// small state the callers read.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		internal bool m_inAddnew;
		internal bool m_beforeInsertRaised;
		/// <summary>Whether a designer (not the running program) hosts the grid.</summary>
		internal bool m_bDesigner;
		internal bool m_allowSort = true;
		internal int m_filterHeight;
		/// <summary>The drop-downs on the grid's form, as the drop-down type editor lists them.</summary>
		internal ArrayList m_dropdowns = new ArrayList();
		/// <summary>The column being dragged, drawn over the grid.</summary>
		internal ColumnIndicator _colMoveIndicator;
		/// <summary>The picture drawn in a record selector whose row has an error.</summary>
		internal Image _errorImage = SystemIcons.Error.ToBitmap();
		private CellTip m_cellTip;
		private Point m_tipPoint = new Point(-1, -1);
		private bool m_horzSplitting;

		/// <summary>Whether clicking a column header sorts.</summary>
		[DefaultValue(true)]
		public bool AllowSort
		{
			get { return m_allowSort; }
			set { m_allowSort = value; }
		}

		/// <summary>The height of the filter bar.</summary>
		internal int FilterHeight
		{
			get { return m_filterHeight; }
			set { m_filterHeight = Math.Max(0, value); }
		}

		#region dragging the split sizers
		/// <summary>Starts dragging the horizontal split sizer: a new split row (inserting) or a row's border.</summary>
		internal void _beginHorzResize(Point p, bool inserting)
		{
			m_resizeType = ResizeType.Vertical;
			m_insertingSplit = inserting;
			m_pointSizing = p;
			m_viewIndex = 0;
			for (int i = 0; i < m_splits.RowCount; i++)
				if (p.Y >= m_splits[i, 0].ClientRect.Top)
					m_viewIndex = i;
			m_rectClip = Cursor.Clip;
			Cursor.Clip = RectangleToScreen(m_dataRect);
			_drawVertSizer(p);
		}

		internal void _continueHorzResize(Point p)
		{
			_drawVertSizer(m_pointSizing);
			m_pointSizing = p;
			_drawVertSizer(p);
		}

		internal void _endHorzResize()
		{
			_drawVertSizer(m_pointSizing);
			Cursor.Clip = m_rectClip;
			m_resizeType = ResizeType.None;
			resizeVerticalView(m_viewIndex, m_pointSizing.Y - m_splits[m_viewIndex, 0].ClientRect.Top);
			m_insertingSplit = false;
		}

		/// <summary>Starts dragging the vertical split sizer (a split column's border).</summary>
		internal void _beginVertResize(Point p, bool inserting)
		{
			m_horzSplitting = true;
			m_resizeType = ResizeType.Horizontal;
			m_pointSizing = p;
			m_rectClip = Cursor.Clip;
			Cursor.Clip = RectangleToScreen(m_dataRect);
		}

		internal void _continueVertResize(Point p)
		{
			m_pointSizing = p;
			Invalidate();
		}

		/// <summary>Draws (or, drawn again, removes) the sizer line at a point, reversibly on the screen.</summary>
		internal void _drawVertSizer(Point p)
		{
			Rectangle r = RectangleToScreen(new Rectangle(m_dataRect.X, p.Y - _szSplitDivider.Height / 2, m_dataRect.Width, _szSplitDivider.Height));
			ControlPaint.FillReversibleRectangle(r, Color.Black);
		}
		#endregion

		#region the editor's mouse as the grid's
		internal void echoMouseDown(MouseEventArgs e) { OnMouseDown(e); }
		internal void echoMouseUp(MouseEventArgs e) { OnMouseUp(e); }
		internal void echoMouseMove(MouseEventArgs e) { OnMouseMove(e); }
		internal void echoClick() { OnClick(EventArgs.Empty); }
		internal void echoDoubleClick() { OnDoubleClick(EventArgs.Empty); }
		internal void raiseMouseWheel(MouseEventArgs e) { OnMouseWheel(e); }
		#endregion

		#region cell tips
		/// <summary>Shows the cell's text in a tip when the mouse rests on a cell whose text does not fit.</summary>
		internal void CheckCellTips(Point pt)
		{
			if (pt == m_tipPoint)
				return;
			m_tipPoint = pt;
			View v = m_views._viewContaining(pt);
			int row, col;
			if (v == null || !v.RowAt(pt, out row) || !v.ColumnAt(pt, out col))
			{
				HideCellTips();
				return;
			}
			string text = Convert.ToString(v.GetData(row, v.m_columns[col], -1));
			Rectangle r = v.GetCellRect(row, col);
			if (string.IsNullOrEmpty(text) || TextRenderer.MeasureText(text, Font).Width <= r.Width)
			{
				HideCellTips();
				return;
			}
			if (m_cellTip == null)
				m_cellTip = new CellTip();
			m_cellTip.ReadyDisplay(text, PointToScreen(new Point(r.X, r.Bottom)), m_styleNormal.m_style, new SizeF(400, 200));
		}

		internal void HideCellTips()
		{
			m_tipPoint = new Point(-1, -1);
			if (m_cellTip != null && m_cellTip.Visible)
				m_cellTip.Hide();
		}
		#endregion

		#region the grid's pictures
		/// <summary>The record selector pictures: the current row's arrow, the edited row's pencil, the new row's star.</summary>
		internal void LoadRowSelectorResource()
		{
			m_resources[ImageResourcesEnum.CurrentRow] = DrawGlyph(g => g.FillPolygon(Brushes.Black, new[] { new Point(3, 2), new Point(8, 6), new Point(3, 10) }));
			m_resources[ImageResourcesEnum.ModRow] = DrawGlyph(g => g.DrawLine(Pens.Black, 2, 10, 9, 3));
			m_resources[ImageResourcesEnum.AddNewRow] = DrawGlyph(g => { g.DrawLine(Pens.Black, 5, 2, 5, 10); g.DrawLine(Pens.Black, 1, 6, 9, 6); });
			m_resources[ImageResourcesEnum.StandardRow] = null;
		}

		/// <summary>The plus glyph of a collapsed row.</summary>
		internal void LoadOpenResource()
		{
			m_resources[ImageResourcesEnum.Open] = DrawGlyph(g => { g.DrawRectangle(Pens.Gray, 1, 1, 8, 8); g.DrawLine(Pens.Black, 3, 5, 7, 5); g.DrawLine(Pens.Black, 5, 3, 5, 7); });
		}

		/// <summary>The minus glyph of an expanded row.</summary>
		internal void LoadCloseResource()
		{
			m_resources[ImageResourcesEnum.Close] = DrawGlyph(g => { g.DrawRectangle(Pens.Gray, 1, 1, 8, 8); g.DrawLine(Pens.Black, 3, 5, 7, 5); });
		}

		private static Bitmap DrawGlyph(Action<Graphics> draw)
		{
			Bitmap b = new Bitmap(11, 12);
			using (Graphics g = Graphics.FromImage(b))
				draw(g);
			return b;
		}
		#endregion

		#region data and state the callers read
		/// <summary>The list's property a column's DataField names (null for none or unbound), at the column's level.</summary>
		internal PropertyDescriptor AttachSchemaCol(C1DataColumn dc)
		{
			if (m_currencyManager == null || dc.IsUnboundColumn)
				return null;
			PropertyDescriptorCollection props = LevelProperties(dc.Level);
			return props == null ? null : props.Find(dc.DataField, true);
		}

		/// <summary>The item properties of a relation level: the list's own at 0, else its relations' child lists down.</summary>
		private PropertyDescriptorCollection LevelProperties(int level)
		{
			if (level <= 0)
				return m_currencyManager.GetItemProperties();
			ITypedList typed = m_currencyManager.List as ITypedList;
			if (typed == null || level > _relationProps.Count)
				return null;
			PropertyDescriptor[] accessors = new PropertyDescriptor[level];
			_relationProps.CopyTo(0, accessors, 0, level);
			return typed.GetItemProperties(accessors);
		}

		/// <summary>The columns from the bound list's schema again (level 0: the list's own items).</summary>
		internal void AttachSchema(int level, PropertyDescriptorCollection props, object relation)
		{
			if (m_currencyManager == null)
				return;
			if (props == null)
				props = m_currencyManager.GetItemProperties();
			saveSchema(props);
			foreach (C1DataColumn dc in m_gridColumns)
			{
				if (dc.IsUnboundColumn || dc.Level != level)
					continue;
				PropertyDescriptor p = props.Find(dc.DataField, true);
				if (p != null)
					dc.Attach(p);
			}
		}

		/// <summary>Whether any column's filter filters.</summary>
		internal bool IsFilterActive()
		{
			foreach (C1DataColumn dc in m_gridColumns)
				if (dc.ActiveFilter != null || !string.IsNullOrEmpty(dc.FilterText))
					return true;
			return false;
		}

		/// <summary>Clears every column's filter.</summary>
		internal void OnClearFilter()
		{
			foreach (C1DataColumn dc in m_gridColumns)
			{
				IC1ColumnFilter f = dc.ActiveFilter;
				if (f != null)
					f.Reset();
			}
		}

		internal void OnClearSelectedRows()
		{
			Invalidate();
		}

		/// <summary>Whether the row's item reports an error (IDataErrorInfo).</summary>
		internal bool hasRowError(int row)
		{
			IDataErrorInfo e = RowItem(row) as IDataErrorInfo;
			return e != null && !string.IsNullOrEmpty(e.Error);
		}

		/// <summary>Whether the row's item reports an error for the column's field.</summary>
		internal bool hasColError(int row, C1DataColumn dc)
		{
			IDataErrorInfo e = RowItem(row) as IDataErrorInfo;
			return e != null && !dc.IsUnboundColumn && !string.IsNullOrEmpty(e[dc.DataField]);
		}

		/// <summary>The drop-downs on the grid's form (for the drop-down type editor).</summary>
		internal void enumerateDesignTimeDropdowns()
		{
			m_dropdowns.Clear();
			Control root = TopLevelControl ?? Parent;
			if (root != null)
				Collect(root);
		}

		private void Collect(Control c)
		{
			foreach (Control child in c.Controls)
			{
				if (child is C1TrueDBDropdown)
					m_dropdowns.Add(child);
				Collect(child);
			}
		}

		/// <summary>Scrolls the current split by columns and rows.</summary>
		internal void scrollControl(int cols, int rows)
		{
			View v = m_views.CurrentView;
			v.m_leftCol = Math.Max(0, Math.Min(Math.Max(0, v.MaxCols - 1), v.m_leftCol + cols));
			v.m_topRow = Math.Max(0, Math.Min(Math.Max(0, v.MaxRows - 1), v.m_topRow + rows));
			v.Invalidate();
		}

		/// <summary>The first row shown in the current split.</summary>
		internal int GetFirstVisibleRow()
		{
			return m_views.CurrentView.GetTopRow();
		}
		#endregion
	}

	/// <summary>Checks a data source before the grid binds to it.</summary>
	internal static class DataSourceChecker
	{
		/// <summary>A data source must be a list or a list source (or null).</summary>
		internal static void CheckCurrencyManagerAvailable(object dataSource)
		{
			if (dataSource != null && !(dataSource is System.Collections.IList) && !(dataSource is IListSource))
				throw new ArgumentException("Complex DataBinding accepts as a data source either an IList or an IListSource.", "dataSource");
		}
	}
}
