using System.Linq;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the manipulation started event.
    /// </summary>
    public class ManipulationStartedEventArgs : TouchRoutedEventArgs
    {
        private ManipulationDelta _cumulative;
        private Point _position;
        private PointerDeviceType _pointerDeviceType;

        /// <summary>
        /// Filled in by the constructor and never changed afterwards.
        /// </summary>
        private int _pointerCount;
        /// <summary>
        /// Starts false; Complete sets it to true and the internal setter can also clear it.
        /// </summary>
        private bool _isComplete;

        internal ManipulationStartedEventArgs(int pointerCount, ManipulationDelta cumulative, Point position, PointerDeviceType pointerDeviceType)
        {
            _pointerCount = pointerCount;
            _cumulative = cumulative;
            _position = position;
            _pointerDeviceType = pointerDeviceType;
        }

        /// <summary>
        /// Gets the total change of the manipulation since the manipulation began.
        /// </summary>
        public ManipulationDelta Cumulative
        {
            get { return _cumulative; }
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
        /// Gets a value indicating the number of pointers that are involved in a manipulation.
        /// </summary>
        public int PointerCount
        {
            get { return _pointerCount; }
        }

        /// <summary>
        /// Unlike the delta event, the setter here is internal, so code inside the library can
        /// reset this flag.
        /// </summary>
        internal bool IsComplete
        {
            get { return _isComplete; }
            set { _isComplete = value; }
        }

        /// <summary>
        /// Tells the manipulation processor to report its status in the next update interval. You can use this method to reduce the frequency of ManipulationDelta events being raised from the ScrollBehavior extender.
        /// </summary>
        public void Complete()
        {
            IsComplete = true;
        }
    }
}
