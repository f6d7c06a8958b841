/*
 * Lays out a grid by splitting the content area evenly among the visible columns and among all
 * rows, then sizes each row's cells to their column slots. It also defines a clickable text
 * element that flips a week-expanded flag, and a row panel that shows a date and keeps its raw
 * value. Arrange works only while the panel is dirty, and it runs column sizing, row sizing and
 * then locations in that order, because locations read the sizes just set.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.MisaVia.UI;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	// grid panel that can be manually layed out
	// SpanHeight is reset to -1 for every row before its cells are laid out
	internal class GridLayoutPanel : GridPanel
	{
		public GridLayoutPanel(int columns, int rows) : base(columns, rows)
		{
		}

		public override void Arrange(Graphics g)
		{
			if (IsDirty)
			{
				if (this.AutoSize)
				{
					this.SizeToParent();
				}

				// columns
				RecalcColumnSizes();

				// rows
				RecalcRowSizes();

				// locations
				RecalcRowLocations();

				foreach (GridRow row in Rows)
				{
					row.SpanHeight = -1;
					int rowHeight = row.Height;

					for (int i = 0; i < row.Children.Count; i++)
					{
						Element cell = row.Children[i];
						// A null child leaves its column empty; child index i is placed in column
						// i.
						if (cell == null)
						{
							continue;
						}
						GridColumn col = Columns[i];

						// Cell bounds are relative to the row, so the top is always 0.
						cell.SetBounds(g, new Rectangle(col.Left, 0, col.Width, rowHeight));
					}
					// Clearing the dirty flags makes later Arrange calls do nothing until
					// something marks the panel dirty again.
					row.SetDirty(false);
				}
				SetDirty(false);
			}

		}

		private void RecalcColumnSizes()
		{
			foreach (GridRow row in Rows)
			{
				row.Width = -1;
			}

			System.Collections.Generic.List<Element> vcols = new System.Collections.Generic.List<Element>();
			foreach (Element col in Columns)
			{
				if (col.Visible)
				{
					vcols.Add(col);
				}
			}
			if (vcols.Count > 0)
			{
				// Integer division puts the remainder on the last visible column: a width of 100
				// over 3 columns gives 33, 33 and 34.
				int width = this.ContentBounds.Width / vcols.Count;
				foreach (Element col in vcols)
				{
					col.SetWidth(width);
				}
				vcols[vcols.Count - 1].SetWidth(this.ContentBounds.Width - width * (vcols.Count - 1));
			}
		}
		private void RecalcRowSizes()
		{
			// A height of 50 over 6 rows gives 8 for each row and 10 for the last.
			int width = this.ContentBounds.Height / Rows.Count;
			int last = Rows.Count - 1;
			for (int i = 0; i < last; i++)
			{
				Rows[i].SetHeight(width);
			}
			Rows[last].SetHeight(this.ContentBounds.Height - width * last);
		}
		private void RecalcRowLocations()
		{
			Point loc = Point.Empty;

			// Columns are placed leftward from the right edge; a hidden column takes the current
			// location but does not move it.
			if (this.RightToLeft)
			{
				loc = new Point(this.ContentBounds.Width, 0);
				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						loc.Offset(-col.Width, 0);
					}
					col.Location = loc;
				}
			}
			else
			{
				foreach (GridColumn col in Columns)
				{
					col.Location = loc;
					if (col.Visible)
					{
						loc.Offset(col.Width, 0);
					}
				}
			}

			loc = this.ContentBounds.Location;
			// The row width is the right edge of the rightmost column, which is the last column
			// left-to-right and the first column right-to-left.
			int width = Columns.Count > 0 ? (!this.RightToLeft ? Columns.Last.Bounds.Right : Columns[0].Bounds.Right) : 0;
			foreach (GridRow row in Rows)
			{
				row.Location = loc;
				row.SetWidth(width);
				loc.Offset(0, row.Height);
			}
		}
	}

	// text element that toggles the expanded state on a left click
	internal class ToggleTextElement : TextElement
	{
		protected ExpandState owner;

		internal ToggleTextElement(ExpandState mv)
		{
			this.HitTestable = true;
			this.owner = mv;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				owner.ExpandedWeek = !(owner.ExpandedWeek);
			}
		}
	}

	// row panel that shows a formatted date
	internal class DateRowPanel : RowPanel
	{
		private DateTime _dtDt;
		internal DateRowPanel(Style style, DateTime dt, string format, System.Globalization.CultureInfo ci)
			: base(style)
		{
			_dtDt = dt;

			HitTestable = true;
			// The text is formatted once, with the given culture, when the panel is built.
			this.Children.Add(new TextElement(dt.ToString(format, ci)));
		}

		internal DateTime Date
		{
			get{ return _dtDt; }
		}
	}
}
