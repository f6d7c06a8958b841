using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provide data for the ControlBoundsZooming event.
    /// </summary>
    public class ControlBoundsZoomingEventArgs : EventArgs
    {
        /// <summary>
        /// Both flags start false and only the event handler sets them; the constructor never
        /// touches them.
        /// </summary>
        private Control targetControl;
        private ZoomBoundsInfo zoomBoundsInfo;
        private bool handled = false;
        private bool childrenHandled = false;

        /// <summary>
        /// Built only inside the toolkit, so handlers cannot create one but can mark the zoom as
        /// done.
        /// </summary>
        internal ControlBoundsZoomingEventArgs(Control targetControl, ZoomBoundsInfo zoomBoundsInfo)
        {
            this.targetControl = targetControl;
            this.zoomBoundsInfo = zoomBoundsInfo;
        }

        /// <summary>
        /// Gets the control to zoom.
        /// </summary>
        public Control TargetControl
        {
            get
            {
                return targetControl;
            }
        }

        /// <summary>
        /// Gets an object that specifies how to zoom the TargetControl.
        /// </summary>
        public ZoomBoundsInfo ZoomBoundsInfo
        {
            get
            {
                return zoomBoundsInfo;
            }
        }

        /// <summary>
        /// Gets or sets whether the TargetControl has been zoomed.
        /// </summary>
        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the children of the TargetControl have been zoomed.
        /// </summary>
        public bool ChildrenHandled
        {
            get
            {
                return childrenHandled;
            }
            set
            {
                childrenHandled = value;
            }
        }
    }
}
