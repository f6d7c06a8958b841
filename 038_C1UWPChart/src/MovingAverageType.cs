/*
 * Lists the four moving average kinds: simple, weighted, exponential and triangular.
 */
namespace C1.UWP.Chart
{
    public enum MovingAverageType
    {
        Simple,
        Weighted,
        Exponential,
        Triangular
    }
}
