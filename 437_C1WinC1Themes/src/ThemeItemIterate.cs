/*
 * Generic callback receiving a ThemeItem and caller data of type T, returning a bool.
 */
namespace C1.Win.C1Themes
{
	public delegate bool ThemeItemIterate<T>(ThemeItem themeItem, T callbackData);
}
