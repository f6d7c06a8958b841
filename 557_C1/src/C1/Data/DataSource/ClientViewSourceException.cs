using System;
using System.Runtime.Serialization;
namespace C1.Data.DataSource
{
    /// <summary>
    /// Represents an exception that occurs while manipulating a <see cref="ClientViewSource"/> instance.
    /// </summary>
    [Serializable]
    public class ClientViewSourceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientViewSourceException"/>.
        /// </summary>
        public ClientViewSourceException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientViewSourceException"/> with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ClientViewSourceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientViewSourceException"/> class with a specified error message and a reference to the inner exception that is the
        /// cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public ClientViewSourceException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientViewSourceException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>        
        protected ClientViewSourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
