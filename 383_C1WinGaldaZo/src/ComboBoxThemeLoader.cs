/*
 * Fills a ComboBoxStyle's predefined layer either from a theme proxy or from one of the built-in
 * VisualStyle palettes. The predefined layer sits beneath any values the user sets explicitly,
 * since ComboBoxStyle getters fall back to it only while their own field is empty. After the
 * predefined item styles change, UpdateDefaultItemStyle and UpdateHotItemStyle must run so that
 * the cached override copies pick up the new values. LoadPredifined ends by raising StyleChanged,
 * which makes ComboBoxStyle call Reset unless it is between BeginInit and EndInit.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	internal class ComboBoxThemeLoader
	{
		#region Loading Themes
		/// <summary>
		/// Both theme and themeProxy must be non-null, or nothing changes. Every key is path plus a
		/// DropDown subkey, so path needs its own trailing separator; for example, "Root\\" gives
		/// "Root\\DropDown\\Padding".
		/// </summary>
		internal static void LoadTheme(ComboBoxStyle style, object theme, C1ThemeProxy themeProxy, string path)
		{
			if (theme == null) {
				return;
			}
			if (themeProxy == null) {
				return;
			}
			style.VisualStyle = VisualStyle.Custom;
			// Clears drop-down colours that merely equal the current predefined ones, so they fall
			// back to the theme colours written below instead of freezing the old values.
			style.ResetProperties();
			if (themeProxy.HasValue(path + "DropDown\\Padding")) {
				// The current padding is passed as the fallback, so a missing or unreadable value
				// keeps what is already there.
				style.Padding = themeProxy.GetInt(path + "DropDown\\Padding", style.Padding);
			}
			if (themeProxy.HasValue(path + "DropDown\\Font")) {
				// Setting Font through the property also rebuilds both cached item styles.
				style.Font = themeProxy.GetFont(path + "DropDown\\Font");
			} else {
				style.Font = null;
				// DefaultItem and HotItem return the cached override if one exists, otherwise the
				// predefined style itself, so this puts the predefined font back on whichever one
				// is in use.
				style.DefaultItem.Font = style.PredifinedStyle.DefaultItem.Font;
				style.HotItem.Font = style.PredifinedStyle.HotItem.Font;
			}
			if (themeProxy.HasValue(path + "DropDown\\TextSpacing"))
				style.TextSpacing = themeProxy.GetInt(path + "DropDown\\TextSpacing", style.TextSpacing);
			// The fallback is the effective colour, which may be a user override. The result is
			// written only into the predefined layer, so a user override still wins in the
			// getters.
			style.PredifinedStyle.DropDownBackColor = themeProxy.GetColor(path + "DropDown\\BackColor", style.DropDownBackColor);
			style.PredifinedStyle.DropDownBorderColor = themeProxy.GetColor(path + "DropDown\\BorderColor", style.DropDownBorderColor);

			var predifinedStyle = style.PredifinedStyle;
			// Must run before the two Update calls below, because those copy values from these
			// predefined item styles into the cached overrides.
			C1FrameworkHelper.ApplyStyle(themeProxy, predifinedStyle.DefaultItem, path + "DropDown\\DefaultItem");
			C1FrameworkHelper.ApplyStyle(themeProxy, predifinedStyle.HotItem, path + "DropDown\\HotItem");

			style.UpdateDefaultItemStyle();
			style.UpdateHotItemStyle();
		}
		#endregion

		# region LoadPredifinedStyle

		/// <summary>
		/// Both item states get the same font, so hot items draw with the font of normal items.
		/// </summary>
		internal static void SetPredifinedFont(ComboBoxStyle style, Font font)
		{

			style.PredifinedStyle.DefaultItem.Font = font;
			style.PredifinedStyle.HotItem.Font = font;
		}

		/// <summary>
		/// The font is set before the palette is loaded, so the StyleChanged raised at its end sees
		/// the new font.
		/// </summary>
		internal static void LoadPredifined(ComboBoxStyle style, Font font, VisualStyle visualStyle)
		{
			SetPredifinedFont(style, font);
			LoadPredifined(style.PredifinedStyle, visualStyle);
		}


		internal static void LoadPredifined(ComboBoxPredifinedStyle style, VisualStyle visualStyle)
		{
			// VisualStyle is recorded even for values without a case, such as Custom. Those values
			// leave the colours unchanged but still raise StyleChanged.
			style.VisualStyle = visualStyle;
			switch (visualStyle)
			{
				case VisualStyle.System:
					LoadSystemStyle(style);
					break;
				case VisualStyle.Office2007Black:
					LoadOffice2007BlackStyle(style);
					break;
				case VisualStyle.Office2007Blue:
					LoadOffice2007BlueStyle(style);
					break;
				case VisualStyle.Office2007Silver:
					LoadOffice2007SilverStyle(style);
					break;
				case VisualStyle.Office2010Black:
					LoadOffice2010BlackStyle(style);
					break;
				case VisualStyle.Office2010Blue:
					LoadOffice2010BlueStyle(style);
					break;
				case VisualStyle.Office2010Silver:
					LoadOffice2010SilverStyle(style);
					break;
			}
			// Listeners run after every palette property is set. On ComboBoxStyle this calls Reset
			// outside initialization, which discards user overrides.
			style.OnStyleChanged();
		}

		#region Private methods

		/// <summary>
		/// Returns true only for a colour equal to the hot item back colour that SetCommonProps
		/// assigns.
		/// </summary>
		internal static bool IsDefaultHotItemBackColor(Color value)
		{
			return value.Equals(Color.FromArgb(255, 252, 217));
		}

		/// <summary>
		/// Common baseline applied first by each palette loader; each loader then overwrites only
		/// what differs, so it must stay the first call.
		/// </summary>
		internal static void SetCommonProps(ComboBoxPredifinedStyle style)
		{
			style.DefaultItem.Padding = new C1.Framework.Thickness(0, 4);
			// Copies the padding as it is now; a loader that changes DefaultItem.Padding later
			// must copy it again.
			style.HotItem.Padding = style.DefaultItem.Padding;
			style.HotItem.GradientMode = C1.Framework.GradientMode.None;
			style.HotItem.GradientInterpolationColors = null;
			// The one-unit border is kept but drawn transparent, so changing the hot border colour
			// later needs no layout change.
			style.HotItem.Border = new C1.Framework.Thickness(1);
			style.HotItem.BorderColor = Color.Transparent;
			style.HotItem.BackColor = Color.FromArgb(255, 252, 217);

			style.DefaultItem.Border = new C1.Framework.Thickness(1);
			style.DefaultItem.GradientMode = C1.Framework.GradientMode.None;
			style.DefaultItem.GradientInterpolationColors = null;
			style.DefaultItem.BackColor = Color.Transparent;
			style.DefaultItem.BorderColor = Color.Transparent;
		}

		/// <summary>
		/// Uses SystemColors, so the result follows the operating system's colour settings at load
		/// time.
		/// </summary>
		internal static void LoadSystemStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = SystemColors.Window;
			style.DropDownBorderColor = SystemColors.Highlight;
			style.DefaultItem.ForeColor = SystemColors.WindowText;
			style.DefaultItem.Padding = new C1.Framework.Thickness(0, 2);

			// Repeated because SetCommonProps copied the older padding to HotItem before it was
			// changed just above.
			style.HotItem.Padding = style.DefaultItem.Padding;
			style.HotItem.ForeColor = SystemColors.HighlightText;
			style.HotItem.BackColor = SystemColors.Highlight;
			// Border and background share the same colour, so the hot border is not seen as a
			// separate line.
			style.HotItem.BorderColor = SystemColors.Highlight;
		}

		internal static void LoadOffice2007BlackStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(246, 246, 246);
			style.DropDownBorderColor = Color.FromArgb(76, 83, 92);
			style.DefaultItem.ForeColor = Color.Black;

			style.HotItem.ForeColor = Color.Black;
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			// Positions run from 0 to 1 and must have as many entries as Colors, here 3, as a GDI+
			// ColorBlend requires when used for gradient interpolation.
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.37F, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	Color.FromArgb(255, 252, 217),
																				Color.FromArgb(255, 231, 150),
																				Color.FromArgb(255, 231, 148) };
			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}

		internal static void LoadOffice2007BlueStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(246, 246, 246);
			style.DropDownBorderColor = Color.FromArgb(101, 147, 207);
			style.DefaultItem.ForeColor = Color.Black;

			style.HotItem.ForeColor = Color.Black;
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.37F, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	Color.FromArgb(255, 252, 217),
																				Color.FromArgb(255, 231, 150),
																				Color.FromArgb(255, 231, 148) };
			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}

		internal static void LoadOffice2007SilverStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(253, 250, 255);
			style.DropDownBorderColor = Color.FromArgb(111, 112, 116);
			style.DefaultItem.ForeColor = Color.Black;

			style.HotItem.ForeColor = Color.Black;
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.37F, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	Color.FromArgb(255, 252, 217),
																				Color.FromArgb(255, 231, 150),
																				Color.FromArgb(255, 231, 148) };
			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}

		internal static void LoadOffice2010BlackStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(131, 131, 131);
			style.DropDownBorderColor = Color.FromArgb(46, 46, 46);
			style.DefaultItem.ForeColor = Color.FromArgb(237, 237, 237);

			style.HotItem.ForeColor = Color.Black;
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			// This palette uses four stops, so Positions and Colors both hold four entries.
			style.HotItem.GradientInterpolationColors = new ColorBlend(4);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.11F, 0.71f, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	
																				Color.FromArgb(255, 219, 105),
																				Color.FromArgb(255, 229, 114),
																				Color.FromArgb(255, 236, 156),
																				Color.FromArgb(255, 247, 184)
			};
			style.HotItem.BorderColor = Color.FromArgb(208, 144, 110);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}

		internal static void LoadOffice2010BlueStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(233, 241, 250);
			style.DropDownBorderColor = Color.FromArgb(133, 158, 191);
			style.DefaultItem.ForeColor = Color.FromArgb(43, 82, 160);

			style.HotItem.ForeColor = Color.FromArgb(43, 82, 160);
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.37F, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	Color.FromArgb(255, 252, 217),
																				Color.FromArgb(255, 231, 150),
																				Color.FromArgb(255, 231, 148) };
			style.HotItem.BorderColor = Color.FromArgb(255, 178, 102);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}

		internal static void LoadOffice2010SilverStyle(ComboBoxPredifinedStyle style)
		{
            ComboBoxThemeLoader.SetCommonProps(style);
			style.DropDownBackColor = Color.FromArgb(253, 250, 255);
			style.DropDownBorderColor = Color.FromArgb(111, 112, 116);
			style.DefaultItem.ForeColor = Color.Black;

			style.HotItem.ForeColor = Color.Black;
			style.HotItem.GradientMode = C1.Framework.GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0F, 0.37F, 1.0F };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] {	Color.FromArgb(255, 252, 217),
																				Color.FromArgb(255, 231, 150),
																				Color.FromArgb(255, 231, 148) };
			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new C1.Framework.Thickness(1);
		}
		#endregion
		#endregion
	}

}
