#region Using directives.

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

#endregion

namespace C1.Win.BrateTra.Util.Styles {
	#region PenStyle
    /// <summary>
    /// Represents a rectangle layout of style.
    /// </summary>
    internal class PenStyle : BorderInfo
    {
		#region Field

        /// <summary>Represents a pen.</summary>
        internal Pen pen;

		#endregion

		#region Constructor

		/// <summary>Prevents the creation of ... without its initialization.</summary>
		protected PenStyle() { }

        /// <summary>Initializes a new instance of the <see cref="PenStyle"/> class.</summary>
        /// <param name="pen">Specified drawing object that draw a rectangle.</param>
        public PenStyle(Pen pen)
		{
            // Goes through the property so the inner space is set from the pen width.
            this.Pen = pen;
		}

		#endregion

		#region Method

        #region Prop

        /// <summary>Gets and sets a pen that draw a rectangle.</summary>
        public Pen Pen
        {
            get { return this.pen; }
            set
            {
                this.pen = value;
                // The pen width is truncated to an int, and that whole number is used as the
                // margin on all four sides. For example, width 2.7 gives margins of 2. A null pen
                // throws here.
                int n = (int)this.pen.Width;
                this.Margins = new Margins(n, n, n, n);
            }
        }

        #endregion

		#region Override

        /// <summary>Draw a border layout on a paper.</summary>
        /// <param name="graphics">Specified drawing object that draw on a paper.</param>
        /// <param name="rect">Specified rectangle.</param>
        /// <param name="selected">Specified state of layout.</param>
        public override void Draw(Graphics graphics, Rectangle rect, bool selected, bool swapColors, bool swapSides = false, DrawColorMode mode = DrawColorMode.Color)
		{
			//Area adjustment of border
            
			bool Mod = (0 != this.Margins.Left % 2);//(* Is odd *)
            // Shrinks the rectangle by half the line width so the stroke, which is centered on the
            // edge, stays inside the cell. For width 3, n is 1 and the odd correction then takes
            // one more pixel off the width and height.
            int n = (int)(this.Margins.Left / 2);
                rect.Inflate((- n),(- n));
            if (Mod)
            {
                rect.Height -= 1;//(* Height correction for odd *)
                rect.Width -= 1;//(* Width correction for odd *)
            }
			//Draw
            if (rect.Width <= 0 || rect.Height <= 0) return;
            // Skipped when the rectangle collapses to zero or negative size after the shrink.
            graphics.DrawRectangle(this.pen, rect);
		}

        #endregion
        #endregion
	}
	#endregion

	#region Style

    #region DashedPenStyle
    /// <summary>
    /// Represents a line layout of style.
    /// </summary>
    internal class DashedPenStyle : PenStyle
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="DashedPenStyle"/> class.</summary>
        /// <param name="color">Specified color.</param>
        /// <param name="width">Specified width of line.</param>
        public DashedPenStyle(System.Drawing.Color color, float width) : 
            base(new Pen(color, width))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DashedPenStyle"/> class.</summary>
        /// <param name="color">Specified color.</param>
        /// <param name="width">Specified width of line.</param>
        /// <param name="style">Specified style of line.</param>
        public DashedPenStyle(Color color, float width, DashStyle style) : 
            base(new Pen(color, width))
        {
            // The dash patterns below are given in multiples of the pen width. For example, Dash
            // with width 2 draws 16-unit dashes separated by 16-unit gaps.
            this.Pen.DashStyle = style;

            switch (style)
            {
                case DashStyle.Dash:
                    this.Pen.DashPattern = new float[] { 8, 8 };
                    break;
                case DashStyle.DashDot:
                    this.Pen.DashPattern = new float[] { 8, 8, 1, 8 };
                    break;
                case DashStyle.DashDotDot:
                    this.Pen.DashPattern = new float[] { 8, 8, 1, 8, 1, 8 };
                    break;
                case DashStyle.Dot:
                    this.Pen.DashPattern = new float[] { 1, 6 };
                    break;
                // Other styles keep the default pattern that GDI+ uses for the chosen DashStyle.
                default:
                    break;
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Provides data for style events.
    /// </summary>
    internal class StyleEventArgs : System.EventArgs
    {
        /// <summary>Represents a style object.</summary>
        internal readonly Style style;

        /// <summary>Initializes a new instance of the <see cref="StyleEventArgs"/> class.</summary>
        /// <param name="style">Specified style of cell.</param>
        internal StyleEventArgs(Style style)
        {
            this.style = style;
        }
    }
    #endregion
}
