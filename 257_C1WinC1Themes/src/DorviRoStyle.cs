/*
 * Defines the theme property bags for a chart-style element: background colors with gradient,
 * hatch and opacity settings, fore color, a nested border bag, font, and text alignment, rotation
 * and wrapping. Each child carries a Description, and neither bag overrides defaults.
 */
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DorviRoStylePropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new ColorProp() { Name = "BackColor", Description = "Background color." });
			// As its description states, BackColor2 applies together with GradientStyle or
			// HatchStyle.
			Children.AddInt(new ColorProp() { Name = "BackColor2", Description = "Gradient or hatch background color." });
			Children.AddInt(new EnumProp<Chart_GradientStyleEnum>() { Name = "GradientStyle", Description = "Style of the background gradient filling." });
			Children.AddInt(new EnumProp<Chart_HatchStyleEnum>() { Name = "HatchStyle", Description = "Style of the background hatch filling." });
			Children.AddInt(new BoolProp() { Name = "Opaque", Description = "Opaqueness of the background." });

			Children.AddInt(new ColorProp() { Name = "ForeColor", Description = "Foreground color." });
			Children.AddInt(new DorviRoBorderPropBag() { Name = "Border" });
			Children.AddInt(new FontProp() { Name = "Font" });

			// Alignment reuses the same AlignHorzEnum and AlignVertEnum types as the grid style
			// bag.
			Children.AddInt(new EnumProp<AlignHorzEnum>() { Name = "HorizontalAlignment", Description = "Horizontal text alignment." });
			Children.AddInt(new EnumProp<AlignVertEnum>() { Name = "VerticalAlignment", Description = "Vertical text alignment." });
			Children.AddInt(new EnumProp<Chart_RotationEnum>() { Name = "Rotation", Description = "Text orientation." });
			// Autowrap and VerticalText are independent flags, and nothing here stops both from
			// being set.
			Children.AddInt(new BoolProp() { Name = "Autowrap", Description = "Indicates whether the text is automatically wrapped." });
			Children.AddInt(new BoolProp() { Name = "VerticalText", Description = "Indicates whether the text is displayed vertically." });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DorviRoBorderPropBag : ThemeItem
	{
		#region ThemeItem

		/// <summary>
		/// Border with a style, a color, and integer rounding and thickness; no minimum is set on
		/// either integer.
		/// </summary>
		protected override void InitChildren()
		{
			Children.AddInt(new EnumProp<Chart_BorderStyleEnum>() { Name = "BorderStyle", Description = "Border style." });
			Children.AddInt(new ColorProp() { Name = "Color", Description = "Border color." });
			Children.AddInt(new IntProp() { Name = "Rounding", Description = "Rounding of border corners." });
			Children.AddInt(new IntProp() { Name = "Thickness", Description = "Border thickness." });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
}
