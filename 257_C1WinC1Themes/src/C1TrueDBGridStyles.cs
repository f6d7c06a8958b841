/*
 * Defines the theme property bags for a grid style: font, a background limited to solid and
 * gradient kinds, background and foreground images, alignment, padding, trimming and wrapping. It
 * also defines a nested borders bag holding a border type, a color and four side widths.
 */
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1TrueDBGridStylePropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new FontProp() { Name = "Font" });
			// AllowedTypes combines three flags, restricting this background to the Solid,
			// TwoColorGradient and LinearGradient kinds.
			Children.AddInt(new BackgroundProp() { Name = "Background", AllowedTypes = ThemeBackgroundType.Solid | ThemeBackgroundType.TwoColorGradient | ThemeBackgroundType.LinearGradient });
			Children.AddInt(new ImageProp() { Name = "BackImage" });
			Children.AddInt(new EnumProp<BackgroundPictureDrawModeEnum>() { Name = "BackImageDrawMode" });
			Children.AddInt(new C1TrueDBGridBordersPropBag() { Name = "Borders"});
			Children.AddInt(new ColorProp() { Name = "ForeColor" });
			Children.AddInt(new ImageProp() { Name = "ForegroundImage" });
			Children.AddInt(new EnumProp<ForegroundPicturePosition>() { Name = "ForegroundPicturePosition" });
			Children.AddInt(new EnumProp<AlignHorzEnum>() { Name = "HorizontalAlignment" });
			Children.AddInt(new EnumProp<AlignVertEnum>() { Name = "VerticalAlignment" });
			// Padding is built before it is added so that each side's IntProp gets MinValue 0
			// first. The casts rely on ThicknessProp exposing Left, Top, Right and Bottom children
			// as IntProp.
			ThicknessProp p = new ThicknessProp() { Name = "Padding" };
			((IntProp)p.Children["Left"]).MinValue = 0;
			((IntProp)p.Children["Top"]).MinValue = 0;
			((IntProp)p.Children["Right"]).MinValue = 0;
			((IntProp)p.Children["Bottom"]).MinValue = 0;
			Children.AddInt(p);
			Children.AddInt(new EnumProp<System.Drawing.StringTrimming>() { Name = "Trimming" });
			Children.AddInt(new BoolProp() { Name = "WrapText" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1TrueDBGridBordersPropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new EnumProp<BorderType>() { Name = "BorderType" });
			Children.AddInt(new ColorProp() { Name = "Color" });
			// No minimum is set on the side widths, unlike the padding sides.
			Children.AddInt(new IntProp() { Name = "Left" });
			Children.AddInt(new IntProp() { Name = "Top" });
			Children.AddInt(new IntProp() { Name = "Right" });
			Children.AddInt(new IntProp() { Name = "Bottom" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
}
