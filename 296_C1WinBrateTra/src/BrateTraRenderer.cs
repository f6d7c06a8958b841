using System;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Abstract class representing a grid custom renderer.
    /// </summary>
    public abstract class BrateTraRenderer
    {
        /// <summary>
        /// Cell type.
        /// </summary>
        public enum CellType
        {
            /// <summary>
            /// Normal cell.
            /// </summary>
            Normal,

            /// <summary>
            /// Top left header cell.
            /// </summary>
            TopLeft,

            /// <summary>
            /// Column header cell.
            /// </summary>
            ColumnHeader,

            /// <summary>
            /// Column header cell with selection.
            /// </summary>
            ColumnHeaderSelected,

            /// <summary>
            /// Column header cell, the mouse is over.
            /// </summary>
            ColumnHeaderHot,

            /// <summary>
            /// Column header cell with selection, the mouse is over.
            /// </summary>
            ColumnHeaderSelectedHot,

            /// <summary>
            /// Row header cell.
            /// </summary>
            RowHeader,

            /// <summary>
            /// Row header cell with selection.
            /// </summary>
            RowHeaderSelected,

            /// <summary>
            /// Row header cell, the mouse is over.
            /// </summary>
            RowHeaderHot,

            /// <summary>
            /// Row header cell with selection, the mouse is over.
            /// </summary>
            RowHeaderSelectedHot,

            /// <summary>
            /// Cell with Highlight flag.
            /// </summary>
            Highlight,

            /// <summary>
            /// Cell with cursor.
            /// </summary>
            Cursor,

            /// <summary>
            /// Cell in the <see cref="BrateTraBase.Footers"/> collection.
            /// </summary>
            Footer
        }

        /// <summary>
        /// Shared style used to force HeaderForeColor on plain headers; created once on first use
        /// and then reused for every header cell of this renderer.
        /// </summary>
        SellaRex _csHeaderforeground;

        /// <summary>
        /// Indicates whether the renderer tracks the selection.
        /// </summary>
        [Browsable(false)]
        public virtual bool TracksSelection
        {
            // Base renderers report selection tracking by default; mouse tracking is opt-in.
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the renderer tracks the mouse.
        /// </summary>
        [Browsable(false)]
        public virtual bool TracksMouse
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the desired <see cref="BrateTra.BrateTraBase.RowHeaders"/> 
        /// and <see cref="BrateTra.BrateTraBase.ColumnHeaders"/> 
        /// cells foreground (or default text) color.
        /// </summary>
        [Browsable(false)]
        public virtual Color HeaderForeColor
        {
            get
            {
                // Color.Empty here means "no override": OnDrawCell leaves header text colors as
                // the grid styles define them.
                return Color.Empty;
            }
        }

        /// <summary>
        /// Custom draws the cell.
        /// </summary>
        /// <param name="flex">
        /// Parent grid.
        /// </param>
        /// <param name="e">
        /// Cell drawing arguments.
        /// </param>
        public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e)
        {
            // Cells that match none of the branches below, such as ordinary unselected data cells,
            // stay Normal and get no renderer fill or border.
            CellType cellType = CellType.Normal;

            // Find the cell type
            if (e.Row == 0 && e.Col == 0 && flex.Rows.Fixed > 0 && flex.Cols.Fixed > 0)
            {
                // The corner cell only counts as TopLeft when both a fixed row and a fixed column
                // exist; otherwise cell (0,0) falls through to the header tests.
                cellType = CellType.TopLeft;
            }
            else
            {
                // Fixed columns are tested before fixed rows, so a fixed cell that is in both a
                // fixed row and a fixed column, other than (0,0), is treated as a row header.
                if (e.Col < flex.Cols.Fixed)
                {
                    // A row header is selected if its row is selected, lies in the selection
                    // range, or the grid reports the header cell itself as selected.
                    bool selected = flex.Rows[e.Row].Selected || flex.Selection.ContainsRow(e.Row) || flex.IsCellSelectedRowHeader(e.Row, e.Col);
                    if (flex.ShowThemedHeaders != ShowThemedHeadersEnum.SelectedOnly)
                    {
                        // Unless only selected headers are themed, column selection modes draw
                        // every row header as selected.
                        selected |= flex.SelectionMode == SelectionModeEnum.Column
                            || flex.SelectionMode == SelectionModeEnum.ColumnRange;
                    }
                    // Hot means the mouse is over exactly this cell; HotTrack holds the column in
                    // X and the row in Y.
                    bool hot = flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row;
                    if (!hot)
                        cellType = selected ? CellType.RowHeaderSelected : CellType.RowHeader;
                    else
                        cellType = selected ? CellType.RowHeaderSelectedHot : CellType.RowHeaderHot;
                }
                else if (e.Row < flex.Rows.Fixed)
                {
                    bool selected = flex.Cols[e.Col].Selected || flex.Selection.ContainsCol(e.Col) || flex.IsCellSelectedColumnHeader(e.Row, e.Col);
                    if (flex.ShowThemedHeaders != ShowThemedHeadersEnum.SelectedOnly)
                    {
                        // Unless only selected headers are themed, row-oriented selection modes
                        // (ListBox, Row, RowRange) draw every column header as selected.
                        selected |= (flex.SelectionMode == SelectionModeEnum.ListBox
                                        || flex.SelectionMode == SelectionModeEnum.Row
                                        || flex.SelectionMode == SelectionModeEnum.RowRange);
                    }
                    bool hot = flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row;

                    if (!hot)
                        cellType = selected ? CellType.ColumnHeaderSelected : CellType.ColumnHeader;
                    else
                        cellType = selected ? CellType.ColumnHeaderSelectedHot : CellType.ColumnHeaderHot;

                }
                else if (flex.IsCellHighlighted(e.Row, e.Col))
                {
                    // A highlighted cell becomes Cursor only when a focus rectangle is shown, the
                    // cell is the cursor cell and the grid has focus; otherwise it is a plain
                    // Highlight.
                    if (flex.FocusRect != FocusRectEnum.None && flex.IsCellCursor(e.Row, e.Col) && flex.ContainsFocus)
                        cellType = CellType.Cursor;
                    else
                        cellType = CellType.Highlight;
                }
                else if (flex.Rows[e.Row].IsFooter)
                {
                    // Footer is tested after the highlight test, so a highlighted footer cell is
                    // drawn as Highlight or Cursor instead.
                    cellType = CellType.Footer;
                }
            }
            // Hands the classified cell to the overridable overload, which does the actual
            // painting.
            OnDrawCell(flex, e, cellType);
        }

        /// <summary>
        /// Custom draws the cell.
        /// </summary>
        /// <param name="flex">
        /// Parent grid.
        /// </param>
        /// <param name="e">
        /// Cell drawing arguments.
        /// </param>
        /// <param name="cellType">
        /// <see cref="CellType"/> value.
        /// </param>
        public virtual void OnDrawCell(BrateTraBase flex, OwnerDrawCellEventArgs e, CellType cellType)
        {
            // Local copy: the width and height are shrunk further down for border drawing without
            // changing e.Bounds.
            Rectangle bounds = e.Bounds;
            // no need to draw cell if it has no width or no height 
            if (bounds.Width < 1 || bounds.Height < 1)
                return;

            Graphics g = e.Graphics;
            DrawCellFlags css = DrawCellFlags.All;

            // Get custom style's.
            var tmpStyle = flex.GridModel.ComposeCustomStyle(null, e.Row, e.Col);
            // The composed custom style is copied, so changes made through e.Style below do not
            // alter the grid's stored style.
            var customStyle = tmpStyle != null ? new SellaRex(tmpStyle) : null;

            if (cellType == CellType.Cursor)
            {
                // Cursor cells get a style of their own, so the DrawBackImage change below does
                // not touch a shared style.
                e.Style = customStyle ?? new SellaRex(flex.GridModel.GetStyleDisplay(e.Row, e.Col));
            }
            // Highlight cells and cells whose custom style sets a back color or back image keep
            // the grid's own background.
            if (cellType != CellType.Highlight && !StyleHasCustomBackground(customStyle))
            {
                // Get our brush
                Brush brush = GetBackgroundBrush(flex, cellType, bounds);

                // If brush is not null, draw cell's back by our own
                if (brush != null)
                {
                    // Fill for own brush
                    g.FillRectangle(brush, bounds);
                    // Clear cell back flag
                    css &= ~DrawCellFlags.Background;
                    // Force painter to draw cell's back image
                    e.Style.DrawBackImage = true;
                }
            }

            // A custom border in the cell style suppresses the renderer border lines drawn after
            // the cell.
            bool customBorder = StyleHasCustomBorder(customStyle);

            // let's see if we should change colors
            if (cellType == CellType.ColumnHeader || cellType == CellType.RowHeader)
            {
                // Only plain (not selected, not hot) headers take the override color, and only
                // when the renderer defines one.
                if (!Equals(HeaderForeColor, Color.Empty))
                {
                    bool hasCustomHeadersForeColor = customStyle != null && ((customStyle.DefinedElements & StyleElementFlags.ForeColor) != 0);
                    if (!hasCustomHeadersForeColor)
                    {
                        // The style is added to the grid's Styles collection once and then reused,
                        // so repeated draws do not add more styles.
                        if (_csHeaderforeground == null)
                        {
                            _csHeaderforeground = flex.Styles.Add(null);
                        }
                        // Assigned only when it differs, so the shared style is not touched on
                        // every draw.
                        if (_csHeaderforeground.ForeColor != HeaderForeColor)
                            _csHeaderforeground.ForeColor = HeaderForeColor;
                        // Replaces the whole cell style with the shared one, so other elements of
                        // the header's usual style are not applied to this draw.
                        e.Style = _csHeaderforeground;
                    }
                }
            }

            // Draw cell
            e.DrawCell(css);

            // Draw borders or emulate them

            if (!customBorder)
            {
                // A null pen means the renderer draws no border lines for this cell type.
                Pen pen = GetBorderPen(cellType);
                if (pen != null)
                {
                    // Shrinks by one pixel so that lines drawn at Right and Bottom land inside the
                    // cell; for example, a 10 px wide cell at X=0 draws its right edge at X=9.
                    bounds.Width--;
                    bounds.Height--;

                    // Only the bottom and right edges are drawn normally; the neighbouring cell's
                    // bottom and right edges close off the other sides.
                    g.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
                    g.DrawLine(pen, bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
                    if (cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSelected || cellType == CellType.ColumnHeaderSelectedHot)
                    {
                        // A left edge is drawn only when the column to the left is neither
                        // selected in the current row nor hot, since such a neighbour paints its
                        // own border there.
                        var drawBorder = e.Col > 0
                            && !flex.IsCellSelected(flex.Row, e.Col - 1)
                            && flex.HotTrack.X != e.Col - 1;
                        if (drawBorder)
                        {
                            g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
                        }
                    }
                    if (cellType == CellType.RowHeaderHot || cellType == CellType.RowHeaderSelected || cellType == CellType.RowHeaderSelectedHot)
                    {
                        // A top edge is drawn only when the row above is neither selected in the
                        // current column nor hot.
                        var drawBorder = e.Row > 0
                            && !flex.IsCellSelected(e.Row - 1, flex.Col)
                            && flex.HotTrack.Y != e.Row - 1;
                        if (drawBorder)
                        {
                            g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right, bounds.Y);
                        }
                    }
                    // Only the first footer row gets a top edge, separating the footers from the
                    // data rows above.
                    if (flex.Footers.Rows.IndexOf(flex.Rows[e.Row]) == 0)
                    {
                        // top border of the first footer row
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right, bounds.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a brush used to fill the cell's background.
        /// </summary>
        /// <param name="flex">
        /// Parent grid.
        /// </param>
        /// <param name="cellType">
        /// <see cref="CellType"/> value.
        /// </param>
        /// <param name="bounds">
        /// Cell's bounds.
        /// </param>
        /// <returns>
        /// Brush used to fill the cell's background.
        /// </returns>
        public virtual Brush GetBackgroundBrush(BrateTraBase flex, CellType cellType, Rectangle bounds)
        {
            // Base renderer returns null, so the grid paints its own background.
            return null;
        }


        /// <summary>
        /// Returns a pen used to draw the cell's border.
        /// </summary>
        /// <param name="cellType">
        /// <see cref="CellType"/> value.
        /// </param>
        /// <returns>
        /// Pen used to draw the cell's border.
        /// </returns>
        public virtual Pen GetBorderPen(CellType cellType)
        {
            // Base renderer returns null, so no border lines are added.
            return null;
        }

        // Checks whether cell style has custom background
        private bool StyleHasCustomBackground(SellaRex cs)
        {
            // Only BackColor or BackImage set in the custom style itself count as a custom
            // background.
            return cs != null && (cs._style.HasAttribute("BackColor", true)
                || cs._style.HasAttribute("BackImage", true));
        }

        // Checks whether cell style has custom border
        private bool StyleHasCustomBorder(SellaRex cs)
        {
            return cs != null && cs._style.HasAttribute("Border", true);
        }
    }
}
