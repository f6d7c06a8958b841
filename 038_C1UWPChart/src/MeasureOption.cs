/*
 * Chooses whether a measurement uses X, Y or both.
 */
namespace C1.UWP.Chart
{
    public enum MeasureOption
    {
        X,
        Y,
        XY
    }
}
