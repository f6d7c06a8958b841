using System;

namespace Win.LandeRo
{
    /// <summary>
    /// Arguments for the CheckComplete event.
    /// </summary>
    public class CompleteEventArgs
        : EventArgs
    {
        private bool cancelled;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEventArgs"/> class.
        /// </summary>
        public CompleteEventArgs()
        {
            // A default-built args reports a check that was not cancelled.
            cancelled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompleteEventArgs"/> class.
        /// </summary>
        /// <param name="status">The status of the completion.</param>
        public CompleteEventArgs(bool status)
        {
            // The status argument is the cancelled flag itself: pass true only when the check was
            // cancelled.
            cancelled = status;
        }

        /// <summary>
        /// Indicates whether the check was cancelled by the user.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return cancelled;
            }
            set
            {
                cancelled = value;
            }
        }
    }
}
