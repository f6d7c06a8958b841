using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Provides data for the <see cref="BrateTraBase.OwnerDrawOutlineButton"/> event.
    /// </summary>
    public class OwnerDrawOutlineButtonEventArgs : EventArgs
	{
		/// <summary>
		/// Kept so that DrawOutlineButton can draw through the grid that raised the event.
		/// </summary>
		private BrateTraBase _view;

		/// <summary>Initializes a new instance of the <see cref="OwnerDrawOutlineButtonEventArgs"/> class.</summary>
		/// <param name="view">The <see cref="BrateTraBase"/> containing the event data.</param>
        /// <param name="graphics">The graphics used to paint the cell.</param>
		/// <param name="row">The index of the row containing the painted cell.</param>
		/// <param name="col">The index of the column containing the painted cell.</param>
        /// <param name="level">The level of the cell.</param>
        /// <param name="style">The <see cref="SellaRex"/> of the cell. This object is a copy of the column's style, so changing its properties will not affect the parent style. </param>
        /// <param name="bounds">The rectangle in which to draw.</param>
        /// <param name="text">The outline button's text.</param>
        /// <param name="img">The image displayed with the text.</param>
        public OwnerDrawOutlineButtonEventArgs(BrateTraBase view, Graphics graphics, int row, int col, int level, SellaRex style, Rectangle bounds, string text, Image img)
        {
            this._view = view;
            Graphics = graphics;
            Row = row;
            Col = col;
            Level = level;
            Style = style;
            Bounds = bounds;
            Text = text;
            Image = img;
        }

        /// <summary>
        /// Gets the graphics used to paint the cell.
        /// </summary>
        public Graphics Graphics { get; }

        /// <summary>
        /// Gets the index of the current row.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the index of the current column.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets the rectangle in which to draw.
        /// </summary>
		public Rectangle Bounds { get; }

        /// <summary>
        /// Gets or sets the level of the cell.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SellaRex"/> of the cell. This object is a copy of
        /// the column's style, so changing its properties will not affect the parent style. 
        /// </summary>
        public SellaRex Style { get; set; }

        /// <summary>
        /// Gets or sets the outline button's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the image displayed with the text.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if the event was handled.
        /// Setting this property to true (after calling <see cref="DrawOutlineButton()"/> or <see cref="DrawOutlineButton(DrawCellFlags)"/>) prevents drawing
        /// the outline button.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Paints the outline button specified by the <see cref="OwnerDrawOutlineButtonEventArgs"/> using the specified <see cref="DrawCellFlags"/>.
        /// </summary>
        /// <param name="flags">The items to paint.</param>
        public void DrawOutlineButton(DrawCellFlags flags)
        {
            // An empty rectangle draws nothing, and Handled stays false in that case.
            if (Bounds.Width == 0 || Bounds.Height == 0)
                return; // nothing to draw
            _view.DrawCellPart(Graphics, Row, Col, ResolvedStyle, Bounds, Text, Image, flags);
            // Handled is set after drawing so the grid skips its own drawing of the button.
            Handled = true;
        }

        /// <summary>
        /// Paints the outline button specified by the <see cref="OwnerDrawOutlineButtonEventArgs"/>.
        /// </summary>
        public void DrawOutlineButton()
        {
            DrawOutlineButton(DrawCellFlags.All);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Util.Styles.Style ResolvedStyle
        {
            get
            {
                // A handler that sets Style to null gets an exception here when drawing is asked
                // for.
                if (Style == null)
                    throw new NullReferenceException(RuntimeStrings.Errors.NullStyleInOwnerDraw);
                Util.Styles.Style cs = Style.nativeStyle;
                Util.Styles.Style csParent = cs.GetParent();
                Util.Styles.Style csCol = _view.ResolveSellaRex(Row, Col);
                // If the copy already is the cell style or inherits from it, it is used as is;
                // otherwise the cell style becomes its parent so that unset values come from the
                // cell.
                if (csCol.Equals(cs) || csCol.Equals(csParent))
                {
                    return cs; // there was no decorator
                }
                return cs.SetParent(csCol, false);
            }
        }
    }
}
