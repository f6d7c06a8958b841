// The grid's display column, which stands in no part: written from its callers (131's and 451's View and
// InvertedView, the split, the column collections, the accessible objects, 131's C1DropDisplayColumn). It pairs a
// C1DataColumn with what one split shows of it: its place and size, its visibility, its dividers and buttons, its
// styles, and its filter and expression glyph areas. As a filter column (IColumn) it is its data column.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1DisplayColumn : IDisposable, IColumn
	{
		internal View m_view;
		internal C1DataColumn m_dataCol;
		private bool m_visible = true;
		private Size m_size = new Size(100, 0);
		private Point m_location;
		private int m_minWidth;
		private bool m_allowSizing = true;
		private bool m_headerDivider = true;
		private bool m_footerDivider = true;
		private GridLines m_columnDivider = new GridLines();
		internal bool _frozen;
		private Style m_style;
		private Style m_headingStyle;
		private Style m_footerStyle;
		private Style m_headingHotStyle;
		private Style m_columnSelectorStyle;
		private Rectangle m_filterImgRect;
		private Rectangle m_expressionImgRect;
		private int m_dcIdx = -1;
		/// <summary>The styles FetchCellStyle gave the rows' cells, kept by row (cacheStyle).</summary>
		internal Hashtable _fetchStyle = new Hashtable();

		internal C1DisplayColumn()
		{
		}

		internal C1DisplayColumn(View view)
		{
			m_view = view;
		}

		internal C1DisplayColumn(View view, C1DataColumn dataColumn)
		{
			m_view = view;
			m_dataCol = dataColumn;
		}

		/// <summary>The same data column shown in another split, with the other column's settings.</summary>
		internal C1DisplayColumn(View view, C1DisplayColumn other) : this(view, other.m_dataCol)
		{
			m_visible = other.m_visible;
			m_size = other.m_size;
			m_minWidth = other.m_minWidth;
			m_allowSizing = other.m_allowSizing;
			m_headerDivider = other.m_headerDivider;
			m_footerDivider = other.m_footerDivider;
			m_columnDivider = new GridLines(other.m_columnDivider);
			_frozen = other._frozen;
			Button = other.Button;
			ButtonAlways = other.ButtonAlways;
			ButtonText = other.ButtonText;
			FilterButton = other.FilterButton;
			FetchStyle = other.FetchStyle;
			AllowExpressionEditing = other.AllowExpressionEditing;
			Merge = other.Merge;
		}

		/// <summary>The data column this display column shows.</summary>
		public C1DataColumn DataColumn
		{
			get { return m_dataCol; }
		}

		/// <summary>The caption of the data column.</summary>
		public string Name
		{
			get { return m_dataCol.Caption; }
		}

		/// <summary>The column's index among the grid's data columns (-1 while it has no split).</summary>
		protected virtual int DCIdx
		{
			get { return m_view == null || m_view.m_owner == null ? m_dcIdx : m_view.m_owner.m_gridColumns.IndexOf(m_dataCol); }
			set { m_dcIdx = value; }
		}

		[DefaultValue(true), C1Description("C1DisplayColumn.Visible", "Sets or retrieves the columns visibility.")]
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible == value)
					return;
				m_visible = value;
				Relayout();
			}
		}

		internal void setVisible(bool value)
		{
			m_visible = value;
		}

		[DefaultValue(100), C1Description("C1DisplayColumn.Width", "Sets or retrieves the width of a column.")]
		public int Width
		{
			get { return m_size.Width; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				if (m_size.Width == value)
					return;
				m_size.Width = Math.Max(value, m_minWidth);
				Relayout();
			}
		}

		internal void setWidth(int value)
		{
			m_size.Width = value;
		}

		[DefaultValue(0), C1Description("C1DisplayColumn.MinWidth", "Sets or retrieves the minimum width a column can be resized to.")]
		public int MinWidth
		{
			get { return m_minWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				m_minWidth = value;
				if (m_size.Width < value)
					Width = value;
			}
		}

		[DefaultValue(0), C1Description("C1DisplayColumn.Height", "Sets or retrieves the height of a column.")]
		public int Height
		{
			get { return m_size.Height; }
			set { m_size.Height = value; }
		}

		internal int Left
		{
			get { return m_location.X; }
			set { m_location.X = value; }
		}

		internal int Top
		{
			get { return m_location.Y; }
			set { m_location.Y = value; }
		}

		[DefaultValue(true)]
		public bool AllowSizing
		{
			get { return m_allowSizing; }
			set { m_allowSizing = value; }
		}

		/// <summary>Whether the column stays at the split's left while the others scroll.</summary>
		[DefaultValue(false)]
		public bool Frozen
		{
			get { return _frozen; }
			set
			{
				if (_frozen == value)
					return;
				_frozen = value;
				Relayout();
			}
		}

		/// <summary>A fixed column keeps its width when the split's columns spring to fill it.</summary>
		internal bool Fixed { get; set; }

		/// <summary>Whether the column is one of the grid's grouped columns (group-by view).</summary>
		internal bool Grouped
		{
			get { return m_view != null && m_view.m_owner is C1TrueDBGrid && ((C1TrueDBGrid)m_view.m_owner).GroupedColumns.IndexOf(m_dataCol) >= 0; }
		}

		/// <summary>The column's share of the split's width when its columns spring.</summary>
		internal float SpringRatio { get; set; }

		/// <summary>How the column merges equal adjacent cells.</summary>
		[DefaultValue(ColumnMergeEnum.None)]
		public ColumnMergeEnum Merge { get; set; }

		[DefaultValue(true)]
		public bool HeaderDivider
		{
			get { return m_headerDivider; }
			set { m_headerDivider = value; Invalidate(); }
		}

		[DefaultValue(true)]
		public bool FooterDivider
		{
			get { return m_footerDivider; }
			set { m_footerDivider = value; Invalidate(); }
		}

		/// <summary>The line drawn at the column's right.</summary>
		public GridLines ColumnDivider
		{
			get { return m_columnDivider; }
			set { m_columnDivider = value ?? new GridLines(); Relayout(); }
		}

		[DefaultValue(false)]
		public bool Button { get; set; }

		[DefaultValue(false)]
		public bool ButtonAlways { get; set; }

		[DefaultValue(false)]
		public bool ButtonText { get; set; }

		[DefaultValue(false)]
		public bool FilterButton { get; set; }

		/// <summary>Whether the grid asks for each cell's style (FetchCellStyle).</summary>
		[DefaultValue(false)]
		public bool FetchStyle
		{
			get { return m_fetchStyle; }
			set { m_fetchStyle = value; _fetchStyle.Clear(); }
		}
		private bool m_fetchStyle;

		[DefaultValue(true)]
		public bool AllowExpressionEditing { get; set; } = true;

		/// <summary>Whether a drop-down's height follows the number of its items.</summary>
		[DefaultValue(false)]
		public bool ScaleDropDownHeight { get; set; }

		/// <summary>A column's own style, made on first use as a child of the grid's named style (Normal, Heading,
		/// Footer...), so that a setting of the grid's style reaches the column unless the column sets its own.</summary>
		private Style Own(ref Style style, Style gridStyle)
		{
			if (style == null && gridStyle != null)
				style = Style.AddStyle(null, gridStyle);
			return style;
		}

		private BaseGrid.Frame Grid
		{
			get { return m_view == null ? null : m_view.m_owner; }
		}

		public Style Style
		{
			get { return Own(ref m_style, Grid == null ? null : Grid.m_styleNormal); }
			set { m_style = value; Invalidate(); }
		}

		public Style HeadingStyle
		{
			get { return Own(ref m_headingStyle, Grid == null ? null : Grid.m_styleHeading); }
			set { m_headingStyle = value; Invalidate(); }
		}

		public Style FooterStyle
		{
			get { return Own(ref m_footerStyle, Grid == null ? null : Grid.m_styleFooter); }
			set { m_footerStyle = value; Invalidate(); }
		}

		public Style HeadingHotStyle
		{
			get { return Own(ref m_headingHotStyle, Grid == null ? null : Grid.m_styleHeadingHot); }
			set { m_headingHotStyle = value; }
		}

		public Style ColumnSelectorStyle
		{
			get { return Own(ref m_columnSelectorStyle, Grid == null ? null : Grid.m_styleColumnSelector); }
			set { m_columnSelectorStyle = value; }
		}

		/// <summary>Where the header's filter glyph was drawn (empty when it was not).</summary>
		internal void SetFilterImgRect(Rectangle r)
		{
			m_filterImgRect = r;
		}

		/// <summary>Where the header's expression glyph was drawn (empty when it was not).</summary>
		internal void SetExpressionImgRect(Rectangle r)
		{
			m_expressionImgRect = r;
		}

		internal bool HitTestExpressionGlyph(Point p)
		{
			return !m_expressionImgRect.IsEmpty && m_expressionImgRect.Contains(p);
		}

		internal bool HitTestFilterGlyph(Point p)
		{
			return !m_filterImgRect.IsEmpty && m_filterImgRect.Contains(p);
		}

		/// <summary>Whether the data column has a filter that filters.</summary>
		internal bool ColumnFiltersData()
		{
			IC1ColumnFilter f = m_dataCol.ActiveFilter;
			return f != null && f.IsActive;
		}

		/// <summary>The data column's filter text (what the filter bar shows).</summary>
		internal string GetFilterExpression()
		{
			return m_dataCol.FilterText;
		}

		public void Dispose()
		{
			_fetchStyle.Clear();
			m_view = null;
		}

		private void Invalidate()
		{
			if (m_view != null)
				m_view.Invalidate();
		}

		private void Relayout()
		{
			if (m_view != null)
			{
				m_view.OnSize();
				m_view.Invalidate();
			}
		}

		#region IColumn: the data column as the filters see it
		string IColumn.Name { get { return m_dataCol.DataField; } }
		int IColumn.Index { get { return DCIdx; } }
		Type IColumn.DataType { get { return m_dataCol.DataType; } }
		ValueItems IColumn.DataMap { get { return m_dataCol.ValueItems != null && m_dataCol.ValueItems.Translate ? m_dataCol.ValueItems : null; } }
		string IColumn.Format { get { return m_dataCol.NumberFormat; } }
		AllowFiltering IColumn.AllowFiltering { get { return m_dataCol.AllowFiltering; } set { m_dataCol.AllowFiltering = value; } }
		IC1ColumnFilter IColumn.Filter { get { return m_dataCol.Filter; } set { m_dataCol.Filter = value; } }
		IC1ColumnFilter IColumn.ActiveFilter { get { return m_dataCol.ActiveFilter; } }
		bool IColumn.CanFilterHeader { get { return m_dataCol.FilterDropdown || FilterButton; } }
		void IColumn.ResetFilterText() { m_dataCol.FilterText = string.Empty; }
		#endregion
	}
}
