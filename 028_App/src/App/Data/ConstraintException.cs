using System;
using System.ComponentModel;

namespace C1.Data
{

	/// <summary>
	/// ConstraintException class derived from the standard ApplicationException. Represents
	/// an exception that occurs in C1DataSet when a constraint violation occurs on a data table.
	/// </summary>
	[Serializable]
	public class ConstraintException : ApplicationException
	{
		/// <summary>
		/// The table and field stay null when the exception is made with one of the constructors
		/// that take no table or field.
		/// </summary>
		C1DataTable	m_table;
		DataField	m_field;

		/// <summary>
		/// Constructs a new instance using specified message, data table and the data field that caused the error.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="table">Data table where the error occurred.</param>
		/// <param name="field">Field that caused the error.</param>
		/// <seealso cref="ConstraintException"/><seealso cref="ErrorTable"/><seealso cref="ErrorField"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstraintException(string message, C1DataTable table, DataField field) : base(message)
		{
			// Both table and field are stored as given, and either may be null.
			m_table = table;
			m_field = field;
		}

		/// <summary>
		/// Constructs a new instance using serialized information and a streaming context.
		/// </summary>
		/// <param name="si">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		/// <seealso cref="ConstraintException"/>
		protected ConstraintException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context) : base(si, context)
		{
		}

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		/// <seealso cref="ConstraintException"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ConstraintException()
		{}

		/// <summary>
		/// Constructs a new instance using specified message.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <seealso cref="ConstraintException"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ConstraintException(string message) : base(message)
		{}

		/// <summary>
		/// Constructs a new instance using specified message and the exception that
		/// is the cause of the current exception (if innerException is not a null reference).
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="innerException">Inner exception.</param>
		/// <seealso cref="ConstraintException"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ConstraintException(string message, Exception innerException) : base(message, innerException)
		{}

		/// <summary>
		/// Specifies the data table where constraint exception occured. 
		/// </summary>
		/// <value>
		/// A <see cref="C1DataTable"/> object with the Table value.
		/// </value>
		/// <seealso cref="ConstraintException"/>
		public C1DataTable ErrorTable { get { return m_table; }}

		/// <summary>
		/// Specifies the data table column that caused the constraint exception.
		/// </summary>
		/// <value>
		/// A <see cref="DataField"/> object with the Field that caused the error.
		/// </value>
		/// <seealso cref="ConstraintException"/>
		public DataField ErrorField { get { return m_field; }}
	}

}
