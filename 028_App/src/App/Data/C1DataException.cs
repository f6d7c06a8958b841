using System;
using System.Runtime.Serialization;
using System.ComponentModel;


using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// The base exception for errors that occur while working with data.
    /// </summary>
    [System.Serializable]
    public class C1DataException : System.ApplicationException
    {
        private bool isTableView;

        /// <summary>
        /// The empty names and row -1 are the defaults meaning that part of the location is not
        /// known.
        /// </summary>
        private string errorTable = "";

        private string errorField = "";

        private int errorRow = -1;

        private bool showMessage = true;

        protected C1DataException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// The exception keeps only names, the view flag and the row number, not the table, field
        /// or row objects.
        /// </summary>
        internal C1DataException(string message, C1DataTable table, DataField field, System.Exception innerException, C1DataRow row) : base(message, innerException)
        {
            if (table != null)
            {
                this.errorTable = table.SchemaTable.Name;
                // IsTableView is true only for a TableView schema. IsTable is its negation, so an
                // exception without a table reports IsTable as true.
                this.isTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
            }
            if (field != null)
            {
                this.errorField = field.Name;
            }
            if (row != null)
            {
                this.errorRow = row.InternalRowObj.RowNo;
            }
        }

        internal C1DataException(string message, C1DataTable table, DataField field, System.Exception innerException) : base(message, innerException)
        {
            if (table != null)
            {
                this.errorTable = table.SchemaTable.Name;
                this.isTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
            }
            if (field != null)
            {
                this.errorField = field.Name;
            }
        }

        internal C1DataException(string message, C1DataTable table, DataField field, C1DataRow row) : base(message)
        {
            if (table != null)
            {
                this.errorTable = table.SchemaTable.Name;
                this.isTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
            }
            if (field != null)
            {
                this.errorField = field.Name;
            }
            if (row != null)
            {
                this.errorRow = row.InternalRowObj.RowNo;
            }
        }

        internal C1DataException(string message, C1DataTable table, DataField field) : base(message)
        {
            if (table != null)
            {
                this.errorTable = table.SchemaTable.Name;
                this.isTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
            }
            if (field != null)
            {
                this.errorField = field.Name;
            }
        }

        internal C1DataException(string message, C1DataTable table) : base(message)
        {
            if (table != null)
            {
                this.errorTable = table.SchemaTable.Name;
                this.isTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
            }
        }

        /// <summary>
        /// This overload takes the schema table directly, for callers that have no C1DataTable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DataException(string message, C1.Data.SchemaObjects.BaseTable baseTable) : base(message)
        {
            if (baseTable != null)
            {
                this.errorTable = baseTable.Name;
                this.isTableView = baseTable is C1.Data.SchemaObjects.TableView;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DataException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DataException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DataException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="showMessage">The value determining if the message should be displayed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DataException(string message, bool showMessage) : base(message)
        {
            // The message is shown by default. Only this constructor and the ShowMessage setter
            // turn it off.
            this.showMessage = showMessage;
        }

        /// <summary>
        /// Gets name of the table in which the error occurred.
        /// </summary>
        /// <value>The table name.</value>
        public string ErrorTable
        {
            get
            {
                return this.errorTable;
            }
        }

        /// <summary>
        /// Determines whether the value is a table.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool IsTable
        {
            get
            {
                return !this.isTableView;
            }
        }

        /// <summary>
        /// Determines whether the value is a view.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool IsTableView
        {
            get
            {
                return this.isTableView;
            }
        }

        /// <summary>
        /// Gets name of the field in which the error occurred.
        /// </summary>
        /// <value>The name of the field.</value>
        public string ErrorField
        {
            get
            {
                return this.errorField;
            }
        }

        /// <summary>
        /// Gets the index of the row in which the error occurred.
        /// </summary>
        /// <value>The index of the row.</value>
        public int ErrorRow
        {
            get
            {
                return this.errorRow;
            }
        }

        /// <summary>
        /// Gets or sets the value determining if the message should be displayed.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public bool ShowMessage
        {
            get
            {
                return this.showMessage;
            }
            set
            {
                this.showMessage = value;
            }
        }
    }
}
