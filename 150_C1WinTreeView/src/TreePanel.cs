/*
 * Lays out and paints a tree shown as a grid of rows and columns. Each row is indented by its
 * level, and the first visible column shrinks by that indent to leave room for an expand button.
 * Layout runs only when the panel is dirty, in this order: auto column widths, auto row heights,
 * then positions. Positions need the final sizes, and cell bounds need the positions. Render lays
 * out if needed, binary-searches the first row under the clip, optionally draws connector lines,
 * then paints each row's button and cells. Clone copies the rows and columns deeply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;

namespace C1.Win.TreeView
{
    internal class TreePanel : BasePanel
    {
        #region Constants

        /// <summary>
        /// Provisional right edge for right-to-left column placement. Columns are placed leftward
        /// from this value and then shifted so the leftmost one starts at 0.
        /// </summary>
        private const int WIDTH_NOT_SET = 1000000;

        /// <summary>
        /// Base sizes in pixels. The constructor passes each one through HDPIService.Scale, and the
        /// properties expose the scaled values.
        /// </summary>
        public const int CHECKBOX_SIZE = 13;

        public const int BUTTON_SIZE = 9;

        public const int CHECKBOX_MARGIN = 4;

        public const int BUTTON_MARGIN = 8;

        #endregion

        #region Fields

        private TreeRowCollection _rows;

        private TreeColumnCollection _cols;

        #endregion

        #region Ctor

        public TreePanel()
        {
            _rows = new TreeRowCollection(this);
            _cols = new TreeColumnCollection(this);

            // The panel's child list is the row collection itself, so base-class child handling
            // sees the rows. The columns are kept separately.
            _children = _rows; 

            CheckBoxSize = HDPIService.Scale(CHECKBOX_SIZE);
            CheckBoxMargin = HDPIService.Scale(CHECKBOX_MARGIN);
            ButtonSize = HDPIService.Scale(BUTTON_SIZE);
            ButtonMargin = HDPIService.Scale(BUTTON_MARGIN);
        }

        #endregion

        #region Public

        /// <summary>
        /// Width of one indent level and of the gutter that holds the expand button. Unscaled this
        /// is 8 + 9 = 17, so TreeRow.OffsetLevel indents a level-2 row by 3 * 17 = 51.
        /// </summary>
        public int LevelWidth
        {
            get
            {
                return ButtonMargin + ButtonSize;
            }
        }

        public int ButtonMargin { get; private set; }

        public int CheckBoxMargin { get; private set; }

        public virtual int CheckBoxSize { get; private set; }

        public virtual int ButtonSize { get; private set; }

        public TreeRowCollection Rows
        {
            get 
            { 
                return _rows; 
            }
        }

        public TreeColumnCollection Columns
        {
            get 
            { 
                return _cols; 
            }
        }

        /// <summary>
        /// The line properties are virtual defaults. IsShowLines is false here, so DrawLines runs
        /// only if a subclass overrides it.
        /// </summary>
        public virtual Color LinesColor
        {
            get
            {
                return Color.Black;
            }
        }

        public virtual bool IsShowLines
        {
            get
            {
                return false;
            }
        }

        public virtual int LinesWidth
        {
            get
            {
                return 1;
            }
        }

        public virtual DashStyle LinesStyle
        {
            get
            {
                return DashStyle.Dot;
            }
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                bool rtl = RightToLeft;
                // The order matters: row heights are measured with the final column widths, and
                // positions use both widths and heights.
                UpdateColumnWidths(g);
                UpdateRowHeights(g);
                UpdateRowColumnPositions();

                // determine size
                Rectangle rc = ContentBounds;
                // The panel size runs from the content origin to the last row's bottom and right
                // edges, then goes through RenderStyle.Inflate. A panel with no rows gets an empty
                // content size.
                rc.Size = Size.Empty;
                if (Rows.Count > 0)
                {
                    rc.Height = Rows.Last.Bounds.Bottom - rc.Y;
                }
                if (Columns.Count > 0 && Rows.Count > 0)
                {
                    rc.Width = Rows.Last.Bounds.Right - rc.X;
                }
                rc = RenderStyle.Inflate(rc);
                SetSize(rc.Size);

                // This is declared outside the row loop. The first row that reaches a visible,
                // non-null cell fixes it, and every later row reuses it.
                int firstVisibleColumnIndex = -1;
                int level;
                // layout elements
                for (int i = 0; i < Rows.Count; i++)
                {
                    var row = Rows[i];
                    if (row.Visible == false)
                    {
                        continue; // hidden rows don't participate
                    }

                    for (int j = 0; j < row.Children.Count; j++)
                    {
                        // Rows may hold more cells than there are columns; the extra cells are
                        // skipped.
                        if (Columns.Count <= j)
                        {
                            continue;
                        }
                        Element e = row.Children[j];
                        GridColumn ef = Columns[j];
                        if (e == null || ef.Visible == false)
                        {
                            continue;
                        }
                        if (firstVisibleColumnIndex == -1)
                        {
                            firstVisibleColumnIndex = j;
                        }

                        // In left-to-right mode, every row except index 0 is moved right to its
                        // indent. The call repeats for each cell but always sets the same X.
                        if (i != 0 && !rtl)
                        {
                            row.UpdateBounds(ContentBounds.Size);
                        }

                        e.Location = new Point(ef.Left, 0);
                        Rectangle rcItem;
                        // This is the indent in pixels, LevelWidth * (Level + 1), not the level
                        // number.
                        level = row.OffsetLevel();

                        if (j == firstVisibleColumnIndex)
                        {
                            // The first visible column loses the indent: a column 100 wide with an
                            // indent of 34 gives a cell 66 wide. An indent wider than the column
                            // leaves a cell 0 wide instead of a negative width.
                            if (ef.Width - level > 0)
                            {
                                rcItem = new Rectangle(ef.Left, 0, ef.Width - level, row.Height);
                            }
                            else
                            {
                                rcItem = new Rectangle(ef.Left, 0, 0, row.Height);
                            }

                            // Layout tree button
                            ExpandButtonElement buttonElement = row.ExpandButton;
                            if (buttonElement != null)
                            {
                                // The button is parented to the panel, not to the row, so its
                                // bounds are in panel coordinates.
                                if (buttonElement.Parent == null)
                                {
                                    buttonElement.SetParent(this);
                                }

                                Point pt;
                                if (rtl)
                                {
                                    pt = new Point(Width - row.OffsetLevel(), row.Location.Y);
                                }
                                else
                                {
                                    // The button sits in the last indent slot, just left of the
                                    // row. With LevelWidth 17, a row at X 34 gets a button 17 wide
                                    // at X 17, as tall as the row. In right-to-left mode it is
                                    // placed at Width minus the indent.
                                    pt = new Point(row.Location.X - LevelWidth, row.Location.Y);
                                }

                                Rectangle rcButton = new Rectangle(pt, new Size(LevelWidth, row.Height));
                                // The button is forced dirty so it lays itself out again on every
                                // pass before it is positioned.
                                buttonElement.SetDirty(true);
                                buttonElement.Layout(g);
                                buttonElement.SetBounds(g, rcButton);
                            }
                        }
                        else if (!rtl && ef.Left < level)
                        {
                            // A later column that starts inside the indent is drawn from the row's
                            // left edge and trimmed so it still ends at the column's right edge.
                            // For example, Left 20, Width 80 and row X 34 give a width of 66 at 0,
                            // covering panel X 34 to 100.
                            rcItem = new Rectangle(0, 0, ef.Width - row.Location.X + ef.Left, row.Height);
                        }
                        else if (rtl && (row.Width - (ef.Left + ef.Width) <= 0))
                        {
                            // Right-to-left: a column that reaches or passes the row's right edge
                            // is cut off at row.Width.
                            rcItem = new Rectangle(ef.Left, 0, row.Width - ef.Left, row.Height);
                        }
                        else if (rtl && (Width - ef.Left - ef.Width < level))
                        {
                            // Right-to-left: a column whose right side overlaps the indent is
                            // narrowed by the indent.
                            rcItem = new Rectangle(ef.Left - row.Location.X, 0, Width - level - ef.Left, row.Height);
                        }
                        else
                        {
                            // Default case: the column's panel X is converted to row-relative
                            // coordinates at full column width.
                            rcItem = new Rectangle(ef.Left - row.Location.X, 0, ef.Width, row.Height);
                        }
                        e.SetBounds(g, rcItem);
                    }
                    // Only visible rows are marked clean; hidden rows stay dirty.
                    row.SetDirty(false);
                }

                SetDirty(false);
            }
        }

        public override void Render(Graphics g, Rectangle r)
        {
            // Nothing is drawn for an empty rectangle, a hidden panel or an area entirely outside
            // the clip.
            if (r.Width <= 0 || r.Height <= 0 || Visible == false || !g.IsVisible(r))
            {
                return;
            }
            if (IsDirty)
            {
                Layout(g);
            }
            RenderContent(g, r);

            if (HasChildren == false)
            {
                return;
            }

            Rectangle rcClip = RenderStyle.Deflate(r);

            if (!g.IsVisible(rcClip))
            {
                return;
            }
            // The clip bounds are rounded up to whole pixels.
            Rectangle rectangleClip = Rectangle.Ceiling(g.ClipBounds);
            // find visible elements
            int firstIndex = FindRow(rectangleClip.Top - r.Y);
            // The start moves back to the nearest visible row before the one FindRow returned, so
            // painting begins one visible row above it. If there is no such row, the found index
            // stays.
            for (int i = firstIndex - 1; i >= 0; --i)
            {
                if (Rows[i].Visible)
                {
                    firstIndex = i;
                    break;
                }
            }
            int lastIndex = firstIndex;
            // Keyed by row index: each visible row's rectangle, offset into r and clipped to the
            // deflated area. The first row whose top is past the clip bottom is still added and
            // becomes lastIndex.
            var bounds = new Dictionary<int, Rectangle>();
            for (int i = firstIndex; i < Rows.Count; i++)
            {
                TreeRow row = Rows[i];
                if (row.Visible == false)
                {
                     continue;
                }
                Rectangle rcItem = row.Bounds;
                rcItem.Offset(r.Location);
                rcItem.Intersect(rcClip);
                bounds.Add(i, rcItem);
                if (rcItem.Top > rectangleClip.Bottom)
                {
                    lastIndex = i;
                    break;
                }
                lastIndex = i;
            }

            // Lines need at least two rows and one column.
            if (IsShowLines && Rows.Count > 1 && Columns.Count > 0)
            {
                DrawLines(g, bounds, r, firstIndex, lastIndex);
            }

            // draw buttons
            for (int i = firstIndex; i < Rows.Count; i++)
            {
                TreeRow row = Rows[i];
                if (row.Visible == false)
                {
                    continue;
                }
                // Every row reached here has an entry: this loop breaks at the same row where the
                // loop above stopped collecting.
                Rectangle rcItem = bounds[i];
                if (rcItem.Top > rectangleClip.Bottom)
                {
                    break;
                }

                // Each row's expand button is painted before the row's own cells.
                if (row.ExpandButton != null && row.ExpandButton.IsVisible)
                {
                    Rectangle rc = row.ExpandButton.Bounds;
                    rc.Offset(r.Location);
                    rc.Intersect(rcClip);
                    row.ExpandButton.Render(g, rc);
                }

                row.Render(g, rcItem);
            }
        }

        public override Element Clone()
        {
            // MemberwiseClone copies references, so the clone would otherwise share the row and
            // column collections. They are replaced with new collections owned by the clone and
            // filled with cloned items. Clearing _parent leaves the clone detached.
            TreePanel clone = (TreePanel)MemberwiseClone();
            clone._parent = null;

            clone._rows = new TreeRowCollection(clone);
            clone._children = clone._rows;
            foreach (TreeRow row in Rows)
            {
                clone._rows.Add((TreeRow)row.Clone());
            }

            clone._cols = new TreeColumnCollection(clone);
            foreach (GridColumn col in Columns)
            {
                clone._cols.Add((GridColumn)col.Clone());
            }

            return clone;
        }

        #endregion

        #region Private

        /// <summary>
        /// Draws connectors: a short horizontal stub for each visible row, plus one vertical line
        /// per level. Two dictionaries keyed by level track each vertical: lines holds where it
        /// starts, and linesLast holds where it currently ends. A vertical is drawn when a
        /// shallower row closes it, or at the end for any still open.
        /// </summary>
        private void DrawLines(Graphics g, Dictionary<int, Rectangle> bounds, Rectangle r, int firstIndex, int lastIndex)
        {
            bool rtl = RightToLeft;
            Rectangle rcClip = RenderStyle.Deflate(r);
            // In right-to-left mode the x values are computed without the clip's left edge and
            // shifted by it when drawn.
            int offset = rtl ? rcClip.X : 0;
            using (Pen pen = new Pen(LinesColor, LinesWidth))
            {
                pen.DashStyle = LinesStyle;
                if (pen.DashStyle == DashStyle.Custom)
                {
                    // A custom style gets a fixed one-on, one-off pattern.
                    pen.DashPattern = new[] { 1.0f, 1.0f, 1.0f, 1.0f };
                }

                // Scanning starts at row 1 at the earliest. The caller's Rows.Count > 1 check
                // keeps that index valid.
                firstIndex = firstIndex == 0 ? 1 : firstIndex;

                var lines = new Dictionary<int, Point>(); 
                var linesLast = new Dictionary<int, Point>();

                // Opens a vertical for each ancestor level of the first scanned row, so lines from
                // rows above the painted range continue into view. Start and end begin at the same
                // point.
                int prevLevel = Rows[firstIndex].Level;
                for (int i = 0; i < prevLevel; i++)
                {
                    Rectangle rect = GetBoundsOfRow(firstIndex, bounds, rcClip, r);

                    if (rtl)
                    {
                        lines.Add(i, new Point(Rows[firstIndex].Width - GetXOffset(i), rect.Height / 2));
                        linesLast.Add(i, new Point(Rows[firstIndex].Width - GetXOffset(i), rect.Height / 2));
                    }
                    else
                    {
                        lines.Add(i, new Point(GetXOffset(i) + r.X, rect.Height / 2));
                        linesLast.Add(i, new Point(GetXOffset(i) + r.X, rect.Height / 2));
                    }
                }

                // Reset to 0 so that the first scanned row never closes any seeded vertical.
                prevLevel = 0;
                for (int i = firstIndex; i < Rows.Count; ++i)
                {
                    // Past lastIndex, scanning goes on only while verticals are open, to stretch
                    // them to later rows. Rows out there never open new ones, because of the i <=
                    // lastIndex check below.
                    if (i > lastIndex && lines.Keys.Count == 0)
                    {
                        break;
                    }

                    TreeRow row = Rows[i];
                    if (row.Visible == false)
                    {
                        continue;
                    }
                    Rectangle rcItem = GetBoundsOfRow(i, bounds, rcClip, r);

                    // Moving to a shallower row ends every deeper vertical: each is drawn if it
                    // spans more than one point, then dropped. For example, going from level 3 to
                    // level 1 closes levels 3 and 2.
                    if (prevLevel > row.Level)
                    {
                        for (int j = prevLevel; j > row.Level; --j)
                        {
                            if (lines.ContainsKey(j))
                            {
                                if (!lines[j].Equals(linesLast[j]))
                                {
                                    g.DrawLine(pen, lines[j].X + offset, lines[j].Y, linesLast[j].X + offset, linesLast[j].Y);
                                }
                            }
                            lines.Remove(j);
                            linesLast.Remove(j);
                        }

                    }
                    prevLevel = row.Level;

                    // The stub runs from 1 px right of the level's centre line to half a level
                    // further, at the row's vertical middle.
                    if (rtl)
                    {
                        g.DrawLine(pen, rcItem.Width - 1 - GetXOffset(prevLevel) + offset,
                        rcItem.Y + rcItem.Height / 2, rcItem.Width - LevelWidth / 2 - GetXOffset(prevLevel) + offset,
                        rcItem.Y + rcItem.Height / 2);
                    }
                    else
                    {
                        g.DrawLine(pen, GetXOffset(prevLevel) + 1 + r.X, rcItem.Y + rcItem.Height / 2,
                            GetXOffset(prevLevel) + LevelWidth / 2 + r.X, rcItem.Y + rcItem.Height / 2);
                    }

                    // An open vertical at this level is extended to this row's middle, so it ends
                    // at the latest row of that level.
                    if (lines.ContainsKey(prevLevel))
                    {
                        if (rtl)
                        {
                            linesLast[prevLevel] = new Point(rcItem.Width - GetXOffset(prevLevel), rcItem.Y + rcItem.Height / 2);
                        }
                        else
                        {
                            linesLast[prevLevel] = new Point(GetXOffset(prevLevel) + r.X, rcItem.Y + rcItem.Height / 2);
                        }
                    }
                    else if (i <= lastIndex)
                    {
                        // A new vertical at level 0 starts at the row's middle. At deeper levels
                        // it starts at the row's top edge.
                        if (prevLevel == 0)
                        {
                            if (rtl)
                            {
                                lines.Add(prevLevel, new Point(rcItem.Width - GetXOffset(prevLevel), rcItem.Y + rcItem.Height / 2));
                            }
                            else 
                            {
                                lines.Add(prevLevel, new Point(GetXOffset(prevLevel) + r.X, rcItem.Y + rcItem.Height / 2));
                            }
                        }
                        else
                        {
                            if (rtl)
                            {
                                lines.Add(prevLevel, new Point(rcItem.Width - GetXOffset(prevLevel), rcItem.Y));
                            }
                            else
                            {
                                lines.Add(prevLevel, new Point(GetXOffset(prevLevel) + r.X, rcItem.Y));
                            }
                        }

                        if (rtl)
                        {
                            linesLast.Add(prevLevel, new Point(rcItem.Width - GetXOffset(prevLevel), rcItem.Y + rcItem.Height / 2));
                        }
                        else
                        {
                            linesLast.Add(prevLevel, new Point(GetXOffset(prevLevel) + r.X, rcItem.Y + rcItem.Height / 2));
                        }
                    }
                }

                // Draws every vertical still open. At level 0, a start x that differs from the end
                // x is replaced by the end x.
                foreach (int j in lines.Keys)
                {
                    Point st = lines[j];
                    if (lines[j].X != linesLast[j].X && j == 0)
                    {
                        st.X = linesLast[j].X;
                    }
                    g.DrawLine(pen, st.X + offset, st.Y, linesLast[j].X + offset, linesLast[j].Y);
                }
            }
        }

        /// <summary>
        /// Returns the rectangle Render stored. A row without one gets the same computation: offset
        /// by the second rectangle's location, then clipped to the first. Callers pass the deflated
        /// area as rcClient and r as rcClip.
        /// </summary>
        private Rectangle GetBoundsOfRow(int index, Dictionary<int, Rectangle> bounds, Rectangle rcClient, Rectangle rcClip)
        {
            if (!bounds.ContainsKey(index))
            {
                TreeRow row = Rows[index];
                Rectangle rc = row.Bounds;
                rc.Offset(rcClip.Location);
                rc.Intersect(rcClient);
                return rc;
            }
            return bounds[index];
        }

        /// <summary>
        /// Centre of a level's slot. With LevelWidth 17, level 2 gives 34 + 17 / 2 = 34 + 8 = 42
        /// (integer division).
        /// </summary>
        private int GetXOffset(int level)
        {
            return LevelWidth * level + (LevelWidth / 2);
        }

        private void UpdateColumnWidths(Graphics g)
        {
            // Rows that size themselves get their width reset to -1 before any column is measured.
            foreach (TreeRow row in Rows)
            {
                if (row.Visible && row.AutoSize)
                {
                    row.Width = -1;
                }
            }

            bool found = false;
            for (int i = 0; i < Columns.Count; ++i)
            {
                GridColumn col = Columns[i];
                if (col.Visible && col.AutoWidth)
                {
                    int maxWidth = 0;
                    // Measures every row, hidden ones included. It indexes row.Children by column,
                    // so each row needs at least Columns.Count cells.
                    for (int j = 0; j < Rows.Count; ++j)
                    {
                        TreeRow row = Rows[j];

                        Element e = row.Children[i];
                        if (e != null && e.Visible)
                        {
                            if (e.AutoWidth)
                            {
                                e.Layout(g);
                            }
                            if (i == 0)
                            {
                                // The first column adds the indent plus the button slot. A level-1
                                // cell 60 wide with LevelWidth 17 needs 60 + 2 * 17 = 94.
                                maxWidth = Math.Max(maxWidth, e.Width + (row.Level + 1) * LevelWidth);
                            }
                            else
                            {
                                maxWidth = Math.Max(maxWidth, e.Width);
                            }
                        }
                    }
                    // The column takes its widest cell, or 0 when no row has a visible cell in it.
                    col.SetWidth(maxWidth);
                    found = true;
                }
            }
            if (found)
            {
                ApplyAutoWidth();
            }
        }

        /// <summary>
        /// Fits the auto-width columns to the available width. When the panel itself auto-sizes,
        /// columns are only ever shrunk. Otherwise they are scaled up or down to fill the content
        /// width.
        /// </summary>
        private void ApplyAutoWidth()
        {
            int colCount = 0;

            // calculate column widths
            foreach (GridColumn col in Columns)
            {
                if (col.Visible)
                {
                    colCount++;
                }
            }

            if (AutoWidth)
            {
                // find parent which is panel and does not have auto width;
                Element p = Parent;
                // Walks up the parents. A ScrollablePanel ancestor means there is no width limit,
                // so p becomes null. The first ancestor without auto width ends the walk.
                while (p != null)
                {
                    if (p is ScrollablePanel)
                    {
                        p = null;
                        break;
                    }
                    if (p.AutoWidth == false)
                    {
                        break;
                    }
                    p = p.Parent;
                }

                // The width of the direct Parent's content is used, not p's. With no limit the
                // value is -1, and it stays negative after the subtractions, so nothing shrinks.
                int rectWidth = (p == null) ? -1 : Parent.ContentBounds.Width; // available width
                rectWidth -= colCount + 1; // take into account internal margins
                rectWidth -= RenderStyle.Border.Width; // take into account border width
                // Columns narrower than an even share of the width count as fixed and are never
                // shrunk.
                int minAllowedWidth = rectWidth / colCount; // min column width to fit with margin   

                int autoWidthTotal = 0;
                int nonautoWidthTotal = 0;

                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        if (col.AutoWidth && col.Width >= minAllowedWidth)
                        {
                            autoWidthTotal += col.Width;
                        }
                        else
                        {
                            nonautoWidthTotal += col.Width;
                        }
                    }
                }
                
                if ((rectWidth > 0) && (autoWidthTotal > 0))
                {
                    // Example: rectWidth 300 with three visible columns gives a minimum of 100.
                    // With auto A at 200, auto B at 150 and fixed C at 50, ratio = (300 - 50) /
                    // 350 ≈ 0.714, so A becomes 143 and B 107. A ratio of 1 or more leaves the
                    // widths unchanged.
                    float ratio = (float)(rectWidth - nonautoWidthTotal) / (float)autoWidthTotal;
                    if (ratio < 1)
                    {
                        foreach (GridColumn col in Columns)
                        {
                            if (col.Visible && col.AutoWidth && col.Width >= minAllowedWidth)
                            {
                                col.SetWidth((int)Math.Round(col.Width * ratio));
                            }
                        }
                    }
                }
            }
            else // shrink to fit
            {
                int wtotal = ContentBounds.Width;
                wtotal -= colCount + 1; // take into account internal margins

                int autoWidth = 0;
                int nonautoWidth = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        if (col.AutoWidth)
                        {
                            autoWidth += col.Width;
                        }
                        else
                        {
                            nonautoWidth += col.Width;
                        }
                    }
                }

                if ((wtotal > 0) && (autoWidth > 0))
                {
                    // Here the ratio may exceed 1. For example, content 403 wide with two visible
                    // columns leaves 400; fixed 100 and auto 150 give ratio 2, so the auto column
                    // grows to 300. Rounding remainders are not redistributed.
                    float ratio = (float)(wtotal - nonautoWidth) / (float)autoWidth;
                    foreach (GridColumn col in Columns)
                    {
                        if (col.Visible && col.AutoWidth)
                        {
                            col.SetWidth((int)Math.Round(col.Width * ratio));
                        }
                    }
                }
            }
        }
        
        private void UpdateRowHeights(Graphics g)
        {
            bool found = false;
            for (int i = 0; i < Rows.Count; ++i)
            {
                TreeRow row = Rows[i];
                if (row.Visible && row.AutoHeight)
                {
                    int maxHeight = 0;
                    // The height starts at ButtonSize, so no auto-height row is shorter than the
                    // expand button.
                    maxHeight = ButtonSize;
                    for (int j = 0; j < Columns.Count; ++j)
                    {
                        Element e = row.Children[j];
                        if (e != null && e.Visible && Columns[j].Visible)
                        {
                            int width = Columns[j].Width;
                            if (j == 0 && !RightToLeft)
                            {
                                // In left-to-right mode, the first column is measured at its width
                                // minus the indent, matching the cell width Layout gives it.
                                width -= row.OffsetLevel();
                            }
                            if (e.AutoHeight && width > 0)
                            {
                                for (int k = j + 1; k < j && k < Columns.Count; ++k)
                                {
                                    if (Columns[k].Visible)
                                    {
                                        width += Columns[k].Width;
                                    }
                                }

                                // The element is laid out at the cell width. Its saved width and
                                // saved AutoWidth flag are then restored, so only the measured
                                // Height is kept.
                                bool b = e.AutoWidth;
                                int w = e.Width;

                                e.Width = width;
                                e.Layout(g);
                                e.Width = w;
                                e.SetFlags(ElementFlags.AutoWidth, b);
                            }
                            maxHeight = Math.Max(maxHeight, e.Height);
                        }
                    }
                    row.SetHeight(maxHeight);
                    found = true;
                }
            }
            if (found)
            {
                ApplyAutoHeight();
            }
        }

        /// <summary>
        /// Runs only when the panel does not auto-size its height. It scales the auto-height rows
        /// so all visible rows fill the content height, less Rows.Count + 1 pixels of margin
        /// (hidden rows count toward the margin). The ratio can grow or shrink them.
        /// </summary>
        private void ApplyAutoHeight()
        {
            if (!AutoHeight)
            {
                // calculate row heights
                Rectangle rc = ContentBounds;

                int htotal = rc.Height;
                htotal -= Rows.Count + 1; // take into account internal margins

                int autoHeight = 0;
                int nonAutoHeight = 0;

                foreach (GridRow row in Rows)
                {
                    if (row.Visible)
                    {
                        if (row.AutoHeight)
                        {
                            autoHeight += row.Height;
                        }
                        else
                        {
                            nonAutoHeight += row.Height;
                        }
                    }
                }

                if ((htotal > 0) && (autoHeight > 0))
                {
                    float ratio = (float)(htotal - nonAutoHeight) / (float)autoHeight;
                    foreach (GridRow row in Rows)
                    {
                        if (row.Visible && row.AutoHeight)
                        {
                            row.SetHeight((int)Math.Round(row.Height * ratio));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives columns their X in panel coordinates and stacks rows from the content origin.
        /// Every row gets the full width of the visible columns.
        /// </summary>
        private void UpdateRowColumnPositions()
        {
            Point pt = Point.Empty;
            int panelWidth = 0;

            if (!RightToLeft)
            {
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        col.Location = pt;
                        pt.X += col.Width;
                    }
                }
                panelWidth = pt.X;
            }
            else
            {
                // Right-to-left example: widths 100 and 50 place the first column at 999900 and
                // the second at 999850, so the panel width is 150. Shifting by 999850 puts the
                // first column at 50 and the second at 0, making the first column the rightmost.
                pt.X = WIDTH_NOT_SET;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        pt.X -= col.Width;
                        col.Location = pt;
                    }
                    
                }
                panelWidth = WIDTH_NOT_SET - pt.X;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        col.Left = col.Left - pt.X;
                    }
                } 
            }

            pt = ContentBounds.Location;
            foreach (TreeRow row in Rows)
            {
                // Hidden rows still get a location and width but do not advance y, so they share
                // the next row's top. Tops therefore never decrease, which FindRow's binary search
                // relies on.
                row.Location = pt;
                row.SetWidth(panelWidth);
                if (row.Visible)
                {
                    pt.Offset(0, row.Height);
                }
            }
        }

        /// <summary>
        /// Binary search on row tops: it narrows left and right until they are adjacent, then
        /// returns left. With tops 0, 20, 40, 60 and y 45: mid 1 (20 &lt; 45) sets left to 1, mid 2
        /// (40 &lt; 45) sets left to 2, then it stops and returns 2. A y at or above the first top
        /// gives 0.
        /// </summary>
        private int FindRow(int y)
        {
            int left = 0;
            int right = Rows.Count - 1;

            do
            {
                int mid = (left + right) / 2;
                if (Rows[mid].Top < y)
                {
                    left = mid;
                }
                else
                {
                    right = mid;
                }
            }
            while (right - left > 1);

            return left;
        }

        #endregion
    }
}
