using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using C1.Data.SchemaObjects;
namespace C1.Data
{
    /// <summary>
    /// The exception is thrown when an invalid attempt on data is tried.
    /// </summary>
    [System.Serializable]
    public class InvalidDataOperationException : C1DataException
    {
        protected InvalidDataOperationException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }
        
        ///<summary>
        /// Initializes a new instance of the <see cref="InvalidDataOperationException"/> class.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public InvalidDataOperationException()
        {
        }
        ///<summary>
        /// Initializes a new instance of the <see cref="InvalidDataOperationException"/> class.
        ///</summary>
        ///<param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public InvalidDataOperationException(string message) : base(message)
        {
        }
        ///<summary>
        /// Initializes a new instance of the <see cref="InvalidDataOperationException"/> class.
        ///</summary>
        ///<param name="message">The message of the exception.</param>
        ///<param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public InvalidDataOperationException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
        
        /// <summary>
        /// Carries the table, field and row position of the invalid attempt.
        /// </summary>
        internal InvalidDataOperationException(string message, C1DataTable table, DataField field, C1DataRow row) : base(message, table, field, row)
        {
        }
        
        /// <summary>
        /// Carries the table only, so ErrorField stays empty and ErrorRow stays -1.
        /// </summary>
        internal InvalidDataOperationException(string message, C1DataTable table) : base(message, table)
        {
        }
    }
}
