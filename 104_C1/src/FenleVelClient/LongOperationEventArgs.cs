#region System namespace import
using System;
#endregion

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the event data for long operations that use the event based programming model.
    /// </summary>
    internal class LongOperationEventArgs : EventArgs
    {
        private bool _canCancel;
        private bool _cancel;
        private double _complete;

        public LongOperationEventArgs()
            : base()
        {
        }
        public LongOperationEventArgs(double complete)
        {
            // Progress must lie between 0 and 1 inclusive; the constructors that take only
            // canCancel, or nothing, leave it at 0.
            if (complete < 0 || complete > 1)
            {
                throw new ArgumentOutOfRangeException();
            }
            _complete = complete;
        }
        /// <summary>
        /// The range check in the chained constructor runs before canCancel is stored.
        /// </summary>
        public LongOperationEventArgs(double complete, bool canCancel)
            : this(complete)
        {
            _canCancel = canCancel;
        }
        public LongOperationEventArgs(bool canCancel)
            : base()
        {
            _canCancel = canCancel;
        }

        /// <summary>
        /// Gets a value that represents progress complete for a long operation. 
        /// The value is usually in a range 0..1.
        /// </summary>
        public double Complete
        {
            get
            {
                return _complete;
            }
        }

        /// <summary>
        /// Indicates whether the long operation is cancelable.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                return _canCancel;
            }
        }

        /// <summary>
        /// This property indicates whether the operation should be canceled. 
        /// It is set by the client code inside the event handler based on their implementation of cancelation logic.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return _cancel;
            }
            set
            {
                // Setting Cancel, even to false, throws when the operation was created as not
                // cancelable.
                if (!CanCancel)
                    throw new ArgumentOutOfRangeException();
                _cancel = value;
            }
        }
    }
}
