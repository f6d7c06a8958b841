namespace C1.WPF.Grid
{
    using System;

    /// <summary>
    /// Holds cancellable event data.
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        private bool _cancel;

        /// <summary>
        /// Create a new <see cref="CancelEventArgs"/> instance.
        /// </summary>
        /// <param name="cancellable">If true, <see cref="Cancel"/> can be set to cancel the operation.</param>
        public CancelEventArgs(bool cancellable)
        {
            // Fixed at construction; the private setter is never called elsewhere in this class.
            Cancellable = cancellable;
        }

        /// <summary>
        /// Indicates whether the operation is cancellable.
        /// </summary>
        public bool Cancellable { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation has been canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this._cancel; }
            set
            {
                // Assignments made while Cancellable is false are dropped without error, so Cancel
                // keeps its last value and a non-cancellable operation always reads false.
                if (Cancellable)
                    this._cancel = value;
            }
        }
    }
}
