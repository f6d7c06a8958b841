using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart
{
    // The chart control's own small types, written from their callers (FlexChart, FlexChartBase, FlexPie, TreeMap
    // and the render event arguments).

    /// <summary>
    /// The formats SaveImage writes.
    /// </summary>
    public enum ImageFormat
    {
        Png,
        Jpg,
        Svg
    }

    /// <summary>
    /// How a chart draws: through GDI+ (Default) or DirectX.
    /// </summary>
    public enum RenderMode
    {
        Default,
        DirectX
    }

    /// <summary>
    /// The smoothing of a chart's lines and shapes: Auto smooths unless there are many points.
    /// </summary>
    public enum ChartSmoothingMode
    {
        Auto,
        HighSpeed,
        HighQuality
    }

    /// <summary>
    /// How the chart takes its series' values from the data source.
    /// </summary>
    public enum BindingMode
    {
        NotSet
    }

    /// <summary>
    /// The base of the render event arguments: the engine that draws the chart, and whether a handler cancels
    /// the default drawing.
    /// </summary>
    public class BaseRenderEventArgs : EventArgs
    {
        internal BaseRenderEventArgs(IRenderEngine engine)
        {
            Engine = engine;
        }

        /// <summary>Gets the engine that renders the chart.</summary>
        public IRenderEngine Engine { get; private set; }

        /// <summary>Gets or sets whether the default drawing is skipped.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// The chart's tooltip: a Windows Forms tooltip with the content template (keywords as in
    /// HitTestInfo.Format) that the chart shows for the element under the mouse.
    /// </summary>
    public class ChartToolTip : ToolTip
    {
        private readonly FlexChartBase _chart;

        internal ChartToolTip(FlexChartBase chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// Gets or sets the content template of the tooltip; empty for none.
        /// </summary>
        public string Content { get; set; }
    }

    /// <summary>
    /// A plot area of a chart: a cell (row, column) of the plot's grid that axes name to draw in, with its width
    /// and height (pixels, or a share of the rest).
    /// </summary>
    public class PlotArea : IPlotArea
    {
        public PlotArea()
        {
            Width = new Windows.UI.Xaml.GridLength(1, Windows.UI.Xaml.GridUnitType.Star);
            Height = new Windows.UI.Xaml.GridLength(1, Windows.UI.Xaml.GridUnitType.Star);
        }

        /// <summary>Gets or sets the name axes use to refer to this plot area.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the row of the plot area.</summary>
        public int Row { get; set; }

        /// <summary>Gets or sets the column of the plot area.</summary>
        public int Column { get; set; }

        /// <summary>Gets or sets the width of the plot area's column.</summary>
        public Windows.UI.Xaml.GridLength Width { get; set; }

        /// <summary>Gets or sets the height of the plot area's row.</summary>
        public Windows.UI.Xaml.GridLength Height { get; set; }

        _Rect IPlotArea.Rect { get; set; }
    }
}
