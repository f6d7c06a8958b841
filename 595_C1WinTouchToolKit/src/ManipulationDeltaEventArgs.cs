using System;
using System.Linq;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the manipulation delta event.
    /// </summary>
    public class ManipulationDeltaEventArgs : TouchRoutedEventArgs
    {
        private ManipulationDelta _cumulative;
        private ManipulationDelta _delta;
        private bool _isInertia;
        private Point _position;
        private PointerDeviceType _pointerDeviceType;
        private ManipulationVelocities _velocities;
        private bool _isComplete = false;
        private Point? _feedback = null;

        /// <summary>
        /// The flags start cleared, so a handler that never calls Complete or
        /// ReportBoundaryFeedback leaves IsComplete false and PanningFeedback null.
        /// </summary>
        internal ManipulationDeltaEventArgs(ManipulationDelta cumulative,
            ManipulationDelta delta, bool isInertia, Point position,
            PointerDeviceType pointerDeviceType, ManipulationVelocities velocities)
        {
            _cumulative = cumulative;
            _delta = delta;
            _isInertia = isInertia;
            _position = position;
            _pointerDeviceType = pointerDeviceType;
            _velocities = velocities;
            IsComplete = false;
        }

        /// <summary>
        /// Gets the total change of the manipulation since the manipulation began.
        /// </summary>
        public ManipulationDelta Cumulative
        {
            get { return _cumulative; }
        }

        /// <summary>
        /// Gets the progress made by the manipulation since the last delta was reported.
        /// </summary>
        public ManipulationDelta Delta
        {
            get { return _delta; }
        }

        /// <summary>
        /// Gets a value indicating whether inertia is in progress.
        /// </summary>
        public bool IsInertia
        {
            get { return _isInertia; }
        }

        /// <summary>
        /// Gets the X- and Y- coordinates for the current position of the input device that initiated the event.
        /// </summary>
        public Point Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Gets the type of device that initiated the event.
        /// </summary>
        public PointerDeviceType PointerDeviceType
        {
            get { return _pointerDeviceType; }
        }

        /// <summary>
        /// Gets the velocities of movement, expansion, and rotation.
        /// </summary>
        public ManipulationVelocities Velocities
        {
            get { return _velocities; }
        }

        /// <summary>
        /// Set only through Complete; nothing in this class clears it again, so one call holds for
        /// the rest of this event's life.
        /// </summary>
        internal bool IsComplete
        {
            get { return _isComplete; }
            private set { _isComplete = value; }
        }

        /// <summary>
        /// Null means no boundary feedback was reported for this delta; a value means
        /// ReportBoundaryFeedback ran, even if both axes were zeroed.
        /// </summary>
        internal Point? PanningFeedback
        {
            get { return _feedback; }
            private set { _feedback = value; }
        }

        /// <summary>
        /// Tells the manipulation processor to report its status in the next update interval. You can use this method to reduce the frequency of ManipulationDelta events being raised from the ScrollBehavior extender.
        /// </summary>
        public void Complete()
        {
            IsComplete = true;
        }

        /// <summary>
        /// Each axis whose overshoot is under 10 in size is snapped to 0 so tiny overshoots give no
        /// feedback. Example: (4, -25) is stored as (0, -25). Point is a value type, so the
        /// caller's argument is left unchanged.
        /// </summary>
        internal void ReportBoundaryFeedback(Point translation)
        {
            if (Math.Abs(translation.X) < 10)
            {
                translation.X = 0;
            }
            if (Math.Abs(translation.Y) < 10)
            {
                translation.Y = 0;
            }
            // A later call replaces the earlier value instead of adding to it.
            PanningFeedback = new Point?(translation);
        }
    }
}
