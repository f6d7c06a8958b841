/*
 * Applies appearance settings to a combo box drop-down, either from a theme or from one of the
 * built-in visual styles. Theme loading writes the shared base styles in the StyleSet and then
 * rebuilds the ComboBoxStyle's override styles so that user-set colors and fonts stay on top.
 * Visual-style loading records the chosen style, writes base colors, padding, borders and
 * gradients into the StyleSet, and raises StyleChanged. A ComboBoxStyle listening to its own
 * StyleSet answers that event with Reset unless SuspendReset is in effect, so applying a visual
 * style can clear user overrides.
 */
using C1.Framework;
using C1.Win.GaldaZo;
using System;
using System.Drawing;

// Class stores the methods that are used internaly for theming.
internal class StyleLoader
{
	// Sets the look and feel of the specified style.
	// style     - Target style
	// fnt       - Font
	// theme     - Theme source
	// prefix    - Prefix of properties to get (like theme.GetColor(prefix + "BackColor"))
	internal static void SetThemeStyle(ComboBoxStyle style, object fnt, ThemeProxy theme, string prefix)
	{
		// A null font or a null theme returns before anything is written, leaving the style
		// exactly as it was.
		if (fnt == null)
			return;

		if (theme == null)
			return;

		style.ActiveVisualStyle = VisualStyle.Custom;
		// Explicit drop-down colors that match the current base colors are cleared, so they follow
		// the base values written below instead of blocking the theme.
		style.ClearInheritedColors();

		// Each optional theme value is read only when present; a missing key keeps the current
		// value.
		if (theme.HasValue(prefix + "DropDown\\Padding"))
			style.Padding = theme.GetInt(prefix + "DropDown\\Padding", style.Padding);

		// Corners are overwritten on every call, whatever the theme holds.
		style.DropDownCorners = ThemeStyleLoader.GetCorners(theme, prefix + "DropDown\\Corners\\");

		if (theme.HasValue(prefix + "DropDown\\Font"))
			style.Font = theme.GetFont(prefix + "DropDown\\Font");
		else
		{
			// Clearing the font override rebuilds both override styles through the Font setter.
			style.Font = null;
			// When an override style exists, its font is brought back in line with the base
			// style's font; when none exists, DropDownStyle returns the base style itself.
			style.DropDownStyle.Font = style.Styles.DropDownStyle.Font;
			style.HotItemStyle.Font = style.Styles.HotItemStyle.Font;
		}

		if (theme.HasValue(prefix + "DropDown\\TextSpacing"))
			style.TextSpacing = theme.GetInt(prefix + "DropDown\\TextSpacing", style.TextSpacing);

		if (theme.HasValue(prefix + "DropDown\\SelectionView"))
			style.SelectionView = theme.GetEnum<SelectionView>(prefix + "DropDown\\SelectionView", style.SelectionView);

		// The fallback is the effective color. After ClearInheritedColors this is either a user
		// color that differs from the base or the previous base color, so a theme without the key
		// keeps what was shown.
		style.Styles.DropDownBackColor = theme.GetColor(prefix + "DropDown\\BackColor", style.DropDownBackColor);
		style.Styles.DropDownBorderColor = theme.GetColor(prefix + "DropDown\\BorderColor", style.DropDownBorderColor);

		// Default item style
		ThemeStyleLoader.SetStyle(theme, style.Styles.DropDownStyle, prefix + "DropDown\\DefaultItem");
		// Hot item style
		ThemeStyleLoader.SetStyle(theme, style.Styles.HotItemStyle, prefix + "DropDown\\HotItem");
		// This must run after the base styles are loaded. The override styles copy base padding,
		// corners, margins and any non-overridden colors, and that copy would go stale without the
		// rebuild.
		style.UpdateDropDownStyle();
		style.UpdateHotItemStyle();
	}

	// Sets the font for drop down.
	internal static void SetFont(ComboBoxStyle style, Font font)
	{
		style.Styles.DropDownStyle.Font = font;
		style.Styles.HotItemStyle.Font = font;
	}

	// Sets the look and feel of the specified style.
	// style     - Target style
	// fnt       - Font
	// visualStyle - Visual style source name
	internal static void SetVisualStyle(ComboBoxStyle style, Font font, VisualStyle visualStyle)
	{
		// Fonts go into the base styles first. The style helpers below never touch Font, so it
		// survives the visual-style switch.
		SetFont(style, font);
		SetVisualStyle(style.Styles, visualStyle);
	}

	// Sets the look and feel of the specified style collection.
	// style     - Target style
	// visualStyle - Visual style source name
	internal static void SetVisualStyle(StyleSet styles, VisualStyle visualStyle)
	{
		// Defaults is recorded for every value, but only the cases listed change colors. Any other
		// value, such as Custom, leaves the existing base styles as they are.
		styles.Defaults = visualStyle;

		switch (visualStyle)
		{
			case VisualStyle.System:
				SetSystemStyle(styles);
				break;
			case VisualStyle.Office2007Black:
				SetOffice2007BlackStyle(styles);
				break;
			case VisualStyle.Office2007Blue:
				SetOffice2007BlueStyle(styles);
				break;
			case VisualStyle.Office2007Silver:
				SetOffice2007SilverStyle(styles);
				break;
			case VisualStyle.Office2010Black:
				SetOffice2010BlackStyle(styles);
				break;
			case VisualStyle.Office2010Blue:
				SetOffice2010BlueStyle(styles);
				break;
			case VisualStyle.Office2010Silver:
				SetOffice2010SilverStyle(styles);
				break;
		}

		// This notification reaches the owning ComboBoxStyle, which calls Reset unless
		// SuspendReset was called first. Reset drops all per-instance overrides and restores
		// padding, text spacing, corners and selection view.
		styles.CallStyleChanged();
	}

	internal static bool IsTSMBlackTheme(Color colorTable)
	{
		return colorTable.Equals(Color.FromArgb(255, 252, 217));
	}

	// Sets the item style.
	internal static void SetDefaultItemAndHotItemStyle(StyleSet styles)
	{
		// Default and hot items share the same padding, so highlighting an item does not change
		// its layout.
		styles.DropDownStyle.Padding = new C1.Framework.Thickness(0, 4);
		styles.HotItemStyle.Padding = styles.DropDownStyle.Padding;

		// The gradient and its blend are cleared so the plain BackColor applies. The Office styles
		// later set their own gradient on top of this baseline.
		styles.HotItemStyle.GradientMode = GradientMode.None;
		styles.HotItemStyle.GradientInterpolationColors = null;
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
		styles.HotItemStyle.BorderColor = Color.Transparent;
		System.Drawing.Color MyGlowColor = System.Drawing.ColorTranslator.FromHtml("#FFFCD9");
		styles.HotItemStyle.BackColor = MyGlowColor;

		// Default items get a one-unit transparent border, the same thickness as the hot item
		// border.
		styles.DropDownStyle.Border = new C1.Framework.Thickness(1);
		styles.DropDownStyle.GradientMode = GradientMode.None;
		styles.DropDownStyle.GradientInterpolationColors = null;
		styles.DropDownStyle.BackColor = Color.Transparent;
		styles.DropDownStyle.BorderColor = Color.Transparent;
	}

	internal static void SetSystemStyle(StyleSet styles)
	{
		// The shared helper runs first, so every assignment after it overrides the helper's
		// values.
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = SystemColors.Window;
		styles.DropDownBorderColor = SystemColors.Highlight;
		styles.DropDownStyle.ForeColor = SystemColors.WindowText;

		styles.DropDownStyle.Padding = new C1.Framework.Thickness(0, 2);
		styles.HotItemStyle.Padding = styles.DropDownStyle.Padding;

		styles.HotItemStyle.ForeColor = SystemColors.HighlightText;
		styles.HotItemStyle.BackColor = SystemColors.Highlight;
		styles.HotItemStyle.BorderColor = SystemColors.Highlight;
	}

	internal static void SetOffice2007BlackStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = Color.FromArgb(246, 246, 246);
		styles.DropDownBorderColor = Color.FromArgb(76, 83, 92);

		styles.DropDownStyle.ForeColor = Color.Black;

		styles.HotItemStyle.ForeColor = Color.Black;

		// In each Office style the hot item is switched back to a vertical gradient, after the
		// helper cleared it.
		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
        // ColorBlend needs Positions and Colors of equal length, and GDI+ requires the first
        // position to be 0 and the last to be 1. Here both arrays have three entries.
        styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .37f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 252, 217),//top
			Color.FromArgb(255, 231, 150),//middle
			Color.FromArgb(255, 231, 148),//bottom
		};

		// The hot item border is set to one unit with an explicit color, replacing the transparent
		// border from the helper.
		styles.HotItemStyle.BorderColor = Color.FromArgb(255, 189, 105);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}

	internal static void SetOffice2007BlueStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = Color.FromArgb(246, 246, 246);
		styles.DropDownBorderColor = Color.FromArgb(101, 147, 207);

		styles.DropDownStyle.ForeColor = Color.Black;

		styles.HotItemStyle.ForeColor = Color.Black;

		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
		styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .37f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 252, 217),//top
			Color.FromArgb(255, 231, 150),//middle
			Color.FromArgb(255, 231, 148),//bottom
		};

		styles.HotItemStyle.BorderColor = Color.FromArgb(255, 189, 105);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}

	internal static void SetOffice2007SilverStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = Color.FromArgb(253, 250, 255);
		styles.DropDownBorderColor = Color.FromArgb(111, 112, 116);

		styles.DropDownStyle.ForeColor = Color.Black;

		styles.HotItemStyle.ForeColor = Color.Black;

		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
		styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .37f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 252, 217),//top
			Color.FromArgb(255, 231, 150),//middle
			Color.FromArgb(255, 231, 148),//bottom
		};

		styles.HotItemStyle.BorderColor = Color.FromArgb(255, 189, 105);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}

	internal static void SetOffice2010BlackStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = Color.FromArgb(131, 131, 131);
		styles.DropDownBorderColor = Color.FromArgb(46, 46, 46);

		styles.DropDownStyle.ForeColor = Color.FromArgb(237, 237, 237);
		styles.HotItemStyle.ForeColor = Color.Black;

		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
        // This style uses four gradient stops, so the blend, the positions and the colors all have
        // length four.
        styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(4);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .11f, .71f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 219, 105),//top
			Color.FromArgb(255, 229, 114),//middle1
			Color.FromArgb(255, 236, 156),//middle2
			Color.FromArgb(255, 247, 184),//bottom
		};

		styles.HotItemStyle.BorderColor = Color.FromArgb(208, 144, 110);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}

	internal static void SetOffice2010BlueStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		styles.DropDownBackColor = Color.FromArgb(233, 241, 250);
		styles.DropDownBorderColor = Color.FromArgb(133, 158, 191);

		// Default and hot item text share one color in this style.
		styles.DropDownStyle.ForeColor = Color.FromArgb(43, 82, 160);
		styles.HotItemStyle.ForeColor = Color.FromArgb(43, 82, 160);

		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
		styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .37f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 252, 217),//top
			Color.FromArgb(255, 231, 150),//middle
			Color.FromArgb(255, 231, 148),//bottom
		};

		styles.HotItemStyle.BorderColor = Color.FromArgb(255, 178, 102);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}

	internal static void SetOffice2010SilverStyle(StyleSet styles)
	{
		SetDefaultItemAndHotItemStyle(styles);

		// Background and border colors match the Office 2007 silver style.
		styles.DropDownBackColor = Color.FromArgb(253, 250, 255);
		styles.DropDownBorderColor = Color.FromArgb(111, 112, 116);

		styles.DropDownStyle.ForeColor = Color.Black;
		styles.HotItemStyle.ForeColor = Color.Black;

		styles.HotItemStyle.GradientMode = C1.Framework.GradientMode.Vertical;
		styles.HotItemStyle.GradientInterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
		styles.HotItemStyle.GradientInterpolationColors.Positions = new float[] { 0f, .37f, 1f };
		styles.HotItemStyle.GradientInterpolationColors.Colors = new System.Drawing.Color[] {
			Color.FromArgb(255, 252, 217),//top
			Color.FromArgb(255, 231, 150),//middle
			Color.FromArgb(255, 231, 148),//bottom
		};

		styles.HotItemStyle.BorderColor = Color.FromArgb(255, 189, 105);
		styles.HotItemStyle.Border = new C1.Framework.Thickness(1);
	}
}
