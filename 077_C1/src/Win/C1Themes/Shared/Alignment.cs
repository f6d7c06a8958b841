/*
 * Byte-backed alignment where a default-initialized value is NotSet (0); Center is 3 here but 2 in
 * AlignHorzEnum, so values do not carry across.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        NotSet = 0,
        Near = 1,
        Far = 2,
        Center = 3,
        Spread = 4,
    }
}
