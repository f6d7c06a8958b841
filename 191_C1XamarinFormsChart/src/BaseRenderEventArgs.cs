using System.ComponentModel;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Provides data for the <see cref="FlexChart.RenderingData"/> and the <see cref="FlexChart.RenderedData"/> events.
    /// </summary>
    public class BaseRenderEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Kept for derived render arguments; this class itself never reads it.
        /// </summary>
        private IRenderEngine _engine;

        internal BaseRenderEventArgs(IRenderEngine engine)
        {
            _engine = engine;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="ChartBase.RenderingData"/> event.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Plot area size captured when the event is raised; it cannot be changed afterwards.
        /// </summary>
        private double w;
        private double h;

        internal RenderEventArgs(IRenderEngine engine, double w, double h)
            : base(engine)
        {
            this.w = w;
            this.h = h;
        }

        /// <summary>
        /// Gets the plot area width.
        /// </summary>
        public double Width
        {
            get { return w; }
        }

        /// <summary>
        /// Gets the plot area height.
        /// </summary>
        public double Height
        {
            get { return h; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexChart.RenderingSymbol"/> event.
    /// </summary>
    public class SymbolEventArgs : BaseRenderEventArgs
    {
        private IChartSeries _ser;

        /// <summary>
        /// The series is stored only so that Item can find the data item through the index.
        /// </summary>
        internal SymbolEventArgs(IRenderEngine engine, 
            ChartSeries series, int index, Point point, Size size)
            : base(engine)
        {
            _ser = series;
            Index = index;
            Point = point;
            Size = size;
        }


        /// <summary>
        /// Gets or sets the desired symbol size.
        /// </summary>
        /// <remarks>
        /// Used only when the rendering process creates the symbol,
        /// ignored when you manually create the symbol.
        /// </remarks>
        public double SymbolSize { get; set; }

        /// <summary>
        /// Gets the symbol coordinates.
        /// </summary>
        public Point Point { get; private set; }

        /// <summary>
        /// Gets the symbol desired size.
        /// </summary>
        public Size Size { get; private set; }

        /// <summary>
        /// Gets the symbol value index.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the symbol data item from the item source collection based on the <see cref="Index"/>.
        /// </summary>
        public object Item
        {
            // The item is looked up each time it is read, so it follows the series data at that
            // moment and depends on Index being valid for that series.
            get { return _ser.GetItem(Index); }
        }

        /// <summary>
        /// Gets or sets whether the current symbol is the Xth symbol in the chart, where X is the symbol index.
        /// In financial charts this property provides information about whether the symbol is rising or falling.
        /// </summary>
        public ChartPlotElement PlotElement { get; set; }        
    }
}
