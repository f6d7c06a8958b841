using System;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provids data for <see cref="ZoomPanel.ManipulationStarting"/> event.
    /// </summary>
    public class ZoomManipulationStartingEventArgs : EventArgs
    {
        /// <summary>
        /// Mode can be written, so a handler can change which manipulation starts. Position is
        /// fixed when the object is built.
        /// </summary>
        private ZoomManipulationModes mode;
        private Point position;
        private System.Windows.Forms.Control targetControl;

        /// <summary>
        /// The originalSource argument becomes TargetControl.
        /// </summary>
        internal ZoomManipulationStartingEventArgs(System.Windows.Forms.Control originalSource, ZoomManipulationModes mode, Point position)
        {
            this.mode = mode;
            this.position = position;
            this.TargetControl = originalSource;
        }

        /// <summary>
        /// Gets or sets the value indicates the specified manipulation mode that is being started.
        /// </summary>
        public ZoomManipulationModes Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        /// <summary>
        /// Gets the value that indicates where the mouse is when starting manipulation.
        /// </summary>
        public Point Position
        {
            get
            {
                return position;
            }
        }

        /// <summary>
        /// Gets the value that indicates the control on which the manipulation was initially started.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.Control TargetControl 
        {
            get
            {
                return targetControl;
            }
            internal set
            {
                targetControl = value;
            }
        }
    }

}
