/*
 * Two bevel borders made as a compound of two one-pixel half borders whose colors come from one
 * base color, lightened and darkened by BorderCompound.getLightAndDark. The outer half covers
 * right and bottom and the inner half covers left and top; the raised bevel puts the dark color
 * outside, the inset bevel the light one. Thickness is set after both halves exist because
 * BorderCompound forwards it to them, scaling each one-pixel side to the full width.
 */
using System.Drawing;
namespace C1.Util.Styles.Borders
{
	public class BorderRaisedBevel : BorderCompound
	{
		private void Initialize(System.Drawing.Color color, int thickness)
		{
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Color = color;
			isBevel = true;
			m_Outer = new Border(dark, 0, 1, 0, 1);
			m_Inner = new Border(light, 1, 0, 1, 0);
			Thickness = thickness;
			m_BorderStyle = BorderStyleEnum.RaisedBevel;
		}

		public BorderRaisedBevel() { Initialize(Color.Empty, 1); }
		public BorderRaisedBevel(int thickness) { Initialize(Color.Empty, thickness); }
	
		public BorderRaisedBevel(Color color, int thickness)
		{
			Initialize(color, thickness);
		}

		public override Color Color
		{
			get
			{
				return m_Color;
			}
			// Rebuilds both halves' brushes, so a new color recolors the border without rebuilding
			// it.
			set
			{
				Color light, dark;
				getLightAndDark(value, out light, out dark);
				m_Outer.Color = dark;
				m_Inner.Color = light;
				m_Color = value;
			}
		}
	}

	public class BorderInsetBevel : BorderCompound
	{
		private void Initialize(System.Drawing.Color color, int thickness)
		{
			Color light, dark;
			getLightAndDark(color, out light, out dark);
			m_Color = color;
			isBevel = true;
			m_Outer = new Border(light, 0, 1, 0, 1);
			m_Inner = new Border(dark, 1, 0, 1, 0);
			Thickness = thickness;
			m_BorderStyle = BorderStyleEnum.InsetBevel;
		}

		public BorderInsetBevel() { Initialize(Color.Empty, 1); }
		public BorderInsetBevel(int thickness) { Initialize(Color.Empty, thickness); }

		public BorderInsetBevel(Color color, int thickness)
		{
			Initialize(color, thickness);
		}
		public override Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				Color light, dark;
				getLightAndDark(value, out light, out dark);
				m_Outer.Color = light;
				m_Inner.Color = dark;
				m_Color = value;
			}
		}
	}
}
