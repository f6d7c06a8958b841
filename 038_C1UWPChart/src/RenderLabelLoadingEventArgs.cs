using System;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Provides data for rendering an axis label.
    /// </summary>
    public class RenderLabelLoadingEventArgs : BaseRenderEventArgs
    {
        internal RenderLabelLoadingEventArgs(UWP.Core.IRenderEngine engine, double val, string labelString, _Rect rect, ChartAxis axis, int index)
          : base(engine)
        {
            Value = val;
            LabelString = labelString;
            Rect = rect;
            Axis = axis;
            Index = index;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Gets or sets the labelString.
        /// </summary>
        public string LabelString { get; set; }

        /// <summary>
        /// Gets the axis.
        /// </summary>
        public ChartAxis Axis { get; private set; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets or sets the rectangle.
        /// </summary>
        public _Rect Rect { get; set; }
    }
}
