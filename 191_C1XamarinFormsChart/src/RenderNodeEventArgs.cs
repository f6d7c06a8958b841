using System;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// System.EventArgs
    /// </summary>
    public class RenderNodeEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Only chart code creates these args. Handlers see read-only values describing one node's
        /// drawing rectangle.
        /// </summary>
        internal RenderNodeEventArgs(IRenderEngine engine, object item, double x, double y, double width, double height, int depth,bool isTitle) : base(engine)
        {
            Item = item;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Depth = depth;
            IsTitle = isTitle;
        }

        /// <summary>
        /// Gets the x-coordinates of the location to be rendered.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Gets the y-coordinates of the location to be rendered.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// Gets the width of the location to be rendered.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// Gets the height of the location to be rendered.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// The data item that the node being drawn represents.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Depth of the node, passed through unchanged from the renderer.
        /// </summary>
        public int Depth { get; private set; }

        /// <summary>
        /// Flag from the renderer marking a title node.
        /// </summary>
        public bool IsTitle { get; private set; }
    }
}
