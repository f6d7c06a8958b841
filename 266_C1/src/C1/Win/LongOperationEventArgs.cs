#nullable enable

using System;


namespace C1.Win
{
    /// <summary>
    /// Provides data for the <see cref="IC1LongOperationNotify.NotifyLongOperation"/> event.
    /// </summary>
    public class LongOperationEventArgs : EventArgs
    {
        private bool _canCancel;
        private bool _cancel;
        private double _complete;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        public LongOperationEventArgs()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        /// <param name="complete">Complete value of the operation in 0-1 range.</param>
        public LongOperationEventArgs(double complete)
        {
            // Progress must lie in 0..1 inclusive.
            if (complete < 0 || complete > 1) throw new ArgumentOutOfRangeException();
            _complete = complete;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        /// <param name="complete">Complete value of the operation in 0-1 range.</param>
        /// <param name="canCancel">True if operation can be cancelled.</param>
        public LongOperationEventArgs(double complete, bool canCancel)
            : this(complete)
        {
            // The range check runs before canCancel is stored.
            _canCancel = canCancel;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        /// <param name="canCancel">True if operation can be cancelled.</param>
        public LongOperationEventArgs(bool canCancel)
        {
            // Progress stays 0 when only the cancel flag is given.
            _canCancel = canCancel;
        }
        /// <summary>
        /// Gets the complete value of the operation.
        /// </summary>
        /// <value>Complete value of the op in 0..1 range.</value>
        public double Complete
        {
            get { return _complete; }
        }
        /// <summary>
        /// Determines if the event can be cancelled.
        /// </summary>
        /// <value>True if the operation can be cancelled, false otherwise.</value>
        public bool CanCancel
        {
            get { return _canCancel; }
        }
        /// <summary>
        /// Determines if the event has been cancelled.
        /// </summary>
        /// <value>If the operation can be cancelled (<see cref="CanCancel"/> is set to true), the
        /// event is cancelled when this property is set to true.</value>
        public bool Cancel
        {
            get { return _cancel; }
            set
            {
                // Cancellation can be requested only for an operation that allows it; setting
                // false is always accepted.
                if (value && !CanCancel)
                    throw new ArgumentOutOfRangeException();
                _cancel = value;
            }
        }
    }
}
