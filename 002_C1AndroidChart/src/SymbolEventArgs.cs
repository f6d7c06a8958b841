/*
 * Event data for drawing one series symbol, carrying its index, point and size, and reading its
 * data item from the series on demand.
 */
using C1.Android.Core;

namespace C1.Android.Chart
{
    public class SymbolEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// The constructor takes a ChartSeries, but it is stored and used only through
        /// IChartSeries.
        /// </summary>
        private IChartSeries _ser;
        
        internal SymbolEventArgs(IRenderEngine engine, ChartSeries series, int index, C1Point point, C1Size size)            
            : base(engine)
        {
            _ser = series;

            Index = index;
            Point = point;
            Size = size;
        }

        /// <summary>
        /// The constructor never sets this, so it stays 0 until a handler assigns it.
        /// </summary>
        public double SymbolSize
        {
            get;
            set;
        }

        public C1Point Point
        {
            get;
            private set;
        }

        public C1Size Size
        {
            get;
            private set;
        }

        public int Index
        {
            get;
            private set;
        }

        public object Item
        {
            get
            {
                // The item is looked up on every read, so Index 3 returns whatever the series
                // holds at 3 at that moment.
                return _ser.GetItem(Index);
            }
        }

        /// <summary>
        /// Handlers can set this, and it is null until one does.
        /// </summary>
        public ChartPlotElement PlotElement
        {
            get;
            set;
        }               
    }
}
