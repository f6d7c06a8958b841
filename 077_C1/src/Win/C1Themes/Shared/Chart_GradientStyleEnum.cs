/*
 * Chart gradient directions stored as int from None (0) to FromCenter (10); each of the first four
 * directions is followed by its Center variant, for example Horizontal 1 and HorizontalCenter 2.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_GradientStyleEnum : int
    {
        None = 0,
        Horizontal = 1,
        HorizontalCenter = 2,
        Vertical = 3,
        VerticalCenter = 4,
        Diagonal = 5,
        DiagonalCenter = 6,
        DiagonalBack = 7,
        DiagonalBackCenter = 8,
        Radial = 9,
        FromCenter = 10
    }
}
