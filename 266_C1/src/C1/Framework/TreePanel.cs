/*
 * Lays out and paints a tree of rows against a shared set of columns. Top-level rows live in Rows.
 * On each layout pass while the panel is dirty, they are flattened into Children. Column widths
 * are then measured and balanced, row heights measured, and columns and rows positioned. Each
 * visible row is then indented by its level, and its cells, expand button and check box are
 * placed. Rendering uses that layout: it binary-searches a starting row near the clip, caches
 * translated row bounds, paints tree lines from them, then paints buttons and rows.
 */
namespace C1.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a hierarchical data visualization panel that displays visual hierarchy elements.
    /// </summary>
    public class TreePanel : BasePanel
    {
        #region Fields

        /// <summary>
        /// Origin X for right-to-left column placement in CalculateBounds; columns are stacked
        /// leftwards from it and then shifted back so the leftmost starts at 0.
        /// </summary>
        private const int k_maximumColWidth = 1000000;
        /// <summary>
        /// Width of the last check box laid out in the current pass, reset to 0 at the start of
        /// each Layout; it places the expand button left of the check box and stays 0 while check
        /// boxes are hidden.
        /// </summary>
        private int _checkboxWidth;

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="TreePanel"/> class.
        /// </summary>
        public TreePanel()
        {
            // Columns take the panel as parent, so the base collection marks the panel dirty on
            // any column change.
            Columns = new TreeColumnCollection(this);
            // Top-level rows get a null owning row, so rows inserted here end up with a null
            // ParentRow and the base collection has no parent to mark dirty.
            Rows = new TreeRowCollection(null);

            // Because Rows has no parent, the panel subscribes here so that adding, removing,
            // replacing or clearing top-level rows makes it dirty.
            Rows.CollectionChanged += (s, e) =>
            {
                SetDirty();
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of the horizontal space which describes the tree hierarchical level of rows in the panel.
        /// </summary>
        public int LevelOffset { get; set; } = 25;

        /// <summary>
        /// Gets or sets the value indicating whether to display a check box next to each row.
        /// </summary>
        public bool ShowCheckBoxes { get; set; }

        /// <summary>
        /// Gets the options of how to display the tree lines.
        /// </summary>
        public TreeLine TreeLine { get; } = new TreeLine();

        /// <summary>
        /// Gets the rows of the <see cref="TreePanel"/>.
        /// </summary>
        public TreeRowCollection Rows { get; }

        /// <summary>
        /// Gets <see cref="GridColumn"/>s of the <see cref="TreePanel"/>.
        /// </summary>
        public TreeColumnCollection Columns { get; }

        #endregion

        #region Layout

        /// <summary>
        /// Arranges the panel and its children on the given graphics context. Range of child indexes should be in the range of related children collection.
        /// </summary>
        /// <param name="g">The graphics to perform layout.</param>
        public override void Layout(Graphics g)
        {
            // Layout does nothing while the panel is clean. The steps below depend on each other
            // in this order: Children are rebuilt, column widths measured, row heights measured at
            // those widths, then positions assigned.
            if (IsDirty)
            {
                bool isRTL = RightToLeft;
                _checkboxWidth = 0;

                this.BuildChildren();
                this.CalculateAutoWidth(g);
                this.CalculateAutoHeight(g);
                this.CalculateBounds();

                // Resize panel bounds
                Rectangle newBounds = ContentBounds;
                // Size starts empty, so with no visible row, or no columns, the matching dimension
                // stays 0 before the style inflation.
                newBounds.Size = Size.Empty;
                Element lastVisibleChild = Children.Cast<Element>().LastOrDefault(x => x.IsVisible);
                if (Children.Count > 0 && lastVisibleChild != null)
                {
                    // Hidden rows do not advance Y in CalculateBounds, so the last visible row's
                    // bottom is the bottom of the stacked rows.
                    newBounds.Height = lastVisibleChild.Bounds.Bottom - newBounds.Y;
                }
                if (Columns.Count > 0 && lastVisibleChild != null)
                {
                    // Rows still carry the positions CalculateBounds gave them, starting at
                    // ContentBounds.X with the summed visible column width, so this is that sum;
                    // e.g. visible columns of 200 and 100 give 300.
                    newBounds.Width = lastVisibleChild.Bounds.Right - newBounds.X;
                }

                // RenderStyle.Inflate turns the content size into the panel's outer size before it
                // is applied.
                newBounds = RenderStyle.Inflate(newBounds);
                SetSize(newBounds.Size);

                // Align child rows
                int mainCol = -1;
                // mainCol lives outside the row loop, so the first visible column holding a
                // non-null cell in the first visible row becomes the primary column for every row.
                for (int i = 0; i < Children.Count; i++)
                {
                    TreeRow row = (TreeRow)Children[i];
                    if (row.Visible)
                    {
                        for (int j = 0; j < row.Children.Count; j++)
                        {
                            if (Columns.Count > j)
                            {
                                Element elem = row.Children[j];
                                var colInfo = Columns[j];
                                if (elem != null && colInfo.Visible)
                                {
                                    // Get primary column
                                    if (mainCol == -1)
                                    {
                                        mainCol = j;
                                    }

                                    // Initialize offset
                                    int offset = GetOffset(row);

                                    // Resize CheckBox
                                    CheckBoxButtonElement checkBox = row.CheckBox;
                                    if (j == mainCol && checkBox != null)
                                    {
                                        // The check box is parented to the panel, not the row, so
                                        // its Bounds are in panel coordinates; Render offsets them
                                        // by the render rectangle.
                                        if (checkBox.Parent == null)
                                        {
                                            checkBox.SetParent(this);
                                        }

                                        // Visibility follows ShowCheckBoxes on each pass, and a
                                        // shown check box widens the row's indentation by its own
                                        // width.
                                        checkBox.Visible = ShowCheckBoxes;

                                        if (checkBox.Visible)
                                        {
                                            checkBox.Layout(g);
                                            offset += checkBox.Width;
                                            _checkboxWidth = checkBox.Width;
                                        }
                                    }

                                    if (!isRTL)
                                    {
                                        // In left-to-right mode the row is shifted right past the
                                        // indent band, expand button and check box; e.g.
                                        // LevelOffset 25, level 1 and a 16-pixel check box give
                                        // offset 66. Right-to-left rows keep their X from
                                        // CalculateBounds.
                                        row.Location = new Point(offset, row.Location.Y);
                                    }

                                    elem.Location = new Point(colInfo.Left, 0);
                                    Rectangle bounds;
                                    if (j == mainCol)
                                    {
                                        // The primary cell loses the indentation from its column
                                        // width, clamped at 0; e.g. a 200-wide column with offset
                                        // 66 leaves 134. In right-to-left mode the primary column
                                        // is rightmost, so keeping its left edge frees its right
                                        // side for the indent.
                                        if (colInfo.Width - offset > 0)
                                        {
                                            bounds = new Rectangle(colInfo.Left, 0, colInfo.Width - offset, row.Height);
                                        }
                                        else
                                        {
                                            bounds = new Rectangle(colInfo.Left, 0, 0, row.Height);
                                        }

                                        ExpandButtonElement expandButton = row.ExpandButton;
                                        if (expandButton != null)
                                        {
                                            if (expandButton.Parent == null)
                                            {
                                                expandButton.SetParent(this);
                                            }

                                            // The expand button is shown only for rows that have
                                            // child rows.
                                            expandButton.Visible = row.Rows.Count > 0;

                                            if (expandButton.Visible)
                                            {
                                                expandButton.Layout(g);
                                                // Place expand button
                                                var locationExpand = isRTL ? new Point(Width - GetOffset(row), row.Location.Y) : new Point(row.Location.X - _checkboxWidth - LevelOffset, row.Location.Y);
                                                // The button fills one LevelOffset-wide band just
                                                // before the check box; with the numbers above it
                                                // spans X 25 to 50 and the check box 50 to 66. In
                                                // right-to-left mode it starts at Width minus
                                                // (Level+1)*LevelOffset.
                                                Rectangle expandButtonBounds = new Rectangle(locationExpand, new Size(LevelOffset, row.Height));
                                                expandButton.SetBounds(g, expandButtonBounds);
                                            }
                                        }

                                        if (checkBox != null && checkBox.Visible)
                                        {
                                            // Place check box
                                            var locationCheckbox = isRTL ? new Point(Width - offset, row.Location.Y) : new Point(row.Location.X - _checkboxWidth, row.Location.Y);
                                            // In right-to-left mode the check box starts at Width
                                            // minus the full offset, which puts it left of the
                                            // expand button band.
                                            Rectangle checkBoxBounds = new Rectangle(locationCheckbox, new Size(checkBox.Width, row.Height));
                                            checkBox.SetBounds(g, checkBoxBounds);
                                        }
                                    }
                                    else if (!isRTL && colInfo.Left < offset)
                                    {
                                        // A left-to-right cell whose column starts inside the
                                        // indentation begins at row X 0. It is narrowed by how far
                                        // the row was shifted past the column's left edge.
                                        bounds = new Rectangle(0, 0, colInfo.Width - row.Location.X + colInfo.Left, row.Height);
                                    }
                                    else if (isRTL && row.Width - (colInfo.Left + colInfo.Width) <= 0)
                                    {
                                        // A right-to-left cell reaching past the row's right edge
                                        // is cut at that edge.
                                        bounds = new Rectangle(colInfo.Left, 0, row.Width - colInfo.Left, row.Height);
                                    }
                                    else if (isRTL && Width - colInfo.Left - colInfo.Width < offset)
                                    {
                                        // A right-to-left cell whose gap to the panel's right edge
                                        // is smaller than the indentation is narrowed so it ends
                                        // at Width minus offset in panel coordinates.
                                        bounds = new Rectangle(colInfo.Left - row.Location.X, 0, Width - offset - colInfo.Left, row.Height);
                                    }
                                    else
                                    {
                                        // An ordinary cell converts the column's panel X to
                                        // row-relative X by subtracting the row's X. E.g. a column
                                        // at 200 in a row shifted to 66 starts at 134, exactly
                                        // where the 134-wide primary cell ends.
                                        bounds = new Rectangle(colInfo.Left - row.Location.X, 0, colInfo.Width, row.Height);
                                    }
                                    elem.SetBounds(g, bounds);
                                }
                            }
                        }
                        // Only visible rows are marked clean here; hidden rows keep their dirty
                        // flag.
                        row.SetDirty(false);
                    }
                }

                // Clearing the panel's flag last means Render will not repeat Layout until
                // something marks the panel dirty again.
                SetDirty(false);
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Specifies that the element should be rendered on the given graphics context.
        /// </summary>
        /// <param name="g">The graphics to use for rendering.</param>
        /// <param name="r">Position and size of the rendered element.</param>
        public override void Render(Graphics g, Rectangle r)
        {
            // Pre-check
            if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
            {
                return;
            }

            // Layout runs on demand here, so callers may render without calling Layout first.
            if (IsDirty)
            {
                Layout(g);
            }

            // The panel's own content is drawn first; tree lines, buttons and rows then paint over
            // it.
            RenderContent(g, r);

            if (!HasChildren)
            {
                return;
            }

            // rb is the content area inside the render style; expand buttons and check boxes are
            // clipped to it below.
            Rectangle rb = RenderStyle.Deflate(r);

            // If everything is clipped, nothing to do
            if (!g.IsVisible(rb))
            {
                return;
            }

            Rectangle visibleClip = Rectangle.Ceiling(g.ClipBounds); // "Ceiling" required to address rounding issues.

            // Get index of first visible child
            int i = FindFirstVisibleRow(visibleClip.Top - r.Y);
            // Skip invisible elements to find the first visible one
            for (int j = i - 1; j >= 0; j--)
            {
                // i ends at the nearest visible row before the searched index; if there is none, i
                // stays as found.
                if (Children[j].Visible)
                {
                    i = j;
                    break;
                }
            }

            // Find last visible child
            int lastVisibleChildIndex = i;
            // Row bounds are translated into r's coordinates once and reused by the tree lines and
            // the row painting. Only visible rows from i up to lastVisibleChildIndex are stored.
            var rowsBounds = new Dictionary<int, Rectangle>();
            for (int j = i; j < Children.Count; j++)
            {
                TreeRow row = (TreeRow)Children[j];
                if (row.Visible)
                {
                    Rectangle rect = row.Bounds;
                    rect.Offset(r.Location);
                    var rowTop = rect.Top;
                    rowsBounds.Add(j, rect);

                    // The first row starting below the clip is still stored and becomes the last
                    // index, so tree lines can run down to it; rows after it are not collected.
                    if (rowTop > visibleClip.Bottom)
                    {
                        lastVisibleChildIndex = j;
                        break;
                    }

                    lastVisibleChildIndex = j;
                }
            }

            // Paint tree lines before rows
            if (this.TreeLine.Visible && Children.Count > 1 && Columns.Count > 0)
            {
                // Tree lines are drawn first so the rows painted afterwards cover them; they need
                // at least two rows and one column.
                this.PaintTreeLines(g, rowsBounds, r, i, lastVisibleChildIndex);
            }

            // Paint visible rows
            for (int j = i; j < Children.Count; j++)
            {
                TreeRow row = (TreeRow)Children[j];
                if (row.Visible)
                {
                    // The lookup holds because this loop stops at the same row where the
                    // collecting loop stopped, so every visible row reached here was stored.
                    var bounds = rowsBounds[j];
                    if (bounds.Top > visibleClip.Bottom)
                    {
                        break;
                    }

                    if (row.ExpandButton != null && row.ExpandButton.IsVisible)
                    {
                        Rectangle expandBounds = row.ExpandButton.Bounds;
                        expandBounds.Offset(r.Location);
                        // Buttons are positioned in panel coordinates, so they are shifted by r's
                        // location and cut to the content area before rendering.
                        expandBounds.Intersect(rb);
                        row.ExpandButton.Render(g, expandBounds);
                    }

                    if (row.CheckBox != null && row.CheckBox.IsVisible)
                    {
                        Rectangle checkBoxBounds = row.CheckBox.Bounds;
                        checkBoxBounds.Offset(r.Location);
                        checkBoxBounds.Intersect(rb);
                        row.CheckBox.Render(g, checkBoxBounds);
                    }

                    row.Render(g, bounds);
                }
            }
        }

        #endregion

        #region Finalization

        /// <summary>
        /// Clears elements and layout definitions, and finalizes the panel.
        /// </summary>
        protected override void FinalizeUI()
        {
            this.Style?.Dispose();

            // Only the flattened Children list is cleared; Rows and Columns keep their items.
            this.Children.Clear();
            base.FinalizeUI();
        }

        #endregion

        #region Helpers

        #region Layout

        /// <summary>
        /// Replaces Children with the rows CollectRows returns for each top-level row, in Rows
        /// order. Rows that were clean beforehand are set clean again afterwards, so the rebuild
        /// leaves their dirty state as it was. Every element of Children must be a TreeRow for the
        /// casts here and in the other helpers.
        /// </summary>
        private void BuildChildren()
        {
            var NonDirtychildren = new List<TreeRow>();

            foreach (TreeRow child in Children)
            {
                if (!child.IsDirty)
                {
                    NonDirtychildren.Add(child);
                }
            }

            var newChildren = new ElementList(this);
            foreach (TreeRow row in Rows)
            {
                var rows = row.CollectRows();
                newChildren.AddRange(rows);
            }

            Children = newChildren;

            foreach (TreeRow child in NonDirtychildren)
            {
                child.SetDirty(false);
            }
        }

        /// <summary>
        /// Calculates and sets the width for rows and columns with automated width.
        /// </summary>
        private void CalculateAutoWidth(Graphics g)
        {
            // Set initial width for auto-size rows
            foreach (TreeRow childRow in Children)
            {
                if (childRow.Visible && childRow.AutoSize)
                {
                    // Visible auto-size rows get width -1 before measuring; CalculateBounds later
                    // gives every row the summed column width.
                    childRow.Width = -1;
                }
            }

            bool rowsLayoutNeeded = false;
            int mainCol = -1;

            // The primary column is the first visible one; only its measured width includes the
            // tree indentation.
            for (int i = 0; i < Columns.Count; i++)
            {
                GridColumn col = Columns[i];

                // Get primary column
                if (mainCol == -1 && col.Visible)
                {
                    mainCol = i;
                }

                // Resize columns with automated width
                if (col.Visible && col.AutoWidth)
                {
                    int width = 0;
                    for (int j = 0; j < Children.Count; j++)
                    {
                        TreeRow childRow = (TreeRow)Children[j];

                        if (childRow.HasChildren)
                        {
                            // Every row with children is measured here, visible or not. Each such
                            // row needs a child at every column index reached.
                            Element elem = childRow.Children[i];
                            if (elem != null && elem.Visible)
                            {
                                if (elem.AutoWidth)
                                {
                                    // Resize automated children
                                    elem.Layout(g);
                                }

                                if (i == mainCol)
                                {
                                    // The primary column must fit the cell plus
                                    // (Level+1)*LevelOffset of indentation. E.g. with LevelOffset
                                    // 25, a level-0 cell 80 wide needs 105 and a level-2 cell 40
                                    // wide needs 115, so the column gets 115.
                                    width = Math.Max(width, elem.Width + (childRow.Level + 1) * LevelOffset);
                                }
                                else
                                {
                                    width = Math.Max(width, elem.Width);
                                }
                            }
                        }
                    }

                    // If no cell was measured, the column is set to width 0.
                    col.SetWidth(width);
                    rowsLayoutNeeded = true;
                }
            }

            // Rows layout refresh
            if (rowsLayoutNeeded)
            {
                // Balancing runs only when at least one visible auto-width column was measured.
                this.BalanceColWidth();
            }
        }

        /// <summary>
        /// Fits auto-width columns into the available width by scaling them with one factor, while
        /// other visible columns keep their width. It runs only after a visible auto-width column
        /// was sized, so the visible count is at least 1 and the divisions below never divide by
        /// zero.
        /// </summary>
        private void BalanceColWidth()
        {
            // Amount of visible columns
            int aVisCols = 0;
            foreach (GridColumn col in Columns)
            {
                if (col.Visible)
                {
                    aVisCols++;
                }
            }

            // Resize cols if AutoWidth==true or balance panel with sum of new Width
            if (AutoWidth)
            {
                // For an auto-width panel, the width comes from the nearest ancestor that is not
                // auto-width. Reaching a ScrollablePanel, or running out of ancestors, leaves p
                // null and totalWidth negative, so no scaling happens.
                Element p = Parent;
                for (; p != null; p = p.Parent)
                {
                    if (p is ScrollablePanel)
                    {
                        p = null;
                        break;
                    }

                    if (!p.AutoWidth)
                    {
                        break;
                    }
                }

                int totalWidth = p == null ? -1 : p.ContentBounds.Width;
                totalWidth -= (aVisCols + 1); // Remove splitter width
                totalWidth -= RenderStyle.Border.Width;

                // aWidthCol is the equal share per visible column; auto-width columns narrower
                // than it count as fixed and are never shrunk.
                int aWidthCol = totalWidth / aVisCols;

                // Sum of original auto-width cols and sum of original manual-width cols
                int sumW = 0, sumMW = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        // Create auto-width col from small manual-width col
                        if (col.AutoWidth && col.Width >= aWidthCol)
                        {
                            sumW += col.Width;
                        }
                        else
                        {
                            sumMW += col.Width;
                        }
                    }
                }

                // Normalize cols
                if (totalWidth > 0 && sumW > 0)
                {
                    float percent = (float)(totalWidth - sumMW) / sumW;
                    // This branch only shrinks columns. E.g. totalWidth 300 with auto columns 200
                    // and 150 and a fixed 50 (share 100) gives 250/350, about 0.714. They become
                    // 143 and 107, totalling 300 with the fixed column.
                    if (percent < 1f)
                    {
                        foreach (GridColumn col in Columns)
                        {
                            if (col.Visible && col.AutoWidth && col.Width >= aWidthCol)
                            {
                                col.SetWidth((int)Math.Round(col.Width * percent));
                            }
                        }
                    }
                }
            }
            else
            {
                // Without AutoWidth the panel's own content width is used, with no border
                // deduction, and auto-width columns may grow or shrink.
                int totalWidth = ContentBounds.Width;
                totalWidth -= (aVisCols + 1); // Remove splitter width

                // Sum of auto-width cols and sum of manual-width cols
                int sumW = 0, sumMW = 0;
                foreach (GridColumn col in Columns)
                {
                    if (col.Visible)
                    {
                        if (col.AutoWidth)
                        {
                            sumW += col.Width;
                        }
                        else
                        {
                            sumMW += col.Width;
                        }
                    }
                }

                // Normalize cols
                if (totalWidth > 0 && sumW > 0)
                {
                    // E.g. content width 304 with three visible columns leaves 300; auto columns
                    // 100 and 50 beside a fixed 60 get factor 240/150 = 1.6 and become 160 and 80.
                    float percent = (float)(totalWidth - sumMW) / sumW;
                    foreach (GridColumn col in Columns)
                    {
                        if (col.Visible && col.AutoWidth)
                        {
                            col.SetWidth((int)Math.Round(col.Width * percent));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates automated rows height.
        /// </summary>
        private void CalculateAutoHeight(Graphics g)
        {
            // primaryColumn is set once, from the first visible column of the first auto-height
            // row with children, and reused for later rows.
            int primaryColumn = -1;

            for (int j = 0; j < Children.Count; j++)
            {
                TreeRow childRow = (TreeRow)Children[j];

                if (childRow.Visible && childRow.AutoHeight)
                {
                    int height = 0;

                    // With check boxes shown, each auto-height row is at least as tall as its
                    // check box; this expects every such row to have a CheckBox.
                    if (ShowCheckBoxes)
                    {
                        childRow.CheckBox.Visible = true;
                        childRow.CheckBox.Layout(g);
                        height = childRow.CheckBox.Height;
                    }

                    for (int i = 0; i < Columns.Count; i++)
                    {
                        if (childRow.HasChildren)
                        {
                            Element elem = childRow.Children[i];

                            // Get primary column
                            if (primaryColumn == -1 && Columns[i].Visible)
                            {
                                primaryColumn = i;
                            }

                            if (elem != null && elem.Visible && Columns[i].Visible)
                            {
                                int width = Columns[i].Width;

                                // In left-to-right mode only, the primary cell is measured without
                                // the row's level indentation.
                                if (i == primaryColumn && !RightToLeft)
                                {
                                    width -= GetOffset(childRow);
                                }

                                // Resize children with auto-height
                                if (elem.AutoHeight && width > 0)
                                {
                                    // Add following fixed-size children columns (used to avoid horizontal spanning element bug)
                                    for (int k = i + 1; k < i && k < Columns.Count; k++)
                                    {
                                        if (Columns[k].Visible)
                                        {
                                            width += Columns[k].Width;
                                        }
                                    }

                                    // The element is laid out at the column width to get its
                                    // height. Its original width and AutoWidth flag are then
                                    // restored, so only the measured height is kept.
                                    bool elemAutoWidth = elem.AutoWidth;
                                    int elemWidth = elem.Width;
                                    elem.Width = width;
                                    elem.Layout(g);
                                    elem.Width = elemWidth;
                                    elem.SetFlags(ElementFlags.AutoWidth, elemAutoWidth);
                                }

                                // Row height is the tallest visible cell or the check box height;
                                // a row with neither gets height 0.
                                height = Math.Max(height, elem.Height);
                            }
                        }
                    }

                    childRow.SetHeight(height);
                }
            }
        }

        /// <summary>
        /// Assigns column X positions and stacks rows downward from the content origin. Every row,
        /// visible or not, gets the summed visible column width.
        /// </summary>
        private void CalculateBounds()
        {
            Point location = Point.Empty;

            int offset;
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

                offset = location.X;
            }
            else
            {
                // The first visible column ends up rightmost, then all are shifted so the leftmost
                // starts at 0; e.g. widths 100 and 50 give Lefts 50 and 0 with offset 150.
                location.X = k_maximumColWidth;
                foreach (GridColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        location.X -= column.Width;
                        column.Location = location;
                    }
                }

                offset = k_maximumColWidth - location.X;
                foreach (GridColumn column in Columns)
                {
                    if (column.Visible)
                    {
                        column.Left -= location.X;
                    }
                }
            }

            location = ContentBounds.Location;
            foreach (TreeRow row in Children)
            {
                row.Location = location;
                row.SetWidth(offset);
                // Hidden rows get the current location but do not advance it. They share Y with
                // the next row, so row Tops stay ascending for FindFirstVisibleRow.
                if (row.Visible)
                {
                    location.Offset(0, row.Height);
                }
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Draws a horizontal stub for each visible row and a vertical line for each open level.
        /// xLineP1 and xLineP2 hold each level's line start and current end. A line is extended as
        /// rows of that level follow, and drawn when a shallower row closes it or the loop ends.
        /// </summary>
        private void PaintTreeLines(Graphics g, Dictionary<int, Rectangle> rowsBounds, Rectangle r, int firstVisibleIndex, int lastVisibleIndex)
        {
            // Variables
            bool isRightToLeft = RightToLeft;
            Rectangle clientBounds = RenderStyle.Deflate(r);
            // shifting the tree to the right, paints a bit of the line - because of this it needs to be cut off by this width from the left - like this it is not visible
            int widthToCut = isRightToLeft ? clientBounds.X : 0;

            using (Pen pen = new Pen(this.TreeLine.Color, this.TreeLine.Width))
            {
                pen.DashStyle = this.TreeLine.Style;
                // needs to be defined before drawing
                if (pen.DashStyle == DashStyle.Custom)
                {
                    // A Custom dash style needs an explicit pattern, here equal dash and gap
                    // lengths.
                    pen.DashPattern = new float[] { 1, 1, 1, 1 };
                }

                Dictionary<int, Point> xLineP1 = new Dictionary<int, Point>();
                Dictionary<int, Point> xLineP2 = new Dictionary<int, Point>();

                int curRow = ((TreeRow)Children[firstVisibleIndex]).Level;
                for (int i = 0; i < curRow; i++)
                {
                    // Levels above the first painted row's level get a line opened at
                    // GetOffset(level), e.g. X 37 for level 1 with LevelOffset 25. Start and end
                    // begin at half the row height, and later rows of that level extend them.
                    int levelOffset = LevelOffset * i + LevelOffset / 2;

                    Rectangle rect = this.GetTreeRowBoundsForTreeLine(firstVisibleIndex, rowsBounds, clientBounds, r);
                    if (isRightToLeft)
                    {
                        xLineP1.Add(i, new Point(Children[firstVisibleIndex].Width - levelOffset, rect.Height / 2));
                        xLineP2.Add(i, new Point(Children[firstVisibleIndex].Width - levelOffset, rect.Height / 2));
                    }
                    else
                    {
                        xLineP1.Add(i, new Point(levelOffset + r.X, rect.Height / 2));
                        xLineP2.Add(i, new Point(levelOffset + r.X, rect.Height / 2));
                    }
                }


                curRow = 0;
                for (int j = firstVisibleIndex; j < Children.Count; j++)
                {
                    // do not paint lines in empty space
                    if (j > lastVisibleIndex && xLineP1.Keys.Count == 0)
                    {
                        // this break matters - because of this the visibility of elements is not changed
                        break;
                    }

                    TreeRow child = (TreeRow)Children[j];
                    if (!child.Visible)
                    {
                        continue;
                    }

                    // Draw tree line
                    Rectangle childBounds = this.GetTreeRowBoundsForTreeLine(j, rowsBounds, clientBounds, r);

                    // end of a parent -> now starting a new parent -> need to draw lines of old ones
                    if (curRow > child.Level)
                    {
                        // A shallower row closes every deeper level: each open line is drawn if
                        // its end moved from its start, then removed.
                        for (int x = curRow; x > child.Level; x--)
                        {
                            if (xLineP1.ContainsKey(x))
                            {
                                if (!xLineP1[x].Equals(xLineP2[x]))
                                {
                                    g.DrawLine(pen, xLineP1[x].X + widthToCut, xLineP1[x].Y, xLineP2[x].X + widthToCut, xLineP2[x].Y);
                                }
                            }
                            xLineP1.Remove(x);
                            xLineP2.Remove(x);
                        }
                    }

                    curRow = child.Level;

                    // draw horizontal line
                    if (isRightToLeft)
                    {
                        g.DrawLine(pen, childBounds.Width - 1 - GetOffset(curRow) + widthToCut, childBounds.Y + childBounds.Height / 2,
                                     childBounds.Width - LevelOffset / 2 - GetOffset(curRow) + widthToCut, childBounds.Y + childBounds.Height / 2);
                    }
                    else
                    {
                        // The stub runs from just past the level's line X to half a LevelOffset
                        // further, at the row's vertical middle; e.g. LevelOffset 25 at level 1
                        // gives X 38 to 49, plus r.X.
                        g.DrawLine(pen, GetOffset(curRow) + 1 + r.X, childBounds.Y + childBounds.Height / 2,
                                      GetOffset(curRow) + LevelOffset / 2 + r.X, childBounds.Y + childBounds.Height / 2);
                    }

                    // An open line at this level is extended down to this row's middle.
                    if (xLineP1.ContainsKey(curRow))
                    {
                        if (isRightToLeft)
                        {
                            xLineP2[curRow] = new Point(childBounds.Width - GetOffset(curRow), childBounds.Y + childBounds.Height / 2);
                        }
                        else
                        {
                            xLineP2[curRow] = new Point(GetOffset(curRow) + r.X, childBounds.Y + childBounds.Height / 2);
                        }
                    }
                    else if (j <= lastVisibleIndex) // make sure nothing is added that will then not be taken care of anymore for drawing
                    {
                        // Level 0 lines start at the row's middle; deeper lines start at the row's
                        // top edge.
                        if (curRow == 0)
                        {
                            if (isRightToLeft)
                            {
                                xLineP1.Add(curRow, new Point(childBounds.Width - GetOffset(curRow), childBounds.Y + childBounds.Height / 2));
                            }
                            else
                            {
                                xLineP1.Add(curRow, new Point(GetOffset(curRow) + r.X, childBounds.Y + childBounds.Height / 2));
                            }
                        }
                        else
                        {
                            if (isRightToLeft)
                            {
                                xLineP1.Add(curRow, new Point(childBounds.Width - GetOffset(curRow), childBounds.Y));
                            }
                            else
                            {
                                xLineP1.Add(curRow, new Point(GetOffset(curRow) + r.X, childBounds.Y));
                            }
                        }

                        if (isRightToLeft)
                        {
                            xLineP2.Add(curRow, new Point(childBounds.Width - GetOffset(curRow), childBounds.Y + childBounds.Height / 2));
                        }
                        else
                        {
                            xLineP2.Add(curRow, new Point(GetOffset(curRow) + r.X, childBounds.Y + childBounds.Height / 2));
                        }
                    }
                }

                // Lines still open after the loop are drawn to their last end point; for level 0
                // the start X is moved to the end X when they differ.
                foreach (int key in xLineP1.Keys)
                {
                    Point p1 = xLineP1[key];
                    if (xLineP1[key].X != xLineP2[key].X && key == 0)
                    {
                        p1.X = xLineP2[key].X;
                    }
                    g.DrawLine(pen, p1.X + widthToCut, p1.Y, xLineP2[key].X + widthToCut, xLineP2[key].Y);
                }

                return;
            }
        }

        /// <summary>
        /// Returns the cached translated bounds for rows collected by Render; otherwise translates
        /// the row's own Bounds by r's location the same way.
        /// </summary>
        private Rectangle GetTreeRowBoundsForTreeLine(int childIndex, Dictionary<int, Rectangle> rowsInfo, Rectangle clipRectangle, Rectangle r)
        {
            if (!rowsInfo.ContainsKey(childIndex))
            {
                Rectangle result = Children[childIndex].Bounds;
                result.Offset(r.Location);
                return result;
            }
            else
            {
                return rowsInfo[childIndex];
            }
        }

        /// <summary>
        /// Binary search over row Tops, which CalculateBounds keeps ascending; needs at least one
        /// child, which Render ensures. It returns lo, a row starting above top, or 0. E.g. Tops 0,
        /// 20, 40, 60 with top 45 move lo to 1 then 2, returning 2.
        /// </summary>
        private int FindFirstVisibleRow(int top)
        {
            int lo = 0, hi = Children.Count - 1;
            do
            {
                int mid = (lo + hi) / 2;
                if (Children[mid].Top < top)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            while (hi - lo > 1);
            return lo;
        }
        #endregion

        /// <summary>
        /// Centre of a level's indentation band, where its tree line is drawn; e.g. LevelOffset 25
        /// and level 2 give 62.
        /// </summary>
        private int GetOffset(int level)
        {
            return this.LevelOffset * level + this.LevelOffset / 2;
        }

        /// <summary>
        /// Full indentation of a row, including its own level band that holds the expand button;
        /// e.g. LevelOffset 25 and level 2 give 75.
        /// </summary>
        private int GetOffset(TreeRow treeRow)
        {
            return this.LevelOffset * (treeRow.Level + 1);
        }
        #endregion
    }

    /// <summary>
    /// Specifies how to paint tree lines.
    /// </summary>
    public class TreeLine
    {
        /// <summary>
        /// Tree lines are off by default; PaintTreeLines draws them with these settings through a
        /// single pen.
        /// </summary>
        public bool Visible { get; set; }
        public int Width { get; set; } = 1;
        public DashStyle Style { get; set; } = DashStyle.Dot;
        public Color Color { get; set; } = Color.Black;
    }
}
