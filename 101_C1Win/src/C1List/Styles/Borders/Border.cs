using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1List.Styles.Borders
{
	#region Border base class and main derived classes
	
	/// <summary>
	/// Base class for border classes.
	/// </summary>
	internal class Border
	{
		/// <summary> Brush used for drawing the border. </summary>
		protected Brush m_Brush;
		/// <summary> Margins indicating the minimum border sizes. </summary>
		protected Margins m_Insets = new Margins(0, 0, 0, 0);

		protected BorderTypeEnum m_borderType = BorderTypeEnum.None;

		/// <summary>
		/// Default constructor, required for derived classes.
		/// </summary>
		public Border()
		{
		}

		/// <summary>
		/// Creates on object that fills its insets with a brush.
		/// </summary>
		/// <param name="brush"> Brush used for drawing the border. </param>
		/// <param name="thickness"> Thickness in pixels of the border. </param>
		public Border(Brush brush, int thickness)
		{
			// The brush is stored as given, not copied, so later changes to it show in this
			// border.
			m_Brush  = brush;
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>
		/// Creates on object that fills its insets with a brush.
		/// </summary>
		/// <param name="brush"> Brush used for drawing the border. </param>
		/// <param name="left"> Thickness in pixels for the left border. </param>
		/// <param name="right"> Thickness in pixels for the right border. </param>
		/// <param name="top"> Thickness in pixels for the top border. </param>
		/// <param name="bottom"> Thickness in pixels for the bottom border. </param>
		public Border(Brush brush, int left, int right, int top, int bottom)
		{
			m_Brush  = brush;
			m_Insets = new Margins(left, right, top, bottom);
		}

		/// <summary>
		/// Creates an object that fills its insets with a color.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="thickness"> Thickness in pixels of the border. </param>
		public Border(Color color, int thickness)
		{
			m_Brush  = new SolidBrush(color);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>
		/// Creates an object that fills its insets with a color.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="left"> Thickness in pixels for the left border. </param>
		/// <param name="right"> Thickness in pixels for the right border. </param>
		/// <param name="top"> Thickness in pixels for the top border. </param>
		/// <param name="bottom"> Thickness in pixels for the bottom border. </param>
		public Border(Color color, int left, int right, int top, int bottom)
		{
			m_Brush  = new SolidBrush(color);
			m_Insets = new Margins(left, right, top, bottom);
		}

		/// <summary>
		/// Gets the inner rectangle that is not occupied by the border.
		/// </summary>
		/// <param name="r"> Outer rectangle. </param>
		/// <returns> Inner rectangle that is not occupied by the border. </returns>
		public Rectangle InnerRect(Rectangle r)
		{
			Margins m = GetInsets();
			return StyleContext.InnerRect(r, m);
		}

		/// <summary>
		/// Returns whether the border paints all the assigned area or wether it leaves some room for a
		/// later background paint.
		/// </summary>
		/// <returns> true if border occupies whole assigned area, false otherwise. </returns>
		public virtual bool IsOpaque()
		{
			// A border without a brush paints nothing and leaves its whole area for the
			// background.
			return (m_Brush != null);
		}

		/// <summary>
		/// Returns the insets (minimum border thicknesses) for this border.
		/// </summary>
		/// <returns> The insets. </returns>
		public virtual Margins GetInsets()
		{
			// Callers can change the returned copy freely; the compound and pen borders depend on
			// that when they adjust insets locally.
			return (Margins)m_Insets.Clone();	// Clone so users can't change them incorrectly.
		}

		/// <summary>
		/// Changes the insets (minimum border thicknesses) for this border.
		/// </summary>
		/// <param name="m"> The new insets. </param>
		internal virtual void SetInsets(Margins m)
		{
			m_Insets = (Margins)m.Clone();		// Clone so users can't change them incorrectly.
		}

		/// <summary>
		/// Renders the border and background color (if any).
		/// </summary>
		/// <param name="g"> The graphics destination. </param>
		/// <param name="r"> The area to paint. </param>
		public virtual void Render(Graphics g, Rectangle r)
		{
			int width  = r.Width;
			int height = r.Height;
			// Empty or inverted rectangles and brushless borders draw nothing.
			if (m_Brush == null || width <= 0 || height <= 0)
				return;

			// Use a local copy so we don't change the insets with these tweaks.
			Margins m = GetInsets();

			// Ensure margins are not too large.
			if (m.Left > width) 
				m.Left = width;
			// Each side is clamped on its own, so Left plus Right may still exceed the width and
			// the fills then overlap, for example width 4 with Left 3 and Right 3.
			if (m.Right > width) 
				m.Right = width;
			if (m.Top > height) 
				m.Top = height;
			if (m.Bottom > height) 
				m.Bottom = height;

			// Fill in the insets with a color.
			if (m.Left > 0) 
				g.FillRectangle(m_Brush, r.X, r.Y, m.Left, r.Height);
			if (m.Top > 0) 
				g.FillRectangle(m_Brush, r.X, r.Y, r.Width, m.Top);
			if (m.Right > 0) 
				g.FillRectangle(m_Brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
			if (m.Bottom > 0) 
				g.FillRectangle(m_Brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
		}

		public BorderTypeEnum BorderType
		{
			get { return m_borderType; }
		}

		internal Color GetColor()
		{
			if (m_Brush == null)
				return Color.Empty;
			// Assumes the brush is a SolidBrush, as every constructor here creates; any other
			// brush passed in makes this cast throw.
			return ((SolidBrush)m_Brush).Color;
		}

		internal void SetColor(Color color)
		{
			m_Brush  = new SolidBrush(color);
		}
	}

	#endregion

	#region Empty/Flat border

	/// <summary>
	/// Reserves inset space without a brush, so it takes room but never paints; only the
	/// single-thickness constructor marks it Flat.
	/// </summary>
	internal class BorderEmpty : Border
	{
		public BorderEmpty(int thickness)
		{
			m_Insets = new Margins(thickness,thickness,thickness,thickness);
			m_borderType = BorderTypeEnum.Flat;
		}

		public BorderEmpty(int left, int right, int top, int bottom)
		{
			m_Insets = new Margins(left, right, top, bottom);
		}
	}

	#endregion

	#region Compound borders

	/// <summary>
	/// Creates a border with a single flat color.
	/// This is useful for creating simple borders or for
	/// use inside a BorderCompound.
	/// </summary>
	/// <seealso cref="BorderCompound"/>
	internal class BorderFlat : Border
	{
		/// <summary>
		/// Creates a flat border.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="left"> Thickness in pixels for the left border. </param>
		/// <param name="right"> Thickness in pixels for the right border. </param>
		/// <param name="top"> Thickness in pixels for the top border. </param>
		/// <param name="bottom"> Thickness in pixels for the bottom border. </param>
		public BorderFlat(Color color, int left, int right, int top, int bottom)
			: base(color, left, right, top, bottom)
		{
			m_borderType = BorderTypeEnum.Flat;
			// Color.Empty falls back to the system control dark color, replacing the brush the
			// base constructor made.
			if (color == Color.Empty)
				m_Brush = new SolidBrush(SystemColors.ControlDark);
		}
	}

	/// <summary>
	/// This is a general-purpose class from which other compound borders
	/// can be built from. You can create a set of more than 2 borders by
	/// adding more BorderCompound objects to m_Inner.
	/// </summary>
	/// <seealso cref="BorderFlat"/>
	internal class BorderCompound : Border
	{
		protected Border m_Outer;
		protected Border m_Inner;

		protected BorderCompound()
		{
		}

		public BorderCompound(Border outer, Border inner)
		{
			m_Outer = outer;
			m_Inner = inner;
		}

		public void AddOuter(Border b)
		{
			// A new outer border wraps the existing outer one, so the newest outer border ends up
			// outermost.
			m_Outer = (m_Outer == null) ? b : new BorderCompound(b, m_Outer);
		}

		public void AddInner(Border b)
		{
			// Each new inner border nests inside the existing inner ones, so borders stack from
			// the outside inward in the order they were added.
			m_Inner = (m_Inner == null) ? b : new BorderCompound(m_Inner, b);
		}

		public override bool IsOpaque() 
		{
			// Both parts must be set before this, GetInsets or Render is called.
			return (m_Outer.IsOpaque() && m_Inner.IsOpaque());
		}

		public override Margins GetInsets() 
		{
			Margins o = m_Outer.GetInsets();
			Margins i = m_Inner.GetInsets();
			// The insets add up; a raised border gives 1 on every side from outer 0,1,0,1 and
			// inner 1,0,1,0.
			return new Margins(o.Left+i.Left, o.Right+i.Right, o.Top+i.Top, o.Bottom+i.Bottom);
		}

		/// <summary>
		/// Right and bottom go to the outer part and left and top to the inner part, so each part
		/// keeps its other two sides; this matches the raised and inset layouts, whose outer part
		/// only has right and bottom.
		/// </summary>
		internal override void SetInsets(Margins m)
		{
			Margins o = m_Outer.GetInsets();
			Margins i = m_Inner.GetInsets();

			o.Right = m.Right;
			o.Bottom = m.Bottom;

			i.Left = m.Left;
			i.Top = m.Top;

			m_Outer.SetInsets(o);
			m_Inner.SetInsets(i);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			m_Outer.Render(g, r);
			// The inner border draws inside the area the outer one leaves, which gives the nested
			// look.
			r = m_Outer.InnerRect(r);
			m_Inner.Render(g, r);
		}
	}


	/// <summary>
	/// BorderRaised is a BorderCompound where the outer border is
	/// dark and narrow on the bottom and right and the inner border
	/// is light and narrow on the top and left.
	/// </summary>
	internal class BorderRaised : BorderCompound
	{
		public  BorderRaised()
		{
			// Dark at right and bottom and light at top and left makes the cell look lifted.
			m_Outer = new Border(SystemColors.ControlDark,     0,1,0,1);
			m_Inner = new Border(SystemColors.ControlLightLight, 1,0,1,0);
			m_borderType = BorderTypeEnum.Raised;
		}
	}

	/// <summary>
	/// BorderInset is a BorderCompound where the outer border is
	/// light and narrow on the bottom and right and the inner border
	/// is dark and narrow on the top and left.
	/// </summary>
	internal class BorderInset : BorderCompound
	{
		public BorderInset()
		{
			// The colors are swapped from BorderRaised, so the cell looks sunken.
			m_Outer = new Border(SystemColors.ControlLightLight, 0,1,0,1);
			m_Inner = new Border(SystemColors.ControlDark,     1,0,1,0);
			m_borderType = BorderTypeEnum.Inset;
		}
	}

	/// <summary>
	/// BorderGroove is a BorderCompound where the outer border is
	/// an inset border and the inner border is a raised border.
	/// </summary>
	internal class BorderGroove : BorderCompound
	{
		public BorderGroove()
		{
			m_Outer = new BorderInset();
			m_Inner = new BorderRaised();
			m_borderType = BorderTypeEnum.Groove;
		}
	}

	/// <summary>
	/// BorderFillet is a BorderCompound where the outer border is
	/// a raised border and the inner border is an inset border.
	/// </summary>
	internal class BorderFillet : BorderCompound
	{
		public BorderFillet()
		{
			m_Outer = new BorderRaised();
			m_Inner = new BorderInset();
			m_borderType = BorderTypeEnum.Fillet;
		}
	}

	/// <summary>
	/// Creates a border with alternating levels of width and empty
	/// space. Useful for groups of related controls or parts of a window.
	/// <para> Example: </para>
	/// <para><c> new BorderMulti(Color.Green, 3, 3); </c></para>
	/// <para><img src="Img/BorderMulti1.gif"></img></para>
	/// <para><c> int[] w = { 5,1, 0,1, 1,2, 2,1, 3,5 }; </c></para>
	/// <para><c> new BorderMulti(Color.Blue, w); </c></para>
	/// <para><img src="Img/BorderMulti2.gif"></img></para>
	/// </summary>
	/// <seealso cref="BorderFlat"/>
	/// <seealso cref="BorderCompound"/>
	internal class BorderMulti : BorderCompound
	{
		protected BorderMulti() 
		{
		}

		/// <summary>
		/// Creates a multi-lined border object.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="levels"> Total number of lines that will be drawn. </param>
		/// <param name="thickness"> Thickness in pixels of each line. </param>
		public BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}

		/// <summary>
		/// Creates a multi-lined border object.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="levels"> Total number of lines that will be drawn. </param>
		/// <param name="thickness"> Thickness in pixels of each line. </param>
		/// <param name="spacing"> Thickness in pixels of space between each line. </param>
		public BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}
 
		/// <summary>
		/// Creates a multi-lined border object.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="thickness">
		/// Array of thicknesses in pixels. Even indexes contain the thickness in
		/// pixels of each line. Odd indexes contain the thickness in pixels of space
		/// between each line.
		/// </param>
		public BorderMulti(Color color, int[] thickness)
		{
			// The array alternates line, space, line, so at least three values are needed; with an
			// even length the trailing spacing value is ignored.
			if (thickness.Length < 3)
				throw new System.ArgumentException("BorderMulti needs an array with at least three values.");
			m_Outer = new Border(color, thickness[0]);
			// Values are taken in pairs, a gap and then a line, after the first outer line; { 2,
			// 1, 3 } draws a 2 pixel line, a 1 pixel gap and a 3 pixel line.
			for(int i=1; i<thickness.Length-1; i+=2) 
			{
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i+1]));
			}
		}




		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			// levels counts lines; three levels give lines and gaps of 3 + 2 = 5 bands.
			if (levels < 2)
				throw new System.ArgumentException("BorderMulti needs at least two levels");

			m_Outer = new Border(color, thickness);

			while(levels > 1)
			{
				levels--;
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
			}
		}
	}


	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness);
		}

		public BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing);
		}
	}
	#endregion

	#region Pen borders

	internal class BorderPen : Border
	{
		protected Pen m_Pen;

		protected BorderPen()
		{
		}

		public BorderPen(Pen pen)
		{
			SetPen(pen);
		}

		protected void SetPen(Pen pen)
		{
			m_Pen = pen;
			// The pen width is cut to a whole number and used on every side, so a width of 1.5
			// reserves 1 pixel.
			int w = (int)m_Pen.Width;
			m_Insets = new Margins(w, w, w, w);
		}

		public override bool IsOpaque()
		{
			// A pen draws only an outline, so the background must still be painted.
			return false;
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// A pen stroke is centered on the rectangle edge, so the rectangle is pulled in by
			// half the width to keep the stroke inside the area.
			bool isOddWidth = ((m_Insets.Left % 2) != 0);
			int inset = m_Insets.Left / 2;

			r.Inflate(-inset, -inset);
			// DrawRectangle covers one pixel past Width and Height, so odd widths lose one more
			// pixel to stay in bounds.
			if (isOddWidth)
			{
				r.Height -= 1;
				r.Width  -= 1;
			}
			if (r.Width <= 0 || r.Height <= 0)
				return;
			g.DrawRectangle(m_Pen, r);
		}
	}

	/// <summary>
	/// Creates a dotted border.
	/// </summary>
	/// <see cref="Pen"/>
	/// <see cref="DashStyle"/>
	internal class BorderDashed : BorderPen
	{
		/// <summary>
		/// Creates a dotted border.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="thickness"> Thickness in pixels of the border. </param>
		public BorderDashed(Color color, int thickness)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = DashStyle.Dot;
			SetPen(p);
		}

		/// <summary>
		/// Creates a dotted border.
		/// </summary>
		/// <param name="color"> Color that will be applied to the border. </param>
		/// <param name="thickness"> Thickness in pixels of the border. </param>
		/// <param name="style"> The dashes style. </param>
		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = style;
			SetPen(p);
		}
	}

	#endregion
}
