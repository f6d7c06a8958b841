using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.TalleRen.Util;

namespace C1.Win.TalleRen.Util.Styles
{
	#region CellBorder
	/// <summary>
	/// Defines a border whose edges are filled with a brush.
	/// </summary>
	internal class CellBorder
	{
		/// <summary>
		/// The brush used to fill the border.
		/// </summary>
		internal Brush fill;

		/// <summary>
		/// The thickness of each edge of the border.
		/// </summary>
		internal Margins margins = new Margins(0, 0, 0, 0);

		//--------------------------------------------------------------------
		internal CellBorder()
		{
		}

		//--------------------------------------------------------------------
		internal CellBorder(Brush brush, int thickness)
		{
			fill = brush;
			margins = new Margins(thickness, thickness, thickness, thickness);
		}

		//--------------------------------------------------------------------
		internal CellBorder(Brush brush, int left, int right, int top, int bottom)
		{
			fill = brush;
			margins = new Margins(left, right, top, bottom);
		}

		//--------------------------------------------------------------------
		internal CellBorder(Color color, int thickness)
		{
			fill = new SolidBrush(color);
			margins = new Margins(thickness, thickness, thickness, thickness);
		}

		//--------------------------------------------------------------------
		internal CellBorder(Color color, int left, int right, int top, int bottom)
		{
			fill = new SolidBrush(color);
			margins = new Margins(left, right, top, bottom);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Gets the rectangle inside the border.
		/// </summary>
		internal Rectangle GetInnerRectangle(Rectangle rc)
		{
			Margins m = this.GetMargins();
			return StyleContext.ApplyMargins(rc, m);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Gets a copy of the border thickness on each edge.
		/// </summary>
		public virtual Margins GetMargins()
		{
			// A clone is returned so callers such as Draw can clamp the values without changing
			// the stored margins.
			return (Margins)margins.Clone();
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Renders the border onto the given graphics using the given rectangle as a boundary.
		/// </summary>
		public virtual void Draw(Graphics graphics, Rectangle rc)
		{
			int width = rc.Width;
			int height = rc.Height;
			// A missing brush or an empty rectangle draws nothing.
			if (fill == null || width <= 0 || height <= 0)
				return;

			Margins m = this.GetMargins();
			// Each edge is clamped to the rectangle so fills stay inside it; for example, a left
			// margin of 10 on a rectangle 6 wide becomes 6.
			if (m.Left > width)
				m.Left = width;
			if (m.Right > width)
				m.Right = width;
			if (m.Top > height)
				m.Top = height;
			if (m.Bottom > height)
				m.Bottom = height;

			// Left and right edges span the full height and top and bottom edges span the full
			// width, so each corner is filled by two edges.
			if (m.Left > 0)
				graphics.FillRectangle(fill, rc.X, rc.Y, m.Left, rc.Height);
			if (m.Top > 0)
				graphics.FillRectangle(fill, rc.X, rc.Y, rc.Width, m.Top);
			if (m.Right > 0)
				graphics.FillRectangle(fill, rc.X + rc.Width - m.Right, rc.Y, m.Right, rc.Height);
			if (m.Bottom > 0)
				graphics.FillRectangle(fill, rc.X, rc.Y + rc.Height - m.Bottom, rc.Width, m.Bottom);
		}
	}
	#endregion

	#region BorderStyle2
    /// <summary>
    /// Defines a border with solid lines. (no dotted lines)
    /// </summary>
    internal class BorderStyle2 : CellBorder 
	{
		/// <summary>
		/// The pen to use for this border.
		/// </summary>
		internal Pen pen;

		//--------------------------------------------------------------------
		/// <summary>
		/// Creates a new instance of a <see cref="BorderStyle2"/>.
		/// </summary>
		protected BorderStyle2()
		{
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Creates a new instance of a <see cref="BorderStyle2"/>.
		/// </summary>
		public BorderStyle2(Pen p)
		{
			// The pen must not be null, because the setter reads its width.
			this.BorderPen = p;
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the pen used to create the border.
		/// </summary>
		public Pen BorderPen
		{
			get
			{
				return this.pen;
			}
			set
			{
				this.pen = value;
				// The width is truncated, so 2.7 becomes 2, and a negative width becomes 0. All
				// four margins equal this width, which keeps GetInnerRectangle clear of the line.
				int thickness = (int)this.pen.Width;
				if (thickness < 0)
					thickness = 0;
				this.margins = new Margins(thickness, thickness, thickness, thickness);
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Renders the border onto the given graphics using the given rectangle as a boundary.
		/// </summary>
		public override void Draw(Graphics graphics, Rectangle rc)
		{
			// The stroke is centered on the outline, so the rectangle is inset by half the width
			// to keep it inside rc. Only the left margin is checked because the setter makes all
			// four equal. For an odd width such as 3, the inset is 1 on each side and the size
			// shrinks by one more, because DrawRectangle covers an extra pixel on the right and
			// bottom.
			if (this.margins.Left != 0)
			{
				int t = this.margins.Left / 2;
				rc.Inflate(-t, -t);
				if (this.margins.Left % 2 != 0)
				{
					rc.Height -= 1;
					rc.Width -= 1;
				}
			}

			// Nothing is drawn when the inset collapses the rectangle.
			if (rc.Width > 0 && rc.Height > 0)
				graphics.DrawRectangle(this.pen, rc);
		}
	}

    #endregion

    #region ColorBorderStyle

    /// <summary>
    /// Defines a border with simple lines.
    /// </summary>
    internal class ColorBorderStyle : BorderStyle2
	{
		//--------------------------------------------------------------------
        public ColorBorderStyle(Color color, float thickness)
		{
			this.BorderPen = new Pen(color, thickness);
		}
	}
	#endregion

    #region EventArgs

    /// <summary>
    /// Contains information about <see cref="Style"/> events.
    /// </summary>
    /// <remarks>
    /// This class provides information in events when style contents
    /// change. For example, when you change a background color or
    /// text alignment
    /// </remarks>
	internal class StyleEventArgs : EventArgs
	{
		internal readonly Style Value;

		/// <summary>
		/// Initializes a new instance of <see cref="StyleEventArgs"/> with the specified <see cref="Style"/> object.
		/// </summary>
		/// <param name="style"></param>
		internal StyleEventArgs(Style style)
		{
			this.Value = style;
		}
	}
    #endregion
}
