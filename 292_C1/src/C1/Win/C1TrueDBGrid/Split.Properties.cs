// Split's public settings, which stand in no part: written from their callers (the control's properties that set
// or read the current split's, the accessible objects, the filter bar). Each reads or writes the split's state
// (View's fields) and lays the split out again where the layout changes.
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1TrueDBGrid.BaseGrid;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid
{
	public partial class Split
	{
		private HBar m_hbar;
		private VBar m_vbar;
		private MarqueeEnum m_filterBarMarquee = MarqueeEnum.NoMarquee;
		private bool m_filterActive;

		/// <summary>The split's display columns.</summary>
		[Browsable(false)]
		public C1DisplayColumnCollection DisplayColumns
		{
			get
			{
				if (m_columns == null)
					m_columns = new C1DisplayColumnCollection(this);
				return m_columns;
			}
		}

		/// <summary>The split's rows (their state at run time, no part of a layout).</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewRowList Rows
		{
			get { return m_rows; }
		}

		/// <summary>The first row shown.</summary>
		[Browsable(false)]
		public int FirstRow
		{
			get { return Math.Max(0, GetTopRow()); }
			set
			{
				if (value < 0 || (MaxRows > 0 && value >= MaxRows))
					throw new ArgumentOutOfRangeException("value");
				m_topRow = value;
				Invalidate();
				if (m_owner != null)
					m_owner.m_views.SyncTopRow(this);
			}
		}

		/// <summary>The first column shown.</summary>
		[Browsable(false)]
		public int LeftCol
		{
			get { return GetLeftCol(false); }
			set
			{
				if (value < 0 || value >= Math.Max(1, MaxCols))
					throw new ArgumentOutOfRangeException("value");
				m_leftCol = value;
				Invalidate();
			}
		}

		/// <summary>Whether the current cell is in view.</summary>
		[Browsable(false)]
		public bool CurrentCellVisible
		{
			get { return RowDisplayed(m_currentRow) && m_currentColumn >= GetLeftCol(false) && m_currentColumn <= GetRightCol(false); }
			set
			{
				if (!value || CurrentCellVisible)
					return;
				if (m_currentRow >= 0)
					m_topRow = m_currentRow;
				if (m_currentColumn >= 0)
					m_leftCol = m_currentColumn;
				Invalidate();
			}
		}

		[DefaultValue(true)]
		public bool RecordSelectors
		{
			get { return m_recordSelectorVisible; }
			set
			{
				if (m_recordSelectorVisible == value)
					return;
				m_recordSelectorVisible = value;
				OnSize();
			}
		}

		[DefaultValue(17)]
		public int RecordSelectorWidth
		{
			get { return m_recordSelectorWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				m_recordSelectorWidth = value;
				OnSize();
			}
		}

		/// <summary>How the current cell or row is marked.</summary>
		public MarqueeEnum MarqueeStyle
		{
			get { return m_marquee; }
			set { m_marquee = value; Invalidate(); }
		}

		/// <summary>How the filter bar's current cell is marked.</summary>
		public MarqueeEnum FilterBarMarqueeStyle
		{
			get { return m_filterBarMarquee; }
			set { m_filterBarMarquee = value; Invalidate(); }
		}

		/// <summary>Whether the filter bar's cells are being edited.</summary>
		[Browsable(false)]
		public bool FilterActive
		{
			get { return m_filterActive; }
			set { m_filterActive = value; Invalidate(); }
		}

		public RowSizingEnum AllowRowSizing
		{
			get { return m_allowRowSizing; }
			set { m_allowRowSizing = value; }
		}

		[DefaultValue(true)]
		public bool AllowColSelect
		{
			get { return m_allowColSelect; }
			set { m_allowColSelect = value; }
		}

		[DefaultValue(true)]
		public bool AllowColMove
		{
			get { return m_allowColMove; }
			set { m_allowColMove = value; }
		}

		public HBar HScrollBar
		{
			get { return m_hbar ?? (m_hbar = new HBar(this)); }
		}

		public VBar VScrollBar
		{
			get { return m_vbar ?? (m_vbar = new VBar(this)); }
		}

		/// <summary>What part of the split is at a point of the grid.</summary>
		public PointAtEnum PointAt(int x, int y)
		{
			Point p = new Point(x, y);
			if (!m_clientRect.Contains(p))
				return PointAtEnum.NotInGrid;
			if (!string.IsNullOrEmpty(m_caption) && y < m_clientRect.Y + m_captionHeight)
				return PointAtEnum.AtSplitHeader;
			if (m_colHeaders && m_headerRect.Contains(p))
				return PointAtEnum.AtColumnHeader;
			if (m_colFooters && m_footerRect.Contains(p))
				return PointAtEnum.AtColumnFooter;
			if (m_recordSelectorVisible && x < m_dataRect.X)
				return PointAtEnum.AtRowSelect;
			if (m_dataRect.Contains(p))
			{
				int row, col;
				return RowAt(p, out row) && ColumnAt(p, out col) ? PointAtEnum.AtDataArea : PointAtEnum.AtEmptyRow;
			}
			return PointAtEnum.AtEmptyColumn;
		}

		/// <summary>A column's filter bar cell.</summary>
		internal Rectangle getFilterRect(int col)
		{
			Rectangle r = GetColumnHeadingRect(col);
			return new Rectangle(r.X, m_headerRect.Bottom, r.Width, RowHeight);
		}
	}
}
