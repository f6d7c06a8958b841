using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Win.TalleRen.Util.Styles
{

	#region Border hierarchy
	/// <summary>Base class for simple rectangular borders.</summary>
	internal class Border
	{
		#region fields
		
		// border painting
		internal Brush _brush;	// paints the border lines

		// margins for painting
		internal Margins _insets = new Margins(0,0,0,0);	// border thickness in pixels
		#endregion

		#region ** initializing

		internal Border()
		{
		}
		internal Border(Brush brush, int thickness)
		{
			this._brush = brush;
			// Margins are stored as left, right, top, bottom; a uniform thickness sets all four.
			this._insets = new Margins(thickness, thickness, thickness, thickness);
		}
		internal Border(Brush brush, int left, int right, int top, int bottom)
		{
			this._brush = brush;
			this._insets = new Margins(left, right, top, bottom);
		}
		internal Border(Color color, int thickness)
		{
			this._brush = new SolidBrush(color);
			this._insets = new Margins(thickness, thickness, thickness, thickness);
		}
		internal Border(Color color, int left, int right, int top, int bottom)
		{
			this._brush = new SolidBrush(color);
			this._insets = new Margins(left, right, top, bottom);
		}
		
		/// <summary>
		/// Gets the area in a rectangle that is free for painting (after the border
		/// lines have been painted).
		/// </summary>
		/// <param name="r">Rectangle to calculate inner area from.</param>
		/// <returns>A rectangle representing the inner area of the given rectangle.</returns>
		internal Rectangle InnerRect(Rectangle r)
		{
			Margins m = GetInsets();
			return StyleContext.InnerRect(r, m);
		}
		#endregion
		
		#region ** object model

		/// <summary>
		/// Gets the amounts of space left outside the border.
		/// </summary>
		/// <returns>
		/// A Margins structure containing the outside spaces left by this border.
		/// </returns>
		public virtual Margins GetInsets()
		{
			// A clone is returned so callers may clamp or change it without altering the border.
			return (Margins)this._insets.Clone();
		}

		/// <summary>
		/// Renders the border in a graphics surface.
		/// </summary>
		/// <param name="g">Graphics surface where the border should be rendered.</param>
		/// <param name="r">Rectangle that defines the border's area.</param>
		public virtual void Render(Graphics g, Rectangle r)
		{
			// convenience
			int w = r.Width;
			int h = r.Height;
			// A null brush means nothing is drawn, though the insets still take up space in
			// InnerRect.
			if (this._brush == null || w <= 0 || h <= 0)
				return;

			// make sure insets are within bounds
			Margins m = GetInsets();
			// Each inset is clamped to the rectangle size; for example a 10-pixel side on a
			// 6-pixel-wide rectangle fills only 6.
			if (m.Left > w)		m.Left = w;
			if (m.Right > w)	m.Right = w;
			if (m.Top > h)		m.Top = h;
			if (m.Bottom > h)	m.Bottom = h;

			// draw border sides
			if (m.Left > 0)
				g.FillRectangle(this._brush, r.X, r.Y, m.Left, r.Height);
			// Sides may overlap at the corners; a solid brush paints them the same, so the order
			// does not matter.
			if (m.Top > 0)
				g.FillRectangle(this._brush, r.X, r.Y, r.Width, m.Top);
			if (m.Right > 0)
				g.FillRectangle(this._brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
			if (m.Bottom > 0)
				g.FillRectangle(this._brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
		}
		#endregion
	}

	/// <summary>Border that doesn't paint anything (useful to create space).</summary>
	internal class BorderEmpty : Border
	{
		internal BorderEmpty()
		{
		}
		internal BorderEmpty(int thickness)
		{
			// There is no brush, so Render returns at once and only the space is reserved.
			this._insets = new Margins(thickness, thickness, thickness, thickness);
		}
		internal BorderEmpty(int left, int right, int top, int bottom)
		{
			this._insets = new Margins(left, right, top, bottom);
		}
	 
	}

	/// <summary>Base class for borders composed by more than one basic border.</summary>
	internal class BorderCompound : Border
	{
		#region fields

		internal Border _outer, _inner;

		#endregion

		#region ** initializing

		// protected for subclasses, but don't force users to call and assign borders 
		// (we have an overload for that purpose)
		protected BorderCompound()
		{
		}

		// use this constructor to build a border composed of two nested borders
		internal BorderCompound(Border outer, Border inner)
		{
			this._outer = outer;
			this._inner = inner;
		}
		
		#endregion
		
		internal void AddOuter(Border b)
		{
			// A new outer border wraps the existing one and is painted outside it.
			this._outer = (this._outer == null) ? b : new BorderCompound(b, this._outer);
		}
 
		internal void AddInner(Border b)
		{
			// A new inner border nests inside the existing inner chain and is painted innermost.
			this._inner = (this._inner == null) ? b : new BorderCompound(this._inner, b);
		}
		#region ** object model

		// get insets as the sum of the two borders
		public override Margins GetInsets()
		{
			// Total thickness is the sum of both parts; for example outer 1 plus inner 2 gives 3
			// on each side.
			Margins om = this._outer.GetInsets();
			Margins _im = this._inner.GetInsets();
			return new Margins(
				om.Left + _im.Left, 
				om.Right + _im.Right, 
				om.Top + _im.Top, 
				om.Bottom + _im.Bottom);
		}

		// render border
		public override void Render(Graphics g, Rectangle r)
		{
			// render outer border over full rectangle
			this._outer.Render(g, r);

			// render inner border over inner rectangle
			r = this._outer.InnerRect(r);
			// The inner border is drawn inside the outer border's insets, never over them.
			this._inner.Render(g, r);
		}

		#endregion
	}

	/// <summary>Compound border that shows a raised region.</summary>
	internal class BorderRaised : BorderCompound
	{
		internal BorderRaised()
		{
			// The dark right and bottom edges go outside and the light left and top edges inside,
			// which makes the region look raised.
			this._outer = new Border(SystemColors.ControlDark, 0, 1, 0, 1);
			this._inner = new Border(SystemColors.ControlLightLight, 1, 0, 1, 0);
		}
		internal BorderRaised(int horz, int vert)
		{
			// The argument order is left, right, top, bottom, so vert sets the left and right
			// sides and horz the top and bottom.
			this._outer = new Border(SystemColors.ControlDark, 0, vert, 0, horz);
			this._inner = new Border(SystemColors.ControlLightLight, vert, 0, horz, 0);
		}
	}

	/// <summary>Compound border that shows an inset region.</summary>
	internal class BorderInset : BorderCompound
	{
		internal BorderInset()
		{
			// Light and dark are swapped compared with BorderRaised to give a sunken look.
			this._outer = new Border(SystemColors.ControlLightLight, 0, 1, 0, 1);
			this._inner = new Border(SystemColors.ControlDark, 1, 0, 1, 0);
		}
		internal BorderInset(int horz, int vert)
		{
			this._outer = new Border(SystemColors.ControlLightLight, 0, vert, 0, horz);
			this._inner = new Border(SystemColors.ControlDark, vert, 0, horz, 0);
		}
	}
	
	/// <summary>Compound border that shows a grooved line.</summary>
	internal class BorderGroove : BorderCompound
	{
		internal BorderGroove()
		{
			// Inset outside and raised inside make a groove; BorderFillet reverses the two to make
			// a ridge.
			this._outer = new BorderInset();
			this._inner = new BorderRaised();
		}
		internal BorderGroove(int horz, int vert)
		{
			this._outer = new BorderInset(horz, vert);
			this._inner = new BorderRaised(horz, vert);
		}
	}
	
	/// <summary>Compound border that shows a raised region with an inset border.</summary>
	internal class BorderFillet : BorderCompound
	{
		internal BorderFillet()
		{
			this._outer = new BorderRaised();
			this._inner = new BorderInset();
		}
		internal BorderFillet(int horz, int vert)
		{
			this._outer = new BorderRaised(horz, vert);
			this._inner = new BorderInset(horz, vert);
		}
	}
	
	/// <summary>Compound border that shows several concentric lines.</summary>
	internal class BorderMulti : BorderCompound
	{
		#region object model

		protected BorderMulti()
		{
		}
		internal BorderMulti(Color color, int levels, int thickness)
		{
			BuildMultiBorder(color, levels, thickness, thickness);
		}
		internal BorderMulti(Color color, int levels, int thickness, int spacing)
		{
			BuildMultiBorder(color, levels, thickness, spacing);
		}
		internal BorderMulti(Color color, int[] thickness)
		{
			// The first value is the outer line, then spacer and line values alternate. With an
			// even length the last value is ignored; for example {1,2,1,3} uses only the first
			// three.
			if (thickness.Length < 3)
				throw new ArgumentException("BorderMulti needs an array with at least three values.");

			// use first value as border thickness
			this._outer = new Border(color, thickness[0]);

			//  prepare to alternate between spacers and lines
			for (int i = 1; i < thickness.Length-1; i += 2)
			{
				// build this pair of inner elements (first spacer, then line)
				AddInner(new BorderEmpty(thickness[i]));
				AddInner(new Border(color, thickness[i+1]));
			}
		}
		protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
		{
			// Levels counts lines: 2 gives line, spacer, line, and each extra level adds a spacer
			// and a line.
			if (levels < 2)
				throw new ArgumentException("BorderMulti needs at least two levels");

			// first line is the border
			this._outer = new Border(color, thickness);

			//  prepare to alternate between spacers and lines
			while (levels > 1)
			{
				levels--;

				// build this pair of inner elements (first spacer, then line)
				AddInner(new BorderEmpty(spacing));
				AddInner(new Border(color, thickness));
			}
		}
		#endregion
	}

	/// <summary>Compound border that shows a double line.</summary>
	internal class BorderDouble : BorderMulti
	{
		internal BorderDouble(Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness);
		}
		internal BorderDouble(Color color, int thickness, int spacing)
		{
			BuildMultiBorder(color, 2, thickness, spacing);
		}
	}

	/// <summary>Border that uses a pen to draw a rectangle.</summary>
	internal class BorderPen : Border
	{
		#region fields
		
		internal Pen _pen;

		#endregion

		#region object model

		protected BorderPen()
		{
		}
		public BorderPen(Pen pen)
		{
			Pen = pen;
		}
		public Pen Pen
		{
			get { return this._pen; }
			set 
			{ 
				this._pen = value;
				// The pen width is truncated to whole pixels for the insets; for example a 2.5
				// width reserves 2 on each side.
				int t = (int)this._pen.Width;
				this._insets = new Margins(t, t, t, t);
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// convenience
			bool odd = (this._insets.Left % 2) != 0;
			// A pen stroke is centred on the rectangle edge, so the rectangle is moved in by half
			// the width to keep the stroke inside.
			int ins = this._insets.Left / 2;

			// inflate rectangle
			r.Inflate(-ins, -ins);
			// With an odd width the half is rounded down, so one more pixel is removed from the
			// width and height to keep the right and bottom edges inside.
			if (odd)
			{
				r.Height -= 1;
				r.Width -= 1;
			}

			// draw the border
			if (r.Width > 0 && r.Height > 0)
				g.DrawRectangle(this._pen, r);
		}

		#endregion
	}

	/// <summary>Pre-defined border that uses a dashed pen to draw a rectangle.</summary>
	internal class BorderDashed : BorderPen
	{
		#region object model

		public BorderDashed(Color color, float thickness)
		{
			this.Pen = new Pen(color, thickness);
		}
		public BorderDashed(Color color, float thickness, DashStyle style)
		{
			this.Pen = new Pen(color, thickness);
			// Setting DashStyle before DashPattern matters, because assigning a DashPattern
			// switches the pen to a custom dash style.
			this.Pen.DashStyle = style;

			// custom styles require pattern
			switch (style)
			{
				case DashStyle.DashDot:
					// Pattern values are multiples of the pen width, so the dashes grow with the
					// thickness.
					this.Pen.DashPattern = new float[]{8f, 8f, 1, 8f};
					break;
				case DashStyle.DashDotDot:
					this.Pen.DashPattern = new float[]{8f, 8f, 1, 8f, 1, 8f};
					break;
				case DashStyle.Dot:
					this.Pen.DashPattern = new float[]{1, 6f};
					break;
				case DashStyle.Dash:
					this.Pen.DashPattern = new float[]{8f, 8f};
					break;
			}
		}

		#endregion
	}
	#endregion

}
