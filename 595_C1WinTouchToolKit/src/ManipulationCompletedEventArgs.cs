/*
 * Read-only data for the end of a manipulation: running totals, whether it ended during inertia,
 * the final origin, the device type and the velocities.
 */
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    public class ManipulationCompletedEventArgs : TouchRoutedEventArgs
    {
        /// <summary>
        /// Only code in this assembly can create it; every property is fixed here.
        /// </summary>
        internal ManipulationCompletedEventArgs(ManipulationDelta cumulative, bool isInertia, Point position, PointerDeviceType pointerDeviceType, ManipulationVelocities velocities)
        {
            this.Cumulative = cumulative;
            this.IsInertia = isInertia;
            this.Position = position;
            this.PointerDeviceType = pointerDeviceType;
            this.Velocities = velocities;
        }
        public ManipulationDelta Cumulative { get; }

        public bool IsInertia { get; }

        public Point Position { get; }

        public PointerDeviceType PointerDeviceType { get; }

        public ManipulationVelocities Velocities { get; }
    }
}
