/*
 * Enumerates the financial chart types, from Column and Line to Renko, Kagi and PointAndFigure;
 * Column is zero, the default value.
 */
namespace C1.Web.Mvc.Finance
{
    public enum ChartType
    {
        Column,
        Scatter,
        Line,
        LineSymbols,
        Area,
        Candlestick,
        HighLowOpenClose,
        HeikinAshi,
        LineBreak,
        Renko,
        Kagi,
        ColumnVolume,
        EquiVolume,
        CandleVolume,
        ArmsCandleVolume,
        PointAndFigure
    }
}
