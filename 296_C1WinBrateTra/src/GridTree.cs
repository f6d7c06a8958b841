#region ** license

/*
 GridTree
 Encapsulates support for hierarchical grids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Licensing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Win.BrateTra.Util;
using System.Collections;
using C1.Win.BrateTra.Localization;

#endregion

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Defines tree-related attributes for a <see cref="BrateTra"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridTree : IDisposable
    {
        // turn off nodes
        private const int DISABLED_STATE = -1;

        // data
        private bool _disposed;
        internal GridModel _grid;

        #region ** fields
        internal bool _cancel;
        private int _indent;
        internal int _column;
        internal Size _imgSize;
        internal Brush _brush;
        internal DashStyle _lineStyle;
        internal Color _lineColor;
        private TreeStyleFlags _style;
        private bool _handleInvisibleChildren;
        #endregion

        // ** ctor
        internal GridTree(GridModel grid)
        {
            _grid = grid;
            _indent = 13;
            _column = DISABLED_STATE;
            _lineStyle = DashStyle.Dot;
            _lineColor = Color.DarkGray;
            _imgSize = new Size(0, 0);
            _style = TreeStyleFlags.Simple;
            // Update(false) builds the brush and image size without notifying views during
            // construction.
            this.Update(false);
        }

        #region ** IDisposable
        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        ~GridTree()
        {
            Dispose(false);
        }
        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose pattern implementation.
        /// </summary>
        /// <param name="disposing">True if called from Dispose (not from the destructor).</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The brush is only disposed from Dispose(). The finalizer path only marks the
                // object as disposed.
                if (disposing && _brush != null)
                {
                    _brush.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion

        // ** public

        /// <summary>
        /// Removes the tree from the grid when called.
        /// </summary>
        public void Clear()
        {
            // Clearing swaps in a fresh GridTree, whose Column is DISABLED_STATE, so Enabled
            // becomes false and all settings return to their defaults.
            _grid.Tree = new GridTree(_grid);
            _grid.NotifyViews(GridChangedTypeEnum.GridChanged);
        }

        // ** properties
        internal bool Enabled
        {
            // A negative column, as set by DISABLED_STATE, turns the tree off.
            get { return this.Column > DISABLED_STATE; }
        }

        /// <summary>
        /// Gets or sets the color of the lines in the outline tree.
        /// </summary>
        [
        C1Description("T.LineColor", "Gets or sets the color of the lines in the outline tree."),
        DefaultValue(typeof(Color), "DarkGray"),
        ]
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    Update(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line style used to draw the outline tree.
        /// </summary>
        [
        C1Description("T.LineStyle", "Gets or sets the line style used to draw the outline tree."),
        DefaultValue(DashStyle.Dot),
        ]
        public DashStyle LineStyle
        {
            get { return _lineStyle; }
            set
            {
                if (_lineStyle != value)
                {
                    _lineStyle = value;
                    Update(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the style of the outline tree.
        /// </summary>
        [
        C1Description("T.Style", "Gets or sets the style of the outline tree."),
        DefaultValue(TreeStyleFlags.Simple),
        ]
        public TreeStyleFlags Style
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    _style = value;
                    Update(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the column where the outline tree is displayed.
        /// </summary>
        [
        C1Description("T.Column", "Gets or sets the index of the column where the outline tree is displayed."),
        DefaultValue(DISABLED_STATE)
        ]
        public int Column
        {
            get { return _column; }
            set
            {
                if (_column != value)
                {
                    _column = value;
                    Update(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the indentation, in pixels, of each tree level.
        /// </summary>
        [
        C1Description("T.Indent", "Gets or sets the indentation, in pixels, of each tree level."),
        DefaultValue(13)
        ]
        public int Indent
        {
            get { return _indent; }
            set { _indent = value; Update(true); }
        }
        /// <summary>
        /// Gets or sets the image displayed next to collapsed nodes.
        /// </summary>
        [C1Description("T.NodeImageCollapsed", "Gets or sets the image displayed next to collapsed nodes.")]
        [DefaultValue((string)null)]
        public Image NodeImageCollapsed
        {
            get
            {
                return _grid._glyphs.GetCustomGlyph(GlyphEnum.Collapsed);

            }
            set
            {
                _grid._glyphs.SetGlyph(GlyphEnum.Collapsed, value);
                Update(true);
            }
        }

        /// <summary>
        /// Gets or sets the image displayed next to expanded nodes.
        /// </summary>
        [C1Description("T.NodeImageExpanded", "Gets or sets the image displayed next to expanded nodes.")]
        [DefaultValue((string)null)]
        public Image NodeImageExpanded
        {
            get
            {
                return _grid._glyphs.GetCustomGlyph(GlyphEnum.Expanded);
            }

            set
            {
                _grid._glyphs.SetGlyph(GlyphEnum.Expanded, value);
                Update(true);
            }
        }

        /// <summary>
        /// If True then the collapse/expand button will not be displayed if all children of node are invisible.
        /// </summary>
        [C1Description("T.HandleInvisibleChildren", "If True then the collapse/expand button will not be displayed if all children of node are invisible.")]
        [DefaultValue(false)]
        public bool HandleInvisibleChildren
        {
            get { return _handleInvisibleChildren; }
            set
            {
                if (this._handleInvisibleChildren != value)
                {
                    this._handleInvisibleChildren = value;
                    // This setting only changes drawing, so a view invalidate is enough and no
                    // grid notification is raised.
                    _grid.View.Invalidate();
                }
            }
        }

        // ** methods

        /// <summary>
        /// Expands all the nodes up to a specified level.
        /// </summary>
        /// <param name="level">Maximum level to be expanded. Use -1 to expand all levels.</param>
		public void Show(int level)
        {
            // A negative level becomes Int32.MaxValue, so no node matches 'nodeLevel == level' and
            // every node is expanded.
            if (level < 0) level = Int32.MaxValue;

            _grid.NotifyViews(GridChangedTypeEnum.BeforeCollapse, -1, -1);
            // A handler of BeforeCollapse may set _cancel, and then nothing changes and
            // AfterCollapse is not raised.
            if (_grid.Tree._cancel)
                return;

            try
            {
                // UpdateCount is raised so that per-node changes do not each repaint. The finally
                // block restores it even if a node setter throws.
                _grid.UpdateCount++;
                RowCollection rc = _grid._rows;
                rc.Update();
                for (int r = rc.Fixed; r < rc.Count; r++)
                {
                    if (rc[r].IsNode)
                    {
                        int nodeLevel = rc[r]._nodeLevel;
                        if (nodeLevel >= 0 && nodeLevel <= level)
                        {
                            // The row collection is marked clean while Collapsed is set, then
                            // marked dirty again. Nodes at exactly 'level' end collapsed and
                            // shallower ones end expanded, so deeper rows stay hidden.
                            rc._dirty = false;
                            rc[r].Node.Collapsed = (nodeLevel == level);
                            rc._dirty = true;
                        }
                    }
                }
            }
            finally
            {
                _grid.UpdateCount--;
            }

            _grid.NotifyViews(GridChangedTypeEnum.AfterCollapse, -1, -1);
        }

        /// <summary>
        /// Gets maximum level of the nodes displayed in the grid.
        /// </summary>
        [Browsable(false)]
        public int MaximumLevel
        {
            get { return _grid._rows.MaxNodeLevel; }
        }

        /// <summary>
        /// Sorts nodes in the given level.
        /// </summary>
        /// <param name="level">Node level.</param>
        /// <param name="order">Sort order.</param>
        /// <param name="col1">First grid column to sort.</param>
        /// <param name="col2">Last grid column to sort.</param>
        public void Sort(int level, SortFlags order, int col1, int col2)
        {
            Sort(level, null, order, col1, col2);
        }

        /// <summary>
        /// Sorts nodes in the given level.
        /// </summary>
        /// <param name="level">Node level.</param>
        /// <param name="comparer"><see cref="IComparer"/> object.</param>
        public void Sort(int level, IComparer comparer)
        {
            if (comparer != null)
            {
                Sort(level, comparer, SortFlags.None, -1, -1);
            }
        }

        /// <summary>
        /// Sorts nodes in the given level.
        /// </summary>
        /// <param name="level">Node level.</param>
        /// <param name="comparer"><see cref="IComparer"/> object.</param>
        /// <param name="order">Sort order.</param>
        /// <param name="col1">First grid column to sort.</param>
        /// <param name="col2">Last grid column to sort.</param>
        void Sort(int level, IComparer comparer, SortFlags order, int col1, int col2)
        {
            try
            {
                _grid.UpdateCount++;
                RowCollection rc = _grid._rows;
                for (int r = rc.Fixed; r < rc.Count; r++)
                {
                    if (rc[r].IsNode && rc[r]._nodeLevel == level)
                    {
                        Node n = rc[r].Node;
                        if (comparer != null)
                        {
                            Node.SortSiblings(n, comparer);
                        }
                        else
                        {
                            Node.SortSiblings(n, order, col1, col2);
                        }

                        // skip over siblings so we don't sort the same group
                        // repeatedly
                        n = n.GetNode(NodeTypeEnum.LastSibling);
                        CellRange cr = n.GetCellRange();
                        // The loop jumps to the last row of the last sibling's range, and the for
                        // increment then moves past the whole group. Each sibling group is sorted
                        // only once.
                        r = Math.Max(cr.r1, cr.r2);
                    }
                }
            }
            finally
            {
                _grid.UpdateCount--;
            }
        }


        internal bool IsFlagSet(TreeStyleFlags f)
        {
            return ((_style & f) != 0);
        }

        // called when our properties change
        internal void Update(bool notify)
        {
            // update image size
            Image imgCollapsed = _grid._glyphs[GlyphEnum.Collapsed];
            Image imgExpanded = _grid._glyphs[GlyphEnum.Expanded];
            if (imgCollapsed != null && imgExpanded != null)
            {
                _imgSize.Width = Math.Max(imgCollapsed.Width, imgExpanded.Width);
                _imgSize.Height = Math.Max(imgCollapsed.Height, imgExpanded.Height);
            }
            // The indent is never allowed to be narrower than the glyph images, so a symbol fits
            // in its level slot.
            if (_indent < _imgSize.Width)
                _indent = _imgSize.Width;

            // update brush
            if (_brush != null)
            {
                // The previous brush is disposed before it is replaced, because Update runs on
                // every property change.
                _brush.Dispose();
            }
            // Each dash style maps to a hatch pattern, because lines are filled as one-pixel
            // rectangles rather than stroked with a pen. Any other style falls back to a solid
            // brush.
            switch (_lineStyle)
            {
                case DashStyle.Dash:
                    _brush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, _lineColor, Color.Transparent);
                    break;
                case DashStyle.DashDot:
                    _brush = new HatchBrush(HatchStyle.DiagonalCross, _lineColor, Color.Transparent);
                    break;
                case DashStyle.DashDotDot:
                    _brush = new HatchBrush(HatchStyle.DashedUpwardDiagonal, _lineColor, Color.Transparent);
                    break;
                case DashStyle.Dot:
                    _brush = new HatchBrush(HatchStyle.Percent50, _lineColor, Color.Transparent);
                    break;
                default:
                    _brush = new SolidBrush(_lineColor);
                    break;
            }

            // update views
            if (notify)
            {
                _grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

        // switch node on/off
        internal void SetIsNode(Row row, bool newVal)
        {
            // dirty optimization: do nothing if no change in the state
            if (row.IsNode == newVal) return;

            if (newVal)
            {
                row.SetFlags(RowColFlags.Node, true);
                // attempt to move existing child nodes under this one
                // previously row wasn't a node so all subsequent nodes might actually belong to the same parent
                // try to move them into this one
                // not trying to move nodes if this node is last one
                if (_grid._rows.Count > 1 && row.Index < _grid._rows.Count - 1)
                {
                    foreach (Node n in row.Node.Nodes)
                    {
                        n.Row.MoveNodeToParent(row);
                    }
                }
                if (!row.Visible)
                {
                    // show this row unless it sits inside a parent that isn't expanded
                    // this is needed for paste-with-default-style-settings
                    Node nodeParent = row.Node.Parent;
                    // A hidden row is shown only when it has no parent or its parent is expanded,
                    // so collapsed branches stay hidden.
                    if (nodeParent == null || nodeParent.Expanded)
                    {
                        row.Visible = true; // force-expand
                    }
                }
            }
            else
            {
                // The children are detached before the row leaves its parent and loses the Node
                // flag, while the node links are still valid.
                row.DisconnectChildNodes();
                row.RemoveFromParentNode();
                row.SetFlags(RowColFlags.Node, false);
            }

            // mark row collection so that we get a Node for this row later
            if (_grid.UpdateCount <= 0)
            {
                row._coll.SetDirty();
                _grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

        // get nearest node to row
        internal Node GetNode(Row row)
        {
            if (row.IsNode)
                return new Node(row);

            // find closest node above subtotal rows
            RowCollection rows = _grid._rows;
            // The search direction depends on where subtotals sit. With AboveData it scans upward,
            // otherwise downward. Null is returned when no node row is found.
            if (_grid.SubtotalPosition == SubtotalPositionEnum.AboveData)
            {
                for (int r = row.Index; r >= 0; r--)
                {
                    if (rows[r].IsNode)
                        return new Node(rows[r]);
                }
            }
            else // find closest node below totals or free rows
            {
                for (int r = row.Index; r < rows.Count; r++)
                {
                    if (rows[r].IsNode)
                        return new Node(rows[r]);
                }
            }
            return null;
        }

        // outlining nodes --------------------------------------------------------

        // returns the image to use in a node's button.
        internal Image GetButtonImage(int row)
        {
            Row r = _grid._rows[row];

            // only show the stuff of nodes
            if (!r.IsNode) return null;

            // show "+" signs when node has collapsed children, "-" when it has expanded ones.
            // default is no button.
            Row child = null;
            // The row checked for children is the next one when subtotals are AboveData, otherwise
            // the previous one. There is no button when that row is a footer, or a node at the
            // same or a shallower level.
            bool belowData = _grid._subtotPos == SubtotalPositionEnum.AboveData;
            if (belowData && row < _grid._rows.Count - 1)
                child = _grid._rows[row + 1];
            if (!belowData && row > _grid._rows.Fixed)
                child = _grid._rows[row - 1];
            if (child == null) return null;
            if (child.IsNode && child._nodeLevel <= r._nodeLevel) return null;
            if (child.IsFooter) return null;

            // The glyph follows the row's Collapsed flag: Collapsed shows the collapsed image,
            // otherwise the expanded image.
            GlyphEnum ge = ((_grid._rows[row]._flags & RowColFlags.Collapsed) != 0) ?
                GlyphEnum.Collapsed : GlyphEnum.Expanded;
            return _grid._glyphs[ge];
        }

        // checks if a given cell has an outline tree button
        // (here to prevent direct external use)
        internal bool HasCellTreeButton(int row, int col)
        {
            Rectangle r = this.GetButtonRect(row, col);
            return (r.IsEmpty == false);
        }

        // get outline button rectangle given column index and row index (from BrateTra)
        internal Rectangle GetButtonRect(int rowIndex, int columnIndex)
        {
            // if inside the grid, make sure it's within the tree column
            BrateTraBase g = _grid.View;
            if (TreeWidth(columnIndex) == 0)
                return Rectangle.Empty;

            RowCollection rows = g.Rows;
            if (rows == null) return Rectangle.Empty;

            // check index
            if (rowIndex < 0 || rows.Count <= rowIndex) return Rectangle.Empty;

            Row row = rows[rowIndex];
            if (row == null || row.IsFooter)
                return Rectangle.Empty;

            // check inside the tree column
            if (!IsFlagSet(TreeStyleFlags.Symbols)) return Rectangle.Empty;
            if (rowIndex < 0) return Rectangle.Empty;

            // only show outlines for nodes
            Row node = g.Rows[rowIndex];
            if (!node.IsNode)
                return Rectangle.Empty;

            // get outlining button rectangle
            Node nd = node.Node;
            Rectangle rc = g.GetCellRectDisplay(rowIndex, columnIndex);
            rc = GetSymbolRect(rc, nd.Level, g.Rtl);
            return rc;
        }

        // get outline button rectangle given cell rectangle
        internal Rectangle GetButtonRect(Rectangle rc, int level, bool rtl)
        {
            if (level < 0) return Rectangle.Empty;
            if (rtl)
            {
                // In RTL the slot for a level is counted from the right edge. For example, with
                // Indent 13, level 1 and rc.Right 200, X is 200 - 26 = 174.
                rc.X = rc.Right - _indent * (level + 1);
            }
            else
            {
                rc.X += level * _indent;
            }
            rc.Width = _indent;
            return rc;
        }

        // get symbol rectangle given cell rectangle
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle GetSymbolRect(Rectangle rc, int level, bool rtl)
        {
            if (level < 0) return Rectangle.Empty;
            int x = (rtl)
                ? (rc.Right - (level * _indent) - (_indent / 2))
                : (rc.X + (level * _indent) + (_indent / 2));
            // The symbol is centred in the level's indent slot and clipped to the cell. For
            // example, with Indent 13, level 2, rc.X 100 and a 9-pixel image, the centre is 100 +
            // 26 + 6 = 132 and the symbol starts at 128. In RTL the slots count leftward from
            // rc.Right.
            Rectangle rcSym = new Rectangle(x - _imgSize.Width / 2, rc.Y +
                (rc.Height - _imgSize.Height) / 2, _imgSize.Width, _imgSize.Height);
            rcSym.Intersect(rc);
            return rcSym;
        }

        // get the width of the tree in the given column (all levels)
        internal int TreeWidth(int col)
        {
            if (this.Column != col) return 0;
            if (0 == this.Style) return 0;
            int maxLevel = this.MaximumLevel;
            if (maxLevel < 0) return 0;
            // There is one indent slot per level from 0 to the maximum. For example, Indent 13
            // with maximum level 2 gives 39 pixels.
            return this.Indent * (maxLevel + 1);
        }

        // get cell's indent ((node.level + 1) * GridTree.Indent)
        internal int GetCellIndent(int rowIndex, int colIndex)
        {
            // check this is the tree column
            if (Column != colIndex) return 0;

            // check rows/columns/styles
            if (_grid == null) return 0;                // no grid?
            RowCollection rows = _grid._rows;
            if (rows == null) return 0;                 // no rows?
            // Fixed rows and out-of-range indices never get an indent.
            if (rowIndex < rows.Fixed || rowIndex >= rows.Count) return 0;  // fixed or bad row
            if (Style == TreeStyleFlags.None) return 0; // no tree?

            // only show indent for nodes/items in tree
            Row row = rows[rowIndex];
            Node node = (row != null) ? row.Node : null;
            if (node == null || node.Level < 0) return 0;
            if (row.IsFooter) return 0;

            // return cell indentation based on level
            return (node.Level + 1) * Indent;
        }

        // draw node (indent and bitmaps)
		internal void DrawNode(BrateTraBase view, Graphics g, Rectangle rc, Node nd, int row, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // it happens that we're asked to draw empty stuff 
            // this breaks the line-drawing code, so we catch here...
            // (when resizing columns widths of 0 can be passed...)
            if (rc.Height == 0 || rc.Width == 0)
                return;

            // get level (to show indent and lines)
            // may be -1 if the cell is not in the tree column
            int level = (nd != null) ? nd.Level : -1;

            // actual button rectangle
            Rectangle rcBtn = GetSymbolRect(rc, level, view.Rtl);

            // node is visible if necessary by handling invisible children
            bool visible = !_handleInvisibleChildren || nd == null || nd.HasVisibleChildren;

            // draw lines
            if (this.IsFlagSet(TreeStyleFlags.Lines))
            {
                RowCollection rows = _grid._rows;
                bool isNode = rows[row].IsNode;
                bool isCollapsed = isNode ? rows[row].Node.Collapsed : false;
                bool isRoot = level <= 0;
                bool leaf = this.IsFlagSet(TreeStyleFlags.Leaf);
                bool aboveData = _grid.SubtotalPosition == SubtotalPositionEnum.AboveData;

                // turn leaf off for fixed or summary rows
                if (row < view.Rows.Fixed || rows[row].IsFooter)
                    leaf = false;

                // check if this node has children
                int hasChildren = view.CheckNodeChildren(row, Column, level);
                // Bit 2 or, for leaf styles, bit 1 of CheckNodeChildren decides whether the stem
                // is extended toward the children.
                bool showCollapsed = ((hasChildren & 2) != 0) || (leaf && (hasChildren & 1) != 0);

                // draw outline lines
                Point midBtn = new Point(rcBtn.X + rcBtn.Width / 2, rcBtn.Y + rcBtn.Height / 2);
                // The step is negative in RTL, so every x offset below mirrors without separate
                // code paths. Connect normalizes the resulting negative widths.
                int step = (view.Rtl) ? -_indent : _indent;
                Point p1 = midBtn;
                Point p2 = new Point(midBtn.X + step / 2, midBtn.Y);
                // A non-root node gets a horizontal stub from its parent's slot to its own symbol,
                // plus a vertical run toward the parent side of the cell.
                if (isNode && !isRoot)
                {
                    p1.X -= step;
                    Connect(g, rc, p1.X, p1.Y, midBtn.X - p1.X, 1, colorMode);
                    if (aboveData)
                        Connect(g, rc, p1.X, rc.Y, 1, p1.Y - rc.Y, colorMode);
                    else
                        Connect(g, rc, p1.X, p1.Y, 1, rc.Bottom - p1.Y, colorMode);
                }
                else if (!isNode && leaf)
                {
                    Connect(g, rc, p1.X, p1.Y, p2.X - p1.X, 1, colorMode);
                }
                // The vertical stem through the symbol extends to the cell edge on the parent side
                // for items, and on the child side for expanded nodes that have children.
                if (visible && (isNode | leaf))
                {
                    p1 = p2 = midBtn;
                    if (aboveData)
                    {
                        if (!isNode)
                        {
                            p1.Y = rc.Y;
                        }
                        if (!isCollapsed && showCollapsed)
                        {
                            p2.Y = rc.Bottom;
                        }
                    }
                    else
                    {
                        if (!isNode)
                        {
                            p2.Y = rc.Bottom;
                        }
                        if (!isCollapsed && showCollapsed)
                        {
                            p1.Y = rc.Y;
                        }
                    }
                    Connect(g, rc, p1.X, p1.Y, 1, p2.Y - p1.Y, colorMode);
                }

                // draw vertical lines
                int lastLevel = 10000;
                if (aboveData)
                {
                    for (int r = row + 1; r < rows.Count; r++)
                    {
                        if (rows[r].IsNode)
                        {
                            int nodeLevel = rows[r]._nodeLevel;
                            if (nodeLevel <= 0) break;
                            if (nodeLevel < lastLevel && nodeLevel <= (level + 1))
                            {
                                if (!isNode || nodeLevel <= level)
                                {
                                    // make sure we're inside the cell
                                    int offs = (_indent % 2 == 0) ? 0 : 1;
                                    int xpos = (view.Rtl) ? rc.Right + offs : rc.X - offs;
                                    // The line for a level runs through the centre of that level's
                                    // slot, one step to the left of its symbol centre. For
                                    // example, with Indent 13 (odd, so offs is 1), rc.X 100 and
                                    // nodeLevel 2, xpos is 99 + 26 - 6 = 119.
                                    xpos = xpos + nodeLevel * step - step / 2;
                                    if (xpos < rc.X || xpos > rc.Right)
                                        break;

                                    Connect(g, rc, xpos, rc.Y, 1, rc.Height, colorMode);
                                    lastLevel = nodeLevel;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int r = row - 1; r >= rows.Fixed; r--)
                    {
                        if (rows[r].IsNode)
                        {
                            int nodeLevel = rows[r]._nodeLevel;
                            if (nodeLevel <= 0) break;
                            if (nodeLevel < lastLevel && nodeLevel <= (level + 1))
                            {
                                if (!isNode || nodeLevel <= level)
                                {
                                    // make sure we're inside the cell
                                    int offs = (_indent % 2 == 0) ? 0 : 1;
                                    int xpos = (view.Rtl) ? rc.Right + offs : rc.X - offs;
                                    xpos = xpos + nodeLevel * step - step / 2;
                                    if (xpos < rc.X || xpos > rc.Right)
                                        break;

                                    Connect(g, rc, xpos, rc.Y, 1, rc.Height, colorMode);
                                    lastLevel = nodeLevel;
                                }
                            }
                        }
                    }
                }
            }

            // draw buttons
            if ((visible) && IsFlagSet(TreeStyleFlags.Symbols))
            {
                Image button = GetButtonImage(row);
                if (button != null)
                {
                    GridModel._glyphStyle.Render(g, rcBtn, button, colorMode);
                }
            }
        }

        // connect two points (used by DrawNode)
        void Connect(Graphics g, Rectangle rc, int x, int y, int w, int h, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // Negative widths come from RTL steps. The rectangle is flipped so it spans the same
            // pixels to the left of x.
            if (w < 0)
            {
                w = -w;
                x -= w;
            }
            Rectangle r = new Rectangle(x, y, w, h);
            r.Intersect(rc);
            if (colorMode == DrawColorMode.Grayscale)
            {
                // The grayscale brush is derived per call and disposed at once, while _brush stays
                // owned by this tree.
                using (Brush brush = RenderUtils.ConvertToGrayscale(_brush))
                {
                    g.FillRectangle(brush, r);
                }
            }
            else
            {
                g.FillRectangle(_brush, r);
            }

        }

        // handle key down events (from BrateTra)
        internal int HandleKey(int row, MoveCursorEnum key)
        {
            // Keys are ignored unless the tree column is valid, symbols are shown, and the row is
            // a node with a level of 0 or more.
            if (_grid.IsBadCol(_column)) return row;
            if (!IsFlagSet(TreeStyleFlags.Symbols)) return row;
            if (!_grid._rows[row].IsNode) return row;
            Node n = _grid._rows[row].Node;
            if (n.Level < 0) return row;

            // get on the left arrow...
            if (key == MoveCursorEnum.CellLeft)
            {
                // collapse node if necessary
                if (!n.Collapsed)
                {
                    // The value is read back after setting Collapsed. If the change held, the
                    // cursor stays on the row. If it did not, the key moves to the parent instead.
                    n.Collapsed = true;
                    if (n.Collapsed) return row;
                }

                // then move to parent
                n = n.GetNode(NodeTypeEnum.Parent);
                // The cursor moves to the parent only when its row is visible. Otherwise the row
                // index is returned unchanged.
                if (n != null && n.Row.IsVisible)
                {
                    row = n.Row.Index;
                }
                return row;
            }

            // get on the right arrow...
            if (key == MoveCursorEnum.CellRight)
            {
                // expand node if necessary
                if (n.Collapsed)
                {
                    // The value is read back after setting Collapsed. If expanding held, the
                    // cursor stays. Otherwise it moves to the first visible child.
                    n.Collapsed = false;
                    if (!n.Collapsed) return row;
                }

                // then move to child
                n = n.GetNode(NodeTypeEnum.FirstVisibleChild);
                if (n != null && n.Row.IsVisible)
                {
                    row = n.Row.Index;
                }
                return row;
            }

            // not interested on this key
            return row;
        }
    }
}
