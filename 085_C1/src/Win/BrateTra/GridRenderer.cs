/*
 * Paints grid cells in a themed look. OnDrawCell sorts each cell into a CellType from its
 * position, hot-tracking and selection. The three-argument overload then fills the background and
 * draws the border with the brush and pen that subclasses supply. Whatever the renderer paints is
 * dropped from the flags passed to e.DrawCell, which draws the rest. The base GetBackgroundBrush
 * and GetBorderPen return null, so by default DrawCell draws the whole cell, and a cell style with
 * its own background or border keeps that part.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	internal abstract class GridRenderer
	{
		public enum CellType
		{
			Normal = 0,
			TopLeft,
			ColumnHeader,
			ColumnHeaderSel,
			ColumnHeaderHot,
			ColumnHeaderSelHot,
			RowHeader,
			RowHeaderSel,
			RowHeaderHot,
			RowHeaderSelHot,
			Highlight,
			Cursor
		};

		public enum TrackingMode
		{
			Selection,
			Mouse
		};
		public GridRenderer()
		{
		}

		public virtual bool GetTrackingMode(TrackingMode mode)
		{
			return false;
		}

		public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e)
		{
			CellType cellType = CellType.Normal;
			// Top-left applies only to cell (0,0) when both fixed rows and fixed columns exist.
			// Other cells in fixed columns count as row headers even when they are also in fixed
			// rows.
			if (e.Row == 0 && e.Col == 0 && flex.Rows.Fixed > 0 && flex.Cols.Fixed > 0)
				cellType = CellType.TopLeft;
			else
			{
				// check whether it is row/col header
				if (e.Col < flex.Cols.Fixed)
				{
					cellType = CellType.RowHeader;
					// A cell is hot when HotTrack holds its column in X and its row in Y. Sel
					// means the selection spans this row.
					if (flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row)
						cellType = flex.Selection.ContainsRow(e.Row) ? CellType.RowHeaderSelHot : CellType.RowHeaderHot;
					else
					{
						CellRange sel = flex.Selection;
						if (sel.ContainsRow(e.Row)) cellType = CellType.RowHeaderSel;
					}
				}
				else if (e.Row < flex.Rows.Fixed)
				{
					cellType = CellType.ColumnHeader;
					if (flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row)
						cellType = flex.Selection.ContainsCol(e.Col) ? CellType.ColumnHeaderSelHot : CellType.ColumnHeaderHot;
					else if (flex.Selection.ContainsCol(e.Col)) cellType = CellType.ColumnHeaderSel;
				}
				else if (flex.IsCellSelected(e.Row, e.Col))
				{
					// A selected scrollable cell is drawn as Cursor only when a focus rectangle is
					// enabled, it is the cursor cell and the grid has focus. Otherwise it is
					// Highlight, and unselected cells stay Normal.
					bool focus = (flex.FocusRect != FocusRectEnum.None) && flex.IsCellCursor(e.Row, e.Col) && flex.ContainsFocus;
					cellType = focus ? CellType.Cursor : CellType.Highlight;
				}
			}
			OnDrawCell(flex, e, cellType);
		}

		public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, CellType cellType)
		{
			Rectangle r = e.Bounds;
			if (r.Width < 1 || r.Height < 1)  return;

			Graphics gr = e.Graphics;
			DrawCellFlags flags = DrawCellFlags.All;
			C1.Win.BrateTra.Util.Styles.Style sBase = flex._grid.ComposeCustomStyle(null, e.Row, e.Col);

			SellaRex cs = sBase == null ? null : new SellaRex(sBase);
			switch (cellType)
			{
				case CellType.Highlight:
				case CellType.Cursor:
					// Selected cells get their custom style, or the Normal style, in place of the
					// style they arrived with.
					e.Style = cs == null ? flex.Styles.Normal : cs;
					break;

			}

			if (!this.StyleHasCustomBackground(cs))
			{
				Brush backgroundBrush = this.GetBackgroundBrush(flex, cellType, r);
				if (backgroundBrush != null)
				{
					gr.FillRectangle(backgroundBrush, r);
					// Cleared so DrawCell does not paint over the filled background.
					flags &= (~DrawCellFlags.Background);
				}
			}
			if (!this.StyleHasCustomBorder(cs))
			{
				Pen pen = GetBorderPen(cellType);
				if (pen != null)
				{
					// Shrinking by one puts Right and Bottom on the last pixel inside the cell: X
					// 0 and Width 50 give Right 49 rather than 50.
					r.Width -= 1;
					r.Height -= 1;
					gr.DrawLine(pen, r.X, r.Bottom, r.Right, r.Bottom);		// bottom
					gr.DrawLine(pen, r.Right, r.Y, r.Right, r.Bottom);		// right
					if (cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSel ||
						cellType == CellType.ColumnHeaderSelHot)
					{
						// A left edge is added only when the neighbouring column is neither
						// selected in the current row nor hot, so adjacent highlighted headers
						// share one line.
						if (e.Col > 0 && !flex.IsCellSelected(flex.Row, e.Col - 1) &&
							flex.HotTrack.X != e.Col - 1)
						{
							gr.DrawLine(pen, r.X, r.Y, r.X, r.Bottom);				// left
						}
					}
					if (cellType == CellType.RowHeaderHot || cellType == CellType.RowHeaderSel ||
						cellType == CellType.RowHeaderSelHot)
					{
						if (e.Row > 0 && !flex.IsCellSelected(e.Row - 1, flex.Col) &&
							flex.HotTrack.Y != e.Row - 1)
						{
							gr.DrawLine(pen, r.X, r.Y, r.Right, r.Y);				// top
						}
					}
					flags &= ~DrawCellFlags.Border;
				}
			}

			e.DrawCell(flags);
		}

		public virtual Brush GetBackgroundBrush(BrateTraBase flex, CellType cellType, Rectangle r)
		{
			return null;
		}

		public virtual Pen GetBorderPen(CellType cellType)
		{
			return null;
		}

		public bool StyleHasCustomBackground(SellaRex cs)
		{
			return cs != null && (cs._style.HasAttribute("BackColor", true) || cs._style.HasAttribute("BackImage", true));
		}

		public bool StyleHasCustomBorder(SellaRex cs)
		{
			return cs != null && cs._style.HasAttribute("Border", true);
		}
	}
}
