using C1.Win.BrateTra.Util.BaseControls;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid renderer that paints grid cells using native look-and-feel visual styles in XP and higher.
	/// </summary>
	public class GridRendererSystem : BrateTraRenderer
	{
		/// <summary>
		/// Gets flag indicating whether this renderer needs to track mouse moves.
		/// </summary>
		public override bool TracksMouse
		{
			get{ return true; }
		}

		/// <summary>
		/// Gets flag indicating whether this renderer needs to track selected cells.
		/// </summary>
		public override bool TracksSelection
		{
			get{ return true; }
		}

		/// <summary>
		/// Called when a cell needs to be painted.
		/// </summary>
		/// <param name="flex">The <see cref="BrateTraBase"/>.</param>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/>.</param>
		/// <param name="cellType">A <see cref="BrateTraRenderer.CellType"/>.</param>
		public override void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, BrateTraRenderer.CellType cellType)
		{
			// parts to draw with visual styles (buttons)
			int si = 0;

			switch (cellType)
			{
				case BrateTraRenderer.CellType.TopLeft:
					// Visual-style parts are passed as numbers to DrawButton: positive for
					// column-like parts, negative for row headers, 0 for plain drawing; the corner
					// uses 3 when no cell is hot-tracked.
					si = flex.HotTrack == Point.Empty ? 3 : 1;
					break;
				case BrateTraRenderer.CellType.ColumnHeader:
				case BrateTraRenderer.CellType.ColumnHeaderSelected:
					si = 1;
					break;
				case BrateTraRenderer.CellType.ColumnHeaderHot:
				case BrateTraRenderer.CellType.ColumnHeaderSelectedHot:
					si = 2;
					break;
				case BrateTraRenderer.CellType.RowHeader:
				case BrateTraRenderer.CellType.RowHeaderSelected:
					si = -1;
					break;
				case BrateTraRenderer.CellType.RowHeaderHot:
				case BrateTraRenderer.CellType.RowHeaderSelectedHot:
					si = -2;
					break;
			}

			// draw with visual styles
			if (si != 0)
			{
				((ScrollableControl)flex).DrawButton(e.Graphics, e.Bounds, (System.Windows.Forms.ButtonState)si);
				// The button supplies background and border, so only content is drawn over it.
				e.DrawCell(DrawCellFlags.Content);
			}

			// default drawing
			else
			{
				// All other cells are drawn the grid's usual way.
				e.DrawCell();
			}
		}
	}
}
