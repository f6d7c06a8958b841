using System;
using Windows.Foundation;

namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Event data for a crosshair move. It carries the new point and cannot be changed after
    /// construction.
    /// </summary>
    public class PositionChangedArgs : EventArgs
    {
        private Point _pt;

        /// <summary>
        /// Initializes a new instance of the PositionChangedArgs class.
        /// </summary>
        /// <param name="pt">Crosshair position.</param>
        public PositionChangedArgs(Point pt)
        {
            // Point is a value type, so the stored position is a copy of the one passed in.
            _pt = pt;
        }

        /// <summary>
        /// Gets crosshair position relative to the chart.
        /// </summary>
        public Point Position
        {
            get
            {
                return _pt;
            }
        }
    }
}
