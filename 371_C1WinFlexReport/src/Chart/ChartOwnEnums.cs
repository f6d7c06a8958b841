// The report chart model's own enums (no engine enum of these names is built), written from their uses in 371's
// src/Chart and ChartField.cs; members the engines' uses name keep their order there. Saved by member name.
namespace C1.Win.FlexReport.Chart
{
    /// <summary>The image format a chart field is drawn into (a legacy definition's integer is cast to it; 0 = Emf).</summary>
    public enum ChartImageType
    {
        Emf = 0,
        Png = 1,
        Jpeg = 2,
        Gif = 3,
        Bmp = 4,
    }

    /// <summary>Which engine draws a chart field: the 2D chart or the 3D chart.</summary>
    public enum ChartVisualizationType
    {
        Chart2D = 0,
        Chart3D = 1,
    }

    /// <summary>The shape of an alarm zone (the 2D engine's uses: Rectangle, Ellipse, Polygon).</summary>
    public enum ChartAlarmZoneShape
    {
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2,
    }

    /// <summary>How a value label is drawn (the 2D engine's uses).</summary>
    public enum ChartValueLabelAppearance
    {
        Label = 0,
        None = 1,
        TriangleMarker = 2,
        ArrowMarker = 3,
        CustomMarker = 4,
    }

    /// <summary>How a series' points are thinned before plotting (the 2D engine's uses).</summary>
    public enum ChartPlotFilterMethod
    {
        None = 0,
        Alternative = 1,
    }

    /// <summary>How line segments join (System.Drawing.Drawing2D.LineJoin's values).</summary>
    public enum ChartLineJoin
    {
        Miter = 0,
        Bevel = 1,
        Round = 2,
        MiterClipped = 3,
    }

    /// <summary>The alignment of an axis title along its axis (Chart2DAxis maps it to the title's horizontal or
    /// vertical alignment).</summary>
    public enum ChartAxisAlignment
    {
        Near = 0,
        Center = 1,
        Far = 2,
    }

    /// <summary>What a pie chart's legend shows beside each slice's name.</summary>
    public enum ChartPieLegendLayout
    {
        Default = 0,
        Percentage = 1,
        Value = 2,
    }

    /// <summary>The data type of a 2D group's X axis (Auto: taken from the X values).</summary>
    public enum ChartAxisType
    {
        Auto = 0,
        Numeric = 1,
        DateTime = 2,
        Text = 3,
    }

    /// <summary>A 3D axis' annotation method: the engine's (C1.Win.VeldeRix.AnnotationMethodEnum, same values) and
    /// Auto (the renderer chooses).</summary>
    public enum Chart3DAnnotationMethod
    {
        Auto = -1,
        DataLabels = 0,
        ValueLabels = 1,
        Values = 2,
    }
}
