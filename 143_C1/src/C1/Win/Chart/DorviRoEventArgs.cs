using System;
using System.Drawing;
using DorviRo;

namespace C1.Win.Chart
{
    public class RenderEventArgs : BaseRenderEventArgs
    {
        internal RenderEventArgs(IRenderEngine engine) : base(engine) { }

        public Graphics Graphics
        {

            get
            {
                // Graphics is only available when drawing goes through GraphicsRenderEngine; with
                // any other engine handlers get null and must draw through Engine.
                var ge = Engine as GraphicsRenderEngine;
                return ge != null ? ge.Graphics : null;
            }
        }
    }


    public class RenderSymbolEventArgs : RenderEventArgs
    {
        ISeries _ser;
        /// <summary>
        /// The series is kept as ISeries so Item can read the data item lazily by index when a
        /// handler asks for it.
        /// </summary>
        internal RenderSymbolEventArgs(IRenderEngine engine, Series series, int index, PointF point) : base(engine) 
        {
            _ser = series;
            Index = index;
            Point = point;
        }
        /// <summary>
        /// Gets or sets the point of the symbol.
        /// </summary>
        public PointF Point { get; set; }
        /// <summary>
        /// Gets the index of the data item that the symbol represents.
        /// </summary>
        public int Index { get; private set; }
        /// <summary>
        /// Gets the data item that the symbol represents.
        /// </summary>
        public object Item
        {
            get
            {
                // Fetched on each access instead of stored, so the result reflects the series'
                // current data.
                return this._ser.GetItem(this.Index);
            }
        }
        /// <summary>
        /// Gets the associated <see cref="C1.Win.Chart.Series"/>
        /// </summary>
        public Series Series
        {
            get
            {
                return this._ser as Series;
            }
        }

    }
}
