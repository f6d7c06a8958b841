using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Provides data for the <see cref="C1TreeMap.NodeRendering"/> and <see cref="C1TreeMap.NodeRendered"/> events.
    /// </summary>
    public class RenderNodeEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// The values are passed as they are, for handlers to read during node rendering. All
        /// properties are read-only from outside.
        /// </summary>
        internal RenderNodeEventArgs(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle) : base(engine)
        {
            Item = item;
            X = x;
            Y = y;
            Width = width;
            // Width and Height are in the same units as X and Y, as given by the renderer.
            Height = height;
            Depth = depth;
            IsTitle = isTitle;
        }

        /// <summary>
        /// Gets the X coordinate of the node.
        /// </summary>
        public double X
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the Y coordinate of the node.
        /// </summary>
        public double Y
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the Width of the node.
        /// </summary>
        public double Width
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the Height of the node.
        /// </summary>
        public double Height
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the underline item of the node.
        /// </summary>
        public object Item
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the depth of the node.
        /// </summary>
        public int Depth
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets whether the node is title or not.
        /// </summary>
        public bool IsTitle
        {
            get;
            private set;
        }

    }
}
