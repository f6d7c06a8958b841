/*
 * Ribbon lightness levels stored as int, from DarkGray (0) to White (2).
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon_ThemeLightness : int
    {
        DarkGray = 0,
        LightGray = 1,
        White = 2,
    }
}
