// The report chart model's enums that mirror the 2D (C1.Win.DorviRo, 068_C1Win) chart engine's enums member for member (names and
// numeric values as in the engine enum named on each), so that a saved name reads back and the renderer maps a value
// by its number. Written for 371's legacy chart field (src/Chart), in no part.
using System;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>The chart model's Chart2DAnnotationMethod (C1.Win.DorviRo.AnnotationMethodEnum).</summary>
    public enum Chart2DAnnotationMethod
    {
        Values = 0,
        ValueLabels = 1,
    }

    /// <summary>The chart model's Chart2DTickLabels (C1.Win.DorviRo.TickLabelsEnum).</summary>
    public enum Chart2DTickLabels
    {
        None = 0,
        High = 1,
        Low = 2,
        NextToAxis = 3,
    }

    /// <summary>The chart model's Chart2DTickMarks (C1.Win.DorviRo.TickMarksEnum).</summary>
    public enum Chart2DTickMarks
    {
        None = 0,
        Inside = 1,
        Outside = 2,
        Cross = 3,
    }

    /// <summary>The chart model's Chart2DType (C1.Win.DorviRo.Chart2DTypeEnum).</summary>
    public enum Chart2DType
    {
        XYPlot = 0,
        Pie = 1,
        Bar = 2,
        Area = 3,
        Polar = 4,
        Radar = 5,
        Bubble = 6,
        HiLo = 7,
        HiLoOpenClose = 8,
        Candle = 9,
        Gantt = 10,
        Step = 11,
        Histogram = 12,
    }

    /// <summary>The chart model's ChartAlignHorz (C1.Util.Styles.AlignHorzEnum).</summary>
    public enum ChartAlignHorz
    {
        General = 0,
        Near = 1,
        Center = 2,
        Far = 3,
        Justify = 4,
    }

    /// <summary>The chart model's ChartAlignImage (C1.Util.Styles.AlignImageEnum).</summary>
    public enum ChartAlignImage
    {
        Hide = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Center = 5,
        Scale = 6,
        Stretch = 7,
        Tile = 8,
    }

    /// <summary>The chart model's ChartAlignVert (C1.Util.Styles.AlignVertEnum).</summary>
    public enum ChartAlignVert
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
    }

    /// <summary>The chart model's ChartAttachMethod (C1.Win.DorviRo.AttachMethodEnum).</summary>
    public enum ChartAttachMethod
    {
        Coordinate = 0,
        DataCoordinate = 1,
        DataIndex = 2,
        DataIndexY = 3,
    }

    /// <summary>The chart model's ChartAxisId (C1.Win.DorviRo.AxisIdEnum), and Z for 3D axes.</summary>
    public enum ChartAxisId
    {
        X = 0,
        Y = 1,
        Y2 = 2,
        /// <summary>The 3D chart's Z axis (the model's own: the 2D engine has no Z).</summary>
        Z = 3,
    }

    /// <summary>The chart model's ChartAxisLabelsSource (C1.Win.DorviRo.AxisLabelsSourceEnum).</summary>
    public enum ChartAxisLabelsSource
    {
        SeriesLabels = 0,
        XValues = 1,
        None = 2,
    }

    /// <summary>The chart model's ChartBarAppearance (C1.Win.DorviRo.BarAppearanceEnum).</summary>
    public enum ChartBarAppearance
    {
        Default = 0,
        Rectangle = 1,
        Cylinder = 2,
        Cone = 3,
        Pyramid = 4,
        Overlapped = 5,
    }

    /// <summary>The chart model's ChartBorderStyle (C1.Util.Styles.BorderStyleEnum).</summary>
    public enum ChartBorderStyle
    {
        NotSet = 0,
        None = 1,
        Empty = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
        RaisedBevel = 6,
        InsetBevel = 7,
        Groove = 8,
        Fillet = 9,
        Double = 10,
        Dashed = 11,
    }

    /// <summary>The chart model's ChartBubbleMethod (C1.Win.DorviRo.BubbleMethodEnum).</summary>
    public enum ChartBubbleMethod
    {
        Diameter = 0,
        Area = 1,
    }

    /// <summary>The chart model's ChartCompass (C1.Win.DorviRo.CompassEnum).</summary>
    public enum ChartCompass
    {
        North = 0,
        South = 1,
        East = 2,
        West = 3,
    }

    /// <summary>The chart model's ChartFillType (C1.Win.DorviRo.FillTypeEnum).</summary>
    public enum ChartFillType
    {
        SolidColor = 0,
        Gradient = 1,
        Hatch = 2,
        Texture = 3,
    }

    /// <summary>The chart model's ChartFitType (C1.Win.DorviRo.FitTypeEnum).</summary>
    public enum ChartFitType
    {
        Line = 0,
        Spline = 1,
        Beziers = 2,
    }

    /// <summary>The chart model's ChartFormat (C1.Win.DorviRo.FormatEnum).</summary>
    public enum ChartFormat
    {
        NumericManual = 0,
        NumericCurrency = 1,
        NumericGeneral = 2,
        NumericExponential = 3,
        NumericPercentage = 4,
        NumericRoundtrip = 5,
        NumericHexadecimal = 6,
        DateManual = 7,
        DateShort = 8,
        DateLong = 9,
        DateFullShortTime = 10,
        DateFull = 11,
        DateGeneralShortTime = 12,
        DateGeneral = 13,
        DateMonth = 14,
        DateRFC1123 = 15,
        DateSortable = 16,
        DateShortTime = 17,
        DateLongTime = 18,
        DateUniversalSortable = 19,
        DateUniversal = 20,
        DateYear = 21,
        UserDefined = 0,
    }

    /// <summary>The chart model's ChartGradientStyle (C1.Util.Styles.GradientStyleEnum).</summary>
    public enum ChartGradientStyle
    {
        None = 0,
        Horizontal = 1,
        HorizontalCenter = 2,
        Vertical = 3,
        VerticalCenter = 4,
        Diagonal = 5,
        DiagonalCenter = 6,
        DiagonalBack = 7,
        DiagonalBackCenter = 8,
        Radial = 9,
        FromCenter = 10,
    }

    /// <summary>The chart model's ChartHatchStyle (C1.Win.DorviRo.HatchStyleEnum).</summary>
    public enum ChartHatchStyle
    {
        None = -1,
        Horizontal = 0,
        Vertical = 1,
        ForwardDiagonal = 2,
        BackwardDiagonal = 3,
        Cross = 4,
        DiagonalCross = 5,
        Percent05 = 6,
        Percent10 = 7,
        Percent20 = 8,
        Percent25 = 9,
        Percent30 = 10,
        Percent40 = 11,
        Percent50 = 12,
        Percent60 = 13,
        Percent70 = 14,
        Percent75 = 15,
        Percent80 = 16,
        Percent90 = 17,
        LightDownwardDiagonal = 18,
        LightUpwardDiagonal = 19,
        DarkDownwardDiagonal = 20,
        DarkUpwardDiagonal = 21,
        WideDownwardDiagonal = 22,
        WideUpwardDiagonal = 23,
        LightVertical = 24,
        LightHorizontal = 25,
        NarrowVertical = 26,
        NarrowHorizontal = 27,
        DarkVertical = 28,
        DarkHorizontal = 29,
        DashedDownwardDiagonal = 30,
        DashedUpwardDiagonal = 31,
        DashedHorizontal = 32,
        DashedVertical = 33,
        SmallConfetti = 34,
        LargeConfetti = 35,
        ZigZag = 36,
        Wave = 37,
        DiagonalBrick = 38,
        HorizontalBrick = 39,
        Weave = 40,
        Plaid = 41,
        Divot = 42,
        DottedGrid = 43,
        DottedDiamond = 44,
        Shingle = 45,
        Trellis = 46,
        Sphere = 47,
        SmallGrid = 48,
        SmallCheckerBoard = 49,
        LargeCheckerBoard = 50,
        OutlinedDiamond = 51,
        SolidDiamond = 52,
    }

    /// <summary>The chart model's ChartHistogramDisplayType (C1.Win.DorviRo.DisplayTypeEnum).</summary>
    public enum ChartHistogramDisplayType
    {
        Histogram = 0,
        FrequencyGraph = 1,
        SteppedFrequencyGraph = 2,
    }

    /// <summary>The chart model's ChartHistogramIntervalMethod (C1.Win.DorviRo.IntervalMethodEnum).</summary>
    public enum ChartHistogramIntervalMethod
    {
        Automatic = 0,
        SemiAutomatic = 1,
        XDataBoundaries = 2,
    }

    /// <summary>The chart model's ChartLabelCompass (C1.Win.DorviRo.LabelCompassEnum).</summary>
    public enum ChartLabelCompass
    {
        North = 0,
        South = 1,
        East = 2,
        West = 3,
        NorthEast = 4,
        NorthWest = 5,
        SouthEast = 6,
        SouthWest = 7,
        Auto = 8,
        Radial = 9,
        Orthogonal = 10,
    }

    /// <summary>The chart model's ChartLegendOrientation (C1.Win.DorviRo.LegendOrientationEnum).</summary>
    public enum ChartLegendOrientation
    {
        Auto = 0,
        Vertical = 1,
        Horizontal = 2,
        HorizontalVariableItemWidth = 3,
        VerticalVariableItemHeight = 4,
    }

    /// <summary>The chart model's ChartLinePattern (C1.Win.DorviRo.LinePatternEnum).</summary>
    public enum ChartLinePattern
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        None = 5,
    }

    /// <summary>The chart model's ChartRotation (C1.Util.Styles.RotationEnum).</summary>
    public enum ChartRotation
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }

    /// <summary>The chart model's ChartSeriesDisplay (C1.Win.DorviRo.SeriesDisplayEnum).</summary>
    public enum ChartSeriesDisplay
    {
        Show = 0,
        Hide = 1,
        Exclude = 2,
        ExcludeHoles = 3,
    }

    /// <summary>The chart model's ChartShading (C1.Win.DorviRo.ShadingEnum).</summary>
    public enum ChartShading
    {
        None = 0,
        ColorLight = 1,
        ColorDark = 2,
    }

    /// <summary>The chart model's ChartSymbolShape (C1.Win.DorviRo.SymbolShapeEnum).</summary>
    public enum ChartSymbolShape
    {
        None = 0,
        Box = 1,
        Dot = 2,
        Tri = 3,
        Diamond = 4,
        InvertedTri = 5,
        Star = 6,
        VerticalLine = 7,
        HorizontalLine = 8,
        Cross = 9,
        DiagCross = 10,
        Circle = 11,
        Square = 12,
        OpenTri = 13,
        OpenDiamond = 14,
        OpenInvertedTri = 15,
    }

    /// <summary>The chart model's ChartAutoLabelArrangementMethod (C1.Win.DorviRo.AutoLabelArrangementMethodEnum).</summary>
    public enum ChartAutoLabelArrangementMethod
    {
        Decimation = 0,
        Annealing = 1,
    }

    /// <summary>The chart model's ChartAutoLabelArrangementOptions (C1.Win.DorviRo.AutoLabelArrangementOptions).</summary>
    [Flags]
    public enum ChartAutoLabelArrangementOptions
    {
        Default = 0,
        Top = 1,
        TopRight = 2,
        Right = 4,
        BottomRight = 8,
        Bottom = 16,
        BottomLeft = 32,
        Left = 64,
        TopLeft = 128,
        DataPoint = 256,
    }

    /// <summary>The chart model's ChartColorGeneration (C1.Win.DorviRo.ColorGeneration), and Palette: the colours
    /// of the chart field's own Palette list.</summary>
    public enum ChartColorGeneration
    {
        Palette = -5,
        Default = -4,
        System = -3,
        CopyCurrentToCustom = -2,
        Custom = -1,
        Standard = 0,
        Office = 1,
        GrayScale = 2,
        Apex = 3,
        Aspect = 4,
        Civic = 5,
        Concourse = 6,
        Equity = 7,
        Flow = 8,
        Foundry = 9,
        Median = 10,
        Metro = 11,
        Module = 12,
        Opulent = 13,
        Oriel = 14,
        Origin = 15,
        Paper = 16,
        Solstice = 17,
        Technic = 18,
        Trek = 19,
        Urban = 20,
        Verve = 21,
    }
}
