using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The exception that is thrown when data access fails.
    /// </summary>
    public class DataAccessException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class.
        /// </summary>
        public DataAccessException() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class with a message.
        /// </summary>
        /// <param name="msg">The error message.</param>
        public DataAccessException(string msg) : base(msg) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessException"/> class with a message and an inner exception.
        /// </summary>
        /// <param name="msg">The error message.</param>
        /// <param name="x">The inner exception.</param>
        public DataAccessException(string msg, Exception x) : base(msg, x) { }
    }
}
