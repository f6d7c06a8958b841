/*
 * Provides an abstract base for painting grid cells. OnDrawCell fills a cell's background and
 * draws its border lines, taking the brush and pen from overridable hooks. Both hooks return null
 * here, so a subclass must override them before anything is painted. A style with its own back
 * color or image turns off the default fill, and a style with its own border turns off the default
 * lines, except for column header, plain column footer and record selector cell types. Each part
 * painted is recorded in the event's DrawCellFlags. A static helper draws a solid outer border and
 * reports whether it drew one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1TrueDBGrid.Styles;
using System.Windows.Forms;


namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// The GridRenderer class which you can inherit to create
    /// the new complex renderer class for the grid in the PrintForm component.
    /// </summary>
    public abstract class GridRenderer
    {
        public enum CellType
        {
            Normal,
            Caption,
            TopLeft,
            BottomLeft,
            ColumnHeader,
            ColumnHeaderSelected,
            ColumnHeaderHot,
            ColumnFooter,
            ColumnFooterSelected,
            ColumnFooterHot,
            RecordSelector,
            RecordSelectorSelected,
            RecordSelectorHot,
            Highlight,
        };

        public abstract BorderStyle BorderStyle { get; }
        public abstract bool DrawBorder(Graphics g, Rectangle r);

        public virtual void OnDrawCell(BaseGrid.Frame grid,
                    OwnerDrawCellEventArgs e, CellType cellType, 
                    bool rtl = false)
        {
            Rectangle r = e.CellRect;

            // A cell with no width or height is skipped entirely, so no flags are set for it.
            if (r.Width < 1 || r.Height < 1)
                return;

            Graphics g = e.Graphics;

            // A null style counts as having no custom background, so the renderer's brush is used.
            if (!StyleHasCustomBackground(e.Style))
            {
                Brush b = GetBackgroundBrush(grid, cellType, r);
                if (b != null)
                {
                    g.FillRectangle(b, r);
                    e.DrawCellFlags |= DrawCellFlags.Background;
                }
            }

            if (cellType == CellType.ColumnHeader ||
                cellType == CellType.ColumnHeaderHot ||
                cellType == CellType.ColumnHeaderSelected ||
                cellType == CellType.ColumnFooter ||
                cellType == CellType.RecordSelectorHot ||
                cellType == CellType.RecordSelectorSelected ||
                cellType == CellType.RecordSelector ||
                !StyleHasCustomBorder(e.Style))
            {
                Pen p = GetBorderPen(cellType);
                if (p != null)
                {
                    // Shrinking the local copy by one makes Right and Bottom the last pixel inside
                    // the cell; for a 10 by 5 cell at (0,0), the bottom line runs from x 0 to 9 at
                    // y 4.
                    r.Width--;
                    r.Height--;
                    g.DrawLine(p, r.X, r.Bottom, r.Right, r.Bottom);
                    // In right-to-left layout the style's left border decides instead, and a null
                    // style always gets this edge.
                    if (StyleHasRightBorder(e.Style, rtl))
                    {
                        g.DrawLine(p, r.Right, r.Y, r.Right, r.Bottom);
                    }

                    // Hot and selected headers also get a left edge, so they read as a closed box.
                    if (cellType == CellType.ColumnHeaderHot ||
                        cellType == CellType.ColumnHeaderSelected)
                    {
                        g.DrawLine(p, r.X, r.Y, r.X, r.Bottom);
                    }

                    // Hot and selected record selectors also get a top edge.
                    if (cellType == CellType.RecordSelectorHot ||
                        cellType == CellType.RecordSelectorSelected)
                    {
                        g.DrawLine(p, r.X, r.Y, r.Right, r.Y);
                    }

                    // The flag is set only when a pen was supplied, even if only the bottom line
                    // was drawn.
                    e.DrawCellFlags |= DrawCellFlags.Border;
                }
            }
        }

        /// <summary>
        /// Returns true only for FixedSingle, the one style it draws; None and every other style
        /// draw nothing and return false.
        /// </summary>
        public static bool DrawBorder(Graphics g, Rectangle r, BorderStyle borderStyle,
                Color borderColor)
        {
            if (borderStyle == BorderStyle.None)
                return false;

            switch (borderStyle)
            {
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(g, r, borderColor, ButtonBorderStyle.Solid);
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returning null means OnDrawCell leaves the background unfilled and does not set the
        /// Background flag.
        /// </summary>
        public virtual System.Drawing.Brush GetBackgroundBrush(BaseGrid.Frame grid,
                    CellType cellType, Rectangle r)
        {
            return null;
        }
        /// <summary>
        /// Returning null means OnDrawCell draws no lines and does not set the Border flag.
        /// </summary>
        public virtual Pen GetBorderPen(CellType cellType)
        {
            return null;
        }

        public bool StyleHasCustomBackground(Style style)
        {
            if (style == null)
                return false;

            // Either a BackColor or a BackgroundImage attribute passing the d().a check is enough
            // to skip the default fill.
            return style.d().a(AttributeFlags.BackColor) ||
                    style.d().a(AttributeFlags.BackgroundImage);
        }

        public bool StyleHasCustomBorder(Style style)
        {
            if (style == null)
                return false;

            return style.d().a(AttributeFlags.Border);
        }

        public bool StyleHasRightBorder(Style style, bool rtl)
        {
            // Unlike the other checks, a null style answers true here, so the right edge is drawn
            // by default.
            if (style == null)
                return true;

            return (!rtl && style.Borders.Right > 0) || (rtl && style.Borders.Left > 0);
        }
    }
}
