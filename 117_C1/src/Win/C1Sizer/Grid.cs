using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Represents the <b>Grid</b> of a C1Sizer control.
	/// </summary>
	public class Grid
	{
		internal RowCollection RowBands;
		internal ColumnCollection ColumnBands;
		internal DragState ActiveDrag;
		internal object[] FixedBands;
		internal C1Sizer Sizer;

		/// <summary>
		/// The bands are laid out before their sizes are saved. With every SavedSize still 0,
		/// LayoutBands shares the space equally, and those equal sizes then become the saved
		/// weights.
		/// </summary>
		internal Grid(C1Sizer sizer)
		{
			this.Sizer = sizer;
			this.ActiveDrag = null;
			// create a definition of 1x1 initially
			RowBands = new RowCollection(this, 1);
			ColumnBands = new ColumnCollection(this, 1);

			// ensure that it has its coords set correctly
			RefreshBandSizes();

			// remember the initial sizes
			SaveBandSizes();
		}

		/// <summary>
		/// Gets the collection of <see cref="Row"/>s in this Grid.
		/// </summary>
		[Browsable(false)]
		public RowCollection Rows
		{
			get { return RowBands; }
		}

		/// <summary>
		/// Gets the collection of <see cref="Column"/>s in this Grid.
		/// </summary>
		[Browsable(false)]
		public ColumnCollection Columns
		{
			get { return ColumnBands; }
		}

		///<summary>
		/// Resets this instance to its default state (1 row x 1 column, no AutoSizing).
		/// </summary>
		public void Clear()
		{
			// auto-sizing works only if we don't call Clear()
			this.Sizer.AutoSize = AutoSizeEnum.None;
			this.RowBands = new RowCollection(this, 1);
			this.ColumnBands = new ColumnCollection(this, 1);
			RefreshBandSizes();
			SaveBandSizes();
		}

		/// <summary>
		/// Automatically generates the band-definition starting from the actual control placement.
		/// </summary>
		public void AutoGenerate()
		{
			// iterate through the controls
			// getting the coordinates of each control
			// then using the complement of that for the grid
			ArrayList rowCoords = new ArrayList();
			ArrayList colCoords = new ArrayList();
			foreach (Control c in Sizer.Controls)
			{
				// The splitter width is subtracted so the coordinate marks where the band above or
				// left ends, leaving the splitter gap just in front of the control.
				int y = c.Bounds.Top - this.Sizer.SplitterWidth;
				rowCoords.Add(y);
				int x = c.Bounds.Left - this.Sizer.SplitterWidth;
				colCoords.Add(x);
				y = c.Bounds.Bottom;
				rowCoords.Add(y);
				x = c.Bounds.Right;
				colCoords.Add(x);
			}
			rowCoords.Sort();
			colCoords.Sort();

			int topBound = this.Sizer.BorderWidth;
			int bottomBound = Sizer.ClientRectangle.Width - this.Sizer.BorderWidth - this.Sizer.SplitterWidth;
			int rightBound = Sizer.ClientRectangle.Height - this.Sizer.BorderWidth - this.Sizer.SplitterWidth;

			// Drops coordinates at or outside the bounds and coordinates too close to the previous
			// one. The lists are changed in place.
			removeShortRows(rowCoords, topBound, rightBound);
			removeShortRows(colCoords, topBound, bottomBound);

			// add the ending coordinates (grid must fill control no matter what)
			rowCoords.Add(Sizer.ClientSize.Height - this.Sizer.BorderWidth);
			colCoords.Add(Sizer.ClientSize.Width - this.Sizer.BorderWidth);

			// now, convert the coordinates
			// into sizes (some math is required)
			int[] rowSizes = new int[rowCoords.Count];
			int startCoord = this.Sizer.BorderWidth;
			for (int i = 0; i < rowCoords.Count; i++)
			{
				rowSizes[i] = (int)rowCoords[i] - startCoord;
				startCoord += rowSizes[i] + this.Sizer.SplitterWidth; // add some for the space this takes
			}
			int[] colsSizes = new int[colCoords.Count];
			startCoord = this.Sizer.BorderWidth;
			for (int i = 0; i < colCoords.Count; i++)
			{
				colsSizes[i] = (int)colCoords[i] - startCoord;
				startCoord += colsSizes[i] + this.Sizer.SplitterWidth; // add some for the space this takes
			}

			// Clear resets AutoSize to None, so AutoSize is set to Grid only after the sizes are
			// applied.
			this.Clear(); // start from scratch
			this.Rows.Count = rowSizes.Length;
			this.Columns.Count = colsSizes.Length;

			this.Rows.SetSizes(rowSizes);
			this.Columns.SetSizes(colsSizes);
			this.Sizer.AutoSize = AutoSizeEnum.Grid;
			// that's it!
		}

		internal void HandleMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				// make sure no split is active
				if (this.ActiveDrag != null)
				{
					// cancel split
					this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
					this.ActiveDrag = null;
				}
				return;
			}

			// check if we hit a row band
			for (int i = 0; i < this.RowBands.Bands.Count - 1; i++)
			{
				Row rowBand = this.RowBands.Bands[i] as Row;
				Row nextRow = this.RowBands.Bands[i + 1] as Row;
				// splitter must be IsSplitter or design-time
				if (rowBand.IsSplitter || this.IsDesignMode)
				{
					if (e.Y >= rowBand.Position + rowBand.Size &&
						e.Y < nextRow.Position)
					{
						// BeforeResize is raised before the drag state exists and before the
						// handle is drawn.
						this.Sizer.OnBeforeResize(new C1SizerEventArgs(e.X, e.Y, rowBand));
						this.ActiveDrag = new DragState(rowBand);
						// DrawSplit is called once to show the handle and again on the same area
						// to remove it, so these calls must stay paired.
						this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
						return;
					}
				}
			}

			// check if we hit a column band
			for (int i = 0; i < this.ColumnBands.Bands.Count - 1; i++)
			{
				Column colBand = this.ColumnBands.Bands[i] as Column;
				Column nextCol = this.ColumnBands.Bands[i + 1] as Column;
				// splitter must be IsSplitter or design-time
				if (colBand.IsSplitter || this.IsDesignMode)
				{
					if (e.X >= colBand.Position + colBand.Size &&
						e.X < nextCol.Position)
					{
						this.Sizer.OnBeforeResize(new C1SizerEventArgs(e.X, e.Y, colBand));
						this.ActiveDrag = new DragState(colBand);
						this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
						return;
					}
				}
			}
		}

		internal void EndDrag(MouseEventArgs e)
		{
			if (this.ActiveDrag == null)
				return;

			// calculate distance (in px) we moved
			int diff = this.ActiveDrag.CurrentPosition - this.ActiveDrag.StartPosition;

			// update band size
			Band current = this.ActiveDrag.Target;
			// The next band shifts and shrinks by the same amount, so the two bands together keep
			// their combined span.
			current.SetSize(current.Size + diff, false);

			int i = current.OwnerCollection.Bands.IndexOf(current);
			Band next = (Band)current.OwnerCollection.Bands[i + 1];
			next.Position = next.Position + diff;
			next.SetSize(next.Size - diff, false);

			// ok to remember the sizes now, since the whole grid is updated OK
			SaveBandSizes();

			// clean current split
			this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
			this.ActiveDrag = null;

			// refresh rows/bands
			RefreshBandSizes();

			// notify the control
			this.Sizer.OnBandsChanged();
			// Resized is raised after the layout has been refreshed, so handlers see the final
			// band bounds.
			this.Sizer.OnResized(new C1SizerEventArgs(e.X, e.Y, current));
		}

		internal void HandleMouseMove(MouseEventArgs e)
		{
			// handle mouse cursor for splitting
			if (e.Button == MouseButtons.None)
			{
				// watch for a row-splitter
				for (int i = 0; i < this.RowBands.Bands.Count - 1; i++)
				{
					Row rowBand = this.RowBands.Bands[i] as Row;
					Row nextRow = this.RowBands.Bands[i + 1] as Row;
					// splitter must be IsSplitter or design-time
					if (rowBand.IsSplitter || this.IsDesignMode)
					{
						if (e.Y >= rowBand.Position + rowBand.Size &&
							e.Y < nextRow.Position)
						{
							this.Sizer.SetCursor(Cursors.HSplit);
							return;
						}
					}
				}

				// watch for a column-splitter
				for (int i = 0; i < this.ColumnBands.Bands.Count - 1; i++)
				{
					Column colBand = this.ColumnBands.Bands[i] as Column;
					Column nextCol = this.ColumnBands.Bands[i + 1] as Column;
					// splitter must be IsSplitter or design-time
					if (colBand.IsSplitter || this.IsDesignMode)
					{
						if (e.X >= colBand.Position + colBand.Size &&
							e.X < nextCol.Position)
						{
							this.Sizer.SetCursor(Cursors.VSplit);
							return;
						}
					}
				}

				// reset cursor to the default
				this.Sizer.SetCursor(null);
				return;
			}

			// handle moving of splits (mouse down)
			if ((e.Button & MouseButtons.Left) != 0 && this.ActiveDrag != null)
			{
				int s = this.Sizer.SplitterWidth;
				Band b = this.ActiveDrag.Target;
				// Centres the handle on the mouse.
				int rn = b is Row ? e.Y - s / 2 : e.X - s / 2;
				// make sure we stay in bounds
				// move can't be too far left/up
				int bi = b.OwnerCollection.Bands.IndexOf(b);
				Band nb = (Band)b.OwnerCollection.Bands[bi + 1];
				// Keeps the handle between the start of the dragged band and the end of the next
				// band minus one splitter, so neither band's size goes below zero.
				int min = b.Position;
				int max = nb.Position + nb.Size - s;
				if (rn < min) rn = min;
				if (rn > max) rn = max;

				// further drag if new position is different...
				if (rn != this.ActiveDrag.CurrentPosition)
				{
					this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
					this.ActiveDrag.CurrentPosition = rn;
					this.Sizer.DrawSplit(this.ActiveDrag.HandleArea);
				}
				return;
			}
			this.Sizer.SetCursor(null);
		}

		internal void RefreshBandSizes()
		{
			// Returns early while the collections are being constructed and one of them is still
			// null.
			if (this.RowBands == null || this.ColumnBands == null ||
				this.Sizer == null) return;
			// adjust size of bands 
			// (in case size of containing control changed)
			Rectangle client = Sizer.ClientRectangle;
			this.RowBands.LayoutBands(client.Height);
			this.ColumnBands.LayoutBands(client.Width);

			this.Sizer.Invalidate();
		}

		internal bool IsDesignMode
		{
			get { return this.Sizer.Site != null && this.Sizer.Site.DesignMode; }
		}

		internal void DrawGrid(PaintEventArgs evt)
		{
			Graphics g = evt.Graphics;
			// Half the splitter width puts the red fixed-band lines in the middle of the gap in
			// front of the cell.
			int hs = this.Sizer.SplitterWidth / 2;
			// if the grid is empty and has no controls,
			// draw a message instead
			if (this.Rows.Count == 1 &&
				this.Columns.Count == 1 &&
				this.Sizer.Controls.Count == 0)
			{
				// draw text
				string s = Utils.GetString("DesignTimeMessage");
				StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				g.DrawString(s, this.Sizer.Font, System.Drawing.Brushes.Black,
					this.Sizer.ClientRectangle, fmt);
				return;
			}

			// set bounds of the rows/cols, then draw them
			foreach (Column c in ColumnBands.Bands)
			{
				foreach (Row r in RowBands.Bands)
				{
					// calculate intersection
					// which is really the rectangle to draw the cell
					Rectangle intersection =
						Rectangle.Intersect(c.Area, r.Area);
					g.DrawRectangle(SystemPens.ControlDark, intersection);
					// to improve look, draw bottom and right edges 1-px in LightGray
					g.DrawLine(SystemPens.ControlLightLight,
						intersection.Left, intersection.Bottom,
						intersection.Right, intersection.Bottom);
					g.DrawLine(SystemPens.ControlLightLight,
						intersection.Right, intersection.Bottom,
						intersection.Right, intersection.Top);

					// 2-D splitters...
					if (r.IsSplitter && r.Index < RowBands.Count - 1)
					{
						DragState i = new DragState(r);
						g.FillRectangle(Brushes.DarkGray, i.HandleArea);
					}
				}
				// check column splitter
				if (c.IsSplitter && c.Index < ColumnBands.Count - 1)
				{
					DragState i = new DragState(c);
					g.FillRectangle(Brushes.DarkGray, i.HandleArea);
				}
			}

			// draw red lines to show
			// where the fixed bands are
			foreach (Column c in ColumnBands.Bands)
			{
				foreach (Row r in RowBands.Bands)
				{
					// calculate intersection
					// which is really the rectangle to draw the cell
					Rectangle intersection =
						Rectangle.Intersect(c.Area, r.Area);

					// draw line where appropriate
					if (r.IsFixedSize)
					{
						Point p1 = new Point(intersection.Left - hs, intersection.Top);
						Point p2 = new Point(intersection.Left - hs, intersection.Bottom);
						g.DrawLine(Pens.Red, p1, p2);
					}
					if (c.IsFixedSize)
					{
						Point p1 = new Point(intersection.Left, intersection.Top - hs);
						Point p2 = new Point(intersection.Right, intersection.Top - hs);
						g.DrawLine(Pens.Red, p1, p2);
					}
				}
			}
		}

		internal System.Windows.Forms.DialogResult ConfirmClear()
		{
			string s = Utils.GetString("Are you sure you want to clear the whole grid?");
			return MessageBox.Show(s, "C1Sizer", MessageBoxButtons.YesNo);
		}

		/// <summary>
		/// After a removal, j is decremented so the element that moved into slot j is still
		/// checked. lastCoord also advances to a value removed as too short, so the next distance
		/// is measured from that value. For example, with a splitter of 4, the values 10, 15 and 20
		/// keep 10 and 20.
		/// </summary>
		private void removeShortRows(ArrayList al, int minVal, int maxVal)
		{
			// remove rows shorter than the splitter
			// must remove rows outside the bounds, too!
			int lastCoord = 0;
			for (int j = 0; j < al.Count; j++)
			{
				int val = (int)al[j];
				// Both bounds are exclusive: a value equal to either bound is removed.
				if (val <= minVal || val >= maxVal)
				{
					al.RemoveAt(j);
					j--;
					continue;
				}

				int diff = val - lastCoord;
				if (diff < (2 * Sizer.SplitterWidth))
				{
					al.RemoveAt(j);
					j--;
				}
				lastCoord = val;
			}
		}

		/// <summary>
		/// SavedSize holds the weights used by proportional layout, so it is only refreshed after a
		/// complete, consistent change.
		/// </summary>
		internal void SaveBandSizes()
		{
			foreach (Row r in RowBands.Bands)
				r.SavedSize = r.Size;
			foreach (Column c in ColumnBands.Bands)
				c.SavedSize = c.Size;
		}
	}
}
