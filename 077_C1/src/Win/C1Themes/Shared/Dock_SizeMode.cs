/*
 * Sizing modes stored as int, with Normal (0) as the default-initialized value.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Dock_SizeMode : int
    {
        Normal = 0,
        Fit = 1,
        FillToEnd = 2,
    }
}
