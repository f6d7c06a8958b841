/*
 * Event delegate taking the raising C1ThemeController and its ThemeEventArgs.
 */
namespace C1.Win.C1Themes
{
	public delegate void ThemeEventHandler(C1ThemeController sender, ThemeEventArgs e);
}
