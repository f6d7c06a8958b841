/*
 * Lays out and paints a tree of rows as a flat, column-aligned grid with indentation, expand
 * buttons, optional check boxes and connecting lines. Layout runs only while the panel is dirty.
 * It flattens the Rows tree into Children, sizes auto-width columns and auto-height rows,
 * positions the columns and stacks the rows, then places each row's cells, check box and expand
 * button. Render lays out again if needed, finds the first row under the clip with a binary
 * search, draws the tree lines over the visible range, then draws the buttons, check boxes and
 * rows. Both passes share geometry derived from LevelOffset, and a right-to-left mode mirrors it
 * with the first visible column on the right.
 */
using C1.Framework.Theming;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Framework
{
    /// <summary>
    /// Represents a panel that displays hierarchical data. 
    /// </summary>
    public class TreePanel : BasePanel
    {
        /// <summary>
        /// Starting X for right-to-left column layout: visible column widths are subtracted from
        /// it, and the resulting Lefts are then shifted so the last visible column starts at 0.
        /// </summary>
        const int WIDTH_NOT_SET = 1000000;

        /// <summary>
        /// Width of a laid-out check box, taken from the last visible one in the pass; Layout uses
        /// it to place each expand button just left of the check box slot.
        /// </summary>
        private int _checkBoxWidth;

        /// <summary>
        /// Gets or sets the value which specifies indentation of each level.
        /// </summary>
        public int LevelOffset { get; set; } = 25;

        /// <summary>
        /// Gets or sets the <see cref="TreeLine"/> which represents the line connecting rows.
        /// </summary>
        /// <value>
        /// The <see cref="TreeLine"/> object that represents the style of rows connectors.
        /// </value>
        public TreeLine TreeLine { get; } = new TreeLine();

        /// <summary>
        /// Create a new instance of the TreePanel class.
        /// </summary>
        public TreePanel()
        {
            // Columns take this panel as parent, so inserted columns are parented to the panel and
            // every column change marks the panel dirty through TreeCollection.
            Columns = new TreeColumnCollection(this);
            // Top-level rows get a null parent, so their ParentRow stays null and their Level is
            // 0; TreeCollection then has no parent to mark dirty, which is why the next line
            // subscribes and marks the panel dirty itself.
            Rows = new TreeRowCollection(null);
            Rows.CollectionChanged += (s, e) => SetDirty();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the check boxes for the tree row elements.
        /// </summary>
        public bool ShowCheckBoxes
        {
            // Read by Layout and UpdateRowHeights only while the panel is dirty, so a change shows
            // after the next layout pass.
            get;
            set;
        }

        /// <summary>
        /// Gets a value which contains the rows in the TreePanel.
        /// </summary>
        /// <value>The rows in the TreePanel.</value>
        public TreeRowCollection Rows 
        { 
            get; 
        }

        /// <summary>
        /// Gets an object which contains the columns in the TreePanel.
        /// </summary>
        /// <value>The columns of the TreePanel.</value>
        public TreeColumnCollection Columns 
        {
            get; 
        }

        /// <summary>
        /// Called to update UI when Children have changed.
        /// </summary>
        public override void Layout(Graphics g)
        {
            // All work is skipped unless something marked the panel dirty; the pass ends by
            // clearing the flag.
            if (IsDirty)
            {
                // Update children first
                var rightToLeft = RightToLeft;
                // Reset so a width from an earlier pass with check boxes shown is not reused once
                // they are hidden.
                _checkBoxWidth = 0;
                // Order matters: rows are flattened before widths are measured, widths are known
                // before heights are measured at those widths, and positions need both.
                UpdateRows();

                //only change column width if it has not been set by user
                UpdateColumnWidths(g);
                UpdateRowHeights(g);
                UpdateRowColumnPositions();

                // The size starts empty at the content origin and grows to reach the bottom, and
                // the right when there are columns, of the last visible row; it is then grown by
                // the render style before being applied.
                Rectangle rect = ContentBounds;
                rect.Size = Size.Empty;
                // The last visible row in list order is also the lowest, since rows are stacked
                // downward in order.
                Element lastElem = Children.Cast<Element>().LastOrDefault(x => x.IsVisible);
                if (Children.Count > 0 && lastElem != null)
                {
                    rect.Height = lastElem.Bounds.Bottom - rect.Y;
                }

                if (Columns.Count > 0 && lastElem != null)
                {
                    rect.Width = lastElem.Bounds.Right - rect.X;
                }

                rect = RenderStyle.Inflate(rect);
                SetSize(rect.Size);
                // Index of the first visible column holding a non-null cell; it is found once for
                // the whole pass, and that column carries the indent, the check box and the expand
                // button.
                int columnIndex = -1;

                for (int i = 0; i < Children.Count; i++)
                {
                    var row = (TreeRow)Children[i];
                    if (row.Visible)
                    {
                        for (int j = 0; j < row.Children.Count; j++)
                        {
                            if (Columns.Count > j)
                            {
                                var cell = row.Children[j];
                                var column = Columns[j];
                                if (cell != null && column.Visible)
                                {
                                    if (columnIndex == -1)
                                    {
                                        columnIndex = j;
                                    }

                                    // The indent of this row's first cell is one LevelOffset per
                                    // level, plus one for the expand slot, plus the check box
                                    // width if shown. Example: LevelOffset 25, Level 1 and a check
                                    // box 13 wide give x = 50 + 13 = 63.
                                    int x = GetRowOffset(row);
                                    CheckBoxButtonElement rowCheckBox = row.CheckBox;
                                    if (j == columnIndex && rowCheckBox != null)
                                    {
                                        // Check boxes are parented to the panel, not the row, on
                                        // first layout; the row's HitTest checks them before its
                                        // cells.
                                        if (rowCheckBox.Parent == null)
                                        {
                                            rowCheckBox.SetParent(this);
                                        }
                                        // Check box visibility is re-applied from ShowCheckBoxes
                                        // on every pass.
                                        rowCheckBox.Visible = ShowCheckBoxes;
                                        if (rowCheckBox.Visible)
                                        {
                                            rowCheckBox.Layout(g);
                                            x += rowCheckBox.Width;
                                            _checkBoxWidth = rowCheckBox.Width;
                                        }
                                    }

                                    // Left to right, the whole row shifts right by the indent;
                                    // right to left, the row stays at the content origin and only
                                    // the first column is narrowed.
                                    if (!rightToLeft)
                                    {
                                        row.Location = new Point(x, row.Location.Y);
                                    }
                                    cell.Location = new Point(column.Left, 0);
                                    Rectangle bounds;
                                    if (j == columnIndex)
                                    {
                                        // The first column loses the indent from its width,
                                        // clamped at zero so a deep row in a narrow column gets an
                                        // empty cell rather than a negative width.
                                        if (column.Width - x > 0)
                                        {
                                            bounds = new Rectangle(column.Left, 0, column.Width - x, row.Height);
                                        }
                                        else
                                        {
                                            bounds = new Rectangle(column.Left, 0, 0, row.Height);
                                        }

                                        // configure expand button
                                        ExpandButtonElement expandButton = row.ExpandButton;
                                        if (expandButton != null)
                                        {
                                            if (expandButton.Parent == null)
                                            {
                                                expandButton.SetParent(this);
                                            }
                                            // Only rows that have child rows show an expand
                                            // button.
                                            expandButton.Visible = row.Rows.Count > 0;
                                            if (expandButton.Visible)
                                            {
                                                expandButton.Layout(g);
                                                Point location;
                                                if (rightToLeft)
                                                {
                                                    // Mirrored slot: it starts at the panel width minus
                                                    // the row offset, so with Width 300 and the example
                                                    // row it starts at 300 - 50 = 250.
                                                    location = new Point(Width - GetRowOffset(row), row.Location.Y);
                                                }
                                                else
                                                {
                                                    // The expand button takes the LevelOffset-wide slot
                                                    // just before the check box. In the example, 63 - 13
                                                    // - 25 = 25, so the slot spans 25 to 50, which is
                                                    // LevelOffset * Level; the level's vertical tree
                                                    // line at GetLineXOffset(1) = 37 runs through it.
                                                    location = new Point(row.Location.X - _checkBoxWidth - (LevelOffset), row.Location.Y);
                                                }
                                                Rectangle rcExpand = new Rectangle(location, new Size(LevelOffset, row.Height));
                                                expandButton.SetBounds(g, rcExpand);
                                            }
                                        }
                                        if (rowCheckBox != null && rowCheckBox.Visible)
                                        {
                                            Point location;
                                            if (rightToLeft)
                                            {
                                                // Mirrored check box: it starts at Width - x, here
                                                // 300 - 63 = 237, so it ends at 250 where the expand
                                                // slot begins.
                                                location = new Point(Width - x, row.Location.Y);
                                            }
                                            else
                                            {
                                                // The check box sits directly left of the row start,
                                                // at 63 - 13 = 50 in the example.
                                                location = new Point(row.Location.X - _checkBoxWidth, row.Location.Y);
                                            }
                                            Rectangle rc = new Rectangle(location, new Size(rowCheckBox.Width, row.Height));
                                            rowCheckBox.SetBounds(g, rc);
                                        }
                                    }
                                    // reset not columnIndex columns of element when right-to-left is false
                                    else if (!rightToLeft && column.Left < x)
                                    {
                                        // A later column that begins inside the indent is cut at
                                        // the row's left edge. With column.Left 40, width 100 and
                                        // row X 63, the cell spans 0 to 77 in row coordinates and
                                        // still ends at panel X 140.
                                        bounds = new Rectangle(0, 0, column.Width - row.Location.X + column.Left, row.Height);
                                    }
                                    else if (rightToLeft && row.Width - (column.Left + column.Width) <= 0)
                                    {
                                        // Right to left, a column reaching the row's right edge is
                                        // trimmed to end there.
                                        bounds = new Rectangle(column.Left, 0, row.Width - column.Left, row.Height);
                                    }
                                    else if (rightToLeft && (Width - column.Left - column.Width) < x)
                                    {
                                        // Right to left, a column whose right edge lies within x
                                        // of the panel's right edge is trimmed so it stops where
                                        // the indented area begins.
                                        bounds = new Rectangle(column.Left - row.Location.X, 0, Width - x - column.Left, row.Height);
                                    }
                                    else
                                    {
                                        // Otherwise the cell keeps its full column width, placed
                                        // at the column's Left converted into row coordinates.
                                        bounds = new Rectangle(column.Left - row.Location.X, 0, column.Width, row.Height);
                                    }

                                    cell.SetBounds(g, bounds);
                                }
                            }
                        }

                        // Each laid-out visible row is marked clean; hidden rows are skipped and
                        // keep their dirty state.
                        row.SetDirty(false);
                    }
                }
                SetDirty(false);
            }
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            // Nothing is drawn for an empty target, a hidden panel or a target outside the clip.
            if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
            {
                return;
            }

            // Laying out first keeps the row and button Bounds read below current.
            if (IsDirty)
            {
                Layout(g);
            }

            RenderContent(g, r);

            if (!HasChildren)
            {
                return;
            }

            Rectangle rcClient = RenderStyle.Deflate(r);
            if (!g.IsVisible(rcClient))
            {
                return;
            }
            // Rows are culled against the graphics clip rather than r, so a partial repaint only
            // walks the rows it touches.
            Rectangle rc = Rectangle.Ceiling(g.ClipBounds);

            // find data index from y
            int firstIndex = FindRow(rc.Top - r.Y);
            // FindRow gives the last row starting above the clip top; the search then steps back
            // to the nearest visible row before it, so one extra visible row above is included.
            for (int i = firstIndex - 1; i >= 0; i--)
            {
                if (Children[i].Visible)
                {
                    firstIndex = i;
                    break;
                }
            }

            // dictionary contains bounds of each row that will be drawn.
            int lastIndex = firstIndex;
            // Maps a child index to its row bounds in target coordinates, for each visible row
            // from firstIndex through lastIndex; DrawLines and the cell loop both read it.
            var bounds = new Dictionary<int, Rectangle>();
            for (int i = firstIndex; i < Children.Count; i++)
            {
                var row = (TreeRow)Children[i];
                if (row.Visible)
                {
                    Rectangle b = row.Bounds;
                    b.Offset(r.Location);
                    // The row is stored before the check, so the first row starting below the clip
                    // bottom is still recorded and becomes lastIndex.
                    int bottom = b.Top; //put here to preserve value in line (b.Height is changed)
                    bounds.Add(i, b);

                    if (bottom > rc.Bottom)
                    {
                        lastIndex = i;
                        break;
                    }
                    lastIndex = i;
                }
            }

            // draw lines
            if (TreeLine.Visible && Children.Count > 1 && Columns.Count > 0)
            {
                // Lines are drawn before buttons and rows, so those paint over them.
                DrawLines(g, bounds, r, firstIndex, lastIndex);
            }

            // draw cells
            for (int i = firstIndex; i < Children.Count; i++)
            {
                var row = (TreeRow)Children[i];
                if (row.Visible)
                {
                    // get cell bounds
                    Rectangle b = bounds[i];
                    // Stops at the first row whose top is below the clip; that row was recorded in
                    // bounds, so the lookup above finds it.
                    if (b.Top > rc.Bottom)
                    {
                        break;
                    }

                    // render expand button
                    if (row.ExpandButton != null && row.ExpandButton.IsVisible)
                    {
                        Rectangle rcExpand = row.ExpandButton.Bounds;
                        rcExpand.Offset(r.Location);
                        // Buttons hold panel coordinates like the rows, so they are offset by the
                        // target location and clipped to the client area.
                        rcExpand.Intersect(rcClient);
                        row.ExpandButton.Render(g, rcExpand);
                    }

                    // render check box if needed
                    if (row.CheckBox != null && row.CheckBox.IsVisible)
                    {
                        Rectangle rcCheckBox = row.CheckBox.Bounds;
                        rcCheckBox.Offset(r.Location);
                        rcCheckBox.Intersect(rcClient);
                        row.CheckBox.Render(g, rcCheckBox);
                    }

                    row.Render(g, b);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void FinalizeUI()
        {
            Style?.Dispose();
            Children.Clear();
            base.FinalizeUI();
        }

        /// <summary>
        /// Rebuilds Children as a flat depth-first list of every row, each parent followed by all
        /// its descendants, collapsed ones included; whether a row shows is left to its Visible
        /// flag. Rows that were clean before the rebuild are marked clean again afterwards, so only
        /// rows that were already dirty stay dirty.
        /// </summary>
        private void UpdateRows()
        {
            //re-construct children elements
            List<TreeRow> rows = new List<TreeRow>();
            foreach (TreeRow row in Children)
            {
                if (!row.IsDirty)
                {
                    rows.Add(row);
                }
            }

            ElementList items = new ElementList(this);
            foreach (TreeRow root in Rows)
            {
                List<TreeRow> all = root.GetAllRows();
                items.AddRange(all);
            }
            Children = items;
            foreach (var row in rows)
            {
                row.SetDirty(false);
            }
        }

        /// <summary>
        /// Measures each visible AutoWidth column as its widest non-null visible cell across all
        /// rows, hidden rows included. The first visible column also adds the indent (Level + 1) *
        /// LevelOffset, so a cell 80 wide at Level 1 with LevelOffset 25 needs 130. ApplyAutoWidth
        /// then fits the measured widths.
        /// </summary>
        private void UpdateColumnWidths(Graphics g)
        {
            foreach (TreeRow row in Children)
            {
                if (row.Visible && row.AutoSize)
                {
                    // Auto-sized rows drop their width before cells are measured;
                    // UpdateRowColumnPositions assigns the final width later in the pass.
                    row.Width = -1;
                }
            }

            bool applyWidthForAutoSizeColumns = false;
            int columnIndex = -1;
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i];
                if (columnIndex == -1 && column.Visible)
                {
                    columnIndex = i; // first visible
                }
                if (column.Visible && column.AutoWidth)
                {
                    // get width
                    int width = 0;
                    for (int j = 0; j < Children.Count; j++)
                    {
                        var row = (TreeRow)Children[j];
                        if (row.HasChildren)
                        {
                            // Cells are matched to columns by index, so cell i belongs to column
                            // i.
                            var element = row.Children[i];
                            if (element != null && element.Visible)
                            {
                                if (element.AutoWidth)
                                {
                                    // Only auto-width cells are laid out for measuring; the others
                                    // report their current Width.
                                    element.Layout(g);
                                }

                                if (i == columnIndex) // first visible
                                {
                                    width = Math.Max(width, element.Width + (row.Level + 1) * LevelOffset);
                                }
                                else
                                {
                                    width = Math.Max(width, element.Width);
                                }
                            }
                        }
                    }

                    column.SetWidth(width);
                    applyWidthForAutoSizeColumns = true; // in case the auto width is true
                }
            }

            if (applyWidthForAutoSizeColumns)
            {
                ApplyAutoWidth();
            }
        }

        /// <summary>
        /// Fits the measured column widths in one of two modes. When the panel is AutoWidth, the
        /// limit comes from the nearest ancestor that is not AutoWidth, and columns can only
        /// shrink; otherwise they are scaled up or down to fill the panel's own content width.
        /// </summary>
        private void ApplyAutoWidth()
        {
            // if property is not set, calculate AutoWidth for columns according to width of TreePanel
            int countVisible = 0;
            foreach (var column in Columns)
            {
                if (column.Visible)
                {
                    countVisible++;
                }
            }
            if (AutoWidth)
            {
                //change AutoWidth of columns
                Element ancestor = Parent;
                // Walks up through AutoWidth ancestors; reaching a ScrollablePanel or the root
                // leaves ancestor null, so maximumWidth starts at -1 and no ancestor width
                // applies.
                while (ancestor != null)
                {
                    if (ancestor is ScrollablePanel)
                    {
                        ancestor = null;
                        break;
                    }
                    if (!ancestor.AutoWidth)
                    {
                        break;
                    }
                    ancestor = ancestor.Parent;
                }
                int maximumWidth = ancestor == null ? -1 : ancestor.ContentBounds.Width;
                // Minus the width of the divider between cells
                maximumWidth -= countVisible + 1;
                // The border width is taken off too, after one unit per divider between and around
                // the visible columns.
                maximumWidth -= RenderStyle.Border.Width;

                // AutoWidth columns narrower than an equal share count as fixed and keep their
                // width; only the wider ones are scaled.
                int minimumColumnWidth = maximumWidth / countVisible;
                int totalVisibleColumnWidth = 0;
                int fixedColumnWidth = 0;
                foreach (var column in Columns)
                {
                    if (column.Visible)
                    {
                        if (column.AutoWidth && column.Width >= minimumColumnWidth)
                        {
                            totalVisibleColumnWidth += column.Width;
                        }
                        else
                        {
                            fixedColumnWidth += column.Width;
                        }
                    }
                }
                if (maximumWidth > 0 && totalVisibleColumnWidth > 0)
                {
                    // calculate ratio
                    var ratio = (float)(maximumWidth - fixedColumnWidth) / totalVisibleColumnWidth;
                    // Only shrinking is done here. Example: a limit of 300 with 3 visible columns
                    // gives a share of 100; AutoWidth widths 200 and 150 plus a 50 column give a
                    // ratio of (300 - 50) / 350 ≈ 0.714, so they become 143 and 107 and the total
                    // is 300.
                    if (ratio < 1)
                    {
                        foreach (var column in Columns)
                        {
                            // apply to visible columns only
                            if (column.Visible && column.AutoWidth && column.Width >= minimumColumnWidth)
                            {
                                column.SetWidth((int)System.Math.Round(column.Width * ratio));
                            }
                        }
                    }
                }
            }
            else
            {
                //fit into TreePanel group 
                int maximumWidth = ContentBounds.Width;
                // Minus the width of the divider between cells
                maximumWidth -= countVisible + 1;

                int totalVisibleColumnWidth = 0;
                int fixedColumnWidth = 0;
                foreach (var column in Columns)
                {
                    if (column.Visible)
                    {
                        if (column.AutoWidth)
                        {
                            totalVisibleColumnWidth += column.Width;
                        }
                        else // fixed width
                        {
                            fixedColumnWidth += column.Width;
                        }
                    }
                }

                // Here the ratio can exceed 1, so AutoWidth columns also grow. Content width 303
                // with 2 visible columns leaves 300; a fixed 50 and an AutoWidth 100 give a ratio
                // of 2.5, and the AutoWidth column becomes 250.
                if (maximumWidth > 0 && totalVisibleColumnWidth > 0)
                {
                    // calculate ratio
                    var ratio = (float)(maximumWidth - fixedColumnWidth) / totalVisibleColumnWidth;
                    foreach (var column in Columns)
                    {
                        // apply to visible columns only
                        if (column.Visible && column.AutoWidth)
                        {
                            column.SetWidth((int)System.Math.Round(column.Width * ratio));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each visible AutoHeight row to the tallest of its check box (when shown) and its
        /// visible cells in visible columns. AutoHeight cells are measured at the width they will
        /// get: the column width, minus the row indent in the first visible column when left to
        /// right; right to left, the full width is used.
        /// </summary>
        private void UpdateRowHeights(Graphics g)
        {
            // Found once for the whole pass, as the first visible column of the first row that has
            // cells.
            int columnIndex = -1;
            for (int i = 0; i < Children.Count; i++)
            {
                var row = (TreeRow)Children[i];
                if (row.Visible && row.AutoHeight)
                {
                    int rowHeight = 0;
                    if (ShowCheckBoxes)
                    {
                        row.CheckBox.Visible = true;
                        // check box
                        row.CheckBox.Layout(g);
                        rowHeight = row.CheckBox.Height;
                    }
                    for (int j = 0; j < Columns.Count; j++)
                    {
                        if (row.HasChildren)
                        {
                            var element = row.Children[j];
                            if (columnIndex == -1 && Columns[j].Visible)
                            {
                                columnIndex = j; // first visible
                            }

                            if (element != null && element.Visible && Columns[j].Visible)
                            {
                                int elementWidth = Columns[j].Width;
                                // first column has expand button so calculate width of expand button
                                // hidden check ExpandButton visible.
                                if (j == columnIndex && !RightToLeft)
                                {
                                    elementWidth = elementWidth - GetRowOffset(row);
                                    // calculate each cell height by its width
                                }
                                // do not use AutoSize for modify width of cell
                                if (element.AutoHeight && elementWidth > 0)
                                {
                                    // get all next fixed width columns
                                    for (int k = j + 1; k < j && k < Columns.Count; k++)
                                    {
                                        if (Columns[k].Visible)
                                        {
                                            elementWidth += Columns[k].Width;
                                        }
                                    }

                                    // The cell is laid out at the target width to get its height,
                                    // then its original width and its captured AutoWidth flag are
                                    // put back, so measuring leaves its sizing settings as they
                                    // were.
                                    bool elementAutoWidth = element.AutoWidth; // 111856
                                    int elementOriginalWidth = element.Width; // 111856
                                    element.Width = elementWidth;
                                    // do not use AutoSize for modify height of cell
                                    element.Layout(g);
                                    element.Width = elementOriginalWidth; // element than will be sized properly
                                    element.SetFlags(Element.ElementFlags.AutoWidth, elementAutoWidth); // 111856
                                }

                                // row height will be the max height of cells
                                rowHeight = Math.Max(rowHeight, element.Height);
                            }
                        }
                    }

                    // A row with no visible cells and no check box gets height 0.
                    row.SetHeight(rowHeight);
                }
            }
        }

        /// <summary>
        /// Assigns column Lefts and row locations. Left to right, visible columns are packed from 0
        /// in collection order. Right to left, they are packed downward from WIDTH_NOT_SET and then
        /// shifted so the last visible column starts at 0 and the first is rightmost: widths 100
        /// and 50 give Lefts 50 and 0.
        /// </summary>
        private void UpdateRowColumnPositions()
        {
            Point location = Point.Empty;
            int width;
            if (!RightToLeft)
            {
                foreach (GridColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        column.Location = location;
                        location.X += column.Width;
                    }
                }
                width = location.X;
            }
            else
            {
                location.X = WIDTH_NOT_SET;
                foreach (GridColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        location.X -= column.Width;
                        column.Location = location;
                    }
                }
                // width is the sum of visible column widths in either direction.
                width = WIDTH_NOT_SET - location.X;
                foreach (GridColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        column.Left -= location.X;
                    }
                }
            }

            location = ContentBounds.Location;
            // Rows are stacked from the content origin; only visible rows advance Y, so a hidden
            // row shares its location with the next row, which keeps Tops in order for FindRow.
            foreach (TreeRow row in Children)
            {
                row.Location = location;
                row.SetWidth(width);
                if (row.Visible)
                {
                    location.Offset(0, row.Height);
                }
            }
        }

        /// <summary>
        /// Draws connector lines using two maps keyed by level: orgPoint is where an open vertical
        /// line starts and lastPoint is where it currently ends. Each visible row draws a short
        /// horizontal stub at its centre and extends or opens the line at its level; when a
        /// shallower row appears, deeper lines are drawn and closed. Lines still open after the
        /// loop are drawn at the end.
        /// </summary>
        private void DrawLines(Graphics g, Dictionary<int, Rectangle> bounds, Rectangle r, int firstIndex, int lastIndex)
        {
            bool rightToLeft = RightToLeft;
            Rectangle rcClient = RenderStyle.Deflate(r);
            // Right to left, x values are measured back from the row width and then shifted by the
            // client X.
            int dx = rightToLeft ? rcClient.X : 0;
            using (Pen pen = new Pen(TreeLine.Color, TreeLine.Width))
            {
                pen.DashStyle = TreeLine.Style;
                if (pen.DashStyle == DashStyle.Custom)
                {
                    // A custom dash style gets an alternating one-unit pattern here.
                    pen.DashPattern = new float[] { 1, 1, 1, 1 };
                }
                var orgPoint = new Dictionary<int, Point>();
                var lastPoint = new Dictionary<int, Point>();
                // Levels above the first drawn row belong to ancestors above the clip, so their
                // lines are opened at half the first row's height and continue downward.
                int lastLevel = ((TreeRow)Children[firstIndex]).Level;
                for (int j = 0; j < lastLevel; j++)
                {
                    int xoffset = GetLineXOffset(j);
                    Rectangle b = GetBoundsOfRow(firstIndex, bounds, rcClient, r);
                    if (rightToLeft)
                    {
                        orgPoint.Add(j, new Point(Children[firstIndex].Width - xoffset, b.Height / 2));
                        lastPoint.Add(j, new Point(Children[firstIndex].Width - xoffset, b.Height / 2));
                    }
                    else
                    {
                        orgPoint.Add(j, new Point(xoffset + r.X, b.Height / 2));
                        lastPoint.Add(j, new Point(xoffset + r.X, b.Height / 2));
                    }
                }

                lastLevel = 0;
                for (int i = firstIndex; i < Children.Count; i++)
                {
                    // Rows after lastIndex are still visited while any line is open, so a line
                    // reaches a sibling below the clip; they extend open lines but never open new
                    // ones.
                    if (i > lastIndex && orgPoint.Keys.Count == 0)
                    {
                        break;
                    }
                    var row = (TreeRow)Children[i];

                    if (row.Visible)
                    {
                        Rectangle rcRow = GetBoundsOfRow(i, bounds, rcClient, r);
                        // connect upper
                        if (lastLevel > row.Level)
                        {
                            // Closes every deeper level; a level with no open line is just
                            // removed.
                            for (int j = lastLevel; j > row.Level; j--)
                            {
                                if (orgPoint.ContainsKey(j))
                                {
                                    if (!orgPoint[j].Equals(lastPoint[j]))
                                    {
                                        g.DrawLine(pen, orgPoint[j].X + dx, orgPoint[j].Y, lastPoint[j].X + dx, lastPoint[j].Y);
                                    }
                                }
                                orgPoint.Remove(j);
                                lastPoint.Remove(j);
                            }
                        }
                        // for step next time 
                        lastLevel = row.Level;
                        if (rightToLeft)
                        {
                            g.DrawLine(
                                pen,
                                rcRow.Width - 1 - GetLineXOffset(lastLevel) + dx,
                                rcRow.Y + rcRow.Height / 2,
                                rcRow.Width - LevelOffset / 2 - GetLineXOffset(lastLevel) + dx,
                                rcRow.Y + rcRow.Height / 2);
                        }
                        else
                        {
                            // The stub runs from just right of the level's line to the end of its
                            // slot: with LevelOffset 25 at level 1 it spans 38 to 49, plus r.X.
                            g.DrawLine(
                                pen,
                                GetLineXOffset(lastLevel) + 1 + r.X,
                                rcRow.Y + rcRow.Height / 2,
                                GetLineXOffset(lastLevel) + LevelOffset / 2 + r.X,
                                rcRow.Y + rcRow.Height / 2);
                        }

                        if (orgPoint.ContainsKey(lastLevel))
                        {
                            if (rightToLeft)
                            {
                                lastPoint[lastLevel] = new Point(
                                rcRow.Width - GetLineXOffset(lastLevel),
                                rcRow.Y + rcRow.Height / 2);
                            }
                            else
                            {
                                lastPoint[lastLevel] = new Point(
                                GetLineXOffset(lastLevel) + r.X,
                                rcRow.Y + rcRow.Height / 2);
                            }
                        }
                        else if (i <= lastIndex)
                        {
                            // A level-0 line starts at the first root row's centre; deeper lines
                            // start at the top of their first row, so they join the parent row
                            // above.
                            if (lastLevel == 0)
                            {
                                if (rightToLeft)
                                {
                                    orgPoint.Add(
                                    lastLevel,
                                    new Point(
                                    rcRow.Width - GetLineXOffset(lastLevel),
                                    rcRow.Y + rcRow.Height / 2));
                                }
                                else
                                {
                                    orgPoint.Add(
                                        lastLevel,
                                        new Point(
                                        GetLineXOffset(lastLevel) + r.X,
                                        rcRow.Y + rcRow.Height / 2));
                                }
                            }
                            else
                            {
                                if (rightToLeft)
                                {
                                    orgPoint.Add(lastLevel, new Point(rcRow.Width - GetLineXOffset(lastLevel), rcRow.Y));
                                }
                                else
                                {
                                    orgPoint.Add(lastLevel, new Point(GetLineXOffset(lastLevel) + r.X, rcRow.Y));
                                }
                            }

                            if (rightToLeft)
                            {
                                lastPoint.Add(
                                    lastLevel,
                                    new Point(
                                    rcRow.Width - GetLineXOffset(lastLevel),
                                    rcRow.Y + rcRow.Height / 2));
                            }
                            else
                            {
                                lastPoint.Add(
                                    lastLevel,
                                    new Point(
                                    GetLineXOffset(lastLevel) + r.X,
                                    rcRow.Y + rcRow.Height / 2));
                            }
                        }
                    }
                }

                foreach (int level in orgPoint.Keys)
                {
                    Point orgToDraw = orgPoint[level];
                    // A level-0 line whose start X differs from its end X is drawn straight down
                    // at the end X.
                    if (orgPoint[level].X != lastPoint[level].X && level == 0)
                    {
                        orgToDraw.X = lastPoint[level].X;
                    }

                    g.DrawLine(pen, orgToDraw.X + dx, orgToDraw.Y, lastPoint[level].X + dx, lastPoint[level].Y);
                }
            }
        }

        /// <summary>
        /// Rows recorded in bounds are reused; any other row gets its layout bounds offset by the
        /// target location.
        /// </summary>
        private Rectangle GetBoundsOfRow(int index, Dictionary<int, Rectangle> bounds, Rectangle rcClient, Rectangle r)
        {
            if (!bounds.ContainsKey(index))
            {
                var bottomBound = Children[index].Bounds;
                bottomBound.Offset(r.Location);
                return bottomBound;
            }
            else
            {
                return bounds[index];
            }
        }

        /// <summary>
        /// Binary search over Children by Top, which never decreases down the list, returning the
        /// last index seen with Top below y. Tops 0, 20, 40, 60 with y = 45: i = 1 moves begin to
        /// 1, i = 2 moves begin to 2, and the loop stops and returns 2.
        /// </summary>
        private int FindRow(int y)
        {
            int begin = 0;
            int end = Children.Count - 1;
            do
            {
                int i = (begin + end) / 2;
                if (Children[i].Top < y)
                {
                    begin = i;
                }
                else
                {
                    end = i;
                }
            }
            while (end - begin > 1);
            return begin;
        }

        /// <summary>
        /// X of the vertical line for a level, at the middle of that level's slot: LevelOffset 25
        /// at level 2 gives 50 + 12 = 62.
        /// </summary>
        private int GetLineXOffset(int level)
        {
            return (LevelOffset * level) + (LevelOffset / 2);
        }

        /// <summary>
        /// Indent before a row's content, including its expand slot: 25 at level 0 and 75 at level
        /// 2 with the default LevelOffset.
        /// </summary>
        private int GetRowOffset(TreeRow row)
        {
            return LevelOffset * (row.Level + 1);
        }
    }
}
