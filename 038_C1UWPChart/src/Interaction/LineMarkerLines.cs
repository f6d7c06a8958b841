/*
 * Chooses which line marker lines appear: none, vertical, horizontal or both.
 */
namespace C1.UWP.Chart.Interaction
{
    public enum LineMarkerLines
    {
        None,
        Vertical,
        Horizontal,
        Both
    }
}
