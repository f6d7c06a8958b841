using System;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Specifies the alignment of axis labels.
    /// </summary>
    public enum AxisLabelAlignment
    {
        /// <summary>
        /// Indicates that the labels are centered under the points on the chart.
        /// </summary>
        Center,
        /// <summary>
        /// Indicates that the labels should align to the left of the chart.
        /// </summary>
        Left,
        /// <summary>
        /// Indicates that the labels should align to the right of the chart.
        /// </summary>
        Right,
        /// <summary>
        /// Indicates that the labels should align to the top of the chart.
        /// </summary>
        Top,
        /// <summary>
        /// Indicates that the labels should align to the bottom of the chart.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Specifies the axis scroll position.
    /// </summary>
    public enum AxisScrollPosition
    {
        /// <summary>
        /// The minimum position.
        /// </summary>
        Min,
        /// <summary>
        /// The center position.
        /// </summary>
        Center,
        /// <summary>
        /// The maximum position.
        /// </summary>
        Max
    }

    /// <summary>
    /// Specifies the axis type.
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// The X axis.
        /// </summary>
        X,
        /// <summary>
        /// The Y axis.
        /// </summary>
        Y
    }

    /// <summary>
    /// Specifies the chart element type.
    /// </summary>
    public enum ChartElementType
    {
        /// <summary>
        /// The plot area.
        /// </summary>
        PlotArea,
        /// <summary>
        /// The X axis.
        /// </summary>
        AxisX,
        /// <summary>
        /// The Y axis.
        /// </summary>
        AxisY,
        /// <summary>
        /// The chart area.
        /// </summary>
        ChartArea,
        /// <summary>
        /// The legend.
        /// </summary>
        Legend,
        /// <summary>
        /// The header.
        /// </summary>
        Header,
        /// <summary>
        /// The footer.
        /// </summary>
        Footer,
        /// <summary>
        /// A series.
        /// </summary>
        Series,
        /// <summary>
        /// A series symbol.
        /// </summary>
        SeriesSymbol,
        /// <summary>
        /// A data label.
        /// </summary>
        DataLabel,
        /// <summary>
        /// No element.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies  the chart data label position.
    /// </summary>
    public enum ChartLabelPosition
    {
        /// <summary>
        /// Indicates that no label is rendered.
        /// </summary>
        None,
        /// <summary>
        /// Indicates that the label is rendered to the left of the point.
        /// </summary>
        Left,
        /// <summary>
        /// Indicates that the label is rendered at the top of the point.
        /// </summary>
        Top,
        /// <summary>
        /// Indicates that the label is rendered to the right of the point.
        /// </summary>
        Right,
        /// <summary>
        /// Indicates that the label is rendered at the bottom of the point.
        /// </summary>
        Bottom,
        /// <summary>
        /// Indicates that the label is rendered at the center of the point.
        /// </summary>
        Center
    }

    /// <summary>
    /// Specifies the chart marker type.
    /// </summary>
    public enum ChartMarkerType
    {
        /// <summary>
        /// A dot marker.
        /// </summary>
        Dot,
        /// <summary>
        /// A box marker.
        /// </summary>
        Box
    }

    /// <summary>
    /// Specifies how overlapping labels are handled.
    /// </summary>
    public enum ChartOverlappingLabels
    {
        /// <summary>
        /// Indicates that labels are rendered for only visible data points (without overlaps).
        /// </summary>
        Auto,
        /// <summary>
        /// Indicates that a label is rendered for each data point.
        /// </summary>
        Show
    }

    /// <summary>
    /// Specifies the position of an object on the chart, such as the legend.
    /// </summary>
    public enum ChartPositionType
    {
        /// <summary>
        /// On the left.
        /// </summary>
        Left,
        /// <summary>
        /// On the right.
        /// </summary>
        Right,
        /// <summary>
        /// At the top.
        /// </summary>
        Top,
        /// <summary>
        /// At the bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// Positioned automatically.
        /// </summary>
        Auto,
        /// <summary>
        /// Not shown.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies what can be selected in the chart.
    /// </summary>
    public enum ChartSelectionModeType
    {
        /// <summary>
        /// Single item selection is not allowed.
        /// </summary>
        None,
        /// <summary>
        /// Indicates that a series may be selected.
        /// </summary>
        Series,
        /// <summary>
        /// Indicates that a point may be selected.
        /// </summary>
        Point
    }

    /// <summary>
    /// Specifies the visibility of a series.
    /// </summary>
    public enum ChartSeriesVisibilityType
    {
        /// <summary>
        /// Series drawn on the plot area and its name is shown in the legend.
        /// </summary>
        Visible,
        /// <summary>
        /// Series drawn on the plot area and its name is not shown in the legend.
        /// </summary>
        Plot,
        /// <summary>
        /// Series is not drawn on the plot area (but its name is shown in the legend).
        /// </summary>
        Legend,
        /// <summary>
        /// Series is not drawn on the plot area and its name is not shown in the legend.
        /// </summary>
        Hidden
    }

    /// <summary>
    /// Specifies animation type for calculation of components.
    /// </summary>
    public enum AnimationMode
    {
        /// <summary>
        /// Animate all changing points of a chart.
        /// </summary>
        None = 0,
        /// <summary>
        /// Animate all points of a single Series object.
        /// </summary>
        Point = 1,
        /// <summary>
        /// Animate all series of a chart.
        /// </summary>
        Series = 2,
        /// <summary>
        /// Animate all series of a chart and all points in each serie.
        /// </summary>
        All = 3
    }

    /// <summary>
    /// Specifies when an animation is played.
    /// </summary>
    public enum AnimationProcessType
    {
        /// <summary>
        /// No animation should be played.
        /// </summary>
        None,
        /// <summary>
        /// Animation plays when loading.
        /// </summary>
        Load,
        /// <summary>
        /// Animation plays when selecting.
        /// </summary>
        Select,
        /// <summary>
        /// Animation plays when updating point of series.
        /// </summary>
        Update_Point,
        /// <summary>
        /// Animation plays when updating series.
        /// </summary>
        Update_Series,
        /// <summary>
        /// Animation plays when updating inner-radius.
        /// </summary>
        Update_InnerRadius
    }
}
