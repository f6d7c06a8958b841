/*
 * Holds a grid line's color and style and paints it as a vertical line on a cell's right edge
 * (left when right-to-left) or a horizontal line on its bottom edge. The pixel width is not set
 * directly but derived from the style. Setting Color or Style raises LineChanged. Raised and Inset
 * draw two adjacent one-pixel lines, one in the nearest displayable color and one lightened from
 * it, in opposite order.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// <para>The <see cref="GridLines"/> defines the lines drawn within a <see cref="C1List"/> control.</para>
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class GridLines
	{
		internal delegate void LineStyleEventHandler(object sender, System.EventArgs e);

		internal event LineStyleEventHandler LineChanged;

		// Raise this event
		private void OnLineChanged() 
		{
			if (LineChanged != null)
				LineChanged(this, new System.EventArgs());
		}

		private Color color = System.Drawing.Color.DarkGray;
		private int w = 1;
		private LineStyleEnum lineStyle = LineStyleEnum.Single;

		/// <summary>
		/// Constructor
		/// </summary>
		public GridLines()
		{
		}

		/// <summary>
		/// Copies the derived width along with the style, so the copy needs no Style assignment to
		/// match.
		/// </summary>
		internal GridLines(GridLines other)
		{
			color = other.color;
			lineStyle = other.lineStyle;
			w = other.w;
		}

		public static bool operator == (GridLines a, GridLines b)
		{		
			// Two null references are equal and a single null is not; otherwise color, style and
			// width must all match.
			if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
				return true;
			else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
				return false;
			else
				return (a.Color == b.Color) && (a.Style == b.Style) && (a.Width == b.Width);
		}

		public static bool operator != (GridLines a, GridLines b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Override the ToString.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Override the GetHashCode function.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode () + Color.GetHashCode () + Style.GetHashCode () + Width.GetHashCode ();
		}

		/// <summary>
		/// Override the Equals function.
		/// </summary>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// The null comparison below goes through the overloaded operator, which handles null.
			GridLines other = (GridLines) obj;

			if (other == null)
				return false;

			if (! this.Color.Equals (other.Color))
				return false;

			if (! this.Style.Equals (other.Style))
				return false;

			return (this.Width.Equals (other.Width));
		}

		internal int Width
		{
			get { return w; }
		}

		/// <summary>
		/// Sets or retrieves the color of the line.
		/// </summary>
		[DefaultValue(typeof(Color), "DarkGray")]
        [C1.Win.C1List.Localization.C1Description("GridLines.Color", "Sets or retrieves the color of the line.")]
		public Color Color
		{
			get { return color;}
			set { color = value; OnLineChanged(); }
		}

		/// <summary>
		///  Sets or retrieves the style of the line.
		/// </summary>
        [C1.Win.C1List.Localization.C1Description("GridLines.Style", "Sets or retrieves the style of the line.")]
		public LineStyleEnum Style
		{
			get { return lineStyle;}
			set 
			{
                lineStyle = value;
				// Width per style: None 0, Single 1, Raised and Inset 2, Double 3 (two one-pixel
				// lines with a one-pixel gap). Any other value keeps the previous width.
				switch (lineStyle)
				{
					case LineStyleEnum.None: w = 0; break;
					case LineStyleEnum.Single: w = 1; break;
					case LineStyleEnum.Double: w = 3; break;
					case LineStyleEnum.Raised: w = 2; break;
					case LineStyleEnum.Inset: w = 2; break;
				}
				OnLineChanged(); 
			}
		}



		/// <summary>
		/// Adds 128 to each nonzero channel, capped at 255, while zero channels stay zero: (0, 100,
		/// 200) becomes (0, 228, 255) and DarkGray's (169, 169, 169) becomes white. The lightened
		/// pen is built with FromArgb(r, g, b) and so is fully opaque.
		/// </summary>
		private void gen3dColors(Color c, out Pen outer, out Pen inner)
		{
			int r = c.R, b = c.B, g = c.G;

			if (r != 0)	if ((r += 128) > 255) r = 255;
			if (g != 0)	if ((g += 128) > 255) g = 255;
			if (b != 0)	if ((b += 128) > 255) b = 255;

			outer = new System.Drawing.Pen (c, 1.0f);
			inner = new System.Drawing.Pen (System.Drawing.Color.FromArgb (r, g, b), 1.0f);
		}

		internal void DrawVerticalLine(Graphics g, Rectangle r, bool rightToLeft)
		{
			if (lineStyle == LineStyleEnum.None)
				return;

			// The second line of the two-line styles steps from this edge toward the cell's
			// inside: left in left-to-right layout, right in right-to-left.
			int xpos = !rightToLeft ? r.Right : r.Left;

			switch (Style)
			{
				case LineStyleEnum.Single:
					Pen pn = new System.Drawing.Pen (Color, 1.0f);
					g.DrawLine (pn, xpos, r.Top, xpos, r.Bottom);
					pn.Dispose ();
					break;
				case LineStyleEnum.Double:
					pn = new System.Drawing.Pen (Color, 1.0f);
					g.DrawLine (pn, xpos, r.Top, xpos, r.Bottom);
					// Two pixels inward, so both lines fit in the three-pixel width set by Style.
					if (rightToLeft)
						xpos += 2;
					else
						xpos -= 2;					
					g.DrawLine (pn, xpos, r.Top, xpos, r.Bottom);
					pn.Dispose ();
					break;
				case LineStyleEnum.Raised:
					Color c = g.GetNearestColor (Color);
					Pen inner, outer;
					gen3dColors (c, out outer, out inner);
					
					g.DrawLine (inner, xpos, r.Top, xpos, r.Bottom);
					if (rightToLeft)
						xpos += 1;
					else
						xpos -= 1;
					g.DrawLine (outer, xpos, r.Top, xpos, r.Bottom);

					inner.Dispose ();
					outer.Dispose ();
					break;
				case LineStyleEnum.Inset:
					c = g.GetNearestColor (Color);
					// The out arguments are swapped against Raised, so the given color lies on the
					// edge and the lightened one inside.
					gen3dColors (c, out inner, out outer);
					
					g.DrawLine (inner, xpos, r.Top, xpos, r.Bottom);
					if (rightToLeft)
						xpos += 1;
					else
						xpos -= 1;
					g.DrawLine (outer, xpos, r.Top, xpos, r.Bottom);

					inner.Dispose ();
					outer.Dispose ();
					break;
			}
		}

		internal void DrawHorizontalLine(Graphics g, Rectangle r)
		{
			if (lineStyle == LineStyleEnum.None)
				return;

			switch (Style)
			{
				case LineStyleEnum.Single:
					Pen pn = new System.Drawing.Pen (Color, 1.0f);
					g.DrawLine (pn, r.Left, r.Bottom, r.Right, r.Bottom);
					pn.Dispose ();
					break;
				case LineStyleEnum.Double:
					pn = new Pen (Color, 1.0f);
					g.DrawLine (pn, r.Left, r.Bottom, r.Right, r.Bottom);
					// r is a copy, so shrinking Height only moves Bottom up by two for the second
					// line; the caller's rectangle is unchanged.
					r.Height -= 2;
					g.DrawLine (pn, r.Left, r.Bottom, r.Right, r.Bottom);
					pn.Dispose ();
					break;
				case LineStyleEnum.Raised:
					Color c = g.GetNearestColor (Color);
					Pen inner, outer;
					gen3dColors (c, out outer, out inner);
					g.DrawLine (inner, r.Left, r.Bottom, r.Right, r.Bottom);

					r.Height--;
			
					g.DrawLine (outer, r.Left, r.Bottom, r.Right, r.Bottom);
					break;
				case LineStyleEnum.Inset:
					c = g.GetNearestColor (Color);
					// Same pens as Raised, drawn in reverse order: the given color on the bottom
					// edge and the lightened one a pixel above.
					gen3dColors (c, out outer, out inner);
					g.DrawLine (outer, r.Left, r.Bottom, r.Right, r.Bottom);
					r.Height--;
					g.DrawLine (inner, r.Left, r.Bottom, r.Right, r.Bottom);
					break;
			}
		}
	}
}
