/*
 * Declares the option enumerations used by chart, axis, legend, label, histogram and animation
 * settings. Every member has an explicit value, so integer casts and stored numbers map to fixed
 * members. The three Flags enums are bit sets whose members can be combined with bitwise OR.
 */
using System;

namespace DorviRo
{
    public enum AnimationDirection
    {
        X = 0,
        Y = 1,
        XY = 2,
    }

    /// <summary>
    /// Axes (12) equals AxesLoad|AxesUpdate, and All (15) sets all four bits. Testing for one
    /// setting therefore needs a mask: All == Load is false even though All contains Load's bit.
    /// </summary>
    [Flags]
    public enum AnimationSettings
    {
        None = 0,
        Load = 1,
        Update = 2,
        AxesLoad = 4,
        AxesUpdate = 8,
        Axes = 12,
        All = 15,
    }

    public enum AnimationState
    {
        Load = 0,
        Update = 1,
        Delete = 2,
    }

    public enum AnimationType
    {
        All = 0,
        Series = 1,
        Points = 2,
    }

    public enum AxisGroupSeparator
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2,
        Grid = 3,
    }

    public enum AxisLabelAlignment
    {
        Center = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
    }

    public enum AxisType
    {
        X = 0,
        Y = 1,
    }

    /// <summary>
    /// None is 10 rather than 0, so an unset ChartElement field defaults to PlotArea, not None.
    /// </summary>
    public enum ChartElement
    {
        PlotArea = 0,
        AxisX = 1,
        AxisY = 2,
        ChartArea = 3,
        Legend = 4,
        Header = 5,
        Footer = 6,
        Series = 7,
        SeriesSymbol = 8,
        DataLabel = 9,
        None = 10,
    }

    public enum ChartSelectionMode
    {
        None = 0,
        Series = 1,
        Point = 2,
    }

    /// <summary>
    /// Values run from 0 to 17 without gaps, and Column is the default value.
    /// </summary>
    public enum ChartType
    {
        Column = 0,
        Bar = 1,
        Line = 2,
        Scatter = 3,
        LineSymbols = 4,
        Area = 5,
        Spline = 6,
        SplineSymbols = 7,
        SplineArea = 8,
        Bubble = 9,
        Candlestick = 10,
        HighLowOpenClose = 11,
        Funnel = 12,
        Histogram = 13,
        RangedHistogram = 14,
        Step = 15,
        StepSymbols = 16,
        StepArea = 17,
    }

    /// <summary>
    /// Not marked Flags, unlike EllipsisFormat.
    /// </summary>
    public enum ContentOptions
    {
        None = 0,
        Trim = 1,
        WordWrap = 2,
    }

    public enum DataType
    {
        Number = 0,
        Date = 1,
    }

    public enum DatetimeAxisGroupType
    {
        None = 0,
        Year = 1,
        Quarter = 2,
        Month = 3,
        Day = 4,
        Hour = 5,
    }

    public enum Easing
    {
        Linear = 0,
        Swing = 1,
        ExpIn = 2,
        ExpOut = 3,
        ExpInOut = 4,
        BackIn = 5,
        BackOut = 6,
        BackInOut = 7,
        BounceIn = 8,
        BounceOut = 9,
        BounceInOut = 10,
        CircleIn = 11,
        CircleOut = 12,
        CircleInOut = 13,
        CubicIn = 14,
        CubicOut = 15,
        CubicInOut = 16,
        ElasticIn = 17,
        ElasticOut = 18,
        ElasticInOut = 19,
    }

    public enum ElementSizeType
    {
        Percentage = 0,
        Absolute = 1,
    }

    /// <summary>
    /// Middle (3) has the same bits as End|Start, so a value holding both reads as Middle. Path and
    /// Word use separate bits and combine with any of the three positions.
    /// </summary>
    [Flags]
    internal enum EllipsisFormat
    {
        None = 0,
        End = 1,
        Start = 2,
        Middle = 3,
        Path = 4,
        Word = 8,
    }

    public enum ErrorAmount
    {
        FixedValue = 0,
        Percentage = 1,
        StandardDeviation = 2,
        StandardError = 3,
        Custom = 4,
    }

    public enum ErrorBarDirection
    {
        Both = 0,
        Minus = 1,
        Plus = 2,
    }

    public enum ErrorBarEndStyle
    {
        Cap = 0,
        NoCap = 1,
    }

    public enum ErrorValueType
    {
        Minus = 0,
        Plus = 1,
    }

    public enum FitType
    {
        Linear = 0,
        Polynom = 1,
        Exponent = 2,
        Logarithmic = 3,
        Power = 4,
        Fourier = 5,
        MinX = 6,
        MinY = 7,
        MaxX = 8,
        MaxY = 9,
        AverageX = 10,
        AverageY = 11,
    }

    public enum FunnelChartType
    {
        Default = 0,
        Rectangle = 1,
    }

    /// <summary>
    /// The combined appearance is 0, so it is the default value. Histogram (1) and FrequencyPolygon
    /// (2) are not flags, and ORing them gives 3, not the combined member.
    /// </summary>
    public enum HistogramAppearance
    {
        Histogram = 1,
        FrequencyPolygon = 2,
        HistogramAndFrequencyPolygon = 0,
    }

    public enum HistogramBinning
    {
        Automatic = 0,
        BinWidth = 1,
        NumberOfBins = 2,
    }

    public enum LabelOverlapping
    {
        Hide = 0,
        Show = 1,
    }

    /// <summary>
    /// Bit flags: the value 3 sets both options.
    /// </summary>
    [Flags]
    public enum LabelOverlappingOptions
    {
        None = 0,
        OverlapDataPoints = 1,
        OutsidePlotArea = 2,
    }

    public enum LabelPosition
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        Center = 5,
        Auto = 6,
    }

    public enum LegendScrollBars
    {
        None = 0,
        Vertical = 1,
    }

    /// <summary>
    /// None and Solid come after the dash patterns, so the default value is Dash.
    /// </summary>
    public enum LinePatternEnum
    {
        Dash = 0,
        DashDot = 1,
        DashDotDot = 2,
        Dot = 3,
        None = 4,
        Solid = 5,
    }

    public enum MeasureOption
    {
        X = 0,
        Y = 1,
        XY = 2,
    }

    public enum MovingAverageType
    {
        Simple = 0,
        Weighted = 1,
        Exponential = 2,
        Triangular = 3,
    }

    /// <summary>
    /// Auto is 0, so an unset orientation starts as Auto.
    /// </summary>
    public enum Orientation
    {
        Auto = 0,
        Horizontal = 1,
        Vertical = 2,
    }

    /// <summary>
    /// Trim and WordWrap are 2 and 3 here but 1 and 2 in ContentOptions, so a direct cast between
    /// the two enums changes meaning.
    /// </summary>
    public enum OverlappingLabels
    {
        Auto = 0,
        Show = 1,
        Trim = 2,
        WordWrap = 3,
    }

    /// <summary>
    /// Custom is last at 16, and Standard is the default value.
    /// </summary>
    public enum Palette
    {
        Standard = 0,
        Cocoa = 1,
        Coral = 2,
        Dark = 3,
        Highcontrast = 4,
        Light = 5,
        Midnight = 6,
        Modern = 7,
        Organic = 8,
        Slate = 9,
        Zen = 10,
        Cyborg = 11,
        Superhero = 12,
        Flatly = 13,
        Darkly = 14,
        Cerulean = 15,
        Custom = 16,
    }

    public enum PieLabelOverlapping
    {
        Default = 0,
        Trim = 1,
        Hide = 2,
    }

    public enum PieLabelPosition
    {
        None = 0,
        Inside = 1,
        Center = 2,
        Outside = 3,
        Radial = 4,
        Circular = 5,
        Auto = 6,
    }

    /// <summary>
    /// Auto and None follow the four sides, so the default value is Left.
    /// </summary>
    public enum Position
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        Auto = 4,
        None = 5,
    }

    public enum QuartileCalculation
    {
        InclusiveMedian = 0,
        ExclusiveMedian = 1,
    }
}
