/*
 * Pulls button colours from a theme proxy into the wrapped style, using keys built from path
 * segments joined by the proxy's THEME_SEPARATOR. ApplyTheme fills the Default, Hot and HotPressed
 * states in turn, each with a border colour, a foreground colour and a background brush. Each
 * lookup is passed the matching value of the default theme's Button style as its second argument.
 */
namespace C1.Win.Calendar.UI
{
	using C1.Framework;

	internal class ButtonStyle : BaseStyle
	{
		public ButtonStyle(Style style)
			: base(style)
		{
		}

		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Every key is this prefix, then the state name, then the property name, all joined by
			// THEME_SEPARATOR.
			var elementPath = "GaldaZoPanel" + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Elements" + 
				C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Buttons";

			var defaultStyle = DefaultStyle;
			// DefaultStyle is null when no CalendarThemeProvider is set, and the method then
			// leaves the style untouched.
			if(defaultStyle != null)
			{
				Style.BorderColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BorderColor",
					defaultStyle.BorderColor);
				Style.ForeColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "ArrowColor",
					defaultStyle.BorderColor);
				ApplyBrush(Style.BackBrushProvider, tp, elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Background");


					// The Hot and HotPressed lookups take their second argument from the default
					// theme's Button sub-style of the same state, not from its top-level values.
					Style.Hot.BorderColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Hot" + 
						C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BorderColor",
						defaultStyle.Style.Hot.BorderColor);
					Style.Hot.ForeColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Hot" + 
						C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "ArrowColor",
						defaultStyle.Style.Hot.BorderColor);
					ApplyBrush(Style.Hot.BackBrushProvider, tp, elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Hot" + 
						C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Background");

					Style.HotPressed.BorderColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "HotPressed" + 
						C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BorderColor",
						defaultStyle.Style.HotPressed.BorderColor);
					Style.HotPressed.ForeColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "HotPressed" + 
						C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "ArrowColor",
						defaultStyle.Style.HotPressed.BorderColor);
				ApplyBrush(Style.HotPressed.BackBrushProvider, tp, elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "HotPressed" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Background");
			}
		}

		internal override BaseStyle DefaultStyle
		{
			get
			{
				// Resolved on every read through the provider's DefaultTheme, so it follows
				// whatever default theme the provider holds at call time.
				return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.Button;
			}
		}
	}
}
