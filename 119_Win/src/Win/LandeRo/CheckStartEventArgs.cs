using System;

namespace Win.LandeRo
{
    /// <summary>
    /// Arguments for the CheckStart event.
    /// </summary>
    public class CheckStartEventArgs
        : EventArgs
    {
        private bool cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckStartEventArgs"/> class.
        /// </summary>
        public CheckStartEventArgs()
        {
            // The check starts by default; a handler sets Cancel to true to call it off.
            cancel = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckStartEventArgs"/> class.
        /// </summary>
        /// <param name="cancel">A <see cref="System.Boolean"/> indicating whether the spell checking should be cancelled by the user.</param>
        public CheckStartEventArgs(bool cancel)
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
