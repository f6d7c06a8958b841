using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data for the <see cref="ZoomPanel.ControlAutoShowing"/> event.
    /// </summary>
    public class ControlAutoShowingEventArgs : EventArgs
    {
        /// <summary>
        /// All fields keep their default values until the toolkit fills them in through the
        /// internal setters.
        /// </summary>
        private Control showingControl;
        private bool cancel;
        private ShowingReason showingReason;

        internal ControlAutoShowingEventArgs()
        {
        }

        /// <summary>
        /// Gets the iteam to be showed.
        /// </summary>
        public Control ShowingControl 
        { 
            get 
            { 
                return showingControl; 
            }
            internal set 
            { 
                showingControl = value; 
            }
        }

        /// <summary>
        /// Gets and sets whether cancel the default behavior.
        /// </summary>
        public bool Cancel 
        { 
            get 
            { 
                return cancel; 
            } 
            set 
            { 
                cancel = value; 
            }
        }

        /// <summary>
        /// Gets the reason for showing other controls.
        /// </summary>
        public ShowingReason ShowingReason
        {
            get
            {
                return showingReason;
            }
            internal set
            {
                showingReason = value;
            }
        }
    }
}
