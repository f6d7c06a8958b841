/*
 * Coordinates the grid's four GridPanel parts (cells, column header, row header and top-left
 * corner) when rows or columns are frozen. Frozen data rows are addressed after the header rows of
 * the column-header and top-left panels, and frozen columns after those of the row-header and
 * top-left panels. For that reason a grid range is split into one panel-local range per panel
 * (SplitRanges through GetValidRange) and then into per-panel rectangles (GetSelectionCellRect).
 * Each layout pass of the cells panel redraws the frozen divider lines, the selection marquee and
 * the two ellipse adorners that mark the corners of a range selection, using those rectangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Resources;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Displays tabular data as a grid where the content can be fully customized.
    /// </summary>
    public partial class BrateTra : Control
    {
        #region SemanticZoom
        /// <summary>
        /// Walks upward from the range's top row to topRow inclusive and returns the first GroupRow
        /// met, so a row that is itself a group returns itself. Returns null when the range is
        /// invalid, no group row lies in that span, or topRow is greater than rng.TopRow, because
        /// then the loop never runs.
        /// </summary>
        internal GroupRow FindParentGroup(CellRange rng, int topRow)
        {
            if (IsRangeValid(rng))
            {
                for (int i = rng.TopRow; i >= topRow; i--)
                {
                    var group = Rows[i] as GroupRow;
                    if (group != null)
                    {
                        return group;
                    }
                }
            }
            return null;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the style that is used when displaying column resize icon.
        /// </summary>
        public Style ColumnResizeIconStyle
        {
            // Plain wrapper over the ColumnResizeIconStyleProperty dependency property, so styles
            // and bindings set through XAML and through this property share one value.
            get
            {
                return (Style)GetValue(ColumnResizeIconStyleProperty);
            }

            set
            {
                SetValue(ColumnResizeIconStyleProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Raised before cell content is updated.
        /// </summary>
        public event TypedEventHandler<BrateTra, CellContentChangingEventArgs> CellContentChanging;
        /// <summary>
        /// Hands out the event's delegate field directly, so callers can invoke every subscribed
        /// handler; it is null when nothing is subscribed.
        /// </summary>
        internal TypedEventHandler<BrateTra, CellContentChangingEventArgs> GetPhaseZeroCallback()
        {
            return CellContentChanging;
        }

        /// <summary>
        /// Height of the given panel's content. The column-header and top-left panels also host the
        /// frozen rows, so the frozen height is added to them. The cells and row-header panels
        /// scroll only the unfrozen rows, so it is subtracted. Example: header rows 30, frozen rows
        /// 40, cells total 1000 give 70 for ColumnHeader and 960 for Cell.
        /// </summary>
        internal double GetTotalRowsSize(CellType cellType)
        {
            double frozenPos = Rows.GetFrozenSize();
            switch (cellType)
            {
                case CellType.ColumnHeader:
                    return this._gColHdr.Rows.GetTotalSize() + frozenPos;
                case CellType.TopLeft:
                    return this._gTopLeft.Rows.GetTotalSize() + frozenPos;
                case CellType.Cell:
                    return this._gCells.Rows.GetTotalSize() - frozenPos;
                default:
                    return this._gRowHdr.Rows.GetTotalSize() - frozenPos;
            }
        }

        /// <summary>
        /// Same scheme as GetTotalRowsSize along the horizontal axis: the row-header and top-left
        /// panels host the frozen columns and gain their width, while the cells and column-header
        /// panels lose it.
        /// </summary>
        internal double GetTotalColumnsSize(CellType cellType)
        {
            double frozenPos = Columns.GetFrozenSize();
            switch (cellType)
            {
                case CellType.RowHeader:
                    return this._gRowHdr.Columns.GetTotalSize() + frozenPos;
                case CellType.TopLeft:
                    return this._gTopLeft.Columns.GetTotalSize() + frozenPos;
                case CellType.Cell:
                    return this._gCells.Columns.GetTotalSize() - frozenPos;
                default:
                    return this._gColHdr.Columns.GetTotalSize() - frozenPos;
            }
        }

        /// <summary>
        /// Index 1 is switched with frozen rows and drawn on the top-left and column-header panels;
        /// index 0 is switched with frozen columns and drawn on the top-left and row-header panels.
        /// </summary>
        private void UpdateFrozenLines()
        {
            if (!HasFrozen)
            {
                this._gTopLeft.HideFrozenLines(0);
                this._gRowHdr.HideFrozenLines(0);
                this._gTopLeft.HideFrozenLines(1);
                this._gColHdr.HideFrozenLines(1);
            }
            else
            {
                // Only rows frozen shows index 1 alone, only columns frozen shows index 0 alone,
                // and any other frozen state shows both.
                if (FrozenRows != 0 && FrozenColumns == 0)
                {
                    this._gTopLeft.HideFrozenLines(0);
                    this._gRowHdr.HideFrozenLines(0);
                    this._gTopLeft.ShowFrozenLines(1);
                    this._gColHdr.ShowFrozenLines(1);
                }
                else if (FrozenRows == 0 && FrozenColumns != 0)
                {
                    this._gTopLeft.ShowFrozenLines(0);
                    this._gRowHdr.ShowFrozenLines(0);
                    this._gTopLeft.HideFrozenLines(1);
                    this._gColHdr.HideFrozenLines(1);
                }
                else
                {
                    this._gTopLeft.ShowFrozenLines(0);
                    this._gRowHdr.ShowFrozenLines(0);
                    this._gTopLeft.ShowFrozenLines(1);
                    this._gColHdr.ShowFrozenLines(1);
                }
            }
        }

        /// <summary>
        /// Rebuilds the top-left panel's extra rows and columns from the first FrozenRows rows and
        /// FrozenColumns columns of the cells panel. Both lists are cleared first, so a later call
        /// with a smaller frozen count leaves no stale entries.
        /// </summary>
        private void InitializeExtraRowsColumns()
        {
            this._gTopLeft.ExtraRows.Clear();
            if (FrozenRows != 0)
            {
                // The count is capped by the cells panel's row count, so a frozen count larger
                // than the data copies only the rows that exist.
                for (int i = 0; i < FrozenRows && i < this._gCells.Rows.Count; i++)
                {
                    // Skips a row that is already present so the same row object is not listed
                    // twice.
                    if (!this._gTopLeft.ExtraRows.Contains(this._gCells.Rows[i]))
                    {
                        this._gTopLeft.ExtraRows.Add(this._gCells.Rows[i]);
                    }
                }
                // Copies the sizing rules so the frozen rows in the corner measure the same as the
                // matching rows in the cells panel.
                this._gTopLeft.ExtraRows.DefaultSize = this._gCells.Rows.DefaultSize;
                this._gTopLeft.ExtraRows.MinSize = this._gCells.Rows.MinSize;
                this._gTopLeft.ExtraRows.MaxSize = this._gCells.Rows.MaxSize;
                this._gTopLeft.ExtraRows.Frozen = this._gCells.Rows.Frozen;
            }

            this._gTopLeft.ExtraColumns.Clear();
            if (FrozenColumns != 0)
            {
                for (int i = 0; i < FrozenColumns && i < this._gCells.Columns.Count; i++)
                {
                    if (!this._gTopLeft.ExtraColumns.Contains(this._gCells.Columns[i]))
                    {
                        this._gTopLeft.ExtraColumns.Add(this._gCells.Columns[i]);
                    }
                }
                this._gTopLeft.ExtraColumns.DefaultSize = this._gCells.Columns.DefaultSize;
                this._gTopLeft.ExtraColumns.MinSize = this._gCells.Columns.MinSize;
                this._gTopLeft.ExtraColumns.MaxSize = this._gCells.Columns.MaxSize;
                this._gTopLeft.ExtraColumns.Frozen = this._gCells.Columns.Frozen;
            }
        }

        /// <summary>
        /// Picks the panel by the range's anchor cell (Row, Column) only, not by its far corner.
        /// Example: with 2 frozen rows and 1 frozen column, anchor (0,3) maps to the column header,
        /// (5,0) to the row header and (1,0) to the top-left panel.
        /// </summary>
        internal GridPanel GetGridPanel(CellRange rng)
        {
            if (!HasFrozen)
            {
                return this._gCells;
            }

            if (rng.Row >= FrozenRows && rng.Column >= FrozenColumns)
            {
                return this._gCells;
            }

            if (rng.Row < FrozenRows && rng.Column >= FrozenColumns)
            {
                return this._gColHdr;
            }

            if (rng.Row >= FrozenRows && rng.Column < FrozenColumns)
            {
                return this._gRowHdr;
            }

            if (rng.Row < FrozenRows && rng.Column < FrozenColumns)
            {
                return this._gTopLeft;
            }
            return this._gCells;
        }

        /// <summary>
        /// Positions the ellipse through the Canvas attached properties, so it only moves when its
        /// parent is a Canvas.
        /// </summary>
        private void AdjustAdornerLocation(Ellipse adorner, double left, double top)
        {
            adorner.SetValue(Canvas.LeftProperty, left);
            adorner.SetValue(Canvas.TopProperty, top);
        }

        /// <summary>
        /// Maps each panel to the part of rng it displays, in that panel's own row and column
        /// numbering. A panel whose computed range is not valid is left out of the dictionary.
        /// </summary>
        private Dictionary<GridPanel, CellRange> SplitRanges(CellRange rng)
        {
            Dictionary<GridPanel, CellRange> dic = new Dictionary<GridPanel, CellRange>();
            CellRange validRange = GetValidRange(this._gCells, rng);
            if (validRange.IsValid)
            {
                dic.Add(this._gCells, validRange);
            }
            validRange = GetValidRange(this._gColHdr, rng);
            if (validRange.IsValid)
            {
                dic.Add(this._gColHdr, validRange);
            }
            validRange = GetValidRange(this._gRowHdr, rng);
            if (validRange.IsValid)
            {
                dic.Add(this._gRowHdr, validRange);
            }
            validRange = GetValidRange(this._gTopLeft, rng);
            if (validRange.IsValid)
            {
                dic.Add(this._gTopLeft, validRange);
            }
            return dic;
        }

        /// <summary>
        /// Converts a grid range into the panel's local numbering, with rows and columns handled
        /// separately. Frozen rows exist only in the column-header and top-left panels, shifted
        /// down past their own header rows; rows from FrozenRows on exist in the cells and
        /// row-header panels unchanged. Columns follow the same rule with the row-header and
        /// top-left panels. A side the panel does not show stays at -1.
        /// </summary>
        private CellRange GetValidRange(GridPanel panel, CellRange rng)
        {
            int rangeTopRow = -1, rangeBottomRow = -1, rangeLeftColumn = -1, rangeRightColumn = -1;

            // The corners are sorted first, so a range selected upward or leftward gives the same
            // result.
            int r1 = Math.Min(rng.Row, rng.Row2);
            int r2 = Math.Max(rng.Row, rng.Row2);
            int c1 = Math.Min(rng.Column, rng.Column2);
            int c2 = Math.Max(rng.Column, rng.Column2);

            switch (panel.CellType)
            {
                case CellType.ColumnHeader:
                case CellType.TopLeft:
                    // Example: FrozenRows 2, one header row, grid rows 1 to 5. The top becomes
                    // 1+1=2. Because r2 is not below 2 and r1 is, the bottom becomes 2+1-1=2, so
                    // only frozen row 1 is kept. When r1 is not below FrozenRows the bottom stays
                    // -1.
                    rangeTopRow = r1 + panel.Rows.Count;
                    if (r2 < FrozenRows)
                        rangeBottomRow = r2 + panel.Rows.Count;
                    else if (r1 < FrozenRows)
                        rangeBottomRow = FrozenRows + panel.Rows.Count - 1;
                    break;
                case CellType.Cell:
                case CellType.RowHeader:
                    // Same example for the cells panel: the bottom stays 5 and the top is clamped
                    // up to 2, because frozen rows 0 and 1 are not shown there. When r2 is below
                    // FrozenRows the top stays -1.
                    rangeBottomRow = r2;
                    if (r1 >= FrozenRows)
                        rangeTopRow = r1;
                    else if (r2 >= FrozenRows)
                        rangeTopRow = FrozenRows;
                    break;
            }

            switch (panel.CellType)
            {
                case CellType.TopLeft:
                case CellType.RowHeader:
                    rangeLeftColumn = c1 + panel.Columns.Count;
                    if (c2 < FrozenColumns)
                        rangeRightColumn = c2 + panel.Columns.Count;
                    else if (c1 < FrozenColumns)
                        rangeRightColumn = FrozenColumns + panel.Columns.Count - 1;
                    break;
                case CellType.Cell:
                case CellType.ColumnHeader:
                    rangeRightColumn = c2;
                    if (c1 >= FrozenColumns)
                        rangeLeftColumn = c1;
                    else if (c2 >= FrozenColumns)
                        rangeLeftColumn = FrozenColumns;
                    break;
            }
            // The constructor takes top row, left column, bottom row and right column in that
            // order.
            return new CellRange(rangeTopRow, rangeLeftColumn, rangeBottomRow, rangeRightColumn);
        }

        /// <summary>
        /// Adorner fields may not have been created yet, so each one is changed only when it is
        /// non-null.
        /// </summary>
        internal void ShowAdorners()
        {
            if (this._topAdorner != null)
                this._topAdorner.Visibility = Visibility.Visible;
            if (this._bottomAdorner != null)
                this._bottomAdorner.Visibility = Visibility.Visible;
        }

        internal void HideAdorners()
        {
            if (this._topAdorner != null)
                this._topAdorner.Visibility = Visibility.Collapsed;
            if (this._bottomAdorner != null)
                this._bottomAdorner.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the marquee in every panel that holds no part of the selection. It also builds
        /// four Thickness values that start with 2 on two sides each, and for every missing panel
        /// it adds a side of 2 to two of them. The four values are then applied to the four panels.
        /// </summary>
        private void PrepareUpdateMarquee(List<GridPanel> updatedPanels)
        {
            double borderThickness = 2;
            Thickness cell = new Thickness(0, borderThickness, borderThickness, 0);
            Thickness colHdr = new Thickness(0, 0, borderThickness, borderThickness);
            Thickness rowHdr = new Thickness(borderThickness, 0, 0, borderThickness);
            Thickness topLeft = new Thickness(borderThickness, borderThickness, 0, 0);
            // Each missing panel widens the border on two of the values, so the marquee's edge is
            // still drawn where the selection stops at a panel boundary.
            if (!updatedPanels.Contains(this._gCells))
            {
                this._gCells.HideMarquee();
                cell.Bottom = rowHdr.Right = borderThickness;
            }
            if (!updatedPanels.Contains(this._gColHdr))
            {
                this._gColHdr.HideMarquee();
                topLeft.Right = colHdr.Top = borderThickness;
            }
            if (!updatedPanels.Contains(this._gRowHdr))
            {
                this._gRowHdr.HideMarquee();
                topLeft.Bottom = colHdr.Left = borderThickness;
            }
            if (!updatedPanels.Contains(this._gTopLeft))
            {
                this._gTopLeft.HideMarquee();
                rowHdr.Top = cell.Left = borderThickness;
            }
            this._gCells.SetBorderThickness(colHdr);
            this._gRowHdr.SetBorderThickness(rowHdr);
            this._gColHdr.SetBorderThickness(cell);
            this._gTopLeft.SetBorderThickness(topLeft);
        }

        /// <summary>
        /// The top adorner's panel follows the range's top-left cell and the bottom adorner's panel
        /// follows its bottom-right cell. Example: FrozenRows 2, FrozenColumns 1, rows 1 to 4 and
        /// columns 0 to 3 put the top adorner in the top-left panel and the bottom adorner in the
        /// cells panel.
        /// </summary>
        private void PrepareUpdateAdorners(CellRange rng, out GridPanel topPanel, out GridPanel bottomPanel)
        {
            int selectionTopRow = rng.TopRow;
            int selectionBottomRow = rng.BottomRow;
            int selectionLeftColumn = rng.LeftColumn;
            int selectionRightColumn = rng.RightColumn;

            GridPanel _topPanel, _bottomPanel;
            if (selectionTopRow < FrozenRows)
            {
                if (selectionLeftColumn < FrozenColumns)
                {
                    _topPanel = this._gTopLeft;
                }
                else
                {
                    _topPanel = this._gColHdr;
                }
            }
            else
            {
                if (selectionLeftColumn < FrozenColumns)
                {
                    _topPanel = this._gRowHdr;
                }
                else
                {
                    _topPanel = this._gCells;
                }
            }

            // Uses the bottom row and right column, so a range that crosses the frozen boundary
            // can place its two adorners in different panels.
            if (selectionBottomRow < FrozenRows)
            {
                if (selectionRightColumn < FrozenColumns)
                {
                    _bottomPanel = this._gTopLeft;
                }
                else
                {
                    _bottomPanel = this._gColHdr;
                }
            }
            else
            {
                if (selectionRightColumn < FrozenColumns)
                {
                    _bottomPanel = this._gRowHdr;
                }
                else
                {
                    _bottomPanel = this._gCells;
                }
            }
            topPanel = _topPanel;
            bottomPanel = _bottomPanel;
        }
        /// <summary>
        /// Any cell type other than the three header kinds falls back to the cells panel.
        /// </summary>
        internal GridPanel GetGridPanel(CellType celltype)
        {
            switch (celltype)
            {
                case CellType.TopLeft:
                    return this._gTopLeft;
                case CellType.RowHeader:
                    return this._gRowHdr;
                case CellType.ColumnHeader:
                    return this._gColHdr;
                default:
                    return this._gCells;
            }
        }

        /// <summary>
        /// Positions the two corner ellipses for a range selection. They are shown only when
        /// ApplyAdorner is set and the mode is CellRange or RowRange; in any other case they are
        /// hidden. The position is computed in the coordinates of the panel that receives each
        /// ellipse.
        /// </summary>
        internal void UpdateAdornerLocation()
        {
            if (ApplyAdorner && (this.SelectionMode == SelectionMode.CellRange || this.SelectionMode == SelectionMode.RowRange))
            {
                if (IsRangeValid(Selection))
                {
                    GridPanel topPanel = null;
                    GridPanel bottomPanel = null;
                    if (this.SelectionMode == SelectionMode.CellRange)
                    {
                        // Passes false to AdjustSelection, while UpdateMarquee passes true. The
                        // rectangles are then read per panel, so topPanel and bottomPanel are
                        // expected to be keys of that dictionary.
                        CellRange adjustedRng = _selHandler.AdjustSelection(Selection, false);
                        PrepareUpdateAdorners(adjustedRng, out topPanel, out bottomPanel);
                        Dictionary<GridPanel, Rect> selectionCellRect = GetSelectionCellRect(adjustedRng);
                        Rect topRect = selectionCellRect[topPanel];
                        Rect bottomRect = selectionCellRect[bottomPanel];

                        // Each ellipse is centred on its corner of the selection. On the grid's
                        // first row the top ellipse is instead aligned to the edge, and on the
                        // last row the bottom one is pulled up by its full height, so neither
                        // extends past the grid.
                        double top = Selection.TopRow != 0 ? topRect.Top - this._topAdorner.Height / 2 : topRect.Top;
                        double bottom = Selection.BottomRow != Rows.Count - 1 ? bottomRect.Bottom - this._bottomAdorner.Height / 2 : bottomRect.Bottom - this._bottomAdorner.Height;

                        int adjustedTopRow = adjustedRng.TopRow;
                        _ = adjustedRng.BottomRow;
                        int adjustedLeftColumn = adjustedRng.LeftColumn;
                        _ = adjustedRng.RightColumn;

                        // When the selection starts at the first scrolling row and nothing is
                        // scrolled vertically, that row sits right under the frozen rows. The top
                        // ellipse is then moved into the header or top-left panel and centred on
                        // the header height plus the frozen height.
                        if (adjustedTopRow == this.FrozenRows && this._scrollViewer.VerticalOffset == 0)
                        {
                            if (adjustedLeftColumn > this.FrozenColumns)
                            {
                                topPanel = this._gColHdr;
                                top = this._gColHdr.Rows.GetTotalSize() + Rows.GetFrozenSize() - this._topAdorner.Height / 2;
                            }
                            else if (adjustedLeftColumn < this.FrozenColumns ||
                                    (adjustedLeftColumn == this.FrozenColumns && this._scrollViewer.HorizontalOffset == 0))
                            {
                                topPanel = this._gTopLeft;
                                top = this._gTopLeft.Rows.GetTotalSize() + Rows.GetFrozenSize() - this._topAdorner.Height / 2;
                            }
                        }

                        // Horizontal positions follow the same rule as the vertical ones: centred
                        // on the corner, but aligned inward at the first and last columns.
                        double left = Selection.LeftColumn != 0 ? topRect.Left - this._topAdorner.Width / 2 : topRect.Left;
                        double right = Selection.RightColumn != Columns.Count - 1 ? bottomRect.Right - this._bottomAdorner.Width / 2 : bottomRect.Right - this._bottomAdorner.Width;

                        // Horizontal version of the boundary case: a selection starting at the
                        // first scrolling column with no horizontal scroll moves the top ellipse
                        // onto the edge of the frozen columns, in the top-left or row-header
                        // panel.
                        if (adjustedLeftColumn == FrozenColumns && this._scrollViewer.HorizontalOffset == 0)
                        {
                            if (adjustedTopRow < this.FrozenRows || (adjustedTopRow == this.FrozenRows && this._scrollViewer.VerticalOffset == 0))
                            {
                                topPanel = this._gTopLeft;
                                left = this._gTopLeft.Columns.GetTotalSize() + Columns.GetFrozenSize() - this._topAdorner.Width / 2;
                            }
                            else if (adjustedTopRow > this.FrozenRows)
                            {
                                topPanel = this._gRowHdr;
                                left = this._gRowHdr.Columns.GetTotalSize() + Columns.GetFrozenSize() - this._topAdorner.Width / 2;
                            }
                        }
                        AdjustAdornerLocation(this._topAdorner, left, top);
                        AdjustAdornerLocation(this._bottomAdorner, right, bottom);
                    }
                    else if (this.SelectionMode == SelectionMode.RowRange)
                    {
                        // In row mode a top row above FrozenRows puts both ellipses in the cells
                        // panel. Otherwise the top ellipse goes to the column header, and the
                        // bottom one goes to the cells panel only if the selection reaches an
                        // unfrozen row.
                        if (Selection.TopRow > this.FrozenRows)
                        {
                            topPanel = this._gCells;
                            bottomPanel = this._gCells;
                        }
                        else
                        {
                            topPanel = this._gColHdr;
                            if (Selection.BottomRow >= this.FrozenRows)
                            {
                                bottomPanel = this._gCells;
                            }
                            else
                            {
                                bottomPanel = this._gColHdr;
                            }
                        }

                        // The horizontal position is bound once to the scroll viewer's
                        // HorizontalOffset through CanvasLeftConverter, with the grid as
                        // parameter. Both ellipses then follow horizontal scrolling without being
                        // recomputed. The null check keeps the binding from being created again on
                        // later layout passes.
                        if (this._topAdorner.GetBindingExpression(Canvas.LeftProperty) == null)
                        {
                            Binding vBinding = new Binding();
                            vBinding.Path = new PropertyPath("HorizontalOffset");
                            vBinding.Source = this.ScrollViewer;
                            vBinding.Converter = new CanvasLeftConverter();
                            vBinding.ConverterParameter = this;
                            this._topAdorner.SetBinding(Canvas.LeftProperty, vBinding);
                            this._bottomAdorner.SetBinding(Canvas.LeftProperty, vBinding);
                        }
                        double top, bottom;
                        // The vertical edge is taken in the target panel's coordinates. Unfrozen
                        // rows subtract the frozen height because the cells panel does not show
                        // frozen rows. The first unfrozen row uses the header-plus-frozen
                        // boundary. Frozen rows add the column-header height because they sit
                        // below the headers.
                        if (Selection.TopRow > this.FrozenRows)
                        {
                            top = this.Rows[Selection.TopRow].Position - Rows.GetFrozenSize();
                        }
                        else if (Selection.TopRow == this.FrozenRows)
                        {
                            top = this._gColHdr.Rows.GetTotalSize() + Rows.GetFrozenSize();
                        }
                        else
                        {
                            top = this.Rows[Selection.TopRow].Position + this._gColHdr.Rows.GetTotalSize();
                        }

                        if (Selection.BottomRow >= this.FrozenRows)
                        {
                            bottom = this.Rows[Selection.BottomRow].Bottom - Rows.GetFrozenSize();
                        }
                        else
                        {
                            bottom = this.Rows[Selection.BottomRow].Bottom + this._gColHdr.Rows.GetTotalSize();
                        }

                        // In row mode the top ellipse sits fully above the selection and the
                        // bottom one fully below it. At the grid's first or last row each is kept
                        // inside instead.
                        double _top = Selection.TopRow != 0 ? top - this._topAdorner.Height : top;
                        double _bottom = Selection.BottomRow != Rows.Count - 1 ? bottom : bottom - this._bottomAdorner.Height;

                        this._topAdorner.SetValue(Canvas.TopProperty, _top);
                        this._bottomAdorner.SetValue(Canvas.TopProperty, _bottom);
                    }
                    // An ellipse with zero opacity is not attached to a panel. Both are still made
                    // visible afterwards.
                    if (this._topAdorner.Opacity != 0)
                    {
                        topPanel.AddAdorner(this._topAdorner);
                    }
                    if (this._bottomAdorner.Opacity != 0)
                    {
                        bottomPanel.AddAdorner(this._bottomAdorner);
                    }
                    ShowAdorners();
                }
            }
            else
            {
                HideAdorners();
            }
        }

        /// <summary>
        /// Panel sizes and scroll offsets change with each layout, so the divider lines, marquee
        /// and adorners are recomputed on every layout pass of the cells panel.
        /// </summary>
        private void _gCells_LayoutUpdated(object sender, object e)
        {
            UpdateFrozenLines();
            UpdateMarquee();
            UpdateAdornerLocation();
        }

        /// <summary>
        /// Requires a valid selection and a non-empty grid. The selection is adjusted before the
        /// per-panel rectangles are computed, and the panels that get no rectangle have their
        /// marquee hidden by PrepareUpdateMarquee.
        /// </summary>
        internal void UpdateMarquee()
        {
            if (IsRangeValid(Selection) && Rows.Count > 0 && Columns.Count > 0)
            {
                CellRange selection = this._selHandler.AdjustSelection(Selection, true);
                Dictionary<GridPanel, Rect> dic = GetSelectionCellRect(selection);
                if (IsRangeValid(selection))
                {
                    PrepareUpdateMarquee(dic.Keys.ToList());
                    // ShowMarquee only decides whether the selected panels draw their rectangle.
                    // Border thicknesses and hiding in unselected panels have already been set
                    // either way.
                    if (ShowMarquee)
                    {
                        foreach (var panel in dic.Keys)
                        {
                            panel.ShowMarquee(dic[panel]);
                        }
                    }
                    else
                    {
                        foreach (var panel in dic.Keys)
                        {
                            panel.HideMarquee();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grows the range to cover every merged block that touches it, then splits it per panel
        /// and returns each part's rectangle in that panel's coordinates.
        /// </summary>
        internal Dictionary<GridPanel, Rect> GetSelectionCellRect(CellRange rng)
        {
            // foreach evaluates rng.Cells once, so only the cells of the range as given are
            // checked. A merged block reached only through a cell added by an earlier union is not
            // followed further.
            foreach (var cell in rng.Cells)
            {
                rng = rng.Union(GetMergedRange(this._gCells, cell));
            }
            // Merged ranges are looked up in the cells panel before splitting, so a merge is
            // extended across the frozen boundary in the grid's own numbering.
            Dictionary<GridPanel, CellRange> dic = SplitRanges(rng);
            Dictionary<GridPanel, Rect> result = new Dictionary<GridPanel, Rect>();
            foreach (var panel in dic.Keys)
            {
                result.Add(panel, panel.GetCellRect(dic[panel], true, true));
            }
            return result;
        }
    }
}
