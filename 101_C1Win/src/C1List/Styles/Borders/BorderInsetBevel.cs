/*
 * Builds an inset bevel from the same compound layout as the raised bevel, with the shades
 * swapped: light on the right and bottom, dark on the left and top.
 */
namespace C1.Win.C1List.Styles.Borders {
	using System.Drawing;

	internal class BorderInsetBevel : BorderRaisedBevel { 
		/// <summary>
		///  Constructor.
		/// </summary>
		public BorderInsetBevel(Color color, int left, int right, int top, int bottom) {
			m_Brush=new SolidBrush(color);
			Color light=Color.Empty, dark=Color.Empty;
			getLightAndDark(color, out light, out dark);
			// Outer has only right and bottom insets and inner only left and top, so the two
			// bevels paint different sides.
			m_Outer = new BorderBevel(light, 0, right, 0, bottom);
			m_Inner = new BorderBevel(dark, left, 0, top, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}
		/// <summary>
		///  Constructor.
		/// </summary>
		public BorderInsetBevel(Color color, int thickness) {
			m_Brush=new SolidBrush(color);
			Color light=Color.Empty, dark=Color.Empty;
			getLightAndDark(color, out light, out dark);
			m_Outer = new BorderBevel(light, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(dark, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}
	}
}
