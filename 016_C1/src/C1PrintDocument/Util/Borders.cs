namespace C1.C1PrintDocument.Util
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using C1.Util.Localization;

	/// <summary>
	/// This is a basic border shape. It uses a brush of the desired color
	/// and draws a border using the given margins.
	/// </summary>
	internal class SolidBorder
	{
		/// <summary>The brush that specifies the color of the border.</summary>
		protected Brush	brush;
		/// <summary>Margins that specify the size of the border.</summary>
		protected Margins margins	= new Margins(0,0,0,0);

		/// <summary>Constructs an uninitialized border.</summary>
		public SolidBorder()
		{
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="brush">A brush that specifies the color.</param>
		/// <param name="thickness">Border thickness for all four sides.</param>
		public SolidBorder(Brush brush, int thickness)
		{
			this.brush = brush;
			margins = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="brush">A brush that specifies the color.</param>
		/// <param name="left">Left border thickness.</param>
		/// <param name="right">Right border thickness.</param>
		/// <param name="top">Top border thickness.</param>
		/// <param name="bottom">Bottom border thickness.</param>
		public SolidBorder(Brush brush, int left, int right, int top, int bottom)
		{
			this.brush = brush;
			margins = new Margins(left, right, top, bottom);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color of the brush to be used for this border.</param>
		/// <param name="thickness">Border thickness for all four sides.</param>
		public SolidBorder(Color color, int thickness)
		{
			brush = new SolidBrush(color);
			margins = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color of the brush to be used for this border.</param>
		/// <param name="left">Left border thickness.</param>
		/// <param name="right">Right border thickness.</param>
		/// <param name="top">Top border thickness.</param>
		/// <param name="bottom">Bottom border thickness.</param>
		public SolidBorder(Color color, int left, int right, int top, int bottom)
		{
			brush = new SolidBrush(color);
			margins = new Margins(left, right, top, bottom);
		}

		/// <summary>
		/// This function is used to calculate the subdrawing area for the specified rectangle.
		/// </summary>
		/// <param name="Rect">The enclosing rectangle for the border.</param>
		/// <returns>Returns the subdrawing area.</returns>
		public Rectangle GetInnerRectangle(Rectangle Rect)
		{
			Margins margins = GetMargins();
			// Uses GetMargins, so derived classes with combined or pen-based margins get their own
			// inset.
			return StyleContext.InsetRectangle(Rect, margins);
		}
	
		/// <summary>Gets a value indicating whether a brush has been specified.</summary>
		/// <returns>Returns true if a brush has been specified; otherwise, false.</returns>
		public virtual bool HasBrush()
		{
			return (brush != null);
		}

		/// <summary>Gets the margins that have been specified for the border.</summary>
		/// <returns>Returns a <see cref="Margins"/> instance.</returns>
		public virtual Margins GetMargins()
		{
			// A copy is returned so callers such as Paint can clamp the values without changing
			// the stored margins.
			return (Margins)margins.Clone();
		}

		/// <summary>Draws the border.</summary>
		/// <param name="g">The <see cref="Graphics"/> object where the border will be drawn.</param>
		/// <param name="Rect">The rectangle where the border will be drawn.</param>
		public virtual void Paint(Graphics g, Rectangle Rect)
		{
			int width = Rect.Width;
			int height = Rect.Height;
			// Nothing is drawn without a brush, which is how SpacerBorder takes up space without
			// painting.
			if( brush == null || width<=0 || height<=0 )
			{
				return;
			}

			Margins m = GetMargins();
			// Each side is clamped to the rectangle, so margins that are too large fill the whole
			// area instead of drawing outside it.
			if( m.Left>width )
			{
				m.Left = width;
			}
			if( m.Right>width )
			{
				m.Right = width;
			}
			if( m.Top>height )
			{
				m.Top = height;
			}
			if( m.Bottom>height )
			{
				m.Bottom = height;
			}

			// Vertical sides span the full height and horizontal ones the full width, so the
			// corners are painted twice with the same brush.
			if( m.Left>0 )
			{
				g.FillRectangle(brush, Rect.X, Rect.Y, m.Left, Rect.Height );
			}
			if( m.Top>0 )
			{
				g.FillRectangle(brush, Rect.X, Rect.Y, Rect.Width, m.Top );
			}
			if( m.Right>0 )
			{
				g.FillRectangle(brush, Rect.X + Rect.Width - m.Right, Rect.Y, m.Right, Rect.Height);
			}
			if( m.Bottom>0 )
			{
				g.FillRectangle(brush, Rect.X, Rect.Y + Rect.Height - m.Bottom, Rect.Width, m.Bottom);
			}
		}
	}

	/// <summary>
	/// This is a much simpler version of the border.
	/// Base functionality is the same, but it only specifies a thickness 
	/// with the provided <see cref="Margins"/>. It doesn't draw the border itself.
	/// It is used by <see cref="CompositeBorder"/> to help build more complex borders.
	/// </summary>
	internal class SpacerBorder : SolidBorder
	{
		/// <summary>Constructs an uninitialized border.</summary>
		public SpacerBorder(int thickness)
		{
			// No brush is set, so Paint returns early. Only the margins count, in GetMargins and
			// in the inset.
			margins = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>Constructs an uninitialized border.</summary>
		public SpacerBorder(int left, int right, int top, int bottom)
		{
			margins = new Margins(left, right, top, bottom);
		}
	}

	/// <summary>
	/// This border shape supports borders that consist of multiple borders.
	/// It therefore needs two border instances in order to draw.
	/// The outer border will be drawn first and then the inner border.
	/// It will reposition itself to the subdrawing area of the outer border, 
	/// in order to draw the inner border within that area.
	/// </summary>
	internal class CompositeBorder : SolidBorder
	{
		/// <summary>The outer border that will be drawn first.</summary>
		protected SolidBorder outerBorder;
		/// <summary>The inner border that will be drawn in the subdrawing area of <see cref="outerBorder"/>.</summary>
		protected SolidBorder innerBorder;

		/// <summary>
		/// An unpublished constructor(not meant to be used directly) 
		/// needed for deriving from this class to have other constructors.
		/// </summary>
		protected CompositeBorder()
		{
		}

		/// <summary>
		/// Constructs an initialized border.
		/// </summary>
		/// <param name="outer">outer border - painted first</param>
		/// <param name="inner">inner border - painted within the subdrawing area of the outer border</param>
		public CompositeBorder(SolidBorder outer, SolidBorder inner)
		{
			this.outerBorder = outer;
			this.innerBorder = inner;
		}

		/// <summary>
		/// Inserts some more borders on the outside so that it will be drawn first,
		/// but will not change property values of <see cref="outerBorder"/>.
		/// This property will be set if it is null.
		/// </summary>
		/// <param name="b">border to be drawn</param>
		public void AddOuter(SolidBorder b)
		{
			// A new outer border wraps the existing one, which becomes the inner part, so b is
			// painted first and outermost.
			outerBorder = (outerBorder == null) ? b : new CompositeBorder(b, outerBorder);
		}

		/// <summary>
		/// Inserts some more borders on the inside so that it will be drawn last, 
		/// but will not change property values of <see cref="innerBorder"/>.
		/// This property will be set if it is null.
		/// </summary>
		/// <param name="b">border to be drawn</param>
		public void AddInner(SolidBorder b)
		{
			// The existing inner border stays outside and b is nested inside it. Repeated calls
			// build a chain from outside to inside.
			innerBorder = (innerBorder == null) ? b : new CompositeBorder(innerBorder, b);
		}

		/// <summary>Gets a value indicating whether a brush has been specified.</summary>
		/// <returns>Returns true if a brush has been specified for <see cref="outerBorder"/>and 
		/// <see cref="innerBorder"/>; otherwise, false.</returns>
		public override bool HasBrush()
		{
			// Both parts must be set, or this throws a NullReferenceException. The protected
			// constructor leaves them null until a subclass assigns them.
			return outerBorder.HasBrush() && innerBorder.HasBrush();
		}
		
		/// <summary>Gets the combined margins of <see cref="outerBorder"/>and <see cref="innerBorder"/>.</summary>
		/// <returns>Returns a <see cref="Margins"/> instance.</returns>
		public override Margins GetMargins()
		{
			// The margins add up side by side. For example, outer margins (0,1,0,1) and inner
			// margins (1,0,1,0) give 1 on every side.
			Margins m1 = outerBorder.GetMargins();
			Margins m2 = innerBorder.GetMargins();

			return new Margins
				(
				m1.Left+m2.Left,
				m1.Right+m2.Right,
				m1.Top+m2.Top,
				m1.Bottom+m2.Bottom
				);
		}

		/// <summary>Draws the border.</summary>
		/// <param name="g">The <see cref="Graphics"/> object where the border will be drawn.</param>
		/// <param name="Rect">The rectangle where the border will be drawn.</param>
		public override void Paint(Graphics g, Rectangle Rect)
		{
			outerBorder.Paint(g, Rect); // draw outer borders first...
			// The inner border paints inside the area the outer one leaves free, so nested frames
			// never overlap.
			Rect = outerBorder.GetInnerRectangle(Rect);  // ...then adjust drawing area...
			innerBorder.Paint(g, Rect); // ...then draw inner borders
		}
	}

	/// <summary>A border consisting of the color depending on <see cref="SystemColors.ControlDark"/> and <see cref="SystemColors.ControlLightLight"/>.</summary>
	internal class SunkenBorder :	CompositeBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		public SunkenBorder()
		{
			// Dark goes on the right and bottom, outside the light left and top. The frame is one
			// pixel on each side.
			outerBorder = new SolidBorder(SystemColors.ControlDark, 0,1,0,1);
			innerBorder = new SolidBorder(SystemColors.ControlLightLight, 1,0,1,0);
		}
	}

	/// <summary>A border consisting of the color depending on <see cref="SystemColors.ControlLightLight"/> and <see cref="SystemColors.ControlDark"/>.</summary>
	internal class RaisedBorder : CompositeBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		public RaisedBorder()
		{
			outerBorder = new SolidBorder(SystemColors.ControlLightLight, 0,1,0,1);
			innerBorder = new SolidBorder(SystemColors.ControlDark, 1,0,1,0);
		}
	}

	/// <summary>A border constisting of the colors <see cref="SystemColors.ControlLightLight"/>
	/// and <see cref="SystemColors.ControlDark"/>.</summary>
	internal class RidgeBorder : CompositeBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		public RidgeBorder()
		{
			// Raised outside and sunken inside gives a two-pixel frame on each side.
			outerBorder = new RaisedBorder();
			innerBorder = new SunkenBorder();
		}
	}

	/// <summary>A border constructed from <see cref="SystemColors.ControlDark"/>
	/// and <see cref="SystemColors.ControlLightLight"/>.
	/// </summary>
	internal class GrooveBorder : CompositeBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		public GrooveBorder()
		{
			outerBorder = new SunkenBorder();
			innerBorder = new RaisedBorder();
		}
	}

	/// <summary>A border consisting of several frames of one color.</summary>
	internal class MultiBorder : CompositeBorder
	{
		/// <summary>An unpublished constructor.</summary>
		protected MultiBorder()
		{
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="levels">Amount of frames.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		public MultiBorder(Color color, int levels, int thickness)
		{
			InitLevels(color, levels, thickness, thickness);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="levels">Amount of frames.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		/// <param name="spacing">spacing between the frames.</param>
		public MultiBorder(Color color, int levels, int thickness, int spacing)
		{
			InitLevels(color, levels, thickness, spacing);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="thickness">Array of binary pairs (Border thickness, spacing).</param>
		public MultiBorder(Color color, int[] thickness)
		{
			// The array is read as an outer thickness followed by (spacing, thickness) pairs. With
			// an even length, the last value is ignored.
			if( thickness.Length < 3 )
			{
				throw new ArgumentException(Localizer.GetString("BorderMulti needs an array with at least three values."));
			}

			outerBorder = new SolidBorder(color, thickness[0]);
			// Each pair adds a gap and then a frame further in. For example, {2,1,2} gives a
			// 2-pixel frame, a 1-pixel gap and a 2-pixel frame, 5 pixels on each side in all.
			for( int i=1; i<thickness.Length-1; i+=2 )
			{
				AddInner(new SpacerBorder(thickness[i]));
				AddInner(new SolidBorder(color, thickness[i+1]));
			}
		}

		/// <summary>Helper function to assign the borders.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="levels">Amount of frames.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		/// <param name="spacing">Spacing between the frames.</param>
		protected void InitLevels(Color color, int levels, int thickness, int spacing)
		{
			// One level would be a plain SolidBorder, so at least two frames are required.
			if( levels<2 )
			{
				throw new ArgumentException(Localizer.GetString("BorderMulti needs at least two levels."));
			}

			outerBorder = new SolidBorder(color, thickness);
			// The loop adds levels-1 gap-and-frame pairs after the first frame, giving exactly
			// levels frames.
			for( ;levels>1; levels-- )
			{
				AddInner(new SpacerBorder(spacing));
				AddInner(new SolidBorder(color, thickness));
			}
		}
	}

	/// <summary>A border consisting of two frames of one color.</summary>
	internal class DoubleBorder : MultiBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		public DoubleBorder(Color color, int thickness)
		{
			InitLevels(color, 2, thickness, thickness);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		/// <param name="spacing">spacing between the frames.</param>
		public DoubleBorder(Color color, int thickness, int spacing)
		{
			InitLevels(color, 2, thickness, spacing);
		}
	}

	/// <summary>Basic frame for a dashed/dotted frame.</summary>
	internal class PenBorder : SolidBorder
	{
		/// <summary>Pen to be used.</summary>
		protected Pen pen;

		/// <summary>Helper function to construct a dashed/dotted style.</summary>
		protected PenBorder()
		{
		}

		/// <summary>Constructor for PenBorder.</summary>
		/// <param name="pen">Holds all the necessary data.</param>
		public PenBorder(Pen pen)
		{
			SetPen(pen);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="pen">Holds all the necessary data.</param>
		protected void SetPen(Pen pen)
		{
			this.pen = pen;
			// The margins take the pen width cut down to a whole number, so the layout reserves
			// the stroked width on each side.
			int th =  (int)this.pen.Width;
			margins = new Margins(th,th,th,th);
		}

		/// <summary>Has to return false so that no filling will take place</summary>
		public override bool HasBrush()
		{
			// This returns false even though a pen is set, so callers checking HasBrush will not
			// fill this border.
			return false;
		}

		/// <summary>Generic drawing routine using the specified graphic and rectangle.</summary>
		/// <param name="g">Graphics used to draw with.</param>
		/// <param name="rect">The rectangle where to draw into.</param>
		public override void Paint(Graphics g, Rectangle rect)
		{
			// compensate the dimensions
			bool oneMore = (margins.Left%2) != 0;
			int dim = margins.Left/2;
			rect.Inflate(-dim, -dim);
			if (oneMore)
			{
				// for odd widths we want to show both sides
				rect.Height -= 1;
				rect.Width -= 1;
			}

			if( rect.Width<=0 || rect.Height<=0 )
			{
				return;
			}

			// DrawRectangle covers Width+1 by Height+1 pixels, which the odd-width adjustment
			// above allows for.
			g.DrawRectangle (pen, rect);
		}
	}

	/// <summary>Dotted frame.</summary>
	internal class DashedBorder : PenBorder
	{
		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		public DashedBorder(Color color, int thickness)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = DashStyle.Dot;
			SetPen(pen);
		}

		/// <summary>Constructs an initialized border.</summary>
		/// <param name="color">Color to be used.</param>
		/// <param name="thickness">Thickness of the lines.</param>
		/// <param name="style">Dash style option.</param>
		public DashedBorder(Color color, int thickness, DashStyle style)
		{
			Pen pen = new Pen(color, thickness);
			pen.DashStyle = style;
			SetPen(pen);
		}
	}
}
