using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Styles.Borders
{
	/// <summary>
	/// Border class.
	/// </summary>
	internal class BorderBase
	{
		// Instance variables
        /// <summary>
        /// The brush to be used when painting the border.
        /// </summary>
		protected Brush brush=null;					// Brush

        /// <summary>
        /// The dimensions of the border.
        /// </summary>
		protected Margins margins = new Margins(0, 0, 0, 0);	// Dimensions

        /// <summary>
        /// The type of border.
        /// </summary>
		protected BorderTypeEnum borderType = BorderTypeEnum.None;	// Type

        /// <summary>
        /// Creates a border without brush or thickness.
        /// </summary>
		public BorderBase()  
		{
		}
            
		/// <summary>
		/// Initializes a new instance of the <see cref="BorderBase"/> class, with a brush and a thickness.
		/// </summary>
		/// <param name="brush">Brush to be used.</param>
		/// <param name="thickness">Thickness of the border.</param>
		public BorderBase(Brush brush, int thickness) 
		{
			this.brush = brush;
			margins = new Margins(thickness,thickness,thickness,thickness);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderBase"/> class, with a brush and individual thickness for each side.
		/// </summary>
		/// <param name="brush">Brush to be used.</param>
		/// <param name="left">Thickness of the border, left side.</param>
		/// <param name="right">Thickness of the border, right side.</param>
		/// <param name="top">Thickness of the border, top side.</param>
		/// <param name="bottom">Thickness of the border, bottom side.</param>
		public BorderBase(Brush brush, int left, int right, int top, int bottom) 
		{
			this.brush = brush;
			margins = new Margins(left,right,top,bottom);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BorderBase"/> class, with a color and a thickness.
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="thickness">Thickness of the border.</param>
		public BorderBase(Color color, int thickness) 
		{
			brush = new SolidBrush(color);
			margins = new Margins(thickness,thickness,thickness,thickness);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderBase"/> class, with a color and individual thickness for each side.
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="left">Thickness of the border, left side.</param>
		/// <param name="right">Thickness of the border, right side.</param>
		/// <param name="top">Thickness of the border, top side.</param>
		/// <param name="bottom">Thickness of the border, bottom side.</param>
		public BorderBase(Color color, int left, int right, int top, int bottom) 
		{
			brush = new SolidBrush(color);
			margins = new Margins(left,right,top,bottom);
		}
		
		/// <summary>
		/// Returns a <see cref="Rectangle"/> describing the client area after adjusting for the border.
		/// </summary>
		/// <param name="rect">Rectangle that describes the entire area.</param>
		/// <returns>Rectangle that describes the client area.</returns>
		public Rectangle GetContentRectangle(Rectangle rect) 
		{
			Margins mar = GetMargins();
			// The content rectangle is shrunk by this border's margins. For a composite border
			// that is the sum of both parts.
			return GridContext.cap(rect,mar);
		}

        /// <summary>
        /// Determines whether or not the border has a brush to paint with.
        /// </summary>
        public virtual bool HasBrush()
        {
            return brush != null;
        }

        /// <summary>
        /// Gets a copy of the margins of this border.
        /// </summary>
        public virtual Margins GetMargins()
        {
            // A copy is returned so that callers such as Paint can clamp it without changing the
            // stored margins.
            return (Margins)margins.Clone();
        }

        internal virtual void SetMargins(Margins value)
        {
            margins = (Margins)value.Clone();
        }

        /// <summary>
		/// Paints the border on the graphics area described with the indicated rectangle.
		/// </summary>
		/// <param name="g">Where to paint.</param>
		/// <param name="rect">Description of a rectangle.</param>
		public virtual void Paint(Graphics g, Rectangle rect) 
		{
			int width = rect.Width;
			int height = rect.Height;
			// With no brush or an empty area nothing is drawn.
			if(brush == null || width <= 0 || height <= 0)
				return;

            Margins m = GetMargins();
            // Each margin is clamped to the rectangle size, e.g. a thickness of 5 on a rectangle 3
            // wide paints only 3 pixels, so no fill goes outside rect.
            if (m.Left > width)
                m.Left = width;
            if (m.Right > width)
                m.Right = width;
            if (m.Top > height)
                m.Top = height;
            if (m.Bottom > height)
                m.Bottom = height;

            // The sides overlap at the corners, which get filled twice with the same brush.
            if (m.Left > 0)
                g.FillRectangle(brush, rect.X, rect.Y, m.Left, rect.Height);
            if (m.Top > 0)
				g.FillRectangle(brush, rect.X, rect.Y, rect.Width, m.Top);
            if (m.Right > 0)
                g.FillRectangle(brush, rect.X + rect.Width - m.Right, rect.Y, m.Right, rect.Height);
            if (m.Bottom > 0)
                g.FillRectangle(brush, rect.X, rect.Y + rect.Height - m.Bottom, rect.Width, m.Bottom);
		}

        /// <summary>
        /// Gets the type of the border.
        /// </summary>
        public BorderTypeEnum BorderType
        {
            get { return borderType; }
        }

        internal Color GetBrushColor()
        {
            if (brush == null) 
                return Color.Empty;
            // The cast throws when a brush of another type was passed to a constructor.
            return ((SolidBrush)brush).Color;
        }

        protected internal virtual void SetColor(Color value)
        {
            brush = new SolidBrush(value); 
        }
    }

	/// <summary>
	/// FlatBorder class.
	/// </summary>
	internal class FlatBorder : BorderBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FlatBorder"/> class, with the same thickness for each side.
        /// </summary>
        /// <param name="thickness">Thickness of the border, all sides.</param>
        public FlatBorder(int thickness)
        {
            // No brush is set, so Paint draws nothing. This border only takes up space, for
            // example as the gap in MultiBorder.
            margins = new Margins(thickness, thickness, thickness, thickness);
            borderType = BorderTypeEnum.Flat;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlatBorder"/> class, with individual thickness for each side.
        /// </summary>
        /// <param name="left">Thickness of the border, left side.</param>
        /// <param name="right">Thickness of the border, right side.</param>
        /// <param name="top">Thickness of the border, top side.</param>
        /// <param name="bottom">Thickness of the border, bottom side.</param>
        public FlatBorder(int left, int right, int top, int bottom) 
		{
			// Unlike the constructor that takes a single thickness, this one leaves borderType as
			// None.
			margins = new Margins(left, right, top, bottom);
		}
	}

	/// <summary>
	/// FlatColorBorder class.
	/// </summary>
	internal class FlatColorBorder : BorderBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FlatColorBorder"/> class, with a color and individual thickness for each side.
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="left">Thickness of the border, left side.</param>
		/// <param name="right">Thickness of the border, right side.</param>
		/// <param name="top">Thickness of the border, top side.</param>
		/// <param name="bottom">Thickness of the border, bottom side.</param>
		public FlatColorBorder(Color color, int left, int right, int top, int bottom) : base(color,left, right, top, bottom) 
		{
			borderType = BorderTypeEnum.Flat;
		
			// Default to ControlDark.
			if (color == Color.Empty)
				brush = new SolidBrush(SystemColors.ControlDark);
		}
	}

    /// <summary>
    /// CompositeBorder class.
    /// </summary>
    internal class CompositeBorder : BorderBase
    {
        /// <summary>
        /// The outer border.
        /// </summary>
        protected BorderBase outerBorder;

        /// <summary>
        /// The inner border.
        /// </summary>
        protected BorderBase innerBorder;

        /// <summary>
        /// Constructor without graphics and data.
        /// </summary>
        protected CompositeBorder()
        {
        }

        // public methods -------------------

        /// <summary>
		/// Initializes a new instance of the <see cref="CompositeBorder"/> class, with two other borders.
		/// </summary>
		/// <param name="outer">Outer border of the composition.</param>
		/// <param name="inner">Inner border of the composition.</param>
		public CompositeBorder(BorderBase outer, BorderBase inner) 
		{
			outerBorder = outer;
			innerBorder = inner;
		}

        /// <summary>
        /// Adds a border around the current outer border.
        /// </summary>
        /// <param name="border">Border.</param>
        public void AddOuter(BorderBase border)
        {
          	// The new border wraps the existing outer one, so it ends up outermost.
          	outerBorder = (outerBorder == null) ? border : new CompositeBorder(border, outerBorder);
        }
         
        /// <summary>
        /// Adds a border inside the current inner border.
        /// </summary>
        /// <param name="border">Border.</param>
		public void AddInner(BorderBase border) 
		{
			// The new border is nested inside the existing inner one, so the last one added is
			// painted innermost.
			innerBorder = (innerBorder == null) ? border : new CompositeBorder(innerBorder, border);
		}
      		
		/// <summary>
		/// Determines whether or not both borders have a brush to paint with.
		/// </summary>
        public override bool HasBrush() 
		{
            // Both parts must be set, or this throws NullReferenceException. The same holds for
            // GetMargins and Paint.
            return outerBorder.HasBrush() && innerBorder.HasBrush();
		}
		
		/// <summary>
		/// Gets the dimensions.
		/// </summary>
        public override Margins GetMargins() 
		{
			Margins mOut = outerBorder.GetMargins();
			Margins mIn = innerBorder.GetMargins();
			// The margins add up per side, e.g. Raised gives outer (0,1,0,1) plus inner (1,0,1,0),
			// which is 1 on every side.
			return new Margins(mOut.Left + mIn.Left, mOut.Right + mIn.Right, mOut.Top + mIn.Top, mOut.Bottom + mIn.Bottom);
		}

        internal override void SetMargins(Margins value)
        {
            // Right and bottom go to the outer border, and left and top to the inner one. This
            // matches the layout of Raised and Inset, where each side has a single one-pixel part.
            Margins mOut = outerBorder.GetMargins();
            Margins mIn = innerBorder.GetMargins();
            mOut.Right = value.Right;
            mOut.Bottom = value.Bottom;
            mIn.Left = value.Left;
            mIn.Top = value.Top;
            outerBorder.SetMargins(mOut);
            innerBorder.SetMargins(mIn);
        }

        /// <summary>
		/// Paints the border.
		/// </summary>
		/// <param name="g">Graphics where to paint.</param>
		/// <param name="rect">Rectangle that describes the graphics area to use.</param>
        public override void Paint(Graphics g, Rectangle rect)
        {
            // draw borders
            outerBorder.Paint(g, rect);
            // The inner border paints inside the area left over after the outer border's margins.
            rect = outerBorder.GetContentRectangle(rect);
            innerBorder.Paint(g, rect);
        }
    }

    /// <summary>
    /// RaisedBorder class.
    /// </summary>
    internal class RaisedBorder : CompositeBorder
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RaisedBorder()
        {
            // Dark on the right and bottom and light on the left and top give a raised look.
            // InsetBorder swaps the two colours.
            outerBorder = new BorderBase(SystemColors.ControlDark, 0, 1, 0, 1);
            innerBorder = new BorderBase(SystemColors.ControlLightLight, 1, 0, 1, 0);
            borderType = BorderTypeEnum.Raised;
        }
    }
	
    /// <summary>
	/// InsetBorder class.
	/// </summary>
    internal class InsetBorder : CompositeBorder
    {
		  /// <summary>
		  /// Constructor.
		  /// </summary>
        public InsetBorder()
        {
            outerBorder = new BorderBase(SystemColors.ControlLightLight, 0, 1, 0, 1);
            innerBorder = new BorderBase(SystemColors.ControlDark, 1, 0, 1, 0);
            borderType = BorderTypeEnum.Inset;
        }
        
    }
	
	/// <summary>
	/// GrooveBorder class.
	/// </summary>
    internal class GrooveBorder : CompositeBorder
    {
		  /// <summary>
		  /// Constructor.
		  /// </summary>
        public GrooveBorder() 
		{
            // Inset outside and Raised inside give a groove that is 2 pixels on each side.
            // FilletBorder reverses the order.
            outerBorder = new InsetBorder();
            innerBorder = new RaisedBorder();
            borderType = BorderTypeEnum.Groove;
		}
        
    }
	
	/// <summary>
	/// FilletBorder class.
	/// </summary>
    internal class FilletBorder : CompositeBorder
    {
		  /// <summary>
		  /// Constructor.
		  /// </summary>
        public FilletBorder() 
		{
            outerBorder = new RaisedBorder();
            innerBorder = new InsetBorder();
            borderType = BorderTypeEnum.Fillet;
		}
    }

    /// <summary>
    /// MultiBorder class.
    /// </summary>
    internal class MultiBorder : CompositeBorder
    {
        /// <summary>
        /// Constructor w/o parameters.
        /// </summary>
        protected MultiBorder()
        {
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="MultiBorder"/> class, with a number of levels.
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="levels">Quantity of double borders.</param>
        public MultiBorder(Color color, int levels, int thickness)
        {
            InitMultiLevels(color, levels, thickness, thickness);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiBorder"/> class, with a number of levels and space between borders.
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="levels">Quantity of double borders.</param>
		/// <param name="spacing">Space between internal borders</param>
		public MultiBorder(Color color, int levels, int thickness, int spacing) 
		{
			InitMultiLevels(color,levels,thickness,spacing);
		}
        /// <summary>
		/// Initializes a new instance of the <see cref="MultiBorder"/> class, with a color and an array
		/// of thickness values
		/// </summary>
		/// <param name="color">Color of the border.</param>
		/// <param name="thickness">Array of pixel length values</param>
		public MultiBorder(Color color, int[] thickness)
        {
            // At least three values are needed: an outer line, then pairs of gap and line. With an
            // even length the last value is ignored, e.g. {1,2,1,3} paints as line 1, gap 2, line
            // 1.
            if (thickness.Length < 3)
                throw new ArgumentException(Localizer.ZQ("BorderMulti needs an array with " + "at least three values."));
            outerBorder = new BorderBase(color, thickness[0]);

            // The odd entries are gaps, painted as FlatBorder with no brush, and the even entries
            // after them are coloured lines.
            for (int i = 1; i < thickness.Length - 1; i += 2)
            {
                AddInner(new FlatBorder(thickness[i]));
                AddInner(new BorderBase(color, thickness[i + 1]));
            }
        }

        /// <summary>
        /// Protected constructor to build a multiborders set.
        /// </summary>
        /// <param name="color">Color of the border.</param>
        /// <param name="levels">Quantity of double borders.</param>
        /// <param name="thickness">Thickness of the border.</param>
        /// <param name="spacing">Space between internal borders.</param>
        protected void InitMultiLevels(Color color, int levels, int thickness, int spacing)
        {
            // levels counts the coloured lines, e.g. 3 levels with thickness 1 and spacing 2 give
            // line, gap, line, gap, line, 7 pixels on each side.
            if (levels < 2)
                throw new ArgumentException(Localizer.ZQ("BorderMulti needs at least two levels"));
            outerBorder = new BorderBase(color, thickness);

            for (; levels > 1; levels--)
            {
                AddInner(new FlatBorder(spacing));
                AddInner(new BorderBase(color, thickness));
            }
        }
   }

    /// <summary>
    /// DoubleBorder class. Uses MultiBorder protected methods.
    /// </summary>
    internal class DoubleBorder : MultiBorder
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="color">Color of the lines that build the border.</param>
		/// <param name="thickness">Thickness of the lines that build the border.</param>
        public DoubleBorder(Color color, int thickness)
        {
            InitMultiLevels(color, 2, thickness, thickness);
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="color">Color of the lines that build the border.</param>
		/// <param name="thickness">Thickness of the lines that build the border.</param>
		/// <param name="spacing">Space between the border lines.</param>
		public DoubleBorder(Color color, int thickness, int spacing) 
		{
			InitMultiLevels(color, 2, thickness, spacing);
		}
    } 

	
	/// <summary>
	/// Custom border class.
	/// </summary>
	internal class PenBorder : BorderBase
	{
		/// <summary>
		/// The pen.
		/// </summary>
		protected Pen borderPen;

        /// <summary>
        /// Constructor w/o parameters.
        /// </summary>
        protected PenBorder()
        {
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="PenBorder"/> class.
		/// </summary>
		/// <param name="pen">Pen that describes the border.</param>
		public PenBorder(Pen pen) 
		{
            SetPen(pen);
		}

        /// <summary>
        /// Internal construction method.
        /// </summary>
        /// <param name="pen">Pen that describes the border.</param>
        protected void SetPen(Pen pen)
        {
            borderPen = pen;
            // The pen width is truncated, e.g. a width of 2.7 gives margins of 2.
            int width = (int)borderPen.Width;
            margins = new Margins(width, width, width, width);
        }
        
        /// <summary>
		/// Always false: this border paints with a pen, not a brush.
		/// </summary>
        public override bool HasBrush()
        {
            return false;
        }

        /// <summary>
		/// Paints the border.
		/// </summary>
		/// <param name="g">Graphics where to paint.</param>
		/// <param name="rect">Rectangle that describes the graphics area where to paint.</param>
        public override void Paint(Graphics g, Rectangle rect)
        {
            // Adjust rectangle to match whole cell area.
            bool oddWidth = margins.Left % 2 != 0;

            // The pen is centred on the outline, so moving it in by half the width keeps the
            // stroke inside the cell. For an odd width, DrawRectangle's extra pixel on the right
            // and bottom is taken off by shrinking one more.
            int m = margins.Left / 2;
            rect.Inflate(-m, -m);

            if (oddWidth)
            {
                rect.Height -= 1;
                rect.Width -= 1;
            }

            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            g.DrawRectangle(borderPen, rect);
        }
    }

	/// <summary>
	/// Dashed border.
	/// </summary>
	internal class DashedBorder : PenBorder
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="color">Color of the lines that build the border.</param>
		/// <param name="thickness">Thickness of the lines that build the border.</param>
        public DashedBorder(Color color, int thickness)
        {
            Pen p = new Pen(color, thickness);
            // This overload always uses a dotted pen, not a dashed one. Use the style overload for
            // other patterns.
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            SetPen(p);
        }

        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="color">Color of the lines that build the border.</param>
		/// <param name="thickness">Thickness of the lines that build the border.</param>
		/// <param name="style">Dash style.</param>
		public DashedBorder(Color color, int thickness, System.Drawing.Drawing2D.DashStyle style) 
		{
            Pen p = new Pen(color, thickness);
            p.DashStyle = style;
            SetPen(p);
		}
	}
}
