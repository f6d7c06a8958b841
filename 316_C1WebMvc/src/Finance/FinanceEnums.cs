/*
 * Declares the enumerations that configure finance charts, covering chart type and data fields as
 * well as moving-average, scaling and range choices; every member has an explicit integer.
 */
namespace C1.Web.Mvc.Finance
{
    /// <summary>
    /// The first five members, Column through Area, have the same names and values as
    /// RadarChartType in C1.Web.Mvc.Chart.
    /// </summary>
    public enum ChartType
    {
        Column = 0,
        Scatter = 1,
        Line = 2,
        LineSymbols = 3,
        Area = 4,
        Candlestick = 5,
        HighLowOpenClose = 6,
        HeikinAshi = 7,
        LineBreak = 8,
        Renko = 9,
        Kagi = 10,
        ColumnVolume = 11,
        EquiVolume = 12,
        CandleVolume = 13,
        ArmsCandleVolume = 14,
        PointAndFigure = 15
    }

    public enum DataFields
    {
        Close = 0,
        High = 1,
        Low = 2,
        Open = 3,
        HighLow = 4,
        HL2 = 5,
        HLC3 = 6,
        HLOC4 = 7
    }

    public enum MovingAverageType
    {
        Simple = 0,
        Exponential = 1
    }

    public enum PointAndFigureScaling
    {
        Traditional = 0,
        Fixed = 1,
        Dynamic = 2
    }

    public enum RangeMode
    {
        Fixed = 0,
        ATR = 1,
        Percentage = 2
    }
}
