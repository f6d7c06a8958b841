using DorviRo;
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Provides data for the <see cref="FlexChart{T}.RenderDataLabel"/>, <see cref="FlexChart{T}.RenderMarker"/>, <see cref="PieChart{T}.RenderDataLabel"/> events.
    /// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
    {
        /// <summary>
        /// Gets or sets the text of the request label.
        /// </summary>
        public string Text { get; set; }

        // internal nstructoe
        internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, Point point)
            : base(engine, (Series)series, index, point)
        {
            // Handlers may replace Text; the caller reads it back after raising the event to
            // decide what label to draw.
            Text = text;
        }
    }

    /// <summary>
    /// Represents custom drawing operation in the <see cref="FlexChart{T}.ChartDrawing"/>, <see cref="FlexChart{T}.PlotDrawing"/>, <see cref="FlexChart{T}.RenderLegend"/> events.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        private double w;
        private double h;

        // internal constructor
        internal RenderEventArgs(IRenderEngine engine, double w, double h) : base(engine)
        {
            // Width and height are fixed at construction and exposed read-only, so handlers cannot
            // resize the drawing area.
            this.w = w;
            this.h = h;
        }

        /// <summary>
        /// Gets the infomation request width.
        /// </summary>
        public double Width
        {
            get { return w; }
        }

        /// <summary>
        /// Gets the infomation request height.
        /// </summary>
        public double Height
        {
            get { return h; }
        }
    }
    /// <summary>
    /// Provides data for the <see cref="FlexChart{T}.RenderMarker"/>,<see cref="FlexPie{T}.RenderDataLabel"/>  events.
    /// </summary>
    public class RenderSymbolEventArgs : BaseRenderEventArgs
    {
        private ISeries _ser;
        // internal constructor
        internal RenderSymbolEventArgs(IRenderEngine engine, Series series, int index, Point point) : base(engine)
        {
            // The series is kept only to resolve Item on demand; it is stored as ISeries even
            // though a Series is required here.
            _ser = series;
            // Index is the position within the series used by Item, not a position on screen.
            Index = index;
            Point = point;
        }

        /// <summary>
        /// Gets the position to draw data label or marker
        /// </summary>
        public Point Point { get; private set; }
        /// <summary>
        /// Gets the index corresponding to the <see cref="Item"/>, data label or marker are requered.
        /// </summary>
        public int Index { get; private set; }
        /// <summary>
        /// Gets the item to get data label or marker
        /// </summary>
        public object Item
        {
            get
            {
                // The item is resolved on each read rather than cached, so it always reflects the
                // series' current data at Index.
                return _ser.GetItem(Index);
            }
        }
    }
}
