/*
 * Lists the chart types a chart or a single series can use; Column comes first, so it is the
 * default value.
 */
namespace C1.UWP.Chart
{
    public enum ChartType
    {
        Column,
        Bar,
        Line,
        Scatter,
        LineSymbols,
        Area,
        Spline,
        SplineSymbols,
        SplineArea,
        Bubble,
        Candlestick,
        HighLowOpenClose
    }
}
