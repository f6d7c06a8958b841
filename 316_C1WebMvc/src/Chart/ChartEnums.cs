/*
 * Declares the enumerations that configure chart controls, from label and legend placement to
 * stacking and trend-line fitting. Every member carries an explicit integer, so adding or
 * reordering members leaves existing values unchanged, and the member equal to 0 is what an unset
 * enum field holds by default.
 */
namespace C1.Web.Mvc.Chart
{
    public enum PieLabelPosition
    {
        None = 0,
        Inside = 1,
        Center = 2,
        Outside = 3,
        Radial = 4,
        Circular = 5
    }

    public enum Position
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        Auto = 5
    }

    public enum QuartileCalculation
    {
        InclusiveMedian = 0,
        ExclusiveMedian = 1
    }

    public enum RadarChartType
    {
        Column = 0,
        Scatter = 1,
        Line = 2,
        LineSymbols = 3,
        Area = 4
    }

    public enum RenderEngine
    {
        Svg = 0,
        WebGL = 1
    }

    /// <summary>
    /// This has the same name as SelectionMode in C1.Web.Mvc.Grid, so a file that imports both
    /// namespaces has to qualify it.
    /// </summary>
    public enum SelectionMode
    {
        None = 0,
        Series = 1,
        Point = 2
    }

    public enum SeriesVisibility
    {
        Visible = 0,
        Plot = 1,
        Legend = 2,
        Hidden = 3
    }

    public enum Stacking
    {
        None = 0,
        Stacked = 1,
        Stacked100pc = 2
    }

    public enum TrendLineFitType
    {
        Linear = 0,
        Exponential = 1,
        Logarithmic = 2,
        Power = 3,
        Fourier = 4,
        Polynomial = 5,
        MinX = 6,
        MinY = 7,
        MaxX = 8,
        MaxY = 9,
        AverageX = 10,
        AverageY = 11
    }
}
