using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Styles;
using System.Drawing;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Contains the drawing routines of the grid.
    /// </summary>
    public abstract class GridRenderer
    {
        #region CellType enum

        /// <summary>
        /// Contains a list of possible cell types in the grid.
        /// </summary>
        public enum CellType
        {
            /// <summary>
            /// A normal cell, non-special.
            /// </summary>
            Normal,
            /// <summary>
            /// The caption area.
            /// </summary>
            Caption,
            /// <summary>
            /// Top-left area.
            /// </summary>
            TopLeft,
            /// <summary>
            /// Bottom-left area.
            /// </summary>
            BottomLeft,
            /// <summary>
            /// Column header.
            /// </summary>
            ColumnHeader,
            /// <summary>
            /// Selected column header.
            /// </summary>
            ColumnHeaderSelected,
            /// <summary>
            /// Hot tracked column header.
            /// </summary>
            ColumnHeaderHot,
            /// <summary>
            /// Column footer.
            /// </summary>
            ColumnFooter,
            /// <summary>
            /// Selected column footer.
            /// </summary>
            ColumnFooterSelected,
            /// <summary>
            /// Hot tracked column footer.
            /// </summary>
            ColumnFooterHot,
            /// <summary>
            /// The record selector (row header) region.
            /// </summary>
            RecordSelector,
            /// <summary>
            /// The selected record selector (row header) region.
            /// </summary>
            RecordSelectorSelected,
            /// <summary>
            /// The hot tracked record selector (row header) region.
            /// </summary>
            RecordSelectorHot,
            /// <summary>
            /// The highlighted area.
            /// </summary>
            Highlight
        }

        #endregion CellType enum

        #region Properties
        /// <summary>
        /// Gets the border style of the grid container control. This property is always a fixed value for a given derivative of this class.
        /// </summary>
        public abstract BorderStyle BorderStyle { get; }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the GridRenderer class.
        /// </summary>
        public GridRenderer()
        {
        }

        #region Methods
        /// <summary>
        /// Draws the border around the grid.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object used to paint. The System.Drawing.Graphics object should not be disposed of. It is managed by the control.</param>
        /// <param name="r">The System.Drawing.Rectangle in which to draw the border.</param>
        /// <returns>true if the border was drawn by the method, false if the derived class should draw its own borders.</returns>
        public abstract bool DrawBorder(Graphics g, Rectangle r);

        /// <summary>
        /// Raises the C1TrueDBGrid.C1TrueDBGrid.DrawCell event and draws a cell.
        /// </summary>
        /// <param name="grid">The C1.Win.C1TrueDBGrid.C1TrueDBGrid object.</param>
        /// <param name="e">A OwnerDrawCellEventArgs that contains the event data.</param>
        /// <param name="cellType">The type of the cell.</param>
        /// <param name="rtl">true if the control's RightToLeft property has a value of System.Windows.Forms.RightToLeft.Yes else, false.</param>
        public virtual void OnDrawCell(BaseGrid.Frame grid,OwnerDrawCellEventArgs e, CellType cellType, bool rtl = false)
        {
            Rectangle r = e.CellRect;
            // An empty or negative rectangle draws nothing and sets no DrawCellFlags.
            if (r.Width < 1 || r.Height < 1) return;
            Graphics g = e.Graphics;

            // draw background only when styles don't set it
            if (!this.StyleHasCustomBackground(e.Style))
            {
                // background paint
                Brush bkgBrush = this.GetBackgroundBrush(grid, cellType, r);
                if (bkgBrush != null)
                {
                    g.FillRectangle(bkgBrush, r);
                    e.DrawCellFlags |= DrawCellFlags.Background;
                }
            }

            // Header, footer and record selector cells get the renderer border even when their
            // style sets a custom border. Note that ColumnFooterSelected and ColumnFooterHot are
            // not in this list.
            bool requireBorder =
                cellType == CellType.ColumnHeader ||
                cellType == CellType.ColumnHeaderSelected ||
                cellType == CellType.ColumnHeaderHot ||
                cellType == CellType.ColumnFooter ||
                cellType == CellType.RecordSelector ||
                cellType == CellType.RecordSelectorSelected ||
                cellType == CellType.RecordSelectorHot;

            // apply border only when styles don't set it. TFS 51779
            if (requireBorder || !this.StyleHasCustomBorder(e.Style))
            {                
                // border paint
                Pen borderPen = GetBorderPen(cellType);
                if (borderPen != null)
                {
                    // Pixel lines are drawn inside the rectangle, so Right and Bottom are pulled
                    // in by one to stay within the cell. For example, a cell at X=0 with Width=10
                    // draws its right edge at x=9.
                    r.Width--;
                    r.Height--;


                    // draw the bottom and right borders of the default 'cell' or the top and left borders
                    // of the column/record 'label'
                    g.DrawLine(borderPen, r.X, r.Bottom, r.Right, r.Bottom);
                    // This uses the style's far-side border width, the right side or the left side
                    // in right-to-left layout, to decide whether the renderer draws the right
                    // edge.
                    if (this.StyleHasRightBorder(e.Style, rtl)) 
                    {
                        g.DrawLine(borderPen, r.Right, r.Y, r.Right, r.Bottom);
                    }

                    // Hot and selected headers also get a left edge, and hot and selected record
                    // selectors a top edge, so the highlighted label is outlined.
                    if (cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSelected)
                    {
                        g.DrawLine(borderPen, r.X, r.Y, r.X, r.Bottom);
                    }
                    if (cellType == CellType.RecordSelectorHot || cellType == CellType.RecordSelectorSelected)
                    {
                        g.DrawLine(borderPen, r.X, r.Y, r.Right, r.Y);
                    }

                    // flag as border drawn
                    e.DrawCellFlags |= DrawCellFlags.Border;
                }
            }
        }

        /// <summary>
        /// Draws a border around the grid.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics object used to paint. The System.Drawing.Graphics object should not be disposed of. It is managed by the control.</param>
        /// <param name="r">The System.Drawing.Rectangle in which to draw the border.</param>
        /// <param name="borderStyle">One of the System.Windows.Forms.BorderStyle values.</param>
        /// <param name="borderColor">The System.Drawing.Color structure used to draw the border. If set to System.Drawing.Color.Empty, the method will determine the appropriate color.</param>
        /// <returns>true if the border was drawn by the method, false if the derived class should draw its own borders.</returns>
        public static bool DrawBorder(Graphics g, Rectangle r, BorderStyle borderStyle, Color borderColor)
        {
            // Only FixedSingle is drawn here; for every other style the derived class must draw
            // the border itself.
            switch (borderStyle)
            {
                case BorderStyle.None:
                    return false;

                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder(g, r, borderColor, ButtonBorderStyle.Solid);
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets a brush to paint the background of a specific cell. If null is returned, no action on painting should take place.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="cellType">One of the enumeration values that represents a C1.Win.C1TrueDBGrid.GridRenderer.CellType.</param>
        /// <param name="r">Not used.</param>
        /// <returns>Non-null a brush used to paint the background. The brush instance should not dispose of. It is managed by the class. Null if C1.Win.C1TrueDBGrid.GridRenderer.CellType.TopLeft or C1.Win.C1TrueDBGrid.GridRenderer.CellType.BottomLeft value is specified.</returns>
        public virtual Brush GetBackgroundBrush(BaseGrid.Frame grid, CellType cellType, Rectangle r)
        {
            return null;
        }
        /// <summary>
        /// Gets a pen to paint the border of specific cell.
        /// </summary>
        /// <param name="cellType">One of the enumeration values that represents a C1.Win.C1TrueDBGrid.GridRenderer.CellType.</param>
        /// <returns>Non-null a pen used to draw a border.</returns>
        public virtual Pen GetBorderPen(CellType cellType)
        {
            return null;
        }

        /// <summary>
        /// Gets whether the given style specifies a custom background.
        /// </summary>
        /// <param name="style">The style to check.</param>
        /// <returns>Whether the given style specifies a custom background.</returns>
        public bool StyleHasCustomBackground(Style style)
        {
            if (style == null) { return false; }
            var styleDef = style.getBaseStyle();
            return styleDef.HasAttribute(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.BackColor) ||
                styleDef.HasAttribute(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.BackgroundImage);
        }

        /// <summary>
        /// Gets whether the given style specifies a custom border.
        /// </summary>
        /// <param name="style">The style to check.</param>
        /// <returns>Whether the given style specifies a custom border.</returns>
        public bool StyleHasCustomBorder(Style style)
        {
            if (style == null) { return false; }
            return style.getBaseStyle().HasAttribute(AttributeFlags.Border);
        }

        /// <summary>
        /// Gets whether the default right border will be drawn or not.
        /// </summary>
        /// <param name="style">The style to check.</param>
        /// <param name="rtl">whether the layout of the grid is right-to-left.</param>        
        /// <returns>Whether the default right border will be drawn or not.</returns>
        public bool StyleHasRightBorder(Style style, bool rtl)
        {
            // A null style keeps the default right border.
            if (style == null) { return true; }

            return (!rtl && style.Borders.Right > 0) || (rtl && style.Borders.Left > 0);
        }
        #endregion Methods
    }
}
