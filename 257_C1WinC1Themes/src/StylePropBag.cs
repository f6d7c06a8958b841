/*
 * Bundle of style properties: font, background, fore and border colors, and a back image with its
 * alignment and scaling enums. InitChildren creates these under fixed names, and the typed
 * accessors fetch four of them back by the same names, so each pair of names must match.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes.Serialization;
using System.Drawing.Drawing2D;
using C1.Util.Licensing;


namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StylePropBag : ThemeItem
	{
		protected override void InitChildren()
		{
			Children.AddInt(new FontProp() { Name = "Font" });
			Children.AddInt(new BackgroundProp() { Name = "Background" });
			Children.AddInt(new ColorProp() { Name = "ForeColor" });
			Children.AddInt(new ColorProp() { Name = "BorderColor" });

			Children.AddInt(new ImageProp() { Name = "BackImage" });
			Children.AddInt(new EnumProp<ImageAlignment>() { Name = "BackImageAlignment" });
			Children.AddInt(new EnumProp<ImageScaling>() { Name = "BackImageScaling" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		public FontProp Font { get { return (FontProp)Children["Font"]; } }
		public BackgroundProp Background { get { return (BackgroundProp)Children["Background"]; } }
		public ColorProp ForeColor { get { return (ColorProp)Children["ForeColor"]; } }
		public ColorProp BorderColor { get { return (ColorProp)Children["BorderColor"]; } }
	}
}
