/*
 * Byte-sized gradient fill directions, from none to diagonal and radial.
 */
namespace C1.Framework
{
    internal enum GradientMode : byte
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        DiagonalDown = 3,
        DiagonalUp = 4,
        Radial = 5,
    }
}
