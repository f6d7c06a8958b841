using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Framework
{
    /// <summary>
    /// Represents one intersection of row & column in a <see cref="GridPanel"/>.
    /// </summary>
    /// <remarks>
    /// A GridCell instance is not the actual child element of a grid.  Rather, it provides
    /// access to the actual element in a specific coordinate system that handles column spanning.
    /// The contents returned in the Element property is the one specified at the given cell
    /// coordinates, or any spanned cell that includes that coordinates.  Likewise, setting the
    /// Element property will update that child element in the underlying grid.
    /// </remarks>
    public class GridCell
    {
        private GridRow _row;
        private int _col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCell"/> class for the specified <see cref="GridPanel"/> and cell indexes.
        /// </summary>
        /// <param name="grid">The <see cref="GridPanel"/> containing the cell.</param>
        /// <param name="row">The zero-based row index.</param>
        /// <param name="column">The zero-based column index.</param>
		public GridCell(GridPanel grid, int row, int column)
        {
            // Rejects coordinates outside the current grid, so this constructor never grows the
            // grid. The grid indexer grows it before calling here.
            if (row < 0 || row >= grid.Rows.Count || column < 0 || column >= grid.Columns.Count)
            {
                throw new ArgumentOutOfRangeException("Invalid cell coordinates.");
            }
            // Holds the row object rather than its index, so the cell keeps following that row if
            // rows are inserted or removed above it.
            _row = grid.Rows[row];
            _col = column;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCell"/> class for the specified <see cref="GridRow"/>.
        /// </summary>
        /// <param name="row">The containing <see cref="GridRow"/>.</param>
        /// <param name="column">The zero-based column index.</param>
        public GridCell(GridRow row, int column)
        {
            _row = row;
            _col = column;
        }

        /// <summary>
        /// Gets or sets the <see cref="Element"/> object in the current cell.
        /// </summary>
        public Element Element
        {
            get
            {
                // A row may hold fewer children than the grid has columns. Columns past the end
                // read as empty cells, not as an error.
                if (_col >= _row.Children.Count)
                {
                    return null;
                }
                return _row.Children[_col];
            }
            set
            {
                // Pads the row with null children up to the target column. Setting column 3 on a
                // row with 1 child adds two nulls and then stores the value at index 3.
                while (_col >= _row.Children.Count)
                {
                    _row.Children.Add(null);
                }
                _row.Children[_col] = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of rows to extend the cell's height.
        /// </summary>
        public int RowSpan
        {
            get
            {
                // Spans are stored on the row per column index. A cell with no stored span reports
                // 1.
                return _row.GetSpan(_col, true);
            }
            set
            {
                _row.SetSpan(_col, true, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of columns to extend the cell's width.
        /// </summary>
        public int ColSpan
        {
            get
            {
                return _row.GetSpan(_col, false);
            }
            set
            {
                _row.SetSpan(_col, false, value);
            }
        }
    }

    /// <summary>
    /// Represents a column in a <see cref="GridPanel"/>.  The physical width of the column
    /// is determined by the row and column spanning of other cells in a row.
    /// </summary>
    public class GridColumn : ValueElement
    {
        /// <summary>
        /// -1 means no minimum content width, so the Width getter falls back to the stored width.
        /// </summary>
        int _minWidth = -1;

        /// <summary>
        /// Gets or sets the widh of the column.
        /// </summary>
        public int Width
        {
            get
            {
                // The reported width is never below the content minimum, even after a smaller
                // value is assigned.
                return Math.Max(_minWidth, base.Width);
            }
            set
            {
                base.Width = value;
            }
        }

        /// <summary>
        /// The minimum width on the cconent in the column (for auto resize only).
        /// </summary>
        internal int EdgeMode
        {
            get
            {
                return _minWidth;
            }
            set
            {
                // Only the auto-size pass in GridPanel sets this value, to the measured minimum.
                if (_minWidth != value)
                {
                    _minWidth = value;
                }
            }
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="GridColumn"/> objects.
    /// </summary>
    public class GridColumnCollection : ElementList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnCollection"/> class for the specified <see cref="GridPanel"/>.
        /// </summary>
        /// <param name="grid">The <see cref="GridPanel"/> instance that will contain the collection.</param>
        public GridColumnCollection(GridPanel grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> instance containing the collection.
        /// </summary>
        /// <value>The grid instance containing the collection.</value>
        public GridPanel Grid
        {
            get
            {
                return (GridPanel)base.Owner;
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index in the collection.
        /// </summary>
        /// <value>The <see cref="GridColumn"/> element at the specified index in the collection.</value>
        public new GridColumn this[int index]
        {
            get
            {
                return (GridColumn)(base[index]);
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Adds a <see cref="GridColumn"/> element to the collection.
        /// </summary>
        /// <param name="value">The <see cref="GridColumn"/> element to add to the collection.</param>
        /// <returns>The index at which the new element was inserted.</returns>
        public int Add(GridColumn value)
        {
            return base.Add(value);
        }

        /// <summary>
        /// Adds a new <see cref="GridColumn"/> element to the collection.
        /// </summary>
        /// <returns>The index at which the new element was inserted.</returns>
        public int Add()
        {
            // Each call adds a fresh column with default width and visibility.
            return this.Add(new GridColumn());
        }
    }

    /// <summary>
    /// Represents a grid of rows and columns.
    /// </summary>
    /// <remarks>
    /// The <see cref="GridPanel"/> contains a collection of <see cref="GridRow"/> child elements as well as a
    /// collection of <see cref="GridColumn"/> widths.  Unlike the other panel elements such as <see cref="StackPanel"/>,
    /// the <see cref="GridPanel"/> does not directly contain the columns in its child collection.  To specify a cell
    /// value in a grid without knowing its actual location in the child collection, you use the indexer property
    /// of the GridPanel to get a <see cref="GridCell"/> object corresponding to the given coordinates.  You can then
    /// get or set the <see cref="GridCell.Element"/> to update the underlying grid.
    /// 
    /// For example:
    /// <code>
    /// GridPanel gridPanel1 = new GridPanel(3, 3);
    /// gridPanel1[0, 1].Element = element; // sets the given element to row 0, column 1 in the grid.
    /// gridPanel1[1, 2].Element = new TextBoxElement("test"); // sets a textbox in row 1, col 2.
    /// </code>
    /// </remarks>
    public class GridPanel : BasePanel
    {
        // protected member variables
        [System.CLSCompliant(false)]
        protected GridRowCollection _rows;
        [System.CLSCompliant(false)]
        protected GridColumnCollection _cols;
        [System.CLSCompliant(false)]
        protected int _cellSpacing;
        [System.CLSCompliant(false)]
        protected int _maxRowSpan;   // for Render
        [System.CLSCompliant(false)]
        protected bool _hasSpans;    // only peform spanning layout if it applies.
        [System.CLSCompliant(false)]
        protected bool _uniformRows;
        [System.CLSCompliant(false)]
        protected bool _uniformColumns;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPanel"/> class with the specified style and rows and columns.
        /// </summary>
        /// <param name="style">The <see cref="Style"/> instance containing the style attributes for the element.</param>
        /// <param name="rows">The custom number of rows in the grid.</param>
        /// <param name="cols">The custom number of columns in the grid.</param>
        public GridPanel(Style style, int rows, int cols)
        {
            Style = style;

            // create a rows and columns collection holder.
            // We don't actually add these to the child element
            // collection, but this way we can always have a valid
            // Rows and Columns collection reference.
            _rows = new GridRowCollection(this);
            // Columns are kept only in this collection and never become child elements, so they
            // are not rendered or hit-tested as children.
            _cols = new GridColumnCollection(this);
            for (int i = 0; i < rows; i++)
            {
                _rows.Add();
            }
            for (int i = 0; i < cols; i++)
            {
                _cols.Add();
            }

            // The rows collection doubles as the child list. Rendering, hit testing and parent
            // lookups over children therefore see rows only.
            _children = _rows;    // row's parent is this grid.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPanel"/> class with the specified appearance style.
        /// </summary>
        public GridPanel(Style style)
            : this(style, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPanel"/> class from existing rows and columns.
        /// </summary>
        /// <param name="rows">The custom number of rows in the grid.</param>
        /// <param name="columns">The custom number of columns in the grid.</param>
        public GridPanel(int rows, int columns)
            : this(null, rows, columns)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPanel"/> class with default styles and no rows or columns.
        /// </summary>
        public GridPanel()
            : this(null, 0, 0)
        {
        }

        /// <summary>
        /// Gets a <see cref="GridCell"/> value at the specified grid coordinates.
        /// </summary>
        /// <remarks>
        /// The <see cref="GridCell"/> is a coordinate system from the grid's perspective.  To get
        /// or set the specified element in this cell, use the Element property of the GridCell.
        /// </remarks>
        public GridCell this[int row, int col]
        {
            get
            {
                // Reading a cell past the current size grows the grid with empty rows and columns,
                // so even a read has a side effect.
                while (row >= this.Rows.Count)
                {
                    this.Rows.Add();
                }
                while (col >= this.Columns.Count)
                {
                    this.Columns.Add();
                }

                // A new GridCell is returned on each access. It is a view over the row, not a
                // stored object.
                return new GridCell(this, row, col);
            }
        }

        /// <summary>
        /// Gets the collection of row items in the grid.
        /// </summary>
        public GridRowCollection Rows
        {
            get
            {
                return _rows;
            }
        }

        /// <summary>
        /// Gets the colleciton of column items in the grid.
        /// </summary>
        public GridColumnCollection Columns
        {
            get
            {
                return _cols;
            }
        }

        /// <summary>
        /// Gets or sets the amount of space between grid cells.
        /// </summary>
        /// <value>The cell spacing, in pixels.</value>
        public int CellSpacing
        {
            get
            {
                return _cellSpacing;
            }
            set
            {
                if (value != _cellSpacing)
                {
                    _cellSpacing = value;
                    // A spacing change moves every column and row, so a full layout is queued.
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether column widths are the same, regardless of their content.
        /// </summary>
        /// <value>
        /// <c>true</c> to specify that all columns have the same width; otherwise, <c>false</c>.
        /// </value>
        public bool UniformColumnWidths
        {
            get
            {
                return _uniformColumns;
            }
            set
            {
                if (_uniformColumns != value)
                {
                    _uniformColumns = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row heights are the same, regardless of their content.
        /// </summary>
        /// <value>
        /// <c>true</c> to specify that all rows have the same height; otherwise, <c>false</c>.
        /// </value>
        public bool UniformRowHeights
        {
            get
            {
                return _uniformRows;
            }
            set
            {
                if (_uniformRows != value)
                {
                    _uniformRows = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Called by the layout manager to give each element an opportunity to perform necessary layout logic.
        /// </summary>
        /// <param name="g">The graphics context to use for rendering.</param>
        public override void Layout(Graphics g)
        {
            // Layout runs only when dirty. A clean grid just clears the flag again.
            if (IsDirty)
            {
                bool isRTL = RightToLeft;

                // ensure rows and columns measure their content
                LayoutColAutoSizeKids(g);
                LayoutRowAutoSizeKids(g);

                // now position each to the right row and column
                LayoutColumnWidths();

                Rectangle content = ContentBounds;
                content.Size = Size.Empty;

                if (Rows.Count > 0)
                {
                    // Adds trailing spacing below the last row. Row bounds already include the
                    // leading spacing from LayoutColumnWidths.
                    content.Height = Rows.Last.Bounds.Bottom - content.Y + CellSpacing;
                }
                if (Columns.Count > 0 && Rows.Count > 0)
                {
                    // Every row gets the same width in LayoutColumnWidths, so the last row's right
                    // edge gives the grid width.
                    content.Width = Rows.Last.Bounds.Right - content.X + CellSpacing;
                }
                
                // make sure we make enough room for the border.
                content = RenderStyle.Inflate(content);

                SetSize(content.Size);

                // Both values are rebuilt on every layout. FindTopVisible and LayoutSpanning read
                // them afterwards.
                _hasSpans = false;
                _maxRowSpan = 1;

                // finally reposition columns and backfill spanned children
                for (int row = 0; row < Rows.Count; row++)
                {
                    GridRow gridRow = Rows[row];
                    // -1 means the row has no row-spanning cell. GridRow.Render then clips to its
                    // own height.
                    gridRow.SpanHeight = -1;

                    // Loops over the row's children, stopping at the last column. Columns[col] would
                    // throw if a row held more children than the grid has columns.
                    for (int col = 0; col < gridRow.Children.Count && col < Columns.Count; col++)
                    {
                        Element elt = gridRow.Children[col];
                        GridColumn gridCol = Columns[col];

                        if (elt != null)
                        {
                            // Element positions are relative to the row, so Y is always 0.
                            elt.Location = new Point(gridCol.Left, 0);
                        }

                        Rectangle bounds = new Rectangle(gridCol.Left, 0, gridCol.Width, gridRow.Height);

                        // handle spanning
                        int rowSpan = gridRow.GetSpan(col, true);
                        if (rowSpan > 1)
                        {
                            // get last row spanned if multiple rows
                            int lastRow = Math.Min(row + rowSpan - 1, Rows.Count - 1);

                            // Make sure we don't extend beyond a collapsed row
                            while(!Rows[lastRow].Visible)
                            {
                                --lastRow;
                            }

                            // Height runs from this row's top to the bottom of the last spanned
                            // row, taking in the spacing between them.
                            bounds.Height = (Rows[lastRow].Bounds.Bottom - gridRow.Top);
                            _hasSpans = true;
                            _maxRowSpan = Math.Max(_maxRowSpan, rowSpan);

                            // remember the height of the spanned row
                            gridRow.SpanHeight = Math.Max(gridRow.SpanHeight, bounds.Height);
                        }

                        int colSpan = gridRow.GetSpan(col, false);
                        if (colSpan > 1)
                        {
                            // get last col spanned if multiple columns
                            int lastCol = Math.Min(col + colSpan - 1, Columns.Count - 1);

                            // Make sure we don't extend beyond a collapsed column
                            while (!Columns[lastCol].Visible)
                            {
                                --lastCol;
                            }

                            // In left-to-right layout the cell keeps its left edge and stretches
                            // right to the end of the last spanned column.
                            if (!isRTL)
                            {
                                bounds.Width = (Columns[lastCol].Bounds.Right - gridCol.Left);
                            }
                            else
                            {
                                // In right-to-left layout later columns lie further left. The cell
                                // keeps its right edge and stretches left. For example, if the
                                // right edge is 200 and the last spanned column starts at 80, then
                                // X is 80 and Width is 120.
                                int _L = Columns[lastCol].Bounds.Left;
                                bounds.Width = bounds.Right - _L;
                                bounds.X = _L;
                            }
                            _hasSpans = true;
                        }

                        if (elt != null)
                        {
                            elt.SetBounds(g, bounds);
                        }
                    }

                    // Spanned bounds have been set, so the row is marked clean to keep it from
                    // laying itself out again and undoing them.
                    gridRow.SetDirty(false);
                }

                // finally, perform row/col spanning layout
                LayoutSpanning();
            }
            SetDirty(false);
        }

        /// <summary>
        /// Draws the panel and its children into the specified graphics context.
        /// </summary>
        /// <param name="g">The graphics context to use for rendering.</param>
        /// <param name="r">The drawing bounds to draw in.</param>
        public override void Render(Graphics g, Rectangle r)
        {
            // Skips all work, including a pending layout, when nothing of this grid can show.
            if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
            {
                return;
            }
            if (IsDirty)
            {
                Layout(g);
            }

            RenderContent(g, r);

            if (!HasChildren)
            {
                return;
            }

            Rectangle elementBounds = RenderStyle.Deflate(r);

            if (!g.IsVisible(elementBounds))
            {
                return;
            }

            // Used to draw only the rows that fall inside the current clip region.
            Rectangle clipRect = Rectangle.Ceiling(g.ClipBounds);

            // only render those elements that have content (rendered) in clipping bounds
            int startIdx = FindTopVisible(clipRect.Top - r.Y);
            for (int i = startIdx; i < Rows.Count; i++)
            {
                GridRow row = Rows[i];
                if (row.Visible)
                {
                    Rectangle childBounds = row.Bounds;
                    childBounds.Offset(r.Location);
                    childBounds.Intersect(elementBounds);
                    // end early if we are past the region
                    if (childBounds.Top > clipRect.Bottom)
                    {
                        break;
                    }
                    // we now know rect is in region, so render
                    row.Render(g, childBounds);
                }
            }
        }

        /// <summary>
        /// Makes a copy of the element.
        /// </summary>
        /// <returns>A copy of the element.</returns>
        public override Element Clone()
        {
            GridPanel grid = (GridPanel)MemberwiseClone();
            // Detaches the copy from its parent. MemberwiseClone would otherwise leave it sharing
            // the parent and the row and column collections with the source.
            grid._parent = null;

            grid._rows = new GridRowCollection(grid);
            // The child list must point at the new rows, or the copy would keep drawing the source
            // grid's rows.
            grid._children = grid._rows;
            foreach (GridRow row in Rows)
            {
                grid._rows.Add((GridRow)row.Clone());
            }
            grid._cols = new GridColumnCollection(grid);
            foreach (GridColumn col in Columns)
            {
                grid._cols.Add((GridColumn)col.Clone());
            }

            return grid;
        }

        /// <summary>
        /// Gets a child element at the specified grid coordinates.
        /// </summary>
        private Element ElementAt(int row, int col)
        {
            GridRow gridRow = Rows[row];
            if (col >= gridRow.Children.Count)
            {
                return null;
            }
            return gridRow.Children[col];
        }

        /// <summary>
        /// Perform second row/column spanning fixup after we've ensured good 
        /// widths and heights
        /// </summary>
        private void LayoutSpanning()
        {
            // Restores every child before hiding again, so cells uncovered by a span change become
            // visible.
            for (int i = 0; i < Rows.Count; i++)
            {
                foreach (Element elt in Rows[i].Children)
                {
                    if (elt != null)
                    {
                        elt.Visible = true;
                    }
                }
            }

            // Nothing more to hide when the last layout found no span larger than 1.
            if (!_hasSpans)
            {
                return;
            }

            for (int row = 0; row < Rows.Count; row++)
            {
                GridRow gridRow = Rows[row];
                // Rows with no stored span data cannot start a span.
                if (!gridRow.EdgeMode)
                {
                    continue;
                }

                List<Element> hide = new List<Element>();
                for (int col = 0; col < Columns.Count; col++)
                {
                    int rowSpan = gridRow.GetSpan(col, true);
                    int colSpan = gridRow.GetSpan(col, false);
                    if (rowSpan > 1 || colSpan > 1)
                    {
                        // get last row/cols spanned if multiple columns
                        int lastRow = Math.Min(row + rowSpan - 1, Rows.Count - 1);
                        int lastCol = Math.Min(col + colSpan - 1, Columns.Count - 1);
                        // Spans clamped at the last row or column may cover nothing beyond the
                        // anchor cell.
                        if (lastRow > row || lastCol > col)
                        {
                            List<Element> spanElements = new List<Element>();
                            bool foundCol = false;
                            for (int lt = col; lt <= lastCol; lt++)
                            {
                                if (Columns[lt].Visible)
                                {
                                    foundCol = true;
                                }
                            }
                            bool foundRow = false;
                            for (int lt = row; lt <= lastRow; lt++)
                            {
                                if (Rows[lt].Visible)
                                {
                                    foundRow = true;
                                }
                                ElementList kids = Rows[lt].Children;
                                for (int i = col; i <= lastCol && i < kids.Count; i++)
                                {
                                    Element elt = kids[i];
                                    if (elt != null)
                                    {
                                        // Every covered cell except the anchor is hidden, so only
                                        // the spanning element draws over the area.
                                        if (row != lt || col != i)
                                        {
                                            elt.Visible = false;
                                        }
                                        spanElements.Add(elt);
                                    }
                                }
                            }
                            // If all spanned rows or all spanned columns are collapsed, the anchor
                            // cell is hidden as well.
                            if (!foundRow || !foundCol)
                            {
                                hide.AddRange(spanElements);
                            }
                        }
                    }
                }

                // Hidden after the row scan is done, so anchors are hidden only for spans that
                // collapse completely.
                hide.ForEach(cell => cell.Visible = false);
            }
        }

        private void LayoutColAutoSizeKids(Graphics g)
        {
            // layout each consumer
            foreach (GridRow row in Rows)
            {
                if (row.Visible && row.AutoSize)
                {
                    // -1 makes an auto-size row take its width again from the column layout.
                    row.Width = -1; // force the row to resize without loss of data.
                }
            }

            bool foundAutoCol = false;

            for (int col = 0; col < Columns.Count; col++)
            {
                GridColumn gridCol = Columns[col];
                if (gridCol.Visible && gridCol.AutoWidth)
                {
                    int w = 0;
                    int minw = -1;
                    for (int row = 0; row < Rows.Count; row++)
                    {
                        // The indexer may add rows or columns here. Row and col are always in
                        // range, so nothing is added.
                        GridCell cell = this[row, col]; 
                        Element elt = cell.Element;
                        if (elt != null && elt.Visible)
                        {
                            if (elt.AutoWidth)
                            {
                                elt.Layout(g);
                            }
                            // A spanning element's width is shared evenly among the columns it
                            // covers. Width 300 over a span of 3 needs 100 per column.
                            w = Math.Max(w, elt.Width / cell.ColSpan);

                            if (elt is ParagraphElement)
                            {
                                minw = Math.Max(minw, ((ParagraphElement)elt).MaxChildWidth);
                            }
                        }
                    }
                    gridCol.SetWidth(w);
                    // Stores the largest minimum measured in this pass. A column with no paragraph
                    // content stays at -1.
                    gridCol.EdgeMode = minw;
                    foundAutoCol = true;
                }
            }

            if (foundAutoCol)
            {
                // if uniform width then we wipe our widths established above
                if (UniformColumnWidths)
                {
                    LayoutColumnUniformSize();
                }
                else
                {
                    LayoutColumnAutoSize();
                }
            }
        }

        private void LayoutColumnUniformSize()
        {
            // Find the maximum width we got thus far... and use that for 
            // all the widths.  Note that we allow a specific grid to 
            // override this behavior for an individual column.
            if (AutoWidth)
            {
                int width = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible && col.AutoWidth && col.Width > width)
                    {
                        width = col.Width;
                    }
                }
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible && col.AutoWidth)
                    {
                        col.Width = width;
                    }
                }
            }
            else
            {
                int visibleColCount = 0;
                foreach (object obj in Columns)
                {
                    GridColumn col = (GridColumn)obj;
                    if (col.Visible)
                    {
                        visibleColCount += 1;
                    }
                }
                int autoColCount = visibleColCount;

                int slack = this.ContentBounds.Width;
                // One spacing gap sits before each visible column and one more after the last. 3
                // columns need 4 gaps.
                slack -= (visibleColCount + 1) * CellSpacing;
                // Otherwise, we need to squash/expand them to fit
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible && !col.AutoWidth)
                    {
                        slack -= col.Width;
                        autoColCount--;
                    }
                }
                if (autoColCount > 0)
                {
                    // compute the availabe width
                    slack /= autoColCount;
                    foreach (GridColumn col in Columns)
                    {
                        if (col.Visible && col.AutoWidth)
                        {
                            col.Width = slack;
                        }
                    }
                }
            }
        }

        private void LayoutColumnAutoSize()
        {
            int visibleColCount = 0;
            foreach (GridColumn col in Columns)
            {
                if (col.Visible)
                {
                    visibleColCount += 1;
                }
            }
            // Then we try to accomodate the existing widths found above
            if (AutoWidth)
            {
                // Walks up to the first ancestor that does not size to its content, which sets the
                // available width. Inside a ScrollablePanel there is no limit.
                Element p = Parent;
                while (p != null)
                {
                    if (p is ScrollablePanel)
                    {
                        // The column widths don't matter, as they will be resized by the scrollable panel.
                        p = null;
                        break;
                    }
                    if (!p.AutoWidth)
                    {
                        break;
                    }
                    p = p.Parent;
                }

                // -1 means no width limit, so the result is negative and no shrinking takes place.
                int slack = p == null ? -1 : p.ContentBounds.Width;
                slack -= (visibleColCount + 1) * this.CellSpacing;
                slack -= this.RenderStyle.Border.Width;
                // Fair share per visible column. Columns narrower than this count as fixed and are
                // never shrunk.
                int autoSize = slack / visibleColCount;
                int autoTotal = 0;
                int fixTotal = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        if (col.AutoWidth && col.Width >= autoSize)
                        {
                            autoTotal += col.Width;
                        }
                        else
                        {
                            fixTotal += col.Width;
                        }
                    }
                }
                if (slack > 0 && autoTotal > 0)
                {
                    //distribute the width we have left over
                    float r = (float)(slack - fixTotal) / (float)autoTotal;
                    // Wide auto columns are only ever scaled down to fit, never widened.
                    if (r < 1)
                    {
                        foreach (GridColumn col in Columns)
                        {
                            if (col.Visible && col.AutoWidth && col.Width >= autoSize)
                            {
                                col.SetWidth((int)Math.Round((double)(col.Width * r)));
                            }
                        }
                    }
                }
            }
            else
            {
                // we are in fixed size mode, so make sure all the widths
                // all fit withougt going under the minimum width
                int slack = ContentBounds.Width;
                slack -= (visibleColCount + 1) * this.CellSpacing;
                int autoTotal = 0;
                int fixTotal = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        if (col.AutoWidth)
                        {
                            autoTotal += col.Width;
                        }
                        else
                        {
                            fixTotal += col.Width;
                        }
                    }
                }
                if (slack > 0 && autoTotal > 0)
                {
                    float f = (float)(slack - fixTotal) / (float)autoTotal;
                    foreach (GridColumn col in Columns)
                    {
                        if (col.Visible && col.AutoWidth)
                        {
                            int width = (int)Math.Round((double)(col.Width * f));
                            // A column scaled below its content minimum is held at that minimum.
                            // The ratio is then worked out again so that the columns after it
                            // absorb the difference.
                            if (col.EdgeMode >= 0 && col.EdgeMode > width)
                            {
                                // downsize all columns evenly
                                f = (float)(slack - col.EdgeMode + width - fixTotal) / (float)autoTotal;
                                width = col.EdgeMode;
                            }
                            col.SetWidth(width);
                        }
                    }
                }
            }
        }

        private void LayoutRowAutoSizeKids(Graphics g)
        {
            // layout each consumer
            bool foundAutoRow = false;

            // Height needed by each row, including its share of cells spanning several rows.
            int[] m_spanHeights = new int[Rows.Count];

            // First find the preferred width and height of all the auto sized rows and columns
            for (int row = 0; row < Rows.Count; row++)
            {
                GridRow gridRow = Rows[row];
                if (gridRow.Visible && gridRow.AutoHeight)
                {
                    for (int col = 0; col < Columns.Count; col++)
                    {
                        GridCell gridCell = this[row, col];
                        Element elt = gridCell.Element;
                        if (elt != null && elt.Visible && Columns[col].Visible)
                        {
                            int width = Columns[col].Width;
                            if (elt.AutoHeight && width > 0)
                            {
                                // then we need to size the element to this column known width
                                for (int colSpan = col + 1; colSpan < col + gridCell.ColSpan && colSpan < Columns.Count; colSpan++)
                                {
                                    if (Columns[colSpan].Visible)
                                    {
                                        width += CellSpacing;
                                        width += Columns[colSpan].Width;
                                    }
                                }

                                bool isAuto = elt.AutoWidth;
                                int oldWidth = elt.Width;
                                // The element is laid out at the column width to measure its
                                // wrapped height. Its own width and AutoWidth flag are restored
                                // afterwards.
                                elt.Width = width;
                                elt.Layout(g);
                                elt.Width = oldWidth;
                                elt.SetFlags(Element.ElementFlags.AutoWidth, isAuto);
                            }

                            for (int i = 0; i < gridCell.RowSpan && row + i < m_spanHeights.Length; i++)
                            {
                                // A spanning element's height is shared evenly among its rows.
                                // Height 90 over 3 rows needs 30 each.
                                m_spanHeights[row + i] = Math.Max(m_spanHeights[row + i], elt.Height / gridCell.RowSpan);
                            }
                        }
                    }
                    gridRow.SetHeight(m_spanHeights[row]);
                    foundAutoRow = true;
                }
            }

            // If there were any auto sized rows just made bigger or new auto sized 
            // row created we have to update their size
            if (foundAutoRow)
            {
                if (UniformRowHeights)
                {
                    LayoutRowUniformSize();
                }
                else
                {
                    LayoutRowAutoSize();
                }
            }
        }

        private void LayoutRowUniformSize()
        {
            if (AutoHeight)
            {
                // Find the maximum height we got thus far... and use that for 
                // all the heights.
                int height = 0;
                foreach (GridRow row in Rows)
                {
                    if (row.Visible && row.AutoHeight && row.Height > height)
                    {
                        height = row.Height;
                    }
                }
                foreach (GridRow row in Rows)
                {
                    if (row.Visible && row.AutoHeight)
                    {
                        row.Height = height;
                    }
                }
            }
            else
            {
                int visibleRowCount = 0;
                foreach (object obj in Rows)
                {
                    GridRow row = (GridRow)obj;
                    if (row.Visible)
                    {
                        visibleRowCount += 1;
                    }
                }
                int autoRowCount = visibleRowCount;

                int slack = this.ContentBounds.Height;
                slack -= (visibleRowCount + 1) * CellSpacing;
                // Otherwise, we need to squash/expand them to fit
                foreach (GridRow row in Rows)
                {
                    if (row.Visible && !row.AutoHeight)
                    {
                        slack -= row.Height;
                        autoRowCount--;
                    }
                }
                if (autoRowCount > 0)
                {
                    // compute the availabe height
                    slack /= autoRowCount;
                    foreach (GridRow row in Rows)
                    {
                        if (row.Visible && row.AutoHeight)
                        {
                            row.Height = slack;
                        }
                    }
                }
            }
        }

        private void LayoutRowAutoSize()
        {
            // For auto-heights, row heights never shrink,
            // but grow to match current content.
            if (!AutoHeight)
            {
                Rectangle content = ContentBounds;
                int slack = content.Height;
                int cellSpacing = CellSpacing;
                slack -= (Rows.Count + 1) * cellSpacing;
                int autoTotal = 0;
                int fixTotal = 0;

                foreach (GridRow gridRow in Rows)
                {
                    if (gridRow.Visible)
                    {
                        if (gridRow.AutoHeight)
                        {
                            autoTotal += gridRow.Height;
                        }
                        else
                        {
                            fixTotal += gridRow.Height;
                        }
                    }
                    else
                    {
                        // A collapsed row gives back its spacing gap, since it still counts in the
                        // Rows.Count spacing above.
                        slack += cellSpacing;
                    }
                }
                if (slack > 0 && autoTotal > 0)
                {
                    // distribute the height we have left over
                    float f = (float)(slack - fixTotal) / (float)autoTotal;
                    foreach (GridRow gridRow in Rows)
                    {
                        if (gridRow.Visible && gridRow.AutoHeight)
                        {
                            // Auto rows are scaled by the same ratio, so they may grow or shrink
                            // to fill the free height.
                            gridRow.SetHeight((int)Math.Round((double)(gridRow.Height * f)));
                        }
                    }
                }
            }
        }

        private void LayoutColumnWidths()
        {
            int sp = CellSpacing;
            Point p = Point.Empty;
            int width = 0;

            if (!RightToLeft)
            {
                foreach (GridColumn col in Columns)
                {
                    p.X += sp;
                    if (col.Visible)
                    {
                        col.Location = p;
                        p.X += col.Width;
                    }
                }
                width = p.X + sp;
            }
            else
            {
                // Right-to-left columns are laid out leftward from a large offset. All positions
                // are then shifted so the leftmost edge sits at the start.
                p.X = 1000000; //There's no infinity value in Int32
                foreach (GridColumn col in Columns)
                {
                    p.X -= sp;
                    if (col.Visible)
                    {
                        p.X -= col.Width;
                        col.Location = p;
                    }      
                }
                p.X -= sp;                
                // Total width including spacing. The shift that follows makes the leftmost column
                // start at 0.
                width = 1000000 - p.X;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible) col.Left -= p.X;
                }
            }

            p = ContentBounds.Location;
            foreach (GridRow row in Rows)
            {
                // all rows have same width since spanning is a pain otherwise.
                p.Y += sp;
                row.Location = p;
                row.SetWidth(width);
                if (row.Visible)
                {
                    p.Offset(0, row.Height);
                }
            }
        }

        // hand optimized binary search for top most visible row at y coordinate
        private int FindTopVisible(int y)
        {
            int min = 0;
            int max = Rows.Count - 1;
            int mid;
            // Binary search for the last row whose top is above y. With no rows, the search reads
            // Rows[0].
            do
            {
                mid = (max + min) / 2;
                if (Rows[mid].Top < y)
                    min = mid;
                else
                    max = mid;
            } while (max - min > 1);

            // account for row spanning (don't know the true spans ahead of time).
            if (_maxRowSpan > 1)
            {
                // Steps back by the largest row span, so a cell spanning down from a row above the
                // clip region still draws.
                min -= _maxRowSpan;
                if (min < 0)
                    min = 0;
            }
            return min;
        }
    }

    /// <summary>
    /// Represents a grid row containing <see cref="Element"/> objects.
    /// </summary>
    public class GridRow : BasePanel
    {
        private int m_index;
        private int m_spanHeight;
        //
        // "Extra" fields are used to avoid enlarging every row as an array of structs just for rowspan and colspan.
        //
        private System.Collections.ArrayList m_extraFields;

        /// <summary>
        /// Gets the <see cref="GridPanel"/> containing the child elements.
        /// </summary>
        public GridPanel Grid
        {
            get
            {
                return (GridPanel)Parent;
            }
        }

        /// <summary>
        /// Gets a <see cref="GridCell"/> element on the specified row.
        /// </summary>
        /// <param name="col">The zero-based column number.</param>
        /// <returns>The <see cref="GridCell"/> instance.</returns>
        public GridCell this[int col]
        {
            get
            {
                return new GridCell(this, col);
            }
        }

        /// <summary>
        /// Gets the index of this row in the holding GridPanel.
        /// </summary>
        public int Index
        {
            get
            {
                ElementList nodes = Parent.Children;
                // Uses the cached index only if it still points at this row. If not, the index of
                // every row is rebuilt in one pass.
                if (m_index < 0 || m_index >= nodes.Count || nodes[m_index] != this)
                {
                    // have to compute the index because reconstructing the
                    // list is avoided in a lot of cases.
                    int i = 0;
                    foreach (GridRow row in nodes)
                    {
                        row.m_index = i++;
                    }
                }
                return m_index;
            }
        }

        /// <summary>
        /// Gets or sets the height of a cell that spans multiple rows. Used internally to resize growths to account for spanned cell, not visible to users/callers.
        /// </summary>
        /// <remarks>You should never have to set this, but can call it if you like.
        /// It is recomputed internally.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SpanHeight
        {
            get
            {
                return m_spanHeight;
            }
            set
            {
                m_spanHeight = value;
            }
        }

        internal bool EdgeMode
        {
            get
            {
                // True once any span has been set on this row, even if it was set back to 1.
                return m_extraFields != null && m_extraFields.Count > 0;
            }
        }

        internal int GetSpan(int col, bool isRow)
        {
            if (m_extraFields == null || col >= m_extraFields.Count)
            {
                return 1;   // default span is length of 1
            }
            PointPair s = (PointPair)m_extraFields[col];
            int span = isRow ? s.Y : s.X;
            // Stored spans of 0 or less read as 1.
            return Math.Max(1, span);
        }

        internal void SetSpan(int col, bool isRow, int value)
        {
            if (m_extraFields == null)
                m_extraFields = new System.Collections.ArrayList();
            while (col >= m_extraFields.Count)
                m_extraFields.Add(new PointPair());
            PointPair s = (PointPair)m_extraFields[col];
            if (isRow)
                s.Y = value;
            else
                s.X = value;
            // PointPair is read and written back, so it must be stored again after the change.
            m_extraFields[col] = s;
            // A span change moves the row's cells, so layout is queued.
            SetDirty();
        }

        /// <summary>
        /// Draws the element and its children into the specified graphics context.
        /// </summary>
        /// <param name="g">The graphics context to use for rendering.</param>
        /// <param name="r">The drawing bounds to draw in.</param>
        public override void Render(Graphics g, Rectangle r)
        {
            Rectangle elementBounds = RenderStyle.Deflate(r);
            if (SpanHeight > -1)
            {
                // A spanning cell needs more height than its row, so the row's clip area is
                // extended.
                elementBounds.Height = SpanHeight;
            }
            if (!g.IsVisible(elementBounds))
            {
                return;
            }

            // draw the contents
            RenderContent(g, r);

            int count = Math.Min(Grid.Columns.Count, Children.Count);
            for (int i = 0; i < count; i++)
            {
                Element elt = Children[i];
                if (elt != null && elt.Visible && Grid.Columns[i].Visible)
                {
                    Rectangle childBounds = elt.Bounds;
                    childBounds.Offset(r.Location);
                    childBounds.Intersect(elementBounds);
                    if (g.IsVisible(childBounds))
                    {
                        elt.Render(g, childBounds);
                    }
                }
            }
        }

        /// <summary>
        /// Checks to see if the specified location is contained within this element.
        /// </summary>
        /// <param name="pt">The mouse location in client coordinates.</param>
        /// <returns>The <see cref="Element"/> at the specified location.</returns>
        /// <remarks>The function requests the parent panel to hit test all of its visible children elements.</remarks>
        public override Element HitTest(Point pt)
        {
            bool hasSpan = false;
            // A row with a downward span can have content below its own bounds, so the point is
            // still tested when it falls outside the row.
            if (EdgeMode)
                foreach (object o in m_extraFields)
                    if (((PointPair)o).Y > 1)
                    {
                        hasSpan = true;
                        break;
                    }
            if (!Visible || !Bounds.Contains(pt) && !hasSpan)
            {
                return null;
            }
            if (HasChildren)
            {
                pt.Offset(-Bounds.X, -Bounds.Y);
                // Tests the last child first.
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    Element elt = Children[i];
                    if (elt != null)
                    {
                        Element ret = elt.HitTest(pt);
                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }
                pt.Offset(Bounds.X, Bounds.Y);
            }

            return null;
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="GridRow"/> objects.
    /// </summary>
    public class GridRowCollection : ElementList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRowCollection"/> class for the specified <see cref="GridPanel"/>.
        /// </summary>
        /// <param name="grid">The <see cref="GridPanel"/> instance that will contain the collection.</param>
        public GridRowCollection(GridPanel grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> instance containing the collection.
        /// </summary>
        /// <value>The grid instance containing the collection.</value>
        public GridPanel Grid
        {
            get
            {
                return (GridPanel)base.Owner;
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index in the collection.
        /// </summary>
        /// <value>The <see cref="GridRow"/> element at the specified index in the collection.</value>
        public new GridRow this[int index]
        {
            get
            {
                return (GridRow)(base[index]);
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Adds a <see cref="GridRow"/> element to the collection.
        /// </summary>
        /// <param name="value">The <see cref="GridRow"/> element to add to the collection.</param>
        /// <returns>The index at which the new element was inserted.</returns>
        public int Add(GridRow value)
        {
            return base.Add(value);
        }

        /// <summary>
        /// Adds a new <see cref="GridRow"/> element to the collection.
        /// </summary>
        /// <returns>The index at which the new element was inserted.</returns>
        public int Add()
        {
            return this.Add(new GridRow());
        }
    }
}
