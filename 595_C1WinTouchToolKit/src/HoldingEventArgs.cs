using System.Linq;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data about the hold event of C1TouchContext.
    /// </summary>
    public class HoldingEventArgs : TouchRoutedEventArgs
    {
        #region ** fields

        private PointerDeviceType _pointerDeviceType;
        private Point _position;
        private HoldingState _holdingState;

        #endregion

        #region ** ctor

        /// <summary>
        /// All three values are stored through private setters, so they are fixed once the event is
        /// created.
        /// </summary>
        internal HoldingEventArgs(PointerDeviceType pointerDeviceType, Point position, HoldingState holdingState)
        {
            PointerDeviceType = pointerDeviceType;
            Position = position;
            HoldingState = holdingState;
        }
        #endregion

        #region ** object model

        /// <summary> Gets the saved input device from this event. </summary>
        public PointerDeviceType PointerDeviceType
        {
            get { return _pointerDeviceType; }
            private set { _pointerDeviceType = value; }
        }

        /// <summary> Gets the saved input position from this event. </summary>
        public Point Position
        {
            get { return _position; }
            private set { _position = value; }
        }

        /// <summary> Gets the saved input holding state from this event. </summary>
        public HoldingState HoldingState
        {
            get { return _holdingState; }
            private set { _holdingState = value; }
        }
        #endregion
    }
}
