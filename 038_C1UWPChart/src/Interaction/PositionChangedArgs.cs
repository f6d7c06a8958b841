using System;
using Windows.Foundation;

namespace C1.UWP.Chart.Interaction
{
    /// <summary>
    /// Provides data information for the zoom.
    /// </summary>
    public class PositionChangedArgs : EventArgs
    {
        /// <summary>
        /// Point is a value type, so the position cannot change after construction.
        /// </summary>
        Point _pt;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionChangedArgs"/> class.
        /// </summary>
        /// <param name="pt">The position of the zoom.</param>
        public PositionChangedArgs(Point pt)
        {
            _pt = pt;
        }

        /// <summary>
        /// Gets the position of the zoom.
        /// </summary>
        public Point Position
        {
            get { return _pt; }
        }
    }
}
