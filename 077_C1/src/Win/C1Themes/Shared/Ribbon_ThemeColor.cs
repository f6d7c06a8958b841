/*
 * Ribbon accent colors stored as int, numbered 0 to 7 in alphabetical order, with Azure as the
 * default.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon_ThemeColor : int
    {
        Azure = 0,
        Blue = 1,
        Green = 2,
        Orange = 3,
        Orchid = 4,
        Red = 5,
        Teal = 6,
        Violet = 7,
    }
}
