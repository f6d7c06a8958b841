namespace C1.Win.C1List.Styles.Borders {
	using System.Drawing;

	internal class BorderRaisedBevel : BorderCompound { 

		/// <summary>
		/// Constructor.
		/// </summary>
		public BorderRaisedBevel() { 
			m_borderType = BorderTypeEnum.RaisedBevel;
		}

		/// <summary>
		///  Constructor.
		/// </summary>
		public BorderRaisedBevel(Color color, int left, int right, int top, int bottom) {
			m_Brush=new SolidBrush(color);
			Color light=Color.Empty, dark=Color.Empty;
			getLightAndDark(color, out light, out dark);
			// Dark goes on the right and bottom, light on the left and top, which makes the cell
			// look raised.
			m_Outer = new BorderBevel(dark, 0, right, 0, bottom);
			m_Inner = new BorderBevel(light, left, 0, top, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}
		/// <summary>
		///  Constructor.
		/// </summary>
		public BorderRaisedBevel(Color color, int thickness) {
			m_Brush=new SolidBrush(color);
			Color light=Color.Empty, dark=Color.Empty;
			getLightAndDark(color, out light, out dark);
			m_Outer = new BorderBevel(dark, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(light, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.RaisedBevel;
		}

		/// <summary>
		/// Clamps a channel sum to 0..255 so Color.FromArgb does not throw when the adjustment
		/// overflows.
		/// </summary>
		private int _adjustColorByte(int b){
			return (b<0) ? 0 : ((b>255)? 255 : b);
		}

		private Color _adjustedColor(Color c, int adjustment){

			Color d = Color.FromArgb(c.A, _adjustColorByte(c.R + adjustment), _adjustColorByte(c.G + adjustment), _adjustColorByte(c.B + adjustment));
			return d;
		}

		/// <summary>
		/// Given a color, gets the light and dark versions.
		/// </summary>
		/// <param name="c">original color</param>
		/// <param name="light">returns lighter version of c (for bevel)</param>
		/// <param name="dark">returns darker version of c (for bevel)</param>
		protected void getLightAndDark(Color c, out Color light, out Color dark){
			// An empty colour falls back to system colours; otherwise each channel moves by 96,
			// e.g. (100,150,200) gives light (196,246,255) and dark (4,54,104). Alpha is kept.
			light = c == Color.Empty ? SystemColors.ControlLightLight : _adjustedColor(c, 96);
			dark = c == Color.Empty ? SystemColors.ControlDark : _adjustedColor(c, -96);
		}

		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r) {
			// Outer is drawn before inner, so the inner light or dark strips win at the shared
			// corners.
			m_Outer.Render(g, r);
			m_Inner.Render(g, r);
		}
	}
}
