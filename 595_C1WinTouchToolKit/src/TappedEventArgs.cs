using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the tapped event of C1TouchContext.
    /// </summary>
    public class TappedEventArgs : TouchRoutedEventArgs
    {
        #region ** fields

        private Point _location;
        private PointerDeviceType _deviceType;

        #endregion

        #region ** ctor

        /// <summary>
        /// Position and device type can be set only here, so handlers see fixed, read-only values.
        /// </summary>
        internal TappedEventArgs(Point location, PointerDeviceType deviceType)
        {
            this.Position = location;
            this.PointerDeviceType = deviceType;
        }
        #endregion

        #region ** object model

        /// <summary> Gets the location from PointerDown event. </summary>
        public Point Position
        {
            get { return _location; }
            private set { _location = value; }
        }

        /// <summary> Gets the input device from this event. </summary>
        public PointerDeviceType PointerDeviceType
        {
            get { return _deviceType; }
            private set { _deviceType = value; }
        }
        #endregion
    }

}
