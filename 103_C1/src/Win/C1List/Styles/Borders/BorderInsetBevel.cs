/*
 * Sunken bevelled frame that swaps the shades of its base class: a lightened copy of the color
 * fills the right and bottom, and a darkened copy fills the left and top. The inherited Render
 * draws both parts on the same rectangle, so their diagonal corners meet.
 */
using System;
using System.Drawing;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderInsetBevel.
	/// </summary>
	[CLSCompliant(false)] 
	internal class BorderInsetBevel : BorderRaisedBevel
	{
		public BorderInsetBevel(Color color, int left, int right, int top, int bottom)
		{
			m_Brush = new SolidBrush(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			m_Outer = new BorderBevel(light, 0, right, 0, bottom);
			m_Inner = new BorderBevel(dark, left, 0, top, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}

		public BorderInsetBevel(Color color, int thickness)
		{
			m_Brush = new SolidBrush(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			m_Outer = new BorderBevel(light, 0, thickness, 0, thickness);
			m_Inner = new BorderBevel(dark, thickness, 0, thickness, 0);
			m_borderType = BorderTypeEnum.InsetBevel;
		}

		internal override void SetColor(Color color)
		{
			base.SetColor(color);

			Color light;
			Color dark;
			getLightAndDark(color, out light, out dark);

			// Pass the shades on so that both drawn parts follow the new color, not just this
			// border's own brush.
			m_Outer.SetColor(light);
			m_Inner.SetColor(dark);
		}



	}
}
