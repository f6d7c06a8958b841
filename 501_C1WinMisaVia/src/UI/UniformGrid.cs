/*
 * Splits a grid's content area into equal cells: visible columns share the width, all rows share
 * the height, and the last visible column and the last row take any remainder. Layout does this
 * work only while the grid is marked dirty, then places each cell in its column slot of its row
 * and clears the dirty flags. Columns run from left to right, or from the right edge leftward when
 * RightToLeft is set.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Framework;


namespace C1.Win.MisaVia.UI
{
	internal class UniformGrid : GridPanel
	{
		public UniformGrid(int rows, int columns)
			: base(rows, columns)
		{ }

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					SizeToParent();
				}

				UpdateColumnWidths();
				UpdateRowHeights();
				UpdateRowColumnPositions();

				for (int r = 0; r < Rows.Count; r++)
				{
					GridRow row = Rows[r];
					// Cells are laid out at y 0 relative to their row, using the row height
					// computed in UpdateRowHeights.
					row.SpanHeight = -1;
					int height = row.Height;
					for (int c = 0; c < row.Children.Count; c++)
					{
						Element cell = row.Children[c];
						if (cell != null)
						{
							GridColumn col = Columns[c];
							cell.SetBounds(g, new Rectangle(col.Left, 0, col.Width, height));
						}
					}
					row.SetDirty(false);
				}

				SetDirty(false);
			}
		}

		private void UpdateColumnWidths()
		{
			// Calc column width
			// 1. reset
			foreach (GridRow row in Rows)
			{
				row.Width = -1;
			}

			// 2. build visible columns
			var visColumns = new List<Element>();

			foreach (Element column in Columns)
			{
				if (column.Visible)
					visColumns.Add(column);
			}

			// 3. assign sizes
			if (visColumns.Count > 0)
			{
				// Integer division leaves a remainder, which the last visible column absorbs; a
				// width of 100 over 3 columns gives 33, 33 and 34.
				int columnWidth = ContentBounds.Width / visColumns.Count;
				foreach (Element column in visColumns)
				{
					column.SetWidth(columnWidth);
				}
				visColumns[visColumns.Count - 1].SetWidth(ContentBounds.Width - columnWidth * (visColumns.Count - 1));
			}
		}

		private void UpdateRowHeights()
		{
			// A height of 50 over 3 rows gives 16, 16 and 18, the last row taking the remainder.
			var rowHeight = ContentBounds.Height / Rows.Count;
			var lastRow = Rows.Count - 1;
			for (int r = 0; r < lastRow; r++)
			{
				Rows[r].SetHeight(rowHeight);
			}
			Rows[lastRow].SetHeight(ContentBounds.Height - rowHeight * lastRow);
		}

		private void UpdateRowColumnPositions()
		{
			Point pt = Point.Empty;
			bool rtl = RightToLeft;
			if (rtl)
			{
				Rectangle rect = ContentBounds;
				pt = new Point(rect.Width, 0);
				foreach (GridColumn col in Columns)
				{
					// A hidden column gets the current position but does not advance it, so it
					// takes no space.
					if (col.Visible)
						pt.Offset(-col.Width, 0);
					col.Location = pt;
				}
			}
			else
			{
				foreach (GridColumn col in Columns)
				{
					col.Location = pt;
					if (col.Visible)
						pt.Offset(col.Width, 0);
				}
			}

			Rectangle bounds = ContentBounds;

			pt = bounds.Location;
            int gridRight;
            if (Columns.Count == 0)
                gridRight = 0;
            else if (!rtl)
            {
                // Rows span up to the right edge of the outermost column: the last one in
                // left-to-right order, column 0 when right to left.
                bounds = Columns.Last.Bounds;
                gridRight = bounds.Right;
            }
            else
            {
                bounds = Columns[0].Bounds;
                gridRight = bounds.Right;
            }

			int rowRight = gridRight;

			foreach (GridRow row in Rows)
			{
				row.Location = pt;
				row.SetWidth(rowRight);
				pt.Offset(0, row.Height);
			}
		}
	}
}
