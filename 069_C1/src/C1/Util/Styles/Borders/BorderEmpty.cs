/*
 * Border that reserves space without drawing: it never gets a brush, so Render returns early and
 * IsOpaque is false, while its insets still shrink InnerRect. Color only stores a value, black
 * unless a non-empty color is given.
 */
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	public class BorderEmpty : Border
	{
		private void Initialize(System.Drawing.Color color, int left, int right, int top, int bottom)
		{
			if (!color.IsEmpty)
			{
				emptyColor = color;
			}
			m_Insets = new System.Drawing.Printing.Margins(left, right, top, bottom);
			m_BorderStyle = BorderStyleEnum.Empty;
		}

		Color emptyColor = Color.Black;
	
		/// <summary>
		/// With thickness 0 or less, a later Thickness setting resets all insets to the new value.
		/// </summary>
		public BorderEmpty(int thickness)
		{
			Initialize(Color.Empty, thickness, thickness, thickness, thickness);
			m_Thickness = thickness;
		}

		/// <summary>
		/// m_Thickness stays 1, so a later Thickness setting multiplies each given width.
		/// </summary>
		public BorderEmpty(int left, int right, int top, int bottom)
		{
			Initialize(Color.Empty, left, right, top, bottom);
		}

		public BorderEmpty(Color color, int thickness)
		{
			Initialize(color, thickness, thickness, thickness, thickness);
			m_Thickness = thickness;
		}

		public override Color Color
		{
			get
			{
				return emptyColor;
			}
			set
			{
				emptyColor = value;
			}
		}
	}
}
