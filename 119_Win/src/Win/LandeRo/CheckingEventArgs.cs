using System;

namespace Win.LandeRo
{
    /// <summary>
    /// Arguments for the Checking event.
    /// </summary>
    public class CheckingEventArgs 
        : EventArgs
    {
        private bool cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckingEventArgs"/> class.
        /// </summary>
        public CheckingEventArgs()
        {
            // The check goes on by default; a handler sets Cancel to true to stop it.
            cancel = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckingEventArgs"/> class.
        /// </summary>
        /// <param name="cancel">A <see cref="System.Boolean"/> indicating whether the spell checking should be cancelled by the user.</param>
        public CheckingEventArgs(bool cancel)
        {
            // Lets the raiser preset Cancel; a handler can still overwrite it through the setter.
            this.cancel = cancel;
        }

        /// <summary>
        /// Whether or not to cancel the check.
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
    }
}
