/*
 * Decides whether a pixel position lands on a data point or on a series of a chart group, by
 * asking the group to map the coordinate and then checking the value that lookup writes into num
 * against a tolerance chosen by chart type. Both methods are static and keep no state.
 */
using C1.Win.DorviRo;


internal class ChartHitTest
{

    public ChartHitTest()
    {
    }

    public static bool HitTestSymbol(ChartGroup chartGroup, int x, int y, ref int seriesIndex, ref int pointIndex)
    {
        // Starts at -1 so num holds a defined value before the lookup fills it by ref.
        int num = -1;
        if (chartGroup.CoordToDataIndex(x, y, CoordinateFocusEnum.XandYCoord, ref seriesIndex, ref pointIndex, ref num))
        {
            switch (chartGroup.ChartType)
            {
                // Line-like charts accept a hit within the symbol size: with SymbolStyle.Size 5,
                // num 4 passes and num 6 fails.
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                    ChartDataSeries chartDataSeries = chartGroup.ChartData[seriesIndex];
                    return num <= chartDataSeries.SymbolStyle.Size;

                // These chart types accept only an exact num of 0.
                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Candle:
                case Chart2DTypeEnum.Gantt:
                    return num == 0;
            }
        }
        // Reached when the lookup fails or the chart type is in neither list, so any other type
        // never reports a hit.
        return false;
    }

    public static bool HitTestSeries(ChartGroup chartGroup, int x, int y, ref int seriesIndex)
    {
        int num = -1;
        if (chartGroup.CoordToSeriesIndex(x, y, PlotElementEnum.Series, ref seriesIndex, ref num))
        {
            switch (chartGroup.ChartType)
            {
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                    ChartDataSeries chartDataSeries = chartGroup.ChartData[seriesIndex];
                    // Two pixels of slack are added to the line thickness: a thickness of 1
                    // accepts num up to 3.
                    return num <= chartDataSeries.LineStyle.Thickness + 2;

                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Candle:
                case Chart2DTypeEnum.Gantt:
                    return num == 0;
            }
        }
        return false;
    }
}
