/*
 * Lays out and draws child elements in a grid, where the rows act as the panel's children and each
 * row holds its cell elements by column index. Geometry setters mark the panel dirty, and Layout
 * works only while dirty. It sizes autosized columns, then rows, positions both with CellSpacing
 * gaps, sizes the panel, places each element across its spans (mirrored for right-to-left), and
 * hides cells covered by spans. Render lays out when needed, binary-searches the first row near
 * the clip top and stops past the clip bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	internal	class GridPanel : BasePanel	
	{
		protected GridRowCollection _rows;
		protected GridColumnCollection _cols;
		protected int	_cellSpacing;
		

		/// <summary>
		/// Largest row span found by the last Layout; FindRow steps back by this many rows so a row
		/// whose spanned cell reaches into the clip area is still rendered.
		/// </summary>
		protected int _maxRowSpan;
		/// <summary>
		/// Set during Layout when any cell spans more than one row or column; when false,
		/// HideSpannedOver only makes cells visible and skips the hiding pass.
		/// </summary>
		protected bool _hasSpans;

		protected bool _uniformRows;
		protected bool _uniformColumns;

		public GridPanel(Style style, int rows, int cols)
		{
			Style = style;
			_rows = new GridRowCollection(this);
			_cols = new GridColumnCollection(this);

			for (int i = 0; i < rows; i++)
				_rows.Add();

			for (int i = 0; i < cols; i++)
				_cols.Add();

			_children = _rows;

		}

		public GridPanel(Style style) : this(style, 0, 0)
		{
		}

		public GridPanel(int rows, int columns) : this(null, rows, columns)
		{
		}

		public GridPanel() : this(null, 0, 0)
		{
		}

		#region ** object model

		/// <summary>
		/// Reading a cell grows the grid: rows and columns are appended until both indexes are
		/// valid, so this[4,2] on an empty panel creates five rows and three columns. Each call
		/// returns a new GridCell.
		/// </summary>
		public GridCell this[int row, int col]
		{
			get
			{
					while (row >= Rows.Count)
					Rows.Add();
				while (col >= Columns.Count)
					Columns.Add();
				return new GridCell(this, row, col);
			}
		}

		public GridRowCollection Rows
			{
			get {return _rows;}
			}

		public GridColumnCollection Columns
			{
			get {return _cols;}
			}

		public int CellSpacing
		{
			get { return _cellSpacing; }
			set 
			{ 
				if (value != _cellSpacing)
				{
					_cellSpacing = value;
					SetDirty();
				}
			}
		}

		public bool UniformColumnWidths
		{
			get {return _uniformColumns;}
			set
			{
				if (_uniformColumns != value)
				{
					_uniformColumns = value;
					SetDirty();
				}
			}
		}

		public bool UniformRowHeights
		{
			get {return _uniformRows;}
			set
			{
				if (_uniformRows != value)
				{
					_uniformRows = value;
					SetDirty();
				}
			}
		}

		#endregion

		#region ** implementation

		/// <summary>
		/// Columns are sized before rows because row measurement lays out auto-height elements at
		/// their column widths; positions need both.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				// put columns and rows in the right place
				UpdateColumnWidths(g);
				UpdateRowHeights(g);
				UpdateRowColumnPositions();			

				// update my size
				Rectangle bounds = ContentBounds;
				bounds.Size = Size.Empty;

				if (this.Rows.Count > 0)
				{
					Rectangle rb = Rows.Last.Bounds;
					// Rows start at ContentBounds.Location, so the content top is subtracted and
					// one trailing CellSpacing is added below the last row.
					bounds.Height = rb.Bottom - bounds.Y + CellSpacing;
				}
				if (Columns.Count > 0)
				{
					// The width comes from the right edge of the last column, as placed
					// by UpdateRowColumnPositions.
					Rectangle rb = Columns.Last.Bounds;
					// Columns are positioned from x = 0, unlike rows, so no offset is subtracted,
					// and a trailing CellSpacing is added as for the height.
					bounds.Width = rb.Right + CellSpacing;
				}
				bounds = RenderStyle.Inflate(bounds);
				SetSize(bounds.Size);

				// put elements in the right place
				_hasSpans = false;
				_maxRowSpan = 1;
				for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
				{
					GridRow gridRow = Rows[rowIndex];
					gridRow.SpanHeight = -1;

					for (int i = 0; i < gridRow.Children.Count; i++)
					{
						Element e = gridRow.Children[i];
						if (e != null)
						{
							// position element within row
							GridColumn column = Columns[i];							
							e.Location = new Point(column.Left, 0);
							Rectangle cellBounds = new Rectangle(column.Left, 0, column.Width, gridRow.Height);

							// handle rowspan
							int rowSpan = gridRow.GetCellSpan(i, true);
							if (rowSpan > 1)
							{
								// The span is clamped to the last row: with rowIndex 3, rowSpan 4
								// and five rows, r is 4 and the height reaches Rows[4].Bottom.
								int r = Math.Min(rowIndex + rowSpan - 1, Rows.Count - 1);
								Rectangle rr = Rows[r].Bounds;
								cellBounds.Height = rr.Bottom - gridRow.Top;
								_hasSpans = true;
								_maxRowSpan = Math.Max(_maxRowSpan, rowSpan);
								gridRow.SpanHeight = Math.Max(gridRow.SpanHeight, cellBounds.Height);
                            }

							// handle colspan
							int colSpan = gridRow.GetCellSpan(i, false);
							if (colSpan > 1)
							{
								int c = Math.Min(i + colSpan - 1, Columns.Count - 1);
								cellBounds.Width = Columns[c].Bounds.Right - column.Left;
								_hasSpans = true;
							}

							// handle right-to-left rendering
                            if (RenderFromRightToLeft())
							{
								// Mirrors the cell across the panel width to X = bounds.Width -
								// cellBounds.Width - X; with width 200, X 10 and cell width 50 the
								// offset is 130, so the cell lands at X 140, 10 from the right
								// edge.
								int xx = bounds.Width - cellBounds.Width - 2*cellBounds.X;
								cellBounds.Offset(xx, 0);
							}

							// position the element
							e.SetBounds(g, cellBounds);
						}
					}
					gridRow.SetDirty(false);
				}

				// hide spanned-over cells
				HideSpannedOver();

				// done!
				SetDirty(false);
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
				return;
			
			if (IsDirty)
				Layout(g);

			// let base render content
			RenderContent(g, r);

			// and then the rows
			if (!HasChildren)
				return;
			Rectangle rc = RenderStyle.Deflate(r);
			if (!g.IsVisible(rc))
				return;
			Rectangle rClip = Rectangle.Ceiling(g.ClipBounds);

			int iRow = FindRow(rClip.Top - r.Y);
			for (int i = iRow; i < Rows.Count; i++)
			{
				GridRow gridRow = Rows[i];
				if (gridRow.Visible)
				{
					Rectangle rr = gridRow.Bounds;
					rr.Offset(r.Location);
					rr.Intersect(rc);

					if (rr.Top > rClip.Bottom)
						return;

					gridRow.Render(g, rr);
				}
			}

		}


		/// <summary>
		/// Override to create a copy of the rows and columns.
		/// </summary>
		/// <returns></returns>
		public override Element Clone()
		{
			// MemberwiseClone copies references, so the row and column collections are rebuilt
			// from clones of each entry and owned by the copy, _children is repointed, and the
			// parent is cleared so the copy starts detached.
			GridPanel clone = (GridPanel)MemberwiseClone();
			clone._parent = null;
			clone._rows = new GridRowCollection(clone);
			clone._children = clone._rows;
			foreach (GridRow row in Rows)
				clone._rows.Add(row.Clone());
			clone._cols = new GridColumnCollection(clone);
			foreach (GridColumn col in Columns)
				clone._cols.Add(col.Clone());
			return clone;
		}

		private Element GetElement(int rowIndex, int columnIndex)
		{
			GridRow row = Rows[rowIndex];
			if (columnIndex >= row.Children.Count)
				return null;
			return row.Children[columnIndex];
		}

		/// <summary>
		/// Makes every cell visible so cells uncovered since the last layout reappear, then hides
		/// every other cell in each anchor's clamped span; an anchor at (1,2) spanning 2 rows and 2
		/// columns hides (1,3), (2,2) and (2,3).
		/// </summary>
		private void HideSpannedOver()
		{
			for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
				foreach (Element child in Rows[rowIndex].Children)
					if (child != null)
						child.Visible = true;

			if (!_hasSpans)
				return;

			for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
			{
				GridRow row = Rows[rowIndex];
				if (row.HasSpans)
				{
					for (int colIndex = 0; colIndex < Columns.Count; colIndex++)
					{
						int rowSpan = row.GetCellSpan(colIndex, true);
						int colSpan = row.GetCellSpan(colIndex, false);
						if (rowSpan > 1 || colSpan > 1)
						{
							int r = Math.Min(rowIndex + rowSpan - 1, Rows.Count - 1);
							int c = Math.Min(colIndex + colSpan - 1, Columns.Count - 1);
							if (r > rowIndex || c > colIndex)
							{
								for (int rr = rowIndex; rr <= r; rr++)
								{
									ElementList row2 = Rows[rr].Children;
									for (int cc = colIndex; cc <= c && cc < row2.Count; cc++)
									{
										if (rowIndex != rr || colIndex != cc)
										{
											Element child = row2[cc];
											if (child != null)
												child.Visible = false;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Visible autosized rows get Width -1 first; UpdateRowColumnPositions later gives every
		/// row the full column width. Each visible auto-width column then takes its widest visible
		/// cell before widths are redistributed.
		/// </summary>
		private void UpdateColumnWidths(Graphics g)
		{
			// reset automatic row widths
			foreach (GridRow gridRow in Rows)
			{
				if (gridRow.Visible && gridRow.AutoSize)
					gridRow.Width = -1;				
			}

			// update widths of autosized columns
			bool needRebuild = false;
			for (int i = 0; i < Columns.Count; i++)
			{
				GridColumn column = Columns[i];
				if (column.Visible && column.AutoWidth)
				{
					// calculate max width of elements in the column that 
					// do not span multiple columns
					int maxWidth = 0;
					for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
					{
						GridCell gridCell = this[rowIndex, i];
						Element e = gridCell.Element;
						if (e != null && e.Visible)
						{
							if (e.AutoWidth)
								e.Layout(g);
							// A spanning cell counts only its share: width 300 with ColSpan 3
							// contributes 100 to each column.
							maxWidth = Math.Max(maxWidth, e.Width / gridCell.ColSpan);
						}
					}

					// update column width based on cells without spans
					column.SetWidth(maxWidth);

					// track changes
					needRebuild = true;
				}
			}

			// and also update cells with spans
			if (needRebuild)
			{
				if (UniformColumnWidths)
					ApplyAutoWidthUniform();
				else
					ApplyAutoWidth();
			}
		}
		
		/// <summary>
		/// With an auto-width panel every visible auto-width column takes the widest one's width;
		/// otherwise the content width, less spacing and fixed columns, is split evenly: 400 wide,
		/// spacing 5, four visible columns, one fixed at 75 gives (400 - 25 - 75) / 3 = 100.
		/// </summary>
		void ApplyAutoWidthUniform()
		{
			if (AutoWidth)
			{
				int maxWidth = 0;
				foreach (GridColumn gridColumn in Columns)
				{
					if (gridColumn.Visible && gridColumn.AutoWidth && gridColumn.Width > maxWidth)
						maxWidth = gridColumn.Width;
				}
				foreach (GridColumn gridColumn in Columns)
				{
					if (gridColumn.Visible && gridColumn.AutoWidth)
						gridColumn.Width = maxWidth;
				}
			}
			else
			{
				int count = 0;
				foreach (GridColumn gridColumn in Columns)
					if (gridColumn.Visible) count++;

				int autoCount = count;
				int width = ContentBounds.Width;
				width -= (count + 1) * CellSpacing;

				foreach (GridColumn gridColumn in Columns)
				{
					if (gridColumn.Visible && !gridColumn.AutoWidth)
					{
						width -= gridColumn.Width;
						autoCount--;
					}
				}
				if (autoCount > 0)
				{
					width /= autoCount;
					foreach (GridColumn gridColumn in Columns)
					{
						if (gridColumn.Visible && gridColumn.AutoWidth)
							gridColumn.Width = width;
					}
				}
			}
		}

		/// <summary>
		/// An auto-width panel with a parent only shrinks columns to fit the parent's content
		/// width; a fixed-width panel scales auto-width columns up or down to fill its own content
		/// width.
		/// </summary>
		private void ApplyAutoWidth()
		{		
			if (AutoWidth)
			{
				// cannot use ContentBounds because tables don't grow until assigned
				// to parent. K.I.S. but works for PDF.
				if (Parent != null)
				{
					// calculate total width available
					Rectangle pb = Parent.ContentBounds;
					int width = pb.Width;
					width -= (Columns.Count + 1) * CellSpacing;
					width -= RenderStyle.Border.Width;

					// calculate average width
					int defaultWidth = width / Columns.Count;
					int autoWidth = 0;
					int fixedWidth = 0;
					foreach (GridColumn gridColumn in Columns)
					{
						if (gridColumn.Visible)
						{
							if (gridColumn.AutoWidth && gridColumn.Width >= defaultWidth)
								autoWidth += gridColumn.Width;
							else
								fixedWidth += gridColumn.Width;
						}
					}

					// got to expand columns
					if (width > 0 && autoWidth > 0)
					{
						float factor = (float)(width - fixedWidth) / autoWidth;
						if (factor < 1)
						{
							foreach (GridColumn gridColumn in Columns)
							{
								if (gridColumn.Visible && gridColumn.AutoWidth && gridColumn.Width >= defaultWidth)
									gridColumn.SetWidth((int)(gridColumn.Width * factor));
							}
						}
					}
				}
			}
			else
			{
				int width = ContentBounds.Width;
				width -= (Columns.Count + 1) * CellSpacing;

				int autoWidth = 0;
				int fixedWidth = 0;
				foreach (GridColumn gridColumn in Columns)
				{
					if (gridColumn.Visible)
					{
						if (gridColumn.AutoWidth)
							autoWidth += gridColumn.Width;
						else
							fixedWidth += gridColumn.Width;						
					}
				}
				if (width > 0 && autoWidth > 0)
				{
					float factor = (float)(width - fixedWidth) / autoWidth;
					foreach (GridColumn gridColumn in Columns)
					{
						if (gridColumn.Visible && gridColumn.AutoWidth)
							gridColumn.SetWidth((int)(gridColumn.Width * factor));
					}
				}
			}
		}

		/// <summary>
		/// Each visible auto-height row takes the tallest share of its visible cells; auto-height
		/// elements are first laid out at their column's width plus spanned columns, so wrapped
		/// content gives its real height.
		/// </summary>
		private void UpdateRowHeights(Graphics g)
		{
			// update heights of autosized rows
			bool needRebuild = false;
			for (int i = 0; i < Rows.Count; i++)
			{
				GridRow gridRow = Rows[i];
				if (gridRow.Visible && gridRow.AutoHeight)
				{
					// calculate max height of elements in the row that 
					// do not span multiple rows
					int maxHeight = 0;
					for (int j = 0; j < Columns.Count; j++)
					{
						var cell = this[i, j];
						Element child = cell.Element;
						if (child != null && child.Visible && Columns[j].Visible)
						{
							int width = Columns[j].Width;
							if (child.AutoHeight && width > 0)
							{
								// handle colspan
								for (int x = j + 1; x < j + cell.ColSpan && x < Columns.Count; x++)
								{
									width += Columns[x].Width;
								}

								// The element is measured at the cell width, then its old Width
								// and AutoWidth flag are put back so measuring leaves its own
								// sizing settings unchanged.
								bool wasAutowidth = child.AutoWidth;
								int oldWidth = child.Width;
								child.Width = width;
								child.Layout(g);
								child.Width = oldWidth;
								child.SetFlags(Element.ElementFlags.AutoWidth, wasAutowidth);
							}

							maxHeight = Math.Max(maxHeight, child.Height / cell.RowSpan);
						}
                    }

					// update row height based on cells without spans
					gridRow.SetHeight(maxHeight);

					// track changes
					needRebuild = true;
				}
			}

			// and also update cells with spans
			if (needRebuild)
			{
				if (UniformRowHeights)
					ApplyAutoHeightUniform();
				else
					ApplyAutoHeight();
			}
		}

		private void ApplyAutoHeightUniform()
		{
			if (AutoHeight)
			{
				int maxHeight = 0;
				foreach (GridRow gridRow in Rows)
				{
					if (gridRow.Visible && gridRow.AutoHeight && gridRow.Height > maxHeight)
						maxHeight = gridRow.Height;
				}
				foreach (GridRow gridRow in Rows)
				{
					if (gridRow.Visible && gridRow.AutoHeight)
						gridRow.Height = maxHeight;
				}
			}
			else
			{
				int count = 0;
				foreach (GridRow gridRow in Rows)
					if (gridRow.Visible)
						count++;
				int autoCount = count;

				int height = ContentBounds.Height;
				height -= (count + 1) * CellSpacing;

				foreach (GridRow gridRow in Rows)
				{
					if (gridRow.Visible && !gridRow.AutoHeight)
					{
						height -= gridRow.Height;
						autoCount--;
					}
				}
				if (autoCount > 0)
				{
					height /= autoCount;
					foreach (GridRow gridRow in Rows)
					{
						if (gridRow.Visible && gridRow.AutoHeight)
							gridRow.Height = height;
					}
				}
			}			
		}

		/// <summary>
		/// Only a fixed-height panel is adjusted: auto-height rows are scaled by (available -
		/// fixed) / autoTotal to fill the content height, which can also shrink them.
		/// </summary>
		private void ApplyAutoHeight()
		{
			if (!AutoHeight)
			{
				int height = ContentBounds.Height - (Rows.Count + 1) * CellSpacing;
				int autoHeight = 0;
				int fixedHeight = 0;
				foreach (GridRow gridRow in Rows)
				{
					if (gridRow.Visible)
					{
						if (gridRow.AutoHeight)
							autoHeight += gridRow.Height;
						else
							fixedHeight += gridRow.Height;
					}
				}
				if (height > 0 && autoHeight > 0)
				{
					float factor = (float)(height - fixedHeight) / autoHeight;
					foreach (GridRow gridRow in Rows)
					{
						if (gridRow.Visible && gridRow.AutoHeight)
							gridRow.SetHeight((int)(gridRow.Height * factor));
					}
				}
			}			
		}

		/// <summary>
		/// Columns are laid out from x = 0 and rows from the content origin, each preceded by one
		/// CellSpacing; hidden items get a location but take no extent. With spacing 2 and widths
		/// 50 and 30, columns sit at 2 and 54 and every row gets width 84.
		/// </summary>
		private void UpdateRowColumnPositions()
		{
			// position columns
			int s = CellSpacing;
			Point pt = Point.Empty;
			foreach (GridColumn column in Columns)
			{
				pt.Offset(s, 0);
				column.Location = pt;
				if (column.Visible)
					pt.Offset(column.Width, 0);
			}

			// position rows
			Rectangle bounds = ContentBounds;
			pt = bounds.Location;
			int width = Columns.Count > 0 ? Columns.Last.Bounds.Right : 0;
			foreach (GridRow gridRow in Rows)
			{
				pt.Offset(0, s);
				gridRow.Location = pt;
				gridRow.SetWidth(width);
				if (gridRow.Visible)
					pt.Offset(0, gridRow.Height);
			}
		}

		/// <summary>
		/// Binary search for the row containing y, where iMin keeps a row whose Top is below y, or
		/// row 0. Tops 0, 40, 80, 120 and y 100 end at row 2; a _maxRowSpan of 2 moves the start
		/// back to row 0.
		/// </summary>
		private int FindRow(int y)
		{
			int iMin = 0;
			int iMax = Rows.Count - 1;	// -1 because we assume there's at least one element below
			do 
			{
				int iMid = (iMin + iMax) / 2;
				int itop = Rows[iMid].Top;
				if (itop < y)
					iMin = iMid;
				else
					iMax = iMid;
			}
			while (iMax - iMin > 1);

			// account for row spans
			if (_maxRowSpan > 1)
			{
				iMin -= _maxRowSpan;
				if (iMin < 0) 
					iMin = 0;
			}

			return iMin;
		}

		#endregion
	}
}
