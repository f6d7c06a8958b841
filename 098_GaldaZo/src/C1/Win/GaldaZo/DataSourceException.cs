namespace C1.Win.GaldaZo
{
	using System;
	using System.Runtime.Serialization;
	using System.ComponentModel;

	#region DataSourceException class

	/// <summary>
	/// The exception that is thrown when a data error occurs.
	/// </summary>
	[Serializable]
	public class DataSourceException : System.ApplicationException
	{
		private object _sender;
		private object _val;

		/// <summary>
		/// Only this internal constructor fills Sender and Value; every public constructor leaves
		/// both null.
		/// </summary>
		internal DataSourceException(object sender, object invalidValue, string message, Exception innerException) : base(message, innerException)
		{
			_sender=sender;
			_val = invalidValue;
		}

		/// <summary>
		/// Initializes a new instance of the DataSourceException class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException() : base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the DataSourceException class with a specified error message.
		/// </summary>
		/// <param name="message">Error message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message) : base(message)
		{
		}
		/// <summary>
		/// Initializes a new instance of the DataSourceException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="innerException">Inner exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DataSourceException class from serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context"> The contextual information about the source or destination.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataSourceException(SerializationInfo info, StreamingContext context) : base(info,context)
		{
		}

		/// <summary>
		/// Gets the input control that raised the error.
		/// </summary>
		public object Sender
		{
			get {return _sender;}
		}

		/// <summary>
		/// Gets an invalid value entered by an end-user which raised the error.
		/// </summary>
		public object Value
		{
			get {return _val;}
		}
	}
	#endregion
}
