using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using C1.Data.SchemaObjects;
namespace C1.Data
{
    /// <summary>
    /// This exception is thrown when it is required to show a dialog to users before preceding with task and the user has cancelled the dialog.
    /// </summary>
    [System.Serializable]
    public class DataActionCanceledException : C1DataException
    {
        protected DataActionCanceledException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataActionCanceledException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataActionCanceledException() : base(Messages.ActionCanceledMessage)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DataActionCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataActionCanceledException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DataActionCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataActionCanceledException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="table">The table for the <see cref="P:C1DataException.ErrorTable" /> value.</param>
        /// <param name="field">The field for the <see cref="P:C1DataException.ErrorField" /> value.</param>
        /// <param name="innerException">The exception that caused the cancellation.</param>
        /// <returns>Internal use.</returns>
        internal static DataActionCanceledException Create(C1DataTable table, DataField field, System.Exception innerException)
        {
            string message = Messages.ActionCanceledMessage;
            // When the inner exception has a message that passes the DbValueHelper.IsNullOrEmptyValue check, that
            // message replaces the default cancel text.
            if ((innerException != null) && !DbValueHelper.IsNullOrEmptyValue(innerException.Message))
            {
                message = innerException.Message;
            }
            DataActionCanceledException exception = new DataActionCanceledException(message, table, field, innerException);
            if (innerException != null)
            {
                // ShowMessage is carried over from an inner C1DataException, so a suppressed
                // message stays suppressed.
                C1DataException exception2 = innerException as C1DataException;
                if (exception2 != null)
                {
                    exception.ShowMessage = exception2.ShowMessage;
                }
            }
            return exception;
        }

        /// <summary>
        /// Table and field pass to the base class, which records their names.
        /// </summary>
        internal DataActionCanceledException(string message, C1DataTable table, DataField field, System.Exception innerException) : base(message, table, field, innerException)
        {
        }
    }
}
