/*
 * Chart types a radar chart supports; the names match ChartType but the numbers differ.
 */
namespace C1.UWP.Chart
{
    public enum RadarChartType
    {
        Line,
        Scatter,
        LineSymbols,
        Area,
    }
}
