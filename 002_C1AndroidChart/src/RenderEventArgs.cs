/*
 * Render event data that adds a width and a height to the engine reference.
 */
using C1.Android.Core;

namespace C1.Android.Chart
{
    public class RenderEventArgs : BaseRenderEventArgs
    {
        private double w, h;

        /// <summary>
        /// Width and height are fixed here, since both properties are read-only.
        /// </summary>
        internal RenderEventArgs(IRenderEngine engine, double w, double h)            
            : base(engine)
        {
            this.w = w;
            this.h = h;
        }        

        public double Width
        {
            get
            {
                return w;
            }
        }

        public double Height
        {
            get
            {
                return h;
            }
        }
    }
}
