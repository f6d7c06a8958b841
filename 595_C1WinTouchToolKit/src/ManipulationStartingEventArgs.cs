using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the manipulation starting event.
    /// </summary>
    public class ManipulationStartingEventArgs : TouchRoutedEventArgs
    {
        private ManipulationModes _mode;
        private ManipulationPivot _pivot;
        private Point _position;
        /// <summary>
        /// Readonly here, while Mode and Pivot stay writable so a handler can change how the
        /// manipulation starts.
        /// </summary>
        private readonly PointerDeviceType _pointerDeviceType;

        /// <summary>
        /// Pivot may be null; the remarks on Pivot describe what happens when it is.
        /// </summary>
        internal ManipulationStartingEventArgs(ManipulationModes mode, ManipulationPivot pivot, Point position, PointerDeviceType pointerDeviceType)
        {
            _mode = mode;
            _pivot = pivot;
            _position = position;
            _pointerDeviceType = pointerDeviceType;
        }

        /// <summary>
        /// Gets or sets enabled behaviors for the manipulation.
        /// </summary>
        public ManipulationModes Mode
        {
            // Handlers may overwrite this to enable or disable manipulation behaviors before the
            // manipulation begins.
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Gets or sets the pivot point to use for multitouch manipulations.
        /// </summary>
        /// <remarks>If this property is set to null, the manipulation event will determine an appropriate pivot point based on the movement of the contacts in a multi-touch manipulation.</remarks>
        public ManipulationPivot Pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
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
    }
}
