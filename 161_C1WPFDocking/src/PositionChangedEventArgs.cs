using System;
using System.Windows;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Provides data for the <see cref="C1FloatWindow.PositionChanged"/> event.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Create a new instance of the <see cref="PositionChangedEventArgs"/>
        /// </summary>
        public PositionChangedEventArgs(Point previousPosition)
        {
            // Holds the position from before the change, so handlers can compare it with the
            // window's current position.
            PreviousPosition = previousPosition;
        }

        /// <summary>
        /// Gets the previous C1FloatWindow Position value.
        /// </summary>
        public Point PreviousPosition { get; private set; }
    }
}
