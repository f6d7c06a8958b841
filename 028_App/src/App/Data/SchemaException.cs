using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// The exception is thrown when an error is found in the schema.
    /// </summary>
    [System.Serializable]
    public class SchemaException : C1DataException
    {
        private string objectName = "";

        private string objectTypeName = "";

        protected SchemaException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaException"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SchemaException()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SchemaException(string message) : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaException"/> class.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        /// <param name="innerException">The <see cref="T:System.Exception" /> value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SchemaException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// objectName is stored as given. A null type leaves ObjectTypeName empty, otherwise it
        /// holds the type's full name.
        /// </summary>
        internal SchemaException(string message, string objectName, System.Type objectType) : base(message)
        {
            this.objectName = objectName;
            if (objectType != null)
            {
                this.objectTypeName = objectType.FullName;
            }
        }

        /// <summary>
        /// Gets the name of the schema object in which the error occurred.
        /// </summary>
        /// <value>The name of the object.</value>
        public string ObjectName
        {
            get
            {
                return this.objectName;
            }
        }

        /// <summary>
        /// Gets the type of owner of the error.
        /// </summary>
        /// <value>The type of object.</value>
        public string ObjectTypeName
        {
            get
            {
                return this.objectTypeName;
            }
        }
    }
}
