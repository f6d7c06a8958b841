/*
 * Line marker alignments; the explicit numbers are out of declaration order, and Right is zero, so
 * it is the default.
 */
namespace C1.UWP.Chart.Interaction
{
    public enum LineMarkerAlignment
    {
        Auto = 2,
        Bottom = 4,
        Left = 1,
        Right = 0,
        Top = 6,
    }
}
