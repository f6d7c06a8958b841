using System;
using System.Runtime.Serialization;

using C1.Data.SchemaObjects;
using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// Represents the exception that is thrown when an error occurs during data access.
    /// </summary>
    [System.Serializable]
    public class DbAccessException : C1DataException
    {
        /// <summary>
        /// Stays empty when no connection was supplied.
        /// </summary>
        private string connectionName = "";

        protected DbAccessException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DbAccessException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DbAccessException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DbAccessException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DbAccessException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DbAccessException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DbAccessException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The table view passes through the BaseTable constructor, which sets ErrorTable and makes
        /// IsTableView true.
        /// </summary>
        internal DbAccessException(string message, C1.Data.SchemaObjects.Connection connection, C1.Data.SchemaObjects.TableView tableView) : base(message, tableView)
        {
            if (connection != null)
            {
                this.connectionName = connection.Name;
            }
        }

        /// <summary>
        /// A plain table gives the same ErrorTable but IsTableView false.
        /// </summary>
        internal DbAccessException(string message, C1.Data.SchemaObjects.Connection connection, C1.Data.SchemaObjects.Table table) : base(message, table)
        {
            if (connection != null)
            {
                this.connectionName = connection.Name;
            }
        }

        internal DbAccessException(string message, C1.Data.SchemaObjects.Connection connection) : base(message)
        {
            if (connection != null)
            {
                this.connectionName = connection.Name;
            }
        }

        /// <summary>
        /// Gets the name of the connection in which the error occurred.
        /// </summary>
        /// <value>The name of the connection.</value>
        public string Connection
        {
            get
            {
                return this.connectionName;
            }
        }
    }
}
