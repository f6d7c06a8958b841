using C1.Win.BrateTra.Util.Styles;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Base class for grid renderers.
	/// </summary>
	public abstract class BrateTraRenderer
	{
		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="BrateTraRenderer"/> class.
		/// </summary>
		public BrateTraRenderer()
		{
		}

		#endregion

		#region public

		// joined from 296's copy: the header text colour a renderer may force (the Office 2010 Black look)
		SellaRex _csHeaderforeground;

		/// <summary>
		/// Gets the desired row and column header cells' foreground (or default text) color;
		/// Color.Empty leaves the header text colors as the grid styles define them.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public virtual Color HeaderForeColor
		{
			get { return Color.Empty; }
		}

		/// <summary>
		/// Gets flag indicating whether this renderer needs to track selected cells.
		/// </summary>
		public virtual bool TracksSelection
		{
			get { return true; }
		}

		/// <summary>
		/// Gets flag indicating whether this renderer needs to track mouse moves.
		/// </summary>
		public virtual bool TracksMouse
		{
			get { return false; }
		}

		/// <summary>
		/// Called when a cell needs to be painted.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/>.</param>
		public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e)
		{
			// determine cell type
			CellType cellType = CellType.Normal;

			// The corner cell counts as TopLeft only when both fixed rows and fixed columns exist;
			// otherwise cell 0,0 falls through to the header tests below.
			if (e.Row == 0 && e.Col == 0 && flex.Rows.Fixed > 0 && flex.Cols.Fixed > 0)
			{
				cellType = CellType.TopLeft;
			}
			else
			{
				// Columns are tested before rows, so a fixed cell that is both in a fixed row and
				// a fixed column (other than 0,0) is painted as a row header.
				if (e.Col < flex.Cols.Fixed)
				{
					// row header

					// use row hot tracking or selected state?
					bool selected = flex.SelectionMode == SelectionModeEnum.Column || flex.SelectionMode == SelectionModeEnum.ColumnRange
						|| flex.Rows[e.Row].Selected || flex.Selection.ContainsRow(e.Row);

					// A header cell is hot only when the hot-track point matches this exact cell,
					// not just its row.
					bool hotTrack = flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row;

					// Precedence is selected+hot, then hot, then selected, then plain.
					cellType = (hotTrack && selected) ? CellType.RowHeaderSelectedHot : hotTrack ? CellType.RowHeaderHot : selected ? CellType.RowHeaderSelected : CellType.RowHeader;
				}
				else if (e.Row < flex.Rows.Fixed)
				{
					// column header

					// use column hot tracking or selected state?
					bool selected = flex.SelectionMode == SelectionModeEnum.ListBox || flex.SelectionMode == SelectionModeEnum.Row || flex.SelectionMode == SelectionModeEnum.RowRange
						|| flex.Cols[e.Col].Selected || flex.Selection.ContainsCol(e.Col);

					bool hotTrack = flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row;

					cellType = (hotTrack && selected) ? CellType.ColumnHeaderSelectedHot : hotTrack ? CellType.ColumnHeaderHot : selected ? CellType.ColumnHeaderSelected : CellType.ColumnHeader;
				}
				else
				{
					// cell
					if (flex.IsCellHighlighted(e.Row, e.Col))
					{
						// A highlighted cell becomes the cursor only when a focus rectangle is
						// shown, it is the cursor cell and the grid has focus; otherwise it paints
						// as an ordinary highlight.
						bool cursor = flex.FocusRect != FocusRectEnum.None && flex.IsCellCursor(e.Row, e.Col) && flex.ContainsFocus;
						cellType = cursor ? CellType.Cursor : CellType.Highlight;
					}
				}
			}

			OnDrawCell(flex, e, cellType);
		}

		/// <summary>
		/// Called when a cell needs to be painted.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/>.</param>
		/// <param name="cellType">A <see cref="CellType"/>.</param>
		public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, CellType cellType)
		{
			Rectangle r = e.Bounds;
			// Empty or negative bounds would make the border math below draw outside the cell, so
			// nothing is painted.
			if (r.Width < 1 || r.Height < 1)
				return;
			Graphics g = e.Graphics;
			DrawCellFlags flags = DrawCellFlags.All;

			Style style = flex.ResolveSellaRex(e.Row, e.Col);
			// A copy of the resolved style is used so the flag checks below and e.Style never
			// touch the shared style; null means the cell has no style of its own.
			SellaRex cs = style != null ? new SellaRex(style) : null;


			// update e.Style for highlighted cells or when using the currentstyle
			switch (cellType)
			{
				case CellType.Highlight:
				case CellType.Cursor:
					// Highlighted and cursor cells are drawn with the cell's own style, falling
					// back to Normal, instead of the grid's highlight style.
					e.Style = cs != null ? cs : flex.Styles.Normal;
					break;
			}

			// fill background before calling DrawCell
			if (!HasBackground(cs))
			{
				Brush b = GetBackgroundBrush(flex, cellType, r);
				if (b != null)
				{
					g.FillRectangle(b, r);
					// The background is already filled, so DrawCell must not paint over it.
					flags &= ~DrawCellFlags.Background;
				}
			}

			// draw borders after calling DrawCell
			if (!HasBorder(cs))
			{
				Pen pen = GetBorderPen(cellType);

				if (pen != null)
				{
					// Shrinking by one keeps Right and Bottom on the last pixel inside the cell;
					// for a 10x10 cell at 0,0 the lines run on x=9 and y=9.
					r.Width -= 1;
					r.Height -= 1;
					g.DrawLine(pen, r.X, r.Bottom, r.Right, r.Bottom);
					g.DrawLine(pen, r.Right, r.Y, r.Right, r.Bottom);

					if (cellType == CellType.ColumnHeaderHot
						|| cellType == CellType.ColumnHeaderSelected
						|| cellType == CellType.ColumnHeaderSelectedHot)
					{
						// The left edge is drawn only when the column to the left is neither
						// selected nor hot, because that neighbour then has no border of its own
						// here.
						if (e.Col > 0 && !flex.IsCellSelected(flex.Row, e.Col - 1))
							if (flex.HotTrack.X != e.Col - 1)
								g.DrawLine(pen, r.X, r.Y, r.X, r.Bottom);
					}

					if (cellType == CellType.RowHeaderHot
						|| cellType == CellType.RowHeaderSelected
						|| cellType == CellType.RowHeaderSelectedHot)
					{
						// Same rule for row headers: the top edge is drawn only when the row above
						// is neither selected nor hot.
						if (e.Row > 0 && !flex.IsCellSelected(e.Row - 1, flex.Col))
							if (flex.HotTrack.Y != e.Row - 1)
								g.DrawLine(pen, r.X, r.Y, r.Right, r.Y);
					}

					flags &= ~DrawCellFlags.Border;
				}
			}

			// Plain headers take the renderer's header colour unless their own style sets a fore colour
			// (joined from 296's copy); the shared style is added to the grid's styles once.
			if ((cellType == CellType.ColumnHeader || cellType == CellType.RowHeader) && !Equals(HeaderForeColor, Color.Empty)
				&& (cs == null || (cs.DefinedElements & StyleElementFlags.ForeColor) == 0))
			{
				if (_csHeaderforeground == null)
					_csHeaderforeground = flex.Styles.Add(null);
				if (_csHeaderforeground.ForeColor != HeaderForeColor)
					_csHeaderforeground.ForeColor = HeaderForeColor;
				e.Style = _csHeaderforeground;
			}

			// DrawCell runs last and paints only the parts the renderer left in flags.
			e.DrawCell(flags);
		}

		/// <summary>
		/// Called when the grid needs a background brush for a cell.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="cellType">A <see cref="CellType"/>.</param>
		/// <param name="bounds">The rectangle in which the cell will be drawn.</param>
		public virtual Brush GetBackgroundBrush(BrateTraBase flex, CellType cellType, Rectangle bounds)
		{
			// default: don't paint background
			return null;
		}

		/// <summary>
		/// Called when the grid needs a border pen for a cell.
		/// </summary>
		/// <param name="cellType">A <see cref="CellType"/>.</param>
		public virtual Pen GetBorderPen(CellType cellType)
		{
			// default: don't paint borders
			return null;
		}

		#endregion

		#region private
		// check whether the style sets a custom background
		bool HasBackground(SellaRex cs)
		{
			return (cs != null && (cs.nativeStyle.HasAttribute("BackColor") || cs.nativeStyle.HasAttribute("BackImage")));
		}

		// check whether the style sets a custom border
		bool HasBorder(SellaRex cs)
		{
			return cs != null && cs.nativeStyle.HasAttribute("Border");
		}
		#endregion

		/// <summary>
		/// Specifies the type of cell to be rendered.
		/// </summary>
		public enum CellType 
		{ 
			/// <summary>
			/// Not a special cell.
			/// </summary>
			Normal,
			/// <summary>
			/// Empty top-left cell.
			/// </summary>
			TopLeft,
			/// <summary>
			/// Column header.
			/// </summary>
			ColumnHeader,
			/// <summary>
			/// Selected column header.
			/// </summary>
			ColumnHeaderSelected,
			/// <summary>
			/// Column header in hot track state.
			/// </summary>
			ColumnHeaderHot,
			/// <summary>
			/// Selected column header in hot track state.
			/// </summary>
			ColumnHeaderSelectedHot,
			/// <summary>
			/// Row header.
			/// </summary>
			RowHeader,
			/// <summary>
			/// Selected row header.
			/// </summary>
			RowHeaderSelected,
			/// <summary>
			/// Row header in hot track state.
			/// </summary>
			RowHeaderHot,
			/// <summary>
			/// Selected row header in hot track state.
			/// </summary>
			RowHeaderSelectedHot, 
			/// <summary>
			/// Highlighted cell.
			/// </summary>
			Highlight,
			/// <summary>
			/// Cell with current style (includes focus rect painting).
			/// </summary>
			Cursor,
			/// <summary>
			/// Footer cell (joined from 296's copy; drawn like a row header).
			/// </summary>
			Footer
		}
	}
}
