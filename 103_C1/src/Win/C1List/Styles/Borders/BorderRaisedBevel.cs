/*
 * Raised bevelled frame built from two BorderBevel parts, a darkened shade on the right and bottom
 * and a lightened shade on the left and top. Render draws both parts on the same rectangle rather
 * than nesting them, because each part covers only its own sides. The border's own brush keeps the
 * base color, so GetColor returns that color rather than either shade.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	[CLSCompliant(false)] 
	internal class BorderRaisedBevel : BorderCompound
	{
		public BorderRaisedBevel()
		{
			m_borderType = BorderTypeEnum.RaisedBevel;
		}
		public BorderRaisedBevel(Color color, int left, int right, int top, int bottom)
		{
			m_Brush = new SolidBrush(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			m_Outer = new BorderBevel(dark, 0, right, 0, bottom);
			m_Inner = new BorderBevel(light, left, 0, top, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}

		public BorderRaisedBevel(Color color, int thickness)
		{
			m_Brush = new SolidBrush(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			m_Outer = new BorderBevel(dark, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(light, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}
		internal override void SetColor(Color color)
		{
			base.SetColor(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			m_Outer.SetColor(dark);
			m_Inner.SetColor(light);
		}


		private int _adjustColorByte(int b)
		{
			if(b < 0)
				return 0;
			if(b > 255)
				return 255;

			return b;
		}
		private Color _adjustedColor(Color c, int adjustment)
		{
			Color c_adjusted = Color.FromArgb(
				(int) c.A,
				_adjustColorByte(c.R + adjustment),
				_adjustColorByte(c.G + adjustment),
				_adjustColorByte(c.B + adjustment));

			return c_adjusted;
		}
		protected void getLightAndDark(Color c, out Color light, out Color dark)
		{
			// Each channel moves by 96 and is clamped to 0..255, with alpha kept; for example,
			// (200,100,50) gives light (255,196,146) and dark (104,4,0). An empty color uses the
			// system colors instead.
			light = (c == Color.Empty) ? SystemColors.ControlLightLight : _adjustedColor(c, 96);
			dark = (c == Color.Empty) ? System.Drawing.SystemColors.ControlDark : _adjustedColor(c, -96);
		}

		public override void Render(Graphics g, Rectangle r)
		{
			m_Outer.Render(g, r);
			m_Inner.Render(g, r);
		}
	}
}
