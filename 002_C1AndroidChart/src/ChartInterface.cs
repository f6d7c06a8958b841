using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Android.Chart
{
    /// <summary>
    /// Specifies how to queue labels that overlap.
    /// </summary>
    public enum ChartLabelOverlapping
    {
        /// <summary>
        /// Hides labels which overlap.
        /// </summary>
        Hide,
        /// <summary>
        /// Shows all labels regardless of
        /// whether they overlap or not.
        /// </summary>
        Show
    }

    /// <summary>
    /// Specifies label overlapping options.
    /// </summary>
    [Flags]
    public enum ChartLabelOverlappingOptions
    {
        /// <summary>
        /// Takes into account all labels in a chart.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// Only labels of the same data point are used to detect overlapping.
        /// </summary>
        OverlapDataPoints = 0x1,

        /// <summary>
        /// Allows data labels to stick out of the plot area (if labels are hidden because they overlap,
        /// decreasing the Offset value may help).
        /// </summary>
        OutsidePlotArea = 0x2,
    }

    /// <summary>
    /// Specifies label position relative to the data point.
    /// </summary>
    public enum ChartLabelPosition
    {
        /// <summary>
        /// Indicates that no position is specified.
        /// </summary>
        None,
        /// <summary>
        /// Label is displayed to the left of data point.
        /// </summary>
        Left,
        /// <summary>
        /// Label is displayed above data point.
        /// </summary>
        Top,
        /// <summary>
        /// Label is displayed to the right of data point.
        /// </summary>
        Right,
        /// <summary>
        /// Label is displayed below data point.
        /// </summary>
        Bottom,
        /// <summary>
        /// Label is displayed centered on data point.
        /// </summary>
        Center,
        /// <summary>
        /// Label position depends on chart type.
        /// </summary>
        Auto
    }

    /// <summary>
    /// Specifies point symbol marker type.
    /// </summary>
    public enum ChartMarkerType
    {
        /// <summary>
        /// A symbol marker is displayed as a dot without size.
        /// </summary>
        Dot,
        /// <summary>
        /// A symbol marker is displayed as a square.
        /// </summary>
        Box,
    }

    /// <summary>
    /// Specifies if and how to re-layout labels which overlap.
    /// </summary>
    public enum ChartOverlappingLabels
    {
        /// <summary>
        /// Attempts to re-layout as many labels as possible, rotating them, 
        /// and hiding as few as possible.
        /// </summary>
        Auto,
        /// <summary>
        /// Shows all labels as they would normally be laid out.
        /// </summary>
        Show
    }

    /// <summary>
    /// Specifies position for axis, legend, etc relative to plot area.
    /// </summary>
    public enum ChartPositionType
    {
        /// <summary>
        /// Position is left.
        /// </summary>
        Left,
        /// <summary>
        /// Position is right.
        /// </summary>
        Right,
        /// <summary>
        /// Position is top.
        /// </summary>
        Top,
        /// <summary>
        /// Position is bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// Position is automatic, i.e. determined by chart type.
        /// </summary>
        Auto,
        /// <summary>
        /// Indicates that no position is specified.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies whether data points or series are selected on chart click events.
    /// </summary>
    public enum ChartSelectionModeType
    {
        /// <summary>
        /// Indicates that there is no selection.
        /// </summary>
        None,
        /// <summary>
        /// Series selection.
        /// </summary>
        Series,
        /// <summary>
        /// Point selection.
        /// </summary>
        Point
    }

    /// <summary>
    /// Specifies whether and how Y values are accumulated in stacked charts.
    /// </summary>
    public enum ChartStackingType
    {
        /// <summary>
        /// Indicates that there is no stacking.
        /// </summary>
        None,
        /// <summary>
        /// There is a stack for each Y value.
        /// </summary>
        Stacked,
        /// <summary>
        /// There is a stack for each Y value, and they add up to 100.
        /// </summary>
        Stacked100pc
    }

    /// <summary>
    /// Specifies how the legend treats series visibility.
    /// </summary>
    public enum ChartSeriesVisibilityType
    {
        /// <summary>
        /// Indicates that the series is visible (default).
        /// </summary>
        Visible,
        /// <summary>
        /// Indicates that the series is not shown, but takes part in the layout.
        /// </summary>
        Plot,
        /// <summary>
        /// Indicates that the series is not shown in the legend.
        /// </summary>
        Legend,
        /// <summary>
        /// Indicates that the series is not shown, and does not take part in the layout.
        /// </summary>
        Hidden
    }

    /// <summary>
    /// Specifies how major tick marks are displayed on a chart's axes.
    /// </summary>
    public enum ChartTickMarkType
    {
        /// <summary>
        /// No tick marks are displayed.
        /// </summary>
        None,
        /// <summary>
        /// Tick marks are displayed outside the plot area.
        /// </summary>
        Outside,
        /// <summary>
        /// Tick marks are displayed inside the plot area.
        /// </summary>
        Inside,
        /// <summary>
        /// Tick marks are displayed inside and outside the plot area.
        /// </summary>
        Cross
    }


    /// <summary>
    /// Specifies chart type to be displayed.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// Column chart.
        /// </summary>
        Column,
        /// <summary>
        /// Bar chart.
        /// </summary>
        Bar,
        /// <summary>
        /// Line chart.
        /// </summary>
        Line,
        /// <summary>
        /// Scatter chart.
        /// </summary>
        Scatter,
        /// <summary>
        /// Line chart with symbols.
        /// </summary>
        LineSymbols,
        /// <summary>
        /// Area chart.
        /// </summary>
        Area,
        /// <summary>
        /// Spline chart.
        /// </summary>
        Spline,
        /// <summary>
        /// Spline chart with symbols.
        /// </summary>
        SplineSymbols,
        /// <summary>
        /// Spline area chart.
        /// </summary>
        SplineArea,
        /// <summary>
		/// Bubble chart.
        /// </summary>
        Bubble,
        /// <summary>
        /// Candlestick chart.
        /// </summary>
        Candlestick,
        /// <summary>
		/// HighLowOpenClose chart.
        /// </summary>
        HighLowOpenClose,
        /// <summary>
        /// Histogram chart.
        /// </summary>
        Histogram,
        /// <summary>
        /// Step chart.
        /// </summary>
        Step,
        /// <summary>
        /// Step chart with symbols.
        /// </summary>
        StepSymbols,
        /// <summary>
        /// Step area chart.
        /// </summary>
        StepArea
    }

    /// <summary>
    /// Specifies options for content wrapping.
    /// </summary>
    public enum ContentOptions
    {
        /// <summary>
        /// All content (lines which do not fit in the data label) is shown.
        /// </summary>
        None,
        /// <summary>
        /// Content which does not fit in the data label is trimmmed.
        /// </summary>
        Trim,
        /// <summary>
        /// Content does not overlap the data label.
        /// </summary>
        WordWrap
    }

    /// <summary>
    /// Specifies type of the item.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Numeric data.
        /// </summary>
        Number,
        /// <summary>
        /// Date data.
        /// </summary>
        Date
    }

    /// <summary>
    /// Specifies type of the value.
    /// </summary>
    public enum ElementSizeType
    {
        /// <summary>
        /// Percentage value.
        /// </summary>
        Percentage,
        /// <summary>
        /// Absolute value in pixels.
        /// </summary>
        Absolute
    }

    /// <summary>
    /// Specifies how text that does not fit is shortened with an ellipsis.
    /// </summary>
    [Flags]
    internal enum EllipsisFormat
    {
        /// <summary>
        /// Text is not shortened.
        /// </summary>
        None = 0,
        /// <summary>
        /// Text is shortened at the end.
        /// </summary>
        End = 1,
        /// <summary>
        /// Text is shortened at the start.
        /// </summary>
        Start = 2,
        /// <summary>
        /// Text is shortened in the middle.
        /// </summary>
        Middle = 3,
        /// <summary>
        /// Text is shortened as a path.
        /// </summary>
        Path = 4,
        /// <summary>
        /// Text is shortened at word boundaries.
        /// </summary>
        Word = 8
    }

    /// <summary>
    /// Specifies label alignment: <see cref="Center"/>, <see cref="Left"/>, <see cref="Right"/>, <see cref="Top"/>, <see cref="Bottom"/>.
    /// </summary>
    public enum AxisLabelAlignment
    {
        /// <summary>
        /// Label is centered near axis.
        /// </summary>
        Center,
        /// <summary>
        /// Label is left of axis.
        /// </summary>
        Left,
        /// <summary>
        /// Label is right of axis.
        /// </summary>
        Right,
        /// <summary>
        /// Label is on top of axis.
        /// </summary>
        Top,
        /// <summary>
        /// Label is at bottom of axis.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Specifies axis scroll position: <see cref="Min"/>, <see cref="Center"/>, <see cref="Max"/>.
    /// </summary>
    public enum AxisScrollPosition {
        /// <summary>
        /// Scroll to minimum position.
        /// </summary>
        Min,
        /// <summary>
        /// Scroll to center position.
        /// </summary>
        Center,
        /// <summary>
        /// Scroll to max position.
        /// </summary>
        Max
    }

    /// <summary>
    /// Specifies which of the chart axis this object is associated with.
    /// </summary>
    public enum AxisType {
        /// <summary>
        /// X (horizontal) axis.
        /// </summary>
        X,
        /// <summary>
        /// Y (vertical) axis.
        /// </summary>
        Y
    }

    /// <summary>
    /// Specifies histogram binning options.
    /// </summary>
    public enum HistogramBinning {
        /// <summary>
        /// All points are evenly distributed between bins taking <see cref="NumberOfBins"/> property into account.
        /// </summary>
        Automatic,
        /// <summary>
        /// The name under which the histogram calculator reads <see cref="Automatic"/>.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        Auto = Automatic,
        /// <summary>
        /// One bin for each value.
        /// </summary>
        BinWidth,
        /// <summary>
        /// Points are distributed between bins equally based on values of points and value of <see cref="BinWidth"/> property.
        /// </summary>
        NumberOfBins
    }

    /// <summary>
    /// Specifies trendline type.
    /// </summary>
    public enum FitType {
        /// <summary>
        /// Uses linear regression to calculate best fit.
        /// </summary>
        Linear,
        /// <summary>
        /// Uses polynomial regression to calculate best fit based on <see cref="MinimumOrder"/> property.
        /// </summary>
        Polynom,
        /// <summary>
        /// Uses exponential regression to calculate best fit.
        /// </summary>
        Exponent,
        /// <summary>
        /// Uses logarithmic regression to calculate best fit.
        /// </summary>
        Logarithmic,
        /// <summary>
        /// Uses power regression to calculate best fit.
        /// </summary>
        Power,
        /// <summary>
        /// Uses Fourier regression to calculate best fit based on <see cref="MinimumOrder"/> property.
        /// </summary>
        Fourier,
        /// <summary>
        /// The value of the first point is plotted.
        /// </summary>
        MinX,
        /// <summary>
        /// The value of the smallest point is plotted.
        /// </summary>
        MinY,
        /// <summary>
        /// The value of the last point is plotted.
        /// </summary>
        MaxX,
        /// <summary>
        /// The value of the biggest point is plotted.
        /// </summary>
        MaxY,
        /// <summary>
        /// The average of X point values are plotted.
        /// </summary>
        AverageX,
        /// <summary>
        /// The average of Y point values are plotted.
        /// </summary>
        AverageY
    }

    /// <summary>
    /// Provides access to some elements of the chart.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChart : IChartBase
    {
        /// <summary>
        /// Specifies chart type to be displayed.
        /// </summary>
        ChartType ChartType { get; set; }

        /// <summary>
        /// Specifies whether and how Y values are accumulated in stacked charts.
        /// </summary>
        ChartStackingType Stacking { get; set; }

        /// <summary>
        /// Specifies the x axis.
        /// </summary>
        IChartAxis AxisX { get; }
        /// <summary>
        /// Specifies the y axis.
        /// </summary>
        IChartAxis AxisY { get; }

        /// <summary>
        /// Specifies data label to be displayed.
        /// </summary>
        IChartDataLabel DataLabel { get; }
        /// <summary>
        /// Gets the list of all axes.
        /// </summary>
        /// <returns>The list of all axes.</returns>
        List<IChartAxis> GetAxes();

        /// <summary>
        /// A list of <see cref="IChartSeries"/> items that represents the data to be plotted in the chart.
        /// </summary>
        System.Collections.Generic.IList<IChartSeries> Series { get; set; }

        /// <summary>
        /// Specifies the selected series.
        /// </summary>
        IChartSeries SelectedSeries { get; }

        /// <summary>
        /// Gets the chart plot area.
        /// </summary>
        /// <returns>A rectangle.</returns>
        _Rect GetPlotRect();

        /// <summary>
        /// Gets the size of the chart plot area margin.
        /// </summary>
        /// <returns>A thickness.</returns>
        _Margin GetPlotMargin();

        /// <summary>
        /// Gets a value indicating whether the chart is rotated.
        /// </summary>
        /// <returns></returns>
        bool IsRotated();

        /// <summary>
        /// Gets the chart x-items.
        /// </summary>
        /// <returns>The list of items.</returns>
        List<object> GetXItems();

        /// <summary>
        /// Gets custom option based on the given name.
        /// </summary>
        /// <param name="name">The name of the option.</param>
        /// <returns>Returns the option object.</returns>
        object GetOption(string name);
        /// <summary>
        /// Raised before the chart has rendered, data points need to be recalculated by updating values into data source.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        void OnRenderingData(IRenderEngine engine);
        /// <summary>
        /// Creates a new series.
        /// </summary>
        /// <returns>The new <see cref="IChartSeries"/>.</returns>
        IChartSeries CreateSeries();
    }
    /// <summary>
    /// Provides access to some elements of the axis.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IChartAxis : IStyleProvider
    {
        /// <summary>
        /// Converts value to logical value.
        /// </summary>
        /// <param name="val">The given value.</param>
        /// <returns>Logical value.</returns>
        double Convert(double val);

        /// <summary>
        /// Converts value to actual axis value.
        /// </summary>
        /// <param name="val">The given value.</param>
        /// <returns>Actual axis value.</returns>
        double ConvertBack(double val);

        /// <summary>
        /// Specifies where the axis will be positioned.
        /// </summary>
        ChartPositionType Position { get; }

        /// <summary>
        /// Specifies the axis type (X or Y).
        /// </summary>
        AxisType AxisType { get; }

        /// <summary>
        /// Specifies the axis origin. Not applied if <see cref="Min"/> or <see cref="Max"/> values are defined.
        /// </summary>
        double Origin { get; }

        /// <summary>
        /// True if axis orientation is reversed.
        /// </summary>
        bool Reversed { get; }
        /// <summary>
        /// True if displays axis labels.
        /// </summary>
        bool Labels { get; }
        /// <summary>
        /// True if the axis has a custom label.
        /// </summary>
        bool HasCustomLabel { get; }
        /// <summary>
        /// Specifies whether and how the major tick marks are displayed on the axis.
        /// </summary>
        ChartTickMarkType MajorTickMarks { get; }

        /// <summary>
        /// Specifies whether there are major grid lines.
        /// </summary>
        bool MajorGrid { get; }

        /// <summary>
        /// The value that is used to build the collection of major unit values along the axis.
        /// </summary>
        double MajorUnit { get; }

        /// <summary>
        /// Specifies whether and how the minor tick marks are displayed on the axis.
        /// </summary>
        ChartTickMarkType MinorTickMarks { get; }

        /// <summary>
        /// Specifies whether there are minor grid lines.
        /// </summary>
        bool MinorGrid { get; }

        /// <summary>
        /// The value that is used to build the collection of minor unit values along the axis.
        /// </summary>
        double MinorUnit { get; }

        /// <summary>
        /// Specifies the base of log scale. Valid for log axis. Note: the value axes with values equal to 1 cannot be plotted on log scale. When <see cref="Min"/> and <see cref="Max"/> are not set, 
        /// 0 and 1 values are converted to 0.0000001 and 1.1 accordingly. The axis with all values equal to 0 can not be plotted on the log scale.
        /// </summary>
        double LogBase { get; }

        /// <summary>
        /// Specifies whether the axis has an axis line.
        /// </summary>
        bool AxisLine { get; }

        /// <summary>
        /// Specifies the label alignment along the axis.
        /// </summary>
        AxisLabelAlignment LabelAlignment { get; }

        /// <summary>
        /// Specifies the angle of axis labels.
        /// </summary>
        double LabelAngle { get; }

        /// <summary>
        /// Specifies the minimum value of the axis scale.
        /// </summary>
        double Min { get; }

        /// <summary>
        /// Specifies the maximum value of the axis scale.
        /// </summary>
        double Max { get; }
        /// <summary>
        /// Gets the actual minimum zoomed value of the axis scale.
        /// </summary>
        /// <returns>A double value.</returns>
        double GetMin();
        /// <summary>
        /// Gets the actual maximum zoomed value of the axis scale.
        /// </summary>
        /// <returns>A double value.</returns>
        double GetMax();

        /// <summary>
        /// Specifies the displayed axis values format. .NET format strings are supported:
        /// e.g. "C".
        /// </summary>
        string Format { get; }

        /// <summary>
        /// Specifies the title of the axis.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Specifies if and how to re-layout labels which overlap.
        /// </summary>
        ChartOverlappingLabels OverlappingLabels { get; }

        /// <summary>
        /// Gets the <see cref="IChart"/>.
        /// </summary>
        IChart Chart { get; set; }

        /// <summary>
        /// Converts the given value to a displayed string based on <see cref="Format"/>.
        /// </summary>
        /// <param name="value">The given value.</param>
        /// <returns>Returns the formatted value.</returns>
        string FormatValue(double value);
        /// <summary>
        /// Gets the desired height of the axis.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="maxWidth">Max width.</param>
        /// <returns>The desired height.</returns>
        double GetHeight(IRenderEngine engine, double maxWidth);
        /// <summary>
        /// Gets or sets annotation size.
        /// This property is set from the chart layout in OnRender.
        /// </summary>
        _Size AnnoSize { get; set; }
        /// <summary>
        /// Indicates if the axis has specified origin value.
        /// </summary>
        bool HasOrigin { get; set; }
        /// <summary>
        /// Gets or sets the axis desired size, set in OnRender.
        /// </summary>
        _Size DesiredSize { get; set; }
        /// <summary>
        /// Gets the axis position.
        /// </summary>
        _Rect Rect { get; }

        /// <summary>
        /// Layout the axes and the given rects.
        /// </summary>
        /// <param name="axisRect">axis rect.</param>
        /// <param name="plotRect">plot rect.</param>
        void Layout(_Rect axisRect, _Rect plotRect);

        /// <summary>
        /// Render the axis based them on its position.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        void Render(IRenderEngine engine);

        /// <summary>
        /// Render the axis for radar charts (radius and angle axes).
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="radarChart">The radar chart.</param>
        void RenderPolar(IRenderEngine engine, IRadarChart radarChart);
        /// <summary>
        /// Set axis limits.
        /// </summary>
        /// <param name="dataType">The axis type.</param>
        /// <param name="dataMin">Minimum limit.</param>
        /// <param name="dataMax">Maximum limit.</param>
        /// <param name="labels">Axis labels (for labeled axis only).</param>
        /// <param name="values">Axis values (for labeled axis only).</param>
        void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null);
        /// <summary>
        /// Specifies custom conversion for non-linear axes.
        /// </summary>
        /// <param name="convert">Custom conversion function.</param>
        /// <param name="convertBack">Convert back custom conversion function.</param>
        void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);

        /// <summary>
        /// Gets or sets the custom labels.
        /// </summary>
        Dictionary<double, string> CustomLabels { get; set; }
        /// <summary>
        /// Returns the axis values as a list of doubles, the same kind of values that
        /// UpdateActualLimits takes for a labeled axis.
        /// </summary>
        List<double> GetValues();
    }

    /// <summary>
    /// Provides access to some elements of the chart.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IChartBase : IStyleProvider, IPalette, IBrushConverter {
        /// <summary>
        /// Specifies the legend.
        /// </summary>
        IChartLegend Legend { get; }
        /// <summary>
        /// Specifies the header text.
        /// </summary>
        string Header { get; set; }
        /// <summary>
        /// Specifies the footer text.
        /// </summary>
        string Footer { get; set; }
        /// <summary>
        /// Index of the selected data point or series.
        /// </summary>
        int SelectedIndex { get; }
        /// <summary>
        /// Whether and how items are selected on a chart's click event. <see cref="ChartSelectionModeType"/> values.
        /// </summary>
        ChartSelectionModeType SelectionMode { get; }
        /// <summary>
        /// Raised before the chart has rendered.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="w">Chart available width.</param>
        /// <param name="h">Chart available height.</param>
        void OnRendering(IRenderEngine engine, double w, double h);

        /// <summary>
        /// Raised after the chart has rendered.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="w">Chart available width.</param>
        /// <param name="h">Chart available height.</param>
        void OnRendered(IRenderEngine engine, double w, double h);

        /// <summary>
        /// Gets the size of the chart margin.
        /// </summary>
        /// <returns>A thickness.</returns>
        _Margin GetMargin();

        /// <summary>
        /// Animation played when data is initially shown on a chart.
        /// </summary>
        C1Animation LoadAnimation { get; set; }
        /// <summary>
        /// Gets or sets an Animation object to use when the data has been changed on a chart.
        /// </summary>
        C1Animation UpdateAnimation { get; set; }
        /// <summary>
        /// Gets or sets the animations to use for animation of elements on a chart.
        /// </summary>
        AnimationMode AnimationMode { get; set; }

    }

    /// <summary>
    /// Provides access to some elements of the data label.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IChartDataLabel : IStyleProvider {
        /// <summary>
        /// Specifies how to format the data label.
        /// Available keywords: "x", "value", "y", "name".
        /// If 'x' is specified for Y (vertical) axis, 'value' will be used instead.
        /// If an object is used as the content for data series, property between curly braces is replaced with the value of the property in the object.
        /// </summary>
        string Content { get; set; }

        /// <summary>
        /// Position of the data label.
        /// </summary>
        ChartLabelPosition Position { get; set; }

        /// <summary>
        /// Whether the data labels has an border.
        /// </summary>
        bool Border { get; set; }

        /// <summary>
        /// Whether a data label has a connecting line to a data point.
        /// </summary>
        bool ConnectingLine { get; set; }

        /// <summary>
        /// Offset of the data.
        /// </summary>
        int Offset { get; set; }

        /// <summary>
        /// Specifies how to queue labels which overlap.
        /// </summary>
        ChartLabelOverlapping  Overlapping { get; set; }

        /// <summary>
        /// Specifies label overlapping options.
        /// </summary>
        ChartLabelOverlappingOptions OverlappingOptions { get; set; }
        /// <summary>
        /// Specifies if and how to wrap data labels text.
        /// </summary>
        ContentOptions ContentOptions { get; set; }

        /// <summary>
        /// Specifies the angle at which data labels are displayed.
        /// </summary>
        int Angle { get; set; }

        /// <summary>
        /// Specifies the maximum width of data labels in pixels.
        /// </summary>
        int MaxWidth { get; set; }

        /// <summary>
        /// Specifies the maximum number of lines of data labels.
        /// </summary>
        int MaxLines { get; set; }

        /// <summary>
        /// Specifies the maximum number of data labels (valid for histogram and stepped charts).
        /// </summary>
        int MaxAutoLabels { get; set; }
    }
    /// <summary>
    /// Provides access to the chart of a layer.
    /// </summary>
    public interface IChartLayer
    {
        /// <summary>
        /// Gets the <see cref="IChart"/>.
        /// </summary>
        IChart Chart { get; set; }
    }
    /// <summary>
    /// Provides access to some elements of the legend.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IChartLegend : IStyleProvider
    {
        /// <summary>
        /// Specifies the position of the legend.
        /// </summary>
        ChartPositionType Position { get; set; }
        /// <summary>
        /// Gets the actual position of the legend.
        /// </summary>
        /// <param name="w">Central Rect's width.</param>
        /// <param name="h">Central Rect's height.</param>
        /// <returns>Returns the position.</returns>
        ChartPositionType GetPosition(double w, double h);
        /// <summary>
        /// Gets the desired size of the legend.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="w">Central Rect's width.</param>
        /// <param name="h">Central Rect's height.</param>
        /// <returns>Returns the size.</returns>
        _Size GetDesiredSize(IRenderEngine engine, double w, double h);
        /// <summary>
        /// Renders the legend.
        /// </summary>
        /// <param name="engine">Render engine.</param>
        /// <param name="pos">Legend position.</param>
        /// <param name="rect">Central rect.</param>
        void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect);
        /// <summary>
        /// Hit tests the legend.
        /// </summary>
        /// <param name="x">X value.</param>
        /// <param name="y">Y value.</param>
        /// <returns>Returns the item(LOD) index.</returns>
        int HitTest(double x, double y);
        /// <summary>
        /// Gets the legend title.
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Gets the layout orientation of legend items.
        /// </summary>
        Orientation Orientation { get; }

    }
    /// <summary>
    /// Internal contract for drawing a whole chart. The animation manager is handed in with the
    /// sizes, so a renderer does not own the animation state.
    /// </summary>
    internal interface IChartRenderer
    {
        /// <summary>
        /// Width and height give the space the chart may use. The same pair is passed to
        /// IChartBase.OnRendering and OnRendered.
        /// </summary>
        void Render(IChartBase chart, IRenderEngine engine, AnimationManager animationManager, double width, double height);
    }
    /// <summary>
    /// Provides access to some elements of the series.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IChartSeries : IStyleProvider
    {
        /// <summary>
        /// Specifies chart type to be displayed.
        /// </summary>
        ChartType? ChartType { get; set; }
        /// <summary>
        /// Specifies how the legend treats the series visibility.
        /// </summary>
        ChartSeriesVisibilityType Visibility { get; set; }
        /// <summary>
        /// Specifies the series name.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// X axis to attach the series to.
        /// </summary>
        IChartAxis AxisX { get; }

        /// <summary>
        /// Y axis to attach the series to.
        /// </summary>
        IChartAxis AxisY { get; }
        /// <summary>
        /// Gets or sets the <see cref="IChart"/> object.
        /// </summary>
        IChart Chart { get; set; }
        /// <summary>
        /// Gets the values object.
        /// </summary>
        /// <param name="dim">Dimension index starting from 0.</param>
        /// <returns>Returns the values array.</returns>
        double[] GetValues(int dim);
        /// <summary>
        /// Gets the value data type.
        /// </summary>
        /// <param name="dim">Dimension index starting from 0.</param>
        /// <returns>Returns the type.</returns>
        DataType GetDataType(int dim);
        /// <summary>
        /// Specifies the the diameter of the symbol in pixels.
        /// </summary>
        int SymbolSize { get; set; }
        /// <summary>
        /// Specifies the shape used to plot the points of the series.
        /// If specified and larger than 1, produces nicer, more-responsive charts, but uses more memory.
        /// </summary>
        ChartMarkerType SymbolMarker { get; set; }
        /// <summary>
        /// Gets the data source item at the given index.
        /// </summary>
        /// <param name="i">Item index.</param>
        /// <returns>Returns the item object.</returns>
        object GetItem(int i);
        /// <summary>
        /// True if <see cref="SymbolRender"/> event is handled.
        /// </summary>
        bool HasCustomSymbol { get; }
        /// <summary>
        /// True if <see cref="SymbolRendering"/> and <see cref="SymbolRendered"/> events are handled.
        /// </summary>
        bool HasCustomSymbolRendering { get; }
        /// <summary>
        /// Raised when series symbol is rendering.
        /// </summary>
        /// <param name="e">The event args.</param>
        /// <returns>Returns true if the user skip the default rendering.</returns>
        bool OnSymbolRendering(SymbolEventArgs e);
        /// <summary>
        /// Raised when series symbol is rendered.
        /// </summary>
        /// <param name="e">The event args.</param>
        void OnSymbolRendered(SymbolEventArgs e);
        /// <summary>
        /// Let the user to load symbols.
        /// </summary>
        /// <param name="e">The event args.</param>
        /// <returns>True if the user handled the loading.</returns>
        bool OnSymbolLoading(SymbolEventArgs e);
        /// <summary>
        /// Let the user to load symbols.
        /// </summary>
        /// <param name="e">The event args.</param>
        void OnSymbolUnloaded(SymbolEventArgs e);
        /// <summary>
        /// Gets or sets the series data source.
        /// </summary>
        object DataSource { get; set; }
        /// <summary>
        /// Gets or sets the Y-axis/binding for data points in this series.
        /// </summary>
        string Binding { get; set; }
        /// <summary>
        /// Gets or sets the X-axis/binding for data points in this series.
        /// </summary>
        string BindingX { get; set; }

    }
    /// <summary>
    /// C1 custom render engine interface.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ICustomRenderEngine :  IRenderEngine
    {
        /// <summary>
        /// Attaches to a <see cref="IChart"/>.
        /// </summary>
        /// <param name="chart">The chart.</param>
        void Attach(IChart chart);
        /// <summary>
        /// Detaches from a <see cref="IChart"/>.
        /// </summary>
        void Detach();
    }
    /// <summary>
    /// Internal check that lets a caller tell whether a data point is treated as a data label.
    /// </summary>
    internal interface IDataLabelProvider
    {
        /// <summary>
        /// Returns true when the given point counts as a data label for this provider.
        /// </summary>
        bool IsDataLabel(ChartDataPoint pt);
    }
    /// <summary>
    /// The brush converter interface.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IBrushConverter
    {
        /// <summary>
        /// Converts the given brush to string. 
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <returns>The converted string.</returns>
        string Convert(object brush);
        /// <summary>
        /// The reverse of Convert, turning a string back into a brush object. A string from Convert
        /// is expected to come back as an equal brush.
        /// </summary>
        object ConvertBack(string s);
    }
}
