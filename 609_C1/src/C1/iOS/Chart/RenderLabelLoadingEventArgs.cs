/*
 * Carries the data for one axis label about to be rendered: its numeric value, text, rectangle,
 * axis and index, along with the render engine kept by the base class.
 */
using System;
using C1.iOS.Core;
using CoreGraphics;


namespace C1.iOS.Chart
{
    public class RenderLabelLoadingEventArgs : BaseRenderEventArgs
    {
        internal RenderLabelLoadingEventArgs(IRenderEngine engine, double val, string labelString, CGRect rect, ChartAxis axis, int index) : base(engine)
        {
            Value = val;
            LabelString = labelString;
            Rect = rect;
            Axis = axis;
            Index = index;
        }

        public double Value { get; set; }

        public string LabelString { get; set; }
        /// <summary>
        /// Axis and Index are set only by the constructor.
        /// </summary>
        public ChartAxis Axis { get; private set; }
        public int Index { get; private set; }
        public CGRect Rect { get; set; }
    }
}
