using System;
using System.Windows;

namespace C1.WPF
{
    /// <summary>
    /// EventArgs containing previous position for a window
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>Initialize a new PositionChangedEventArgs instance with specified previous position.</summary>
        /// <param name="previousPosition">Previous position of some window (such as FlexSheet's ContextMenu).</param>
        public PositionChangedEventArgs(Point previousPosition)
        {
            // The point is stored as given, and the private setter means it cannot change after
            // construction.
            PreviousPosition = previousPosition;
        }

        /// <summary>
        /// Previous position of some window (such as FlexSheet's ContextMenu).
        /// </summary>
        public Point PreviousPosition
        {
            // Read-only to outside code, so every handler sees the same previous position.
            get;
            private set;
        }
    }
}
