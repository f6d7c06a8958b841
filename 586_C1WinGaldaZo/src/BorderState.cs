namespace C1.Win.GaldaZo
{
	// Written from its caller, 586's ThemeRenderer (the visual-styles painter of the editors' borders and buttons),
	// which passes the value on as the theme's state id of the EDIT part (uxtheme: ETS_HOT 2, ETS_DISABLED 4):
	// only the states it names. No part holds it (245's ColorTheme.BorderState is another enum, of button states).
	internal enum BorderState
	{
		Hot = 2,
		Disabled = 4
	}
}
