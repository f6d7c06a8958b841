/*
 * Lays out a grid in which the visible columns share the content width equally and all rows share
 * the content height equally. Layout does nothing unless the panel is dirty. It sizes the columns
 * and rows, positions them, places each row's j-th child in column j, and then clears the dirty
 * flags, so later passes are skipped until something marks the panel dirty again.
 */
using System.Collections.Generic;
using C1.Framework;
using System.Drawing;

namespace C1.Win.MisaVia.UI
{
	class UniformGrid : GridPanel
	{
		public UniformGrid(int rows, int columns) : base(rows, columns)
		{
		}

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				if (AutoSize)
				{
					SizeToParent();
				}

				RecalculateCols();
				RecalculateRows();

				// position rows and columns
				PositionColumns();

				// pass to child rows
				for (int i = 0; i < Rows.Count; i++)
				{
					GridRow row = Rows[i];
					// Clears any row span before the children are placed.
					row.SpanHeight = -1;
					int height = row.Height;

					// position each child by its corresponding column
					for (int j = 0; j < row.Children.Count; j++)
					{
						Element childC = row.Children[j];
						if (childC != null)
						{
							GridColumn col = Columns[j];
							// Child bounds are relative to the row, so y is 0 and the height is
							// the row's full height.
							childC.SetBounds(g, new Rectangle(col.Left, 0, col.Width, height));
						}
					}

					row.SetDirty(false);
				}
				SetDirty(false);
			}
		}

		/// <summary>
		/// Integer division leaves a remainder, which goes to the last visible column: a width of
		/// 100 over 3 columns gives 33, 33 and 34. Hidden columns keep their width. Row widths are
		/// reset to -1 here and set again in PositionColumns.
		/// </summary>
		void RecalculateCols()
		{
			foreach (GridRow row in Rows)
			{
				row.Width = -1;
			}

			// collect visible cols
			List<Element> visColsL = new List<Element>();
			foreach (Element col in Columns)
			{
				if(col.Visible)
					visColsL.Add(col);
			}

			if (visColsL.Count > 0)
			{
				int w = ContentBounds.Width / visColsL.Count;
				foreach (Element col in visColsL)
				{
					col.SetWidth(w);
				}
				visColsL[visColsL.Count - 1].SetWidth(ContentBounds.Width - w * (visColsL.Count - 1));
			}
		}

		/// <summary>
		/// Uses the same remainder rule: a height of 100 over 3 rows gives 33, 33 and 34. Every row
		/// counts, visible or not.
		/// </summary>
		void RecalculateRows()
		{
			int h = ContentBounds.Height / Rows.Count;
			int n1 = Rows.Count-1;
			for (int i = 0; i < n1; i++)
			{
				Rows[i].SetHeight(h);
			}
			Rows[n1].SetHeight(ContentBounds.Height - h * n1);
		}

		/// <summary>
		/// In right-to-left layout, placement starts at the right edge, and each visible column is
		/// moved left by its width before it is placed. A hidden column takes the current position
		/// without using space. Rows are then stacked downward from the content origin, each as
		/// wide as the right edge of the outermost column.
		/// </summary>
		void PositionColumns()
		{
			Point pt = Point.Empty;
			bool rtl = RightToLeft;
			int x2;
			if (rtl)
			{
				Rectangle contentBounds = ContentBounds;
				pt = new Point(contentBounds.Width, 0);
				foreach (GridColumn col in Columns)
				{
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
			
			Rectangle contentBounds1 = ContentBounds;
			pt = contentBounds1.Location;
		
			x2 = Columns.Count > 0 ? (rtl ? Columns[0].Bounds.Right : Columns.Last.Bounds.Right) : 0;

			foreach (GridRow row in Rows)
			{	
				row.Location = pt;
				row.SetWidth(x2);
				pt.Offset(0, row.Height);
			}
		}
	}
}
