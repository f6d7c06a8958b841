/*
 * Paints mitred and beveled borders around a rectangle. MitredBorder fills each side that has a
 * nonzero width as a four-point polygon whose ends slant inward, so that neighbouring sides meet
 * on a diagonal at the corners. RaisedBevelBorder and InsetBevelBorder each combine two
 * MitredBorders. One covers only the right and bottom sides and the other only the left and top
 * sides, and they are coloured with a lightened and a darkened copy of the base colour. Which pair
 * of sides gets the light colour decides whether the edge looks raised or sunken.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Styles.Borders
{
	#region MitredBorder
	// none bevel of each side
	internal class MitredBorder : BorderBase
	{
		public MitredBorder(Color color, int thickness) : base(color, thickness)
		{

		}
		public MitredBorder(Color color, int left, int right, int top, int bottom) : base(color, left, right, top, bottom)
		{

		}
		/// <summary>
		/// Side widths come from GetMargins, and each side is drawn with the same brush. A side
		/// whose margin is 0 is skipped, so that side is left unpainted.
		/// </summary>
		public override void Paint(Graphics g, Rectangle bounds)
		{
			int nWidth = bounds.Width;
			int nHeight = bounds.Height;
			if (brush == null || nWidth <= 0 || nHeight <= 0)
				return;

			// Each margin is clamped to the rectangle's width or height so a side never reaches
			// past the opposite edge.
			Margins rcMargins = GetMargins();
			if (rcMargins.Left > nWidth)
				rcMargins.Left = nWidth;
			if (rcMargins.Right > nWidth)
				rcMargins.Right = nWidth;
			if (rcMargins.Top > nHeight)
				rcMargins.Top = nHeight;
			if (rcMargins.Bottom > nHeight)
				rcMargins.Bottom = nHeight;

			// The array is reused for each side; every filled side overwrites all four points
			// before FillPolygon.
			Point[] ptPath = new Point[4];
			int thick = 0;
			if (rcMargins.Left > 0)
			{
				thick = rcMargins.Left;
				ptPath[0].X = bounds.Left;
				ptPath[0].Y = bounds.Top;
				ptPath[1].X = ptPath[0].X + thick;
				// The inner end of the slant uses the top margin when there is one, and otherwise
				// the side's own thickness, which gives a 45-degree cut. Example: bounds
				// (0,0,20,10) with left 4, top 2 and bottom 0 gives the points (0,0), (4,2), (4,6)
				// and (0,10).
				ptPath[1].Y = ptPath[0].Y + (rcMargins.Top > 0 ? rcMargins.Top : thick);
				ptPath[2].X = ptPath[1].X;
				ptPath[2].Y = bounds.Bottom - (rcMargins.Bottom > 0 ? rcMargins.Bottom : thick);
				ptPath[3].X = ptPath[0].X; 
				ptPath[3].Y = bounds.Bottom;
				g.FillPolygon(brush, ptPath);
			}

			if (rcMargins.Top > 0)
			{
				thick = rcMargins.Top;
				ptPath[0].X = bounds.Left;
				ptPath[0].Y = bounds.Top;
				// This mirrors the left side, measured horizontally: the ends are inset by the
				// left and right margins, or by the top thickness where a margin is 0.
				ptPath[1].X = ptPath[0].X + (rcMargins.Left > 0 ? rcMargins.Left : thick);
				ptPath[1].Y = ptPath[0].Y + thick;
				ptPath[2].X = bounds.Right - (rcMargins.Right > 0 ? rcMargins.Right : thick);
				ptPath[2].Y = ptPath[1].Y;
				ptPath[3].X = bounds.Right; 
				ptPath[3].Y = ptPath[0].Y;
				g.FillPolygon(brush, ptPath);
			}

			if (rcMargins.Right > 0)
			{
				thick = rcMargins.Right;
				ptPath[0].X = bounds.Right;
				ptPath[0].Y = bounds.Top;
				ptPath[1].X = ptPath[0].X - thick;
				ptPath[1].Y = ptPath[0].Y + (rcMargins.Top > 0 ? rcMargins.Top : thick);
				ptPath[2].X = ptPath[1].X;
				ptPath[2].Y = bounds.Bottom - (rcMargins.Bottom > 0 ? rcMargins.Bottom : thick);
				ptPath[3].X = ptPath[0].X; 
				ptPath[3].Y = bounds.Bottom;
				g.FillPolygon(brush, ptPath);
			}

			if (rcMargins.Bottom > 0)
			{
				thick = rcMargins.Bottom;
				ptPath[0].X = bounds.Left;
				ptPath[0].Y = bounds.Bottom;
				ptPath[1].X = ptPath[0].X + (rcMargins.Left > 0 ? rcMargins.Left : thick);
				ptPath[1].Y = ptPath[0].Y - thick;
				ptPath[2].X = bounds.Right - (rcMargins.Right > 0 ? rcMargins.Right : thick);
				ptPath[2].Y = ptPath[1].Y;
				ptPath[3].X = bounds.Right; 
				ptPath[3].Y = ptPath[0].Y;
				g.FillPolygon(brush, ptPath);
			}
			return;
		}
	}

	// all sides bevel
	internal class RaisedBevelBorder : CompositeBorder
	{
		public RaisedBevelBorder() : base()
		{
			borderType = BorderTypeEnum.RaisedBevel;
		}
		public RaisedBevelBorder(Color color, int left, int right, int top, int bottom) : base()
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			// The dark colour goes on the right and bottom and the light colour on the left and
			// top, which makes the area look lit from the top-left and so raised.
			outerBorder = new MitredBorder(dcolor, 0, right, 0, bottom);
			innerBorder = new MitredBorder(lcolor, left, 0, top, 0);
			borderType = BorderTypeEnum.RaisedBevel;
		}
		public RaisedBevelBorder(Color color, int thickness) : base()
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			outerBorder = new MitredBorder(dcolor, 0, thickness, 0, thickness);
			innerBorder = new MitredBorder(lcolor, thickness, 0, thickness, 0);
			borderType = BorderTypeEnum.RaisedBevel;
		}
		/// <summary>
		/// Keeps a channel in 0..255 so that brightening or darkening cannot overflow
		/// Color.FromArgb.
		/// </summary>
		private int _ClampColor(int n)
		{
			if (n >= 0)
			{
				if (n <= 255)
					return n;
				else return 255;
			}
			else return 0;
		}
		private Color BrightnessColor(Color color, int bright)
		{
			// Adds the same offset to R, G and B and keeps alpha. For example, (200,100,30) plus
			// 96 gives (255,196,126).
			Color c = Color.FromArgb(color.A, _ClampColor(color.R + bright), _ClampColor(color.G + bright), _ClampColor(color.B + bright));
			return c;
		}
		
		protected void GetBevelColors( Color color, out Color pLightClr, out Color pDarkClr )
		{
			pLightClr = Color.Empty;
			pDarkClr = Color.Empty;

			// Color.Empty has no usable channels, so the system control colours are used instead
			// of the ±96 shift.
			pLightClr = (color == Color.Empty ? SystemColors.ControlLightLight : BrightnessColor(color, 96));
			pDarkClr = (color == Color.Empty ? SystemColors.ControlDark : BrightnessColor(color, (-96)));
		}
		/// <summary>
		/// The right/bottom border is drawn first and the left/top border second, so wherever the
		/// two overlap, the left/top colour is the one that shows.
		/// </summary>
		public override void Paint(Graphics g, Rectangle bounds)
		{
			outerBorder.Paint(g, bounds);
			innerBorder.Paint(g, bounds);
		}
		/// <summary>
		/// Recomputes both derived colours so the two halves stay a light/dark pair of the new base
		/// colour.
		/// </summary>
		protected internal override void SetColor(Color color)
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			outerBorder.SetColor(dcolor);
			innerBorder.SetColor(lcolor);
		}
	}

	// all sides bevel
	internal class InsetBevelBorder : RaisedBevelBorder
	{
		public InsetBevelBorder(Color color, int left, int right, int top, int bottom) : base()
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			// This is the reverse of RaisedBevelBorder: light on the right and bottom, dark on the
			// left and top, so the area looks sunken.
			outerBorder = new MitredBorder(lcolor, 0, right, 0, bottom);
			innerBorder = new MitredBorder(dcolor, left, 0, top, 0);
			borderType = BorderTypeEnum.InsetBevel;
		}
		public InsetBevelBorder(Color color, int thickness) : base()
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			outerBorder = new MitredBorder(lcolor, 0, thickness, 0, thickness);
			innerBorder = new MitredBorder(dcolor, thickness, 0, thickness, 0);
			borderType = BorderTypeEnum.InsetBevel;
		}
		protected internal override void SetColor(Color color)
		{
			brush = new SolidBrush(color);
			Color lcolor = Color.Empty, dcolor = Color.Empty;
			GetBevelColors(color, out lcolor, out dcolor);
			outerBorder.SetColor(lcolor);
			innerBorder.SetColor(dcolor);
		}
	}
	#endregion
}
