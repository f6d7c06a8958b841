/*
 * Describes a grid line by style, color and pixel width, and draws it along a cell rectangle's
 * right edge (left in right-to-left layout) or its bottom edge. Setting Style also sets the width,
 * and setting Style or Color raises LineChanged. Raised and Inset pair the display's nearest match
 * to Color with a brightened copy from GetPens, and each draw disposes the pens it creates before
 * returning.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1List.Util
{
	[TypeConverter(typeof(GenericTypeConverter))]
	public class GridLines
	{
		internal delegate void LineStyleEventHandler(object sender, EventArgs e);
		/// <summary>
		/// Raised on every Color or Style assignment, even when the value is unchanged; the copy
		/// constructor does not raise it.
		/// </summary>
		internal event LineStyleEventHandler LineChanged;

		private void OnChanged()
		{
			if(LineChanged != null)
				LineChanged(this, new EventArgs());
		}

		private LineStyleEnum m_style = LineStyleEnum.Single;
		private Color m_color = Color.DarkGray;
		/// <summary>
		/// Only the Style setter changes this, so a new instance is Single with width 1.
		/// </summary>
		private int m_width = 1;

		public GridLines()
		{
		}

		#region internals

		internal GridLines(GridLines other)
		{
			this.m_color = other.m_color;
			this.m_style = other.m_style;
			this.m_width = other.m_width;
		}

		/// <summary>
		/// Compares by value: two nulls are equal, one null is unequal, otherwise Color, Style and
		/// Width must all match.
		/// </summary>
		public static bool operator==(GridLines a, GridLines b)
		{
			if((object)a == null || (object)b == null)
				return (object)a == (object)b;
			return a.Color == b.Color && a.Style == b.Style && a.Width == b.Width;
		}

		public static bool operator!=(GridLines a, GridLines b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return "";
		}

		internal int Width { get { return this.m_width; } }

		#endregion

		#region public

		[DefaultValue(typeof(Color), "DarkGray")]
		[C1Description("Sets or retrieves the color of the line.")]
		public Color Color
		{
			get { return this.m_color; }
			set 
			{ 
				this.m_color = value;
				this.OnChanged();
			}
		}

		[C1Description("Sets or retrieves the style of the line.")]
		public LineStyleEnum Style
		{
			get
			{
				return this.m_style;
			}
			set 
			{
				this.m_style = value;
				switch(this.m_style)
				{
					case LineStyleEnum.None:
						this.m_width = 0;
						break;
					case LineStyleEnum.Single:
						this.m_width = 1;
						break;
					case LineStyleEnum.Double:
						this.m_width = 3;
						break;
					case LineStyleEnum.Raised:
					case LineStyleEnum.Inset:
						this.m_width = 2;
						break;
				}
				this.OnChanged();
			}
		}

		#endregion

		#region drawing

		/// <summary>
		/// penLight gets c itself and penDark a brightened copy: each nonzero channel gains 128,
		/// clamped at 255, and zero channels stay zero, so (64, 0, 200) gives (192, 0, 255).
		/// Callers pass their own penDark first, so at the call site penDark holds c and penLight
		/// the brightened color.
		/// </summary>
		private void GetPens(Color c, out Pen penLight, out Pen penDark)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			if(r != 0) if((r += 128) > 255) r = 255;
			if(g != 0) if((g += 128) > 255) g = 255;
			if(b != 0) if((b += 128) > 255) b = 255;

			penLight = new Pen(c, 1);
			penDark = new Pen(Color.FromArgb(r, g, b), 1);
		}

		internal void DrawVerticalLine(Graphics g, Rectangle r, bool rightToLeft)
		{
			if(this.m_style == LineStyleEnum.None) return;

			// Later lines step toward the cell interior, rightward in right-to-left layout and
			// leftward otherwise.
			int x = rightToLeft ? r.Left : r.Right;

			Pen  penLight, penDark;
			switch(this.Style)
			{
				case LineStyleEnum.Single:
					penDark = new Pen(this.Color, 1);
					g.DrawLine(penDark, x, r.Top, x, r.Bottom);
					penDark.Dispose();
					break;
				case LineStyleEnum.Double:
					penDark = new Pen(this.Color, 1);
					g.DrawLine(penDark, x, r.Top, x, r.Bottom);
					if(rightToLeft) x += 2; else x -= 2;
					g.DrawLine(penDark, x, r.Top, x, r.Bottom);
					penDark.Dispose();
					break;
				case LineStyleEnum.Raised:
					// Raised puts the brightened pen on the edge and the plain color one pixel
					// inside; Inset, below, reverses the order.
					this.GetPens(g.GetNearestColor(this.Color), out penDark, out penLight);
					g.DrawLine(penLight, x, r.Top, x, r.Bottom);
					if(rightToLeft) x += 1; else x -= 1;
					g.DrawLine(penDark, x, r.Top, x, r.Bottom);
					penDark.Dispose();
					penLight.Dispose();
					break;
				case LineStyleEnum.Inset:
					this.GetPens(g.GetNearestColor(this.Color), out penDark, out penLight);
					g.DrawLine(penDark, x, r.Top, x, r.Bottom);
					if( rightToLeft) x+=1; else x -= 1;
					g.DrawLine(penLight, x, r.Top, x, r.Bottom);
					penDark.Dispose();
					penLight.Dispose();
					break;
			}
		}

		internal void DrawHorizontalLine(Graphics g, Rectangle r)
		{
			if(this.m_style == LineStyleEnum.None) return;

			Pen penLight, penDark;
			switch(this.Style)
			{
				case LineStyleEnum.Single:
					penDark = new Pen(this.Color, 1);
					g.DrawLine(penDark, r.Left, r.Bottom, r.Right, r.Bottom);
					penDark.Dispose();
					break;
				case LineStyleEnum.Double:
					penDark = new Pen(this.Color, 1);
					g.DrawLine(penDark, r.Left, r.Bottom, r.Right, r.Bottom);
					// Shrinking Height moves r.Bottom up, so the second line lands 2 pixels above
					// the first; r is a struct copy, so the caller's rectangle is unchanged.
					r.Height -= 2;
					g.DrawLine(penDark, r.Left, r.Bottom, r.Right, r.Bottom);
					penDark.Dispose();
					break;
				case LineStyleEnum.Raised:
					// Same pen pairing as the vertical case, with the brightened line on the
					// bottom edge and the plain color one pixel above.
					this.GetPens(g.GetNearestColor(this.Color), out penDark, out penLight);
					g.DrawLine(penLight, r.Left, r.Bottom, r.Right, r.Bottom);
					r.Height -= 1;
					g.DrawLine(penDark, r.Left, r.Bottom, r.Right, r.Bottom);
					penDark.Dispose();
					penLight.Dispose();
					break;
				case LineStyleEnum.Inset:
					this.GetPens(g.GetNearestColor(this.Color), out penDark, out penLight);
					g.DrawLine(penDark, r.Left, r.Bottom, r.Right, r.Bottom);
					r.Height -= 1;
					g.DrawLine(penLight, r.Left, r.Bottom, r.Right, r.Bottom);
					penDark.Dispose();
					penLight.Dispose();
					break;
			}
		}
		#endregion
	}
}
