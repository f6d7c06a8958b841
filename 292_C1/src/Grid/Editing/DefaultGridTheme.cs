/*
 * Supplies a fixed set of sixteen colors, a FixedSingle border style and a final opaque color to
 * the base class. It derives from that base directly, so it does not get ColorThemeBase's minimum
 * row height and column padding overrides.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
	internal class DefaultGridTheme : an
	{
		public DefaultGridTheme()
		: base(Color.FromArgb(198, 198, 198), Color.FromArgb(239, 239, 247), Color.FromArgb(241, 243, 243),
			Color.FromArgb(202, 203, 204), Color.FromArgb(255, 213, 141), Color.FromArgb(244, 154, 66), Color.FromArgb(249, 217, 159),
			Color.FromArgb(241, 194, 99), Color.FromArgb(239, 239, 239), Color.FromArgb(247, 195, 90),
			Color.FromArgb(255, 215, 140), Color.FromArgb(198, 198, 198), Color.FromArgb(182, 182, 182),
			Color.FromArgb(242, 149, 53), Color.FromArgb(125, 125, 125), Color.FromArgb(103, 103, 103),
			BorderStyle.FixedSingle, Color.FromArgb(255, Color.FromArgb(9013641)))
		{

		}
	}
}
