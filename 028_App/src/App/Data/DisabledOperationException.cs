using System;
using System.Runtime.Serialization;
using System.ComponentModel;


using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// The exception is thrown when an operation is disabled on data source.
    /// </summary>
    [System.Serializable]
    public class DisabledOperationException : C1DataException
    {
        private OperationEnum operation;

        private OperationEnum origin;

        protected DisabledOperationException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisabledOperationException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DisabledOperationException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DisabledOperationException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DisabledOperationException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DisabledOperationException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DisabledOperationException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="table">The table for the <see cref="P:C1DataException.ErrorTable" /> value.</param>
        /// <param name="field">The field for the <see cref="P:C1DataException.ErrorField" /> value.</param>
        /// <param name="row">The row for the <see cref="P:C1DataException.ErrorRow" /> value.</param>
        /// <param name="operation">Operation.</param>
        /// <param name="origin">Origin.</param>
        internal DisabledOperationException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation, OperationEnum origin) : base(message, table, field, row)
        {
            this.operation = operation;
            this.origin = origin;
        }

        internal DisabledOperationException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation) : base(message, table, field, row)
        {
            this.operation = operation;
        }

        /// <summary>
        /// The message is built from both operation and origin. Only Operation is exposed
        /// afterwards.
        /// </summary>
        internal DisabledOperationException(C1DataTable table, DataField field, C1DataRow row, OperationEnum operation, OperationEnum origin) : base(BuildMessage(operation, origin), table, field, row)
        {
            this.operation = operation;
        }
        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="table">The table for the <see cref="P:C1DataException.ErrorTable" /> value.</param>
        /// <param name="field">The field for the <see cref="P:C1DataException.ErrorField" /> value.</param>
        /// <param name="operation">Operation.</param>
        internal DisabledOperationException(C1DataTable table, DataField field, OperationEnum operation) : base(BuildMessage(operation, OperationEnum.None), table, field)
        {
            this.operation = operation;
        }

        /// <summary>
        /// An origin of None selects the property-settings suffix in BuildMessage.
        /// </summary>
        internal DisabledOperationException(C1DataTable table, OperationEnum operation) : base(BuildMessage(operation, OperationEnum.None), table)
        {
            this.operation = operation;
        }

        private static string BuildMessage(OperationEnum operation, OperationEnum origin)
        {
            // An operation not listed below leaves the prefix empty, so the message is the suffix
            // alone.
            string str = "";
            OperationEnum num = operation;
            switch (num)
            {
                case OperationEnum.AddNew:
                    str = Messages.AddingRowActivity;
                    break;

                case OperationEnum.Delete:
                    str = Messages.DeletingRowsActivity;
                    break;

                case OperationEnum.Modify:
                    str = Messages.ModifyingDataActivity;
                    break;

                case OperationEnum.Update:
                    str = Messages.UpdateActivity;
                    break;

                case OperationEnum.Fill:
                    str = Messages.FetchingDataActivity;
                    break;
            }
            // None gives activity plus the property-settings suffix. Initialization gives activity
            // plus the not-allowed suffix plus the initialization suffix. Any other origin gives
            // activity plus the not-allowed suffix.
            if (origin == OperationEnum.None)
            {
                return (str + Messages.PropertySettingsNotAllowedSuffix);
            }
            str = str + Messages.NotAllowedSuffix;
            if (origin != OperationEnum.Initialization)
            {
                return str;
            }
            return (str + Messages.InInitializationSuffix);
        }

        /// <summary>
        /// Gets the type of operation that was disabled.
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
