using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// The exception is thrown when an expression cannot be evaluated.
    /// </summary>
    [System.Serializable]
    public class ExpressionException : C1DataException
    {
        protected ExpressionException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExpressionException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExpressionException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value..</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExpressionException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Records the table name and view flag of the table whose expression failed.
        /// </summary>
        internal ExpressionException(string message, C1DataTable table) : base(message, table)
        {
        }
    }
}
