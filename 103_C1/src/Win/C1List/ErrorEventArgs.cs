using System;
using C1.Util.Localization;

namespace C1.Win.C1List
{
    /// <summary>
    /// Provides data for  the Error event.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null when built through the parameterless constructor.
        /// </summary>
        private Exception m_exception;
        private bool _handled;

        /// <summary>
        /// Builds an instance with no exception and Handled false; the other constructor leaves
        /// Handled at its default of false too.
        /// </summary>
        internal  ErrorEventArgs() 
		{
			m_exception = null;
			_handled = false;
		}

		/// <summary>
		/// Gets the exception that caused the <see cref="C1List.Error"/> event to be raised.
		/// </summary>
		[C1Description("The exception which caused the Event to be raised.")]
        public Exception Exception
        {
            get
            {
                return m_exception;
            }
        }
		/// <summary>
		///  Gets or sets a value that indicates whether the error  has been handled.
		/// </summary>
		/// <remarks>
		/// If <see langword="false"/>, the error is reported to the user with an exception message.
		/// </remarks>
        [C1Description("True if the exception has been handled.")]
        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }

        /// <summary>
        /// Handled is not set here and keeps the default false, so an unhandled error is reported
        /// unless a handler sets it.
        /// </summary>
        internal ErrorEventArgs(Exception exception)
        {
            m_exception = exception;
        }
    }
}
