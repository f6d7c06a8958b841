using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows;

namespace C1.Data
{
	/// <summary>
	/// The exception that is thrown when an attempt is made to
	/// violate the constraint contract.
	/// </summary>
	[Serializable]
	public class ConstraintException : ApplicationException
	{
		/// <summary>
		/// Only the message and inner exception travel through serialization, so an instance
		/// rebuilt by the protected constructor reports null for ErrorTable and ErrorField.
		/// </summary>
		private C1DataTable _table;
		private DataField _field;
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstraintException(string message, C1DataTable table, DataField field)
			: base(message)
		{
			// Only this constructor sets the table and field, storing them as given, null
			// included; every other constructor leaves both null.
			_table = table;
			_field = field;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		protected ConstraintException(SerializationInfo si, StreamingContext context) : base(si, context) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstraintException() {}
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstraintException(string message) : base(message) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstraintException(string message, Exception innerException) : base(message, innerException) {}
		/// <summary>
		/// Returns the table that has constraints attempted to be violated by a <see cref="DataRow" />.
		/// </summary>
		public C1DataTable ErrorTable { get { return _table; } }
		/// <summary>
		/// Returns the field that has constraints attempted to be violated in a <see cref="DataRow" />.
		/// </summary>
		public DataField ErrorField { get { return _field; } }
	}
}
