/*
 * Gradient directions stored as int from None (0) to Radial (5); the numbering differs from
 * Chart_GradientStyleEnum, where Radial is 9.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum GradientMode : int
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        DiagonalDown = 3,
        DiagonalUp = 4,
        Radial = 5,
    }
}
