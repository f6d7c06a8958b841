/*
 * Pulls edit box colours from a theme proxy into the wrapped style: border colour, text colour and
 * background brush for the Default state, and only the border colour for Hot. Each lookup is
 * passed the default theme's TextBox value as its second argument, and nothing is read when no
 * theme provider is set.
 */
using C1.Framework;

namespace C1.Win.Calendar.UI
{
	internal class TextBoxStyle : BaseStyle
	{
		public TextBoxStyle(Style style) : base(style)
		{
		}
		
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			var elementPath = "GaldaZoPanel" + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Elements" + 
				C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "EditBox";

			var defaultStyle = DefaultStyle;
			if(defaultStyle != null)
			{
				Style.BorderColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BorderColor",
					defaultStyle.BorderColor);
				// The fallback for the text colour is the default text colour.
				Style.ForeColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "TextColor",
					defaultStyle.Style.ForeColor);
				ApplyBrush(Style.BackBrushProvider, tp, elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Default" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Background");


				// The Hot state gets only a border colour here, and its other values stay as they
				// were.
				Style.Hot.BorderColor = tp.GetColor(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Hot" + 
					C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BorderColor",
					defaultStyle.Style.Hot.BorderColor);
			}
		}
		
		internal override BaseStyle DefaultStyle
		{
			get
			{
				return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.TextBox;
			}
		}
	}
}
