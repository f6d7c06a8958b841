/*
 * Only 2 and 3 are named, so a default-initialized value of 0 matches no member.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum PaletteType : int
    {
        Office2007 = 2,
        Office2010 = 3,
    }
}
