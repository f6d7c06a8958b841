using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Represents the occurs when an operation failed.
    /// </summary>
    [System.Serializable]
    public class OperationFailureException : C1DataException
    {
        private OperationEnum operation;

        protected OperationFailureException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationFailureException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OperationFailureException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationFailureException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OperationFailureException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationFailureException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OperationFailureException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructors that take no operation leave Operation at the enum's zero value.
        /// </summary>
        internal OperationFailureException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation) : base(message, table, field, row)
        {
            this.operation = operation;
        }

        internal OperationFailureException(string message, OperationEnum operation) : base(message)
        {
            this.operation = operation;
        }
        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="table">The table for the <see cref="P:C1DataException.ErrorTable" /> value.</param>
        /// <param name="field">The field for the <see cref="P:C1DataException.ErrorField" /> value.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        /// <param name="row">The row for the <see cref="P:C1DataException.ErrorRow" /> value.</param>
        /// <param name="operation">The <see cref="OperationEnum" /> value.</param>
        internal OperationFailureException(string message, C1DataTable table, DataField field, System.Exception innerException, C1DataRow row, OperationEnum operation) : base(message, table, field, innerException, row)
        {
            this.operation = operation;
        }

        /// <summary>
        /// Keeps the inner cause together with the operation that failed.
        /// </summary>
        internal OperationFailureException(string message, System.Exception innerException, OperationEnum operation) : base(message, innerException)
        {
            this.operation = operation;
        }

        /// <summary>
        /// Gets the type of operation that was failed.
        /// </summary>
        /// <value>One of the <see cref="OperationEnum" /> values.</value>
        public OperationEnum Operation
        {
            get
            {
                return this.operation;
            }
        }
    }
}
