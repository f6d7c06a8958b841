using System.ComponentModel;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// The event handler used to handle the main <see cref="C1.iOS.Chart.FlexChart"/> render events.
    /// </summary>
    public class BaseRenderEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This may be null, for example in the args the chart builds for the line marker when it
        /// forwards a tap.
        /// </summary>
        private IRenderEngine _engine;

        internal BaseRenderEventArgs(IRenderEngine engine) : base()
        {
            _engine = engine;
        }

        /// <summary>
        /// Gets the rendering engine used to draw the chart.
        /// </summary>
        public IRenderEngine Engine
        {
            get
            {
                return _engine;
            }
        }

    }
}
