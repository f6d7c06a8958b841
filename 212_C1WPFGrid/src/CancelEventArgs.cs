using System;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides event data for events that can be canceled; for example, 
    /// before the user performs an action. 
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Stays false for the life of a non-cancellable event, because the setter ignores writes.
        /// </summary>
        private bool _cancel;
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelEventArgs"/> class.
        /// </summary>
        public CancelEventArgs(bool cancellable)
        {
            Cancellable = cancellable;
        }

        /// <summary>
        /// Gets a value indicating whether the event is cancellable or not.
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets or sets a value that indicates whether an event should be canceled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _cancel;
            }
            // Writes are dropped silently when Cancellable is false, so setting true then reading
            // back can still give false; handlers should check Cancellable first.
            set
            {
                if (Cancellable)
                {
                    _cancel = value;
                }
            }
        }
    }
}
