/*
 * Defines three fixed grid color schemes that share one intermediate base class. Each passes
 * sixteen colors, a border style and a final color straight to the base constructor.
 * ColorThemeBase only adds two overridden minimums, so every theme here reports a minimum row
 * height of 10 and a minimum column padding of 3. Themes that derive from the base directly do not
 * get these values.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
 internal class ColorThemeBase : an
 {
  /// <summary>
  /// Forwards all eighteen arguments unchanged and in the same order, so argument position, not
  /// parameter name, decides which base slot each color fills.
  /// </summary>
  public ColorThemeBase(Color color_1, Color color_2, Color color_3,
  Color color_4, Color color_5, Color color_6,
  Color color_7, Color color_8, Color color_9, Color color_10l,
  Color color_110, Color color_12, Color color_13, Color color_14,
  Color color_15, Color color_16, BorderStyle borderstyle_0, Color color_17)
  : base(color_1, color_2, color_3, color_4,
  color_5, color_6, color_7, color_8, color_9, color_10l, color_110,
  color_12, color_13, color_14, color_15, color_16, borderstyle_0, color_17)
  {
  }
  protected override int MinimumRowHeight()
  { return 10; }
  protected override int MinimumColumnPadding()
  { return 3; }
 }

 internal class BlueGridTheme : ColorThemeBase
 {
  /// <summary>
  /// The last color is built with Color.FromArgb(255, ...), which keeps the red, green and blue of
  /// the packed integer but forces alpha to 255, so the color is fully opaque whatever the
  /// integer's top byte holds.
  /// </summary>
  public BlueGridTheme()
  : base(Color.FromArgb(218, 231, 244), Color.FromArgb(0, 0, 0),
		Color.FromArgb(218, 231, 245), Color.FromArgb(218, 231, 245),
		Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218), Color.FromArgb(255, 211, 89),
		Color.FromArgb(255, 236, 111), Color.FromArgb(218, 231, 244), Color.FromArgb(255, 235, 145),
		Color.FromArgb(255, 235, 145), Color.FromArgb(176, 207, 247), Color.FromArgb(158, 182, 206),
		Color.FromArgb(242, 149, 53), Color.FromArgb(169, 186, 212), Color.FromArgb(169, 186, 212),
		BorderStyle.FixedSingle, Color.FromArgb(255, Color.FromArgb(11782097)))
  {

  }
 }

 internal class SilverGridTheme : ColorThemeBase
 {
  /// <summary>
  /// Uses the same argument layout as BlueGridTheme; only the values differ, including the opaque
  /// final color.
  /// </summary>
  public SilverGridTheme()
  : base(Color.FromArgb(223, 227, 232), Color.FromArgb(239, 239, 247),
		Color.FromArgb(223, 227, 232), Color.FromArgb(223, 227, 232),
		Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218), Color.FromArgb(255, 211, 89),
		Color.FromArgb(255, 236, 111), Color.FromArgb(231, 231, 231), Color.FromArgb(239, 138, 74),
		Color.FromArgb(247, 199, 148), Color.FromArgb(198, 198, 198), Color.FromArgb(200, 201, 202),
		Color.FromArgb(212, 118, 61), Color.FromArgb(189, 194, 199), Color.FromArgb(189, 194, 199),
		BorderStyle.FixedSingle, Color.FromArgb(255, Color.FromArgb(10790052)))
  {

  }

 }

 internal class DarkGridTheme : ColorThemeBase
 {
  /// <summary>
  /// Uses the same layout again, with the final color made opaque the same way.
  /// </summary>
  public DarkGridTheme()
  : base(Color.FromArgb(128, 128, 128), Color.FromArgb(239, 239, 247),
		Color.FromArgb(112, 112, 112), Color.FromArgb(112, 112, 112),
		Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218), Color.FromArgb(255, 211, 89),
		Color.FromArgb(255, 236, 111), Color.FromArgb(128, 128, 128), Color.FromArgb(255, 235, 145),
		Color.FromArgb(255, 220, 96), Color.FromArgb(68, 68, 68), Color.FromArgb(68, 68, 68),
		Color.FromArgb(194, 138, 46), Color.FromArgb(72, 72, 72), Color.FromArgb(72, 72, 72),
		BorderStyle.FixedSingle, Color.FromArgb(255, Color.FromArgb(9013641)))
  {

  }

 }
}
