/*
 * Background gradient choices stored as int, where None (0) is the default-initialized value and
 * Automatic is 1.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundGradient : int
    {
        None = 0,
        Automatic = 1,
        Silver = 2,
        Blue = 3,
        Gold = 4,
        Olive = 5,
        Vista = 6
    }
}
