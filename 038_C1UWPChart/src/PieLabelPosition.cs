/*
 * Positions for pie labels; None comes first, so it is the default value.
 */
namespace C1.UWP.Chart
{
    public enum PieLabelPosition
    {
        None,
        Inside,
        Center,
        Outside
    }
}
