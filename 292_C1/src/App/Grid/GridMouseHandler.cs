/*
 * Tracks which popup area of a grid view the mouse is over and repaints the parts of the view that
 * a click affects. TrackHit records an area when the current mouse position lies inside it.
 * HandleClick and ClearHit repaint and reset that recorded area, and HandleClick then invalidates
 * whichever row selector, header, footer or cell was clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Grid
{
	/// <summary>
	/// Encapsulates an area of the control that can respond to user-interface messages, particularly mouse events.
	/// </summary>
	internal class GridMouseHandler
	{
		private C1.Win.C1TrueDBGrid.BaseGrid.View view;

		internal GridMouseHandler(C1.Win.C1TrueDBGrid.BaseGrid.View view)
		{
			this.view = view;
		}

		private System.Drawing.Rectangle hitBounds = Rectangle.Empty;
		private CellPopupKinds hitArea;
		private int hitRow = -1;
		private int hitColumn = -1;

		/// <summary>
		/// Bounds are trimmed to the data area's right edge, and also to its bottom edge unless the
		/// area is Fixed. Only a hit replaces the recorded area, so a miss leaves the previous one
		/// in place.
		/// </summary>
		internal bool TrackHit(CellPopupKinds area, System.Drawing.Rectangle bounds, int row, int column)
		{
			bool hit = false;
			Point mousePoint = System.Windows.Forms.Control.MousePosition;
			mousePoint = this.view.ToClientPoint(mousePoint);
			if (bounds.Right > this.view.DataArea.Right)
			{
				bounds.Width = (this.view.DataArea.Right - bounds.Left);
			}
			if ((area != CellPopupKinds.Fixed) && (bounds.Bottom > this.view.DataArea.Bottom))
			{
				bounds.Height = (this.view.DataArea.Bottom - bounds.Top);
			}
			if (bounds.Contains(mousePoint))
			{
				hit = true;
				this.hitBounds = bounds;
				this.hitArea = area;
				this.hitRow = row;
				this.hitColumn = column;
			}
			return hit;
		}

		internal void HandleClick(System.Drawing.Point point)
		{
			// A click inside the area already recorded changes nothing.
			if (((this.hitArea != CellPopupKinds.None2) && this.hitBounds.Contains(point)))
			{
				return;
			}
			if (this.hitArea != CellPopupKinds.None2)
			{
				this.view.InvalidateRect(this.hitBounds);
				this.hitArea = CellPopupKinds.None2;
			}
			int row;
			// The checks run in order, so the first match wins: row selector, then column header,
			// then footer, then a data cell.
			if (this.view.ClickedRowSelector(point, out row))
			{
				this.view.InvalidateRecordSelector(row);
			}
			else
			{
				int column = this.view.PointInColHeader(point);
				if (column >= 0)
				{
					this.view.InvalidateColumnHeading(column);
				}
				else
				{
					column = this.view.PointInColFooter(point);
					if (column >= 0)
					{
						this.view.InvalidateColumnFooter(column);
					}
					else if (this.view.ClickedCell(point, out row, out column))
					{
						C1.Win.C1TrueDBGrid.C1DisplayColumn displayColumn = this.view.Columns[column];
						// A cell is repainted when its column shows button text, or when it has a
						// button and ClickButton reports that the button was clicked.
						if (displayColumn.ButtonText)
						{
							this.view.InvalidateCell(row, column);
						}
						else if (displayColumn.Button && this.view.ClickButton(point, row, column))
						{
							this.view.InvalidateCell(row, column);
						}
					}
				}
			}
		}

		internal void ClearHit()
		{
			if (this.hitArea != CellPopupKinds.None2)
			{
				this.view.InvalidateRect(this.hitBounds);
				this.hitArea = CellPopupKinds.None2;
			}
		}
	}
}
