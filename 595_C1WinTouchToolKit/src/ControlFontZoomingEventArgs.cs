using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provide data for the ControlFontZooming event.
    /// </summary>
    public class ControlFontZoomingEventArgs : EventArgs
    {
        /// <summary>
        /// Same layout as the bounds-zooming data, but it carries font zoom information.
        /// </summary>
        private Control targetControl;
        private ZoomFontInfo zoomFontInfo;
        private bool handled = false;
        private bool childrenHandled = false;

        /// <summary>
        /// Built only inside the toolkit; both Handled flags start false.
        /// </summary>
        internal ControlFontZoomingEventArgs(Control targetControl, ZoomFontInfo zoomFontInfo)
        {
            this.targetControl = targetControl;
            this.zoomFontInfo = zoomFontInfo;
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
        public ZoomFontInfo ZoomFontInfo
        {
            get
            {
                return zoomFontInfo;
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
