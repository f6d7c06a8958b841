using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides data for the events raised in long operations. 
    /// </summary>
    public class LongOperationEventArgs : EventArgs
    {
        bool _canCancel;
        bool _cancel;
        double _complete;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        public LongOperationEventArgs()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class to be used to notify about the progress.
        /// </summary>
        /// <param name="complete">A double number between 0.0 and 1.0 indicating the progress.</param>
        public LongOperationEventArgs(double complete)
        {
            // The range is inclusive, so both 0.0 and 1.0 are accepted.
            if (complete < 0.0 || complete > 1.0)
                throw new ArgumentOutOfRangeException();
            _complete = complete;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class to be used to notify about the progress.
        /// </summary>
        /// <param name="complete">A double number between 0.0 and 1.0 indicating the progress.</param>
        /// <param name="canCancel">Pass true if the operation can be cancelled.</param>
        public LongOperationEventArgs(double complete, bool canCancel) : this(complete)
        {
            _canCancel = canCancel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LongOperationEventArgs"/> class.
        /// </summary>
        /// <param name="canCancel">Pass true if the operation can be cancelled.</param>
        public LongOperationEventArgs(bool canCancel)
        {
            // Complete stays 0 with this constructor.
            _canCancel = canCancel;
        }

        /// <summary>
        /// Gets the complete value (between 0 and 1.0) where 0 - just started, 1.0 - finished.
        /// </summary>
        public double Complete
        {
            get { return _complete; }
        }
        /// <summary>
        /// Gets whether the operation can be cancelled.
        /// </summary>
        public bool CanCancel
        {
            get { return _canCancel; }
        }
        /// <summary>
        /// Gets or sets whether the operation should be cancelled.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set
            {
                // Setting Cancel throws unless CanCancel is true, even when the value being set is
                // false.
                if (!CanCancel)
                    throw new ArgumentOutOfRangeException();
                _cancel = value;
            }
        }
    }

}
