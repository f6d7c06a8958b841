using Foundation;
using UIKit;
using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Specifies a type of <see cref="IChartSeries"/> or <see cref="IRadarChart"/>.
    /// </summary>
    public enum ChartType
    {
        ///// <summary>
        ///// <b>Sticks</b> and <b>bars</b> represent the data points.
        ///// </summary>
        Column,
        ///// <summary>
        ///// The same as <see cref="Column"/>, but the axes are switched, 
        ///// showing horizontal columns instead of vertical ones.
        ///// </summary>
        Bar,
        ///// <summary>
        ///// Data points are plotted using <b>lines</b>.
        ///// </summary>
        Line,
        ///// <summary>
        ///// The data points are shown as unconnected <b>symbols</b>.
        ///// </summary>
        Scatter,
        ///// <summary>
        ///// The same as <see cref="Line"/>, but the data points are marked with <b>symbols</b>.
        ///// </summary>
        LineSymbols,
        ///// <summary>
        ///// This is the same <see cref="Line"/>, but the <b>area</b> below the 
        ///// chart is filled with a solid color.
        ///// </summary>
        Area,
        ///// <summary>
        ///// A spine is a variation of a <see cref="Line"/> in which data points 
        ///// are connected with curves instead of straight lines.
        ///// </summary>
        Spline,
        ///// <summary>
        ///// The same as <see cref="Spline"/> but the data points are marked with <b>symbols</b>.
        ///// </summary>
        SplineSymbols,
        ///// <summary>
        ///// The same as <see cref="Spline"/> but the <b>area</b> below the 
        ///// chart is filled with a solid color.
        ///// </summary>
        SplineArea,
        ///// <summary>
        ///// The same as <see cref="LineSymbols"/>, but the symbols vary in size, 
        ///// representing a third dimension of the data.
        ///// reserved</summary>
        Bubble,
        ///// <summary>
        ///// A special candle chart that shows <b>Open, Low, High, Close (OHLC)</b> values.
        ///// </summary>
        Candlestick,
        ///// <summary>
        ///// Another special type of a candle chart, which also shows OLHC values.
        ///// </summary>
        HighLowOpenClose
    }

    /// <summary>
    /// Specifies the type of a <see cref="IChartAxis"/>.
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// Specifies the X-axis.
        /// </summary>
        X,
        /// <summary>
        /// Specifies the Y-axis.
        /// </summary>
        Y
    }

    /// <summary>
    /// Specifies the position of a <see cref="IChartAxis"/> or a legend.
    /// </summary>
    public enum ChartPositionType
    {
        /// <summary>
        /// Specifies a position on the left side of a chart.
        /// </summary>
        Left,
        /// <summary>
        /// Specifies a position on the right side of a chart.
        /// </summary>
        Right,
        /// <summary>
        /// Specifies a position on the top side of a chart.
        /// </summary>
        Top,
        /// <summary>
        /// Specifies a position on the bottom side of a chart.
        /// </summary>
        Bottom,
        /// <summary>
        /// Allows a position to be automatically determined from other settings.
        /// </summary>
        Auto,
        /// <summary>
        /// Defines that no position is specified.
        /// </summary>
        None
    }

    /// <summary>
    /// Specifies whether series is showing or hiding on the FlexChart.
    /// </summary>
    public enum ChartSeriesVisibilityType {
        /// <summary>
        /// If specified, the series is visible both on the chart and the legend.
        /// </summary>
        Visible,
        /// <summary>
        /// If specified, a series is only visible on the chart. The chart does not occupy a space in the legend area, 
        /// and it does not show any label in the legend.
        /// </summary>
        Plot,
        /// <summary>
        /// If specified, the series is visible only in the legend.
        /// </summary>
        Legend,
        /// <summary>
        /// If specified, the series is not rendered.
        /// </summary>
        Hidden
    }

    /// <summary>
    /// Determines the placement of data labels.
    /// </summary>
    public enum ChartLabelPosition
    {
        /// <summary>
        /// Does not show any data labels on the chart.
        /// </summary>
        None,
        /// <summary>
        /// Places the labels at the left side of the data points.
        /// </summary>
        Left,
        /// <summary>
        /// Places the labels at the top of the data points.
        /// </summary>
        Top,
        /// <summary>
        /// Places the labels at the right side of the data points.
        /// </summary>
        Right,
        /// <summary>
        /// Places the labels at under the data points.
        /// </summary>
        Bottom,
        /// <summary>
        /// Places the labels at the center of the data points.
        /// </summary>
        Center
    }

    /// <summary>
    /// Determines the symbol drawn for every data point.
    /// </summary>
    public enum ChartMarkerType
    {
        /// <summary>
        /// The data points are represented as dots.
        /// </summary>
        Dot,
        /// <summary>
        /// The data points are represented as boxes.
        /// </summary>
        Box
    }

    /// <summary>
    /// Defines whether <see cref="IChartSeries"/> is stacked or not.
    /// </summary>
    public enum ChartStackingType
    {
        /// <summary>
        /// Prevents the series to be stacked.
        /// </summary>
        None,
        /// <summary>
        /// Allows the series to be stacked.
        /// </summary>
        Stacked,
        /// <summary>
        /// Allows the series to be stacked but all data is drawn 
        /// and stacked so that it occupies the whole plot rectangle.
        /// </summary>
        Stacked100pc
    }

    /// <summary>
    /// Specifies how labels are displayed on an axis.
    /// </summary>
    public enum ChartOverlappingLabels
    {
        /// <summary>
        /// The axis shows labels automatically.
        /// </summary>
        Auto,
        /// <summary>
        /// The axis shows all the labels.
        /// </summary>
        Show
    }

    /// <summary>
    /// Defines major and minor tick mark styles for a <see cref="FlexChart"/>.
    /// </summary>
    public enum ChartTickMarkType
    {
        /// <summary>
        /// Shows no tick marks.
        /// </summary>
        None,
        /// <summary>
        /// Places tick marks outside the axis.
        /// </summary>
        Outside,
        /// <summary>
        /// Places tick marks inside the axis.
        /// </summary>
        Inside,
        /// <summary>
        /// Places tick marks on the axis.
        /// </summary>
        Cross
    }

    /// <summary>
    /// Defines the theme color palette of a <see cref="FlexChart"/>.
    /// </summary>
    public enum Palette
    {
        /// <summary>
        /// Represents the standard color series.
        /// </summary>
        Standard,
        /// <summary>
        /// Represents the colors indicative of food products.
        /// </summary>
        Cocoa,
        /// <summary>
        /// Represents the colors that resemble seafood.
        /// </summary>
        Coral,
        /// <summary>
        /// Represents the dark color series.
        /// </summary>
        Dark,
        /// <summary>
        /// Represents the high-contrast color series that are easily discernible.
        /// </summary>
        Highcontrast,
        /// <summary>
        /// Represents the light-colored series.
        /// </summary>
        Light,
        /// <summary>
        /// Represents the colors that resemble Google website's color series.
        /// </summary>
        Material,
        /// <summary>
        /// Represents dark blue color series.
        /// </summary>
        Midnight,
        /// <summary>
        /// Represents the desaturated and gray color series.
        /// </summary>
        Minimal,
        /// <summary>
        /// Represents the new colors that appeared in Visual Basic.
        /// </summary>
        Modern,
        /// <summary>
        /// Represents the colors that resemble plants.
        /// </summary>
        Organic,
        /// <summary>
        /// Represents the colors that resemble Windows 8.1.
        /// </summary>
        Slate,
        /// <summary>
        /// Represents the violet color series.
        /// </summary>
        Zen,
        /// <summary>
        /// Represents the spooky colors that appear in the palette of Cyborg theme.
        /// </summary>
        Cyborg,
        /// <summary>
        /// Represents the motley colors that appear in the palette of Superhero theme.
        /// </summary>
        Superhero,
        /// <summary>
        /// Represents the flat colors that appear in the palette of Flatly theme.
        /// </summary>
        Flatly,
        /// <summary>
        /// Represents the moderately dark colors that appear in the palette of Darkly theme.
        /// </summary>
        Darkly,
        /// <summary>
        /// Represents the blue colors that appear in Cerulean theme.
        /// </summary>
        Cerulean,
        /// <summary>
        /// Represents the custom colors.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Specifies the FlexChart rendering engine working mode enumeration.
    /// </summary>
    public enum RenderMode
    {
        /// <summary>
        /// Default rendering mode ( Direct2D is not used ).
        /// </summary>
        Default,
        /// <summary>
        /// Rendering uses Direct2D mode.
        /// </summary>
        Direct2D
    }

    /// <summary>
    /// The kind of value in one series dimension, as returned by IChartSeries.GetDataType. It is
    /// passed as nullable to IChartAxis.UpdateActualLimits.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Number is 0 and Date is 1. An unset DataType field therefore reads as Number.
        /// </summary>
        Number, Date
    }

    /// <summary>
    /// Determines the alignment of axis labels in relation to the axis position.
    /// </summary>
    public enum AxisLabelAlignment
    {
        /// <summary>
        /// Centers labels on the axis. This is only available when the axis type is set to <b>AxisType.X</b>.
        /// </summary>
        Center,
        /// <summary>
        /// Aligns labels on the left of the axis. This is only available when the axis position is set to <b>AxisPosition.Left</b> or <b>AxisPosition.Right</b>.
        /// </summary>
        Left,
        /// <summary>
        /// Aligns labels on the right of the axis. This is only available when the axis position is set to <b>AxisPosition.Left</b> or <b>AxisPosition.Right</b>.
        /// </summary>
        Right,
        /// <summary>
        /// Aligns labels on the top of the axis. This is only available when the axis position is set to <b>AxisPosition.Top</b> or <b>AxisPosition.Bottom</b>.
        /// </summary>
        Top,
        /// <summary>
        /// Aligns labels on the bottom of the axis. This is only available when the axis position is set to <b>AxisPosition.Top</b> or <b>AxisPosition.Bottom</b>.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Specifies the scroll position of an axis.
    /// </summary>
    public enum AxisScrollPosition
    {
        /// <summary>
        /// Scrolls to the minimum of the axis.
        /// </summary>
        Min,
        /// <summary>
        /// Scrolls to the center of the axis.
        /// </summary>
        Center,
        /// <summary>
        /// Scrolls to the maximum of the axis.
        /// </summary>
        Max
    }

    /// <summary>
    /// Determines the alignment of <see cref="FlexChart"/> elements within the container.
    /// </summary>
    public enum ElementSizeType
    {
        /// <summary>
        /// Specifies the alignment of <see cref="FlexChart"/> elements as a percentage of the total space of a container.
        /// Elements are aligned based on the total space given by the container.
        /// </summary>
        Percentage,
        /// <summary>
        /// Specifies the alignment of <see cref="FlexChart"/> elements as a constant value.
        /// Elements have a fixed size that is independent from any other element.
        /// </summary>
        Absolute
    }

    /// <summary>
    /// Members have no explicit values, so None is 0 and is the default. Inserting a member
    /// renumbers every member after it.
    /// </summary>
    public enum AnimationProcessType
    {
        None,
        Load,
        Select,
        Update_Point,
        Update_Series,
        Update_InnerRadius
    }

    /// <summary>
    /// Members run from narrowest to widest scope: None = 0, Point = 1, Series = 2, All = 3. This
    /// is the type of IChartBase.AnimationMode.
    /// </summary>
    public enum AnimationMode
    {
        /// <summary>
        /// All series are shown without any animations.
        /// </summary>
        None,
        /// <summary>
        /// Only a point is animated (if the internalAnimation is enabled). Other points and series are shown without any animations.
        /// </summary>
        Point,
        /// <summary>
        /// Only a series of a point is animated (if the internalAnimation is enabled). Other points and series are shown without any animations. 
        /// </summary>
        Series,
        /// <summary>
        /// All points and series are animated. 
        /// </summary>
        All
    }

    /// <summary>
    /// Specifies whether selection is enabled on the <see cref="FlexChart"/>.
    /// </summary>
    public enum ChartSelectionModeType
    {
        /// <summary>
        /// Specifies that chart selection is not active.
        /// </summary>
        None,
        /// <summary>
        /// Specifies that all points of selected series are selected.
        /// </summary>
        Series,
        /// <summary>
        /// Specifies that only individual points are selected.
        /// </summary>
        Point
    }

    /// <summary>
    /// Provides methods to calculate line or curve fitting.
    /// </summary>
    public enum FitType
    {
        /// <summary>
        /// Linear is 0 and is therefore the default. Values follow declaration order, so new kinds
        /// belong at the end to keep stored numbers valid.
        /// </summary>
        Linear, Polynom, Exponent, Logarithmic, Power, Fourier, MinX, MinY, MaxX, MaxY, AverageX, AverageY
    }

    /// <summary>
    /// Defines simple, weighted, exponential, and triangular moving averages.
    /// </summary>
    public enum MovingAverageType
    {
        /// <summary>
        /// Simple is 0 and is the default. The numbering follows declaration order.
        /// </summary>
        Simple, Weighted, Exponential, Triangular
    }

    /// <summary>
    /// Specifies the values used for Measure.
    /// </summary>
    public enum MeasureOption
    {
        /// <summary>
        /// X is 0 and is the default.
        /// </summary>
        X,
        Y,
        XY
    }

    /// <summary>
    /// Specifies whether labels on <see cref="ChartSeries"/> are aligned vertically or horizontally.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Auto is 0 and is the default. This type is used for IChartLegend.Orientation.
        /// </summary>
        Auto,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Specifies the type of data connection involved in the display of a <see cref="RadarChart"/> element. 
    /// </summary>
    public enum RadarChartType
    {
        /// <summary>
        /// The member names match ChartType, but the numbers do not. Here Line = 0, Scatter = 1,
        /// LineSymbols = 2 and Area = 3, while in ChartType they are 2, 3, 4 and 5. Map between the
        /// two by name, never by casting.
        /// </summary>
        Line, Scatter, LineSymbols, Area
    }

    public enum PieLabelPosition
    {
        /// <summary>
        /// None is 0, so an unset IPieDataLabel.Position shows no pie labels.
        /// </summary>
        None, Inside, Center, Outside
    }

    public enum ChartElementType
    {
        /// <summary>
        /// None is last (10), not 0. The default value of an unset ChartElementType field is
        /// therefore PlotArea.
        /// </summary>
        PlotArea, AxisX, AxisY, ChartArea, Legend, Header, Footer, Series, SeriesSymbol, DataLabel, None
    }
}
