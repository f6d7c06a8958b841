using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Provides information about the custom symbols currently being rendered by <see cref="FlexChartBase{T}"/>.
    /// </summary>
    public class RenderSymbolEventArgs : BaseRenderEventArgs
    {
        private IChartSeries _ser;
        /// <summary>
        /// The series is stored only to resolve Item later.
        /// </summary>
        internal RenderSymbolEventArgs(IRenderEngine engine,  ChartSeries series, int index, CGPoint point, CGSize size) : base(engine)
        {
            _ser = series;
            Index = index;
            Point = point;
            Size = size;
        }

        /// <summary>
        /// Custom symbol size
        /// </summary>
        public double SymbolSize
        {
            // SymbolSize is never set by the constructor, so it starts at 0 until a handler
            // assigns it.
            get; set;
        }

        /// <summary>
        /// Point where the symbol is drawn.
        /// </summary>
        public CGPoint Point
        {
            get; private set;
        }

        /// <summary>
        /// Size of the symbol
        /// </summary>
        public CGSize Size
        {
            get; private set;
        }

        /// <summary>
        /// Index of the symbol.
        /// </summary>
        public int Index
        {
            get; private set;
        }

        /// <summary>
        /// Data item used to generate the symbol.
        /// </summary>
        public object Item
        {
            get
            {
                // Item is looked up on every read rather than cached, so it reflects the series'
                // data at the moment it is read, using the Index the arguments were created with.
                return _ser.GetItem(Index);
            }
        }
    }
}
