/*
 * Orientation choices; Auto comes first, so it is the default value.
 */
namespace C1.UWP.Chart
{
    public enum Orientation
    {
        Auto,
        Horizontal,
        Vertical
    }
}
