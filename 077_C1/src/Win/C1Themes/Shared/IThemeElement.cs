/*
 * Element contract returning a bool from Style and a ThemeKeyAdapter from Alignment2.
 */
namespace C1.Win.C1Themes.Shared
{
    internal interface IThemeElement
    {
        bool Style();
        C1.Win.CalviNix.ThemeKeyAdapter Alignment2();
    }
}
