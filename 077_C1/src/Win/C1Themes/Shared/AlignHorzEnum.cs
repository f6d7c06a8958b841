/*
 * Horizontal alignment choices stored as int from 0 to 4; a default-initialized value is General.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignHorzEnum : int
    {
        General = 0,
        Near = 1,
        Center = 2,
        Far = 3,
        Justify = 4,
    }
}
