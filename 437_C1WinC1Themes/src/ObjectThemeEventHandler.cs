/*
 * Event delegate taking the raising C1ThemeController and its ObjectThemeEventArgs.
 */
namespace C1.Win.C1Themes
{
	public delegate void ObjectThemeEventHandler(C1ThemeController sender, ObjectThemeEventArgs e);
}
