using System.Drawing;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Contains arguments for <see cref="FlexChart.RenderDataLabel"/> and <see cref="FlexPie.RenderDataLabel"/>.
    /// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
    {
        /// <summary>
        /// Gets or sets label text.
        /// </summary>
        [C1Description("RenderDataLabelEventArgs.Text", "Data label text. It can be changed in event handler.")]
        public string Text { get; set; }

        /// <summary>
        /// The series arrives as ISeries and is cast to Series for the base constructor, so an
        /// ISeries that is not a Series throws InvalidCastException here.
        /// </summary>
        internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, PointF point)
            : base(engine, (Series)series, index, point)
        {
            // Handlers may replace Text; the caller reads it back after the event to get the label
            // that is drawn.
            Text = text;
        }
    }

    /// <summary>
    /// Contains arguments for events like <see cref="FlexChart.Rendering"/>.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        internal RenderEventArgs(IRenderEngine engine) : base(engine)
        {
        }

        /// <summary>
        /// Gets the graphics.
        /// </summary>
        [C1Description("RenderEventArgs.Graphics", "Gets the graphics.")]
        public System.Drawing.Graphics Graphics
        {
            get
            {
                // Only a GraphicsRenderEngine carries a Graphics; during SVG export the engine is
                // an SvgRenderEngine and this returns null, so handlers must check before drawing.
                var ge = this.Engine as GraphicsRenderEngine;
                if (ge != null)
                    return ge.Graphics;
                return null;
            }
        }
    }

    /// <summary>
    /// Provides arguments for events that relate to single point or symbol.
    /// </summary>
    public class RenderSymbolEventArgs : RenderEventArgs
    {
        private ISeries _ser;

        internal RenderSymbolEventArgs(IRenderEngine engine, Series series, int index, PointF point)
            : base(engine)
        {
            // Item and Series both read this field, so a null series makes Item throw and Series
            // return null.
            _ser = series;
            Index = index;
            Point = point;
        }

        /// <summary>
        /// Gets the symbol point in control pixel coordinates.
        /// </summary>
        [C1Description("RenderSymbolEventArgs.Point", "Gets the symbol point in control pixel coordinates.")]
        public PointF Point { get; set; }

        /// <summary>
        /// Gets the data point index.
        /// </summary>
        [C1Description("RenderSymbolEventArgs.Index", "Gets the data point index.")]
        public int Index { get; private set; }

        /// <summary>
        /// Gets the data item.
        /// </summary>
        [C1Description("RenderSymbolEventArgs.Item", "Gets the data item.")]
        public object Item { get { return _ser.GetItem(Index); } }

        /// <summary>
        /// Gets the data series.
        /// </summary>
        [C1Description("RenderSymbolEventArgs.Series", "Gets the data series.")]
        public Series Series { get { return _ser as Series; } }
    }
}
