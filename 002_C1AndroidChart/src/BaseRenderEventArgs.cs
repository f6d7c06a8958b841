/*
 * Event data for chart rendering callbacks that carries the render engine and, through
 * CancelEventArgs, a Cancel flag.
 */
using C1.Android.Core;
using System.ComponentModel;

namespace C1.Android.Chart
{
    public class BaseRenderEventArgs : CancelEventArgs
    {
        private IRenderEngine _engine;

        /// <summary>
        /// Internal, so only this assembly creates instances.
        /// </summary>
        internal BaseRenderEventArgs(IRenderEngine engine)
        {
            _engine = engine;
        }

        public IRenderEngine Engine
        {
            get
            {
                return _engine;
            }
        }
    }
}
