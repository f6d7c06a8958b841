// The report chart model's enums that mirror the 3D (C1.Win.VeldeRix, 234_C1) chart engine's enums member for member (names and
// numeric values as in the engine enum named on each), so that a saved name reads back and the renderer maps a value
// by its number. Written for 371's legacy chart field (src/Chart), in no part.
using System;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>The chart model's Chart3DAnnoPosition (C1.Win.VeldeRix.AnnoPositionEnum).</summary>
    public enum Chart3DAnnoPosition
    {
        Both = 0,
        Near = 1,
        Far = 2,
        None = 3,
    }

    /// <summary>The chart model's Chart3DBarFormat (C1.Win.VeldeRix.BarFormatEnum).</summary>
    public enum Chart3DBarFormat
    {
        Fixed = 0,
        Histogram = 1,
    }

    /// <summary>The chart model's Chart3DContourMethod (C1.Win.VeldeRix.ContourMethodEnum).</summary>
    public enum Chart3DContourMethod
    {
        Default = 0,
        MarchingSquares = 1,
        Triangles = 2,
    }

    /// <summary>The chart model's Chart3DDataLayout (C1.Win.VeldeRix.DataLayoutEnum).</summary>
    public enum Chart3DDataLayout
    {
        None = -1,
        PointData = 0,
        GridData = 1,
        IrGridData = 2,
    }

    /// <summary>The chart model's Chart3DLegendSeparator (C1.Win.VeldeRix.LegendSeparatorEnum).</summary>
    public enum Chart3DLegendSeparator
    {
        Ellipsis = 0,
        Dash = 1,
    }

    /// <summary>The chart model's Chart3DLegendType (C1.Win.VeldeRix.LegendTypeEnum).</summary>
    public enum Chart3DLegendType
    {
        Stepped = 0,
        Continuous = 1,
    }

    /// <summary>The chart model's Chart3DTextRotation (C1.Win.VeldeRix.TextRotationEnum).</summary>
    public enum Chart3DTextRotation
    {
        RotNo = 0,
        Rot2D = 1,
        Rot3D = 2,
    }

    /// <summary>The chart model's Chart3DType (C1.Win.VeldeRix.Chart3DTypeEnum).</summary>
    public enum Chart3DType
    {
        Scatter = 0,
        Bar = 1,
        Surface = 2,
    }

    /// <summary>The chart model's Chart3DView3D (C1.Win.VeldeRix.View3DEnum).</summary>
    public enum Chart3DView3D
    {
        Default = 0,
        XY_2D_Pos = 1,
        XY_2D_Neg = 2,
        XZ_2D_Pos = 3,
        XZ_2D_Neg = 4,
        YZ_2D_Pos = 5,
        YZ_2D_Neg = 6,
        Custom = 7,
    }

    /// <summary>The chart model's Chart3DZoneMethod (C1.Win.VeldeRix.ZoneMethodEnum).</summary>
    public enum Chart3DZoneMethod
    {
        Contours = 0,
        Cells = 1,
    }

    /// <summary>The chart model's ChartColorSet (C1.Win.VeldeRix.ColorSetEnum).</summary>
    public enum ChartColorSet
    {
        Custom = 0,
        Rainbow = 1,
        RevRainbow = 2,
        BlackWhite = 3,
        WhiteBlack = 4,
        GreenBlue = 5,
        RedWhite = 6,
        BluePink = 7,
        BlueWhiteRed = 8,
        BlackRedYellow = 9,
        GreenPurpleYellow = 10,
    }

    /// <summary>The chart model's ChartLabelView3D (C1.Win.VeldeRix.LabelView3DEnum).</summary>
    public enum ChartLabelView3D
    {
        None = 0,
        XZ = 1,
        YZ = 2,
    }
}
