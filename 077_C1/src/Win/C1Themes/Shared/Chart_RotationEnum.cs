/*
 * Quarter-turn rotations stored as int; each value times 90 gives the angle in degrees, so
 * Rotate270 is 3.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_RotationEnum : int
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }
}
