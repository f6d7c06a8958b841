/*
 * Image set choices stored as int, with Classic (0) as the default-initialized value.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageSetEnum : int
    {
        Classic = 0,
        XP = 1,
        XP2 = 2,
        XP3 = 3,
        Adobe = 4,
        OsX = 5,
        Original = 6,
    }
}
