/*
 * Fills combo box styles either from a theme, by looking up named values through C1ThemeProxy
 * under a caller-given path, or from built-in palettes chosen by VisualStyle. The palette path
 * first puts the font on both item styles, then dispatches on the visual style to a loader. Each
 * loader applies the shared baseline from SetCommonProps and then overrides the drop-down colors,
 * item text colors and the hot item gradient and border. StyleChanged is raised once the chosen
 * palette has been applied.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Class that contains methods for loading c1 themes.
	/// </summary>
	internal class ComboBoxThemeLoader
	{
		internal static void LoadTheme(ComboBoxStyle style, object theme, C1ThemeProxy themeProxy, string path)
		{
			if (theme == null)
			{
				return;
			}

			if (themeProxy == null)
			{
				return;
			}

			// The style is marked Custom whenever a theme is applied, before any value is read
			// from it.
			style.VisualStyle = VisualStyle.Custom;

			// load DropDown properties
			if (themeProxy.HasValue(path + "DropDown\\BackColor"))
			{
				style.DropDownBackColor = themeProxy.GetColor(path + "DropDown\\BackColor", style.DropDownBackColor);
			}
			if (themeProxy.HasValue(path + "DropDown\\BorderColor"))
			{
				style.DropDownBorderColor = themeProxy.GetColor(path + "DropDown\\BorderColor", style.DropDownBorderColor);
			}
			if (themeProxy.HasValue(path + "DropDown\\Padding"))
			{
				style.Padding = themeProxy.GetInt(path + "DropDown\\Padding", style.Padding);
			}
			// Font is read without a HasValue check, and the current font is passed as the
			// fallback argument.
			style.Font = themeProxy.GetFont(path + "DropDown\\Font", style.Font);
			if (themeProxy.HasValue(path + "DropDown\\TextSpacing"))
			{
				style.TextSpacing = themeProxy.GetInt(path + "DropDown\\TextSpacing", style.TextSpacing);
			}

			// load DefaultItem
			C1FrameworkHelper.ApplyStyle(themeProxy, style.DefaultItem, path + "DropDown\\DefaultItem");

			// load HotItem
			C1FrameworkHelper.ApplyStyle(themeProxy, style.HotItem, path + "DropDown\\HotItem");			
		}

		internal static void SetPredifinedFont(ComboBoxStyle style, Font font)
		{
			style.PredifinedStyle.DefaultItem.Font = font;
			style.PredifinedStyle.HotItem.Font = font;
		}

		internal static void LoadPredifined(ComboBoxStyle style, Font font, VisualStyle visualStyle)
		{
			// The font is set before the palette is loaded, and none of the palette loaders here
			// assign Font, so the font survives the load.
			ComboBoxThemeLoader.SetPredifinedFont(style, font);
			ComboBoxThemeLoader.LoadPredifined(style.PredifinedStyle, visualStyle);
		}

		// implementation

		internal static void LoadPredifined(ComboBoxPredifinedStyle style, VisualStyle visualStyle)
		{

			// VisualStyle is stored before the switch. Custom, or any value without a case,
			// therefore keeps the previous colors but still records the new style and raises
			// StyleChanged.
			style.VisualStyle = visualStyle;
			switch(visualStyle)
			{
				case VisualStyle.System:
					ComboBoxThemeLoader.LoadSystemStyle(style);
					break;
				case VisualStyle.Office2007Black:
					ComboBoxThemeLoader.LoadOffice2007BlackStyle(style);
					break;
				case VisualStyle.Office2007Blue:
					ComboBoxThemeLoader.LoadOffice2007BlueStyle(style);
					break;
				case VisualStyle.Office2007Silver:
					ComboBoxThemeLoader.LoadOffice2007SilverStyle(style);
					break;
				case VisualStyle.Office2010Black:
					ComboBoxThemeLoader.LoadOffice2010BlackStyle(style);
					break;
				case VisualStyle.Office2010Blue:
					ComboBoxThemeLoader.LoadOffice2010BlueStyle(style);
					break;
				case VisualStyle.Office2010Silver:
					ComboBoxThemeLoader.LoadOffice2010SilverStyle(style);
					break;
			}

			style.OnStyleChanged();
		}

		/// <summary>
		/// Compares against the same hot item back color that SetCommonProps assigns, so it tells
		/// whether that color is still the built-in one.
		/// </summary>
		internal static bool IsDefaultHotItemBackColor(Color value)
		{
			return value == Color.FromArgb(255, 252, 217);
		}

		/// <summary>
		/// Shared baseline for every palette loader. Each loader calls it first and then overrides
		/// colors on top of it.
		/// </summary>
		internal static void SetCommonProps(ComboBoxPredifinedStyle style)
		{
			style.DefaultItem.Padding = new Thickness(0, 4);
			style.HotItem.Padding = style.DefaultItem.Padding;

			style.HotItem.BackColor = Color.FromArgb(255, 252, 217);

			// The default item gets a transparent border of Thickness(1). Every loader also gives
			// the hot item Thickness(1), so both item states reserve the same border width.
			style.DefaultItem.Border = new Thickness(1);
			style.DefaultItem.BorderColor = Color.Transparent;
		}

		/// <summary>
		/// The System style ends up with exactly the Office2007Silver values, because that loader
		/// runs after the baseline and applies all of its own settings.
		/// </summary>
		internal static void LoadSystemStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);			
			
			ComboBoxThemeLoader.LoadOffice2007SilverStyle(style);
		}

		internal static void LoadOffice2007BlackStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			style.DropDownBackColor = Color.FromArgb(246, 246, 246);
			style.DropDownBorderColor = Color.FromArgb(76, 83, 92);

			style.DefaultItem.ForeColor = Color.Black;
			style.HotItem.ForeColor = Color.Black;

			// Vertical three-stop gradient with colors at the top, at 37% of the height and at the
			// bottom. As ColorBlend requires, Positions and Colors have matching lengths, and
			// Positions runs from 0 to 1.
			style.HotItem.GradientMode = GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.37f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 252, 217),
																			Color.FromArgb(255, 231, 150),
																			Color.FromArgb(255, 231, 148)};
			
			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new Thickness(1);
		}

		/// <summary>
		/// Differs from the Office2007Black palette only in the drop-down border color.
		/// </summary>
		internal static void LoadOffice2007BlueStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			style.DropDownBackColor = Color.FromArgb(246, 246, 246);
			style.DropDownBorderColor = Color.FromArgb(101, 147, 207);

			style.DefaultItem.ForeColor = Color.Black;
			style.HotItem.ForeColor = Color.Black;

			style.HotItem.GradientMode = GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.37f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 252, 217),
																			Color.FromArgb(255, 231, 150),
																			Color.FromArgb(255, 231, 148)};

			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new Thickness(1);
		}
		
		internal static void LoadOffice2007SilverStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			style.DropDownBackColor = Color.FromArgb(253, 250, 255);
			style.DropDownBorderColor = Color.FromArgb(111, 112, 116);

			style.DefaultItem.ForeColor = Color.Black;
			style.HotItem.ForeColor = Color.Black;

			style.HotItem.GradientMode = GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.37f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 252, 217),
																			Color.FromArgb(255, 231, 150),
																			Color.FromArgb(255, 231, 148)};

			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new Thickness(1);
		}

		internal static void LoadOffice2010BlackStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			// This is the only palette here that pairs light default item text with a gray
			// drop-down background.
			style.DropDownBackColor = Color.FromArgb(131, 131, 131);
			style.DropDownBorderColor = Color.FromArgb(46, 46, 46);

			style.DefaultItem.ForeColor = Color.FromArgb(237, 237, 237);
			style.HotItem.ForeColor = Color.Black;

			style.HotItem.GradientMode = GradientMode.Vertical;
			// Four stops at 0, 0.11, 0.71 and 1. The top color differs from the baseline hot back
			// color, unlike the other palettes.
			style.HotItem.GradientInterpolationColors = new ColorBlend(4);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.11f, 0.71f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 219, 105),
																			Color.FromArgb(255, 229, 114),
																			Color.FromArgb(255, 236, 156),
																			Color.FromArgb(255, 247, 184)};

			style.HotItem.BorderColor = Color.FromArgb(208, 144, 110);
			style.HotItem.Border = new Thickness(1);
		}
		
		internal static void LoadOffice2010BlueStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			style.DropDownBackColor = Color.FromArgb(233, 241, 250);
			style.DropDownBorderColor = Color.FromArgb(133, 158, 191);

			// Default and hot item text share the same blue here instead of black.
			style.DefaultItem.ForeColor = Color.FromArgb(43, 82, 160);
			style.HotItem.ForeColor = Color.FromArgb(43, 82, 160);

			style.HotItem.GradientMode = GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.37f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 252, 217),
																			Color.FromArgb(255, 231, 150),
																			Color.FromArgb(255, 231, 148)};

			style.HotItem.BorderColor = Color.FromArgb(255, 178, 102);
			style.HotItem.Border = new Thickness(1);
		}
		
		/// <summary>
		/// Sets exactly the same values as LoadOffice2007SilverStyle.
		/// </summary>
		internal static void LoadOffice2010SilverStyle(ComboBoxPredifinedStyle style)
		{
			SetCommonProps(style);

			style.DropDownBackColor = Color.FromArgb(253, 250, 255);
			style.DropDownBorderColor = Color.FromArgb(111, 112, 116);

			style.DefaultItem.ForeColor = Color.Black;
			style.HotItem.ForeColor = Color.Black;

			style.HotItem.GradientMode = GradientMode.Vertical;
			style.HotItem.GradientInterpolationColors = new ColorBlend(3);
			style.HotItem.GradientInterpolationColors.Positions = new float[] { 0.0f, 0.37f, 1.0f };
			style.HotItem.GradientInterpolationColors.Colors = new Color[] { Color.FromArgb(255, 252, 217),
																			Color.FromArgb(255, 231, 150),
																			Color.FromArgb(255, 231, 148)};

			style.HotItem.BorderColor = Color.FromArgb(255, 189, 105);
			style.HotItem.Border = new Thickness(1);
		}
    }
}
