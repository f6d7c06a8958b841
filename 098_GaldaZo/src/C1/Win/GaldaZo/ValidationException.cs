namespace C1.Win.GaldaZo
{
	using System;
	using System.Runtime.Serialization;
	using System.ComponentModel;

	#region ValidationException class

	/// <summary>
	/// The exception that is thrown when the input validation of an input control fails.
	/// </summary>
	[Serializable]
	public class ValidationException : System.ApplicationException
	{
		private object _sender;
		private string _text;
		private object _val;
		private ErrorReasonEnum _reas;

		/// <summary>
		/// Only this internal constructor fills Sender, Text and Value; the public constructors
		/// leave them null.
		/// </summary>
		internal ValidationException(object sender, ErrorReasonEnum reason, string text, object invalidValue, string message, Exception innerException) : base(message, innerException)
		{
			_sender=sender;
			_reas=reason;
			_text = text;
			_val = invalidValue;
		}

		/// <summary>
		/// Initializes a new instance of the ValidationException class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException() : base()
		{
			// A ValidationException built through the public constructors always reports the
			// reason NoErrors.
			_reas=ErrorReasonEnum.NoErrors;
		}
		
		/// <summary>
		/// Initializes a new instance of the ValidationException class with a specified error message.
		/// </summary>
		/// <param name="message">Error message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message) : base(message)
		{
			_reas=ErrorReasonEnum.NoErrors;
		}
		/// <summary>
		/// Initializes a new instance of the ValidationException class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">Error message.</param>
		/// <param name="innerException">Inner exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message, Exception innerException) : base(message, innerException)
		{
			_reas=ErrorReasonEnum.NoErrors;
		}

		/// <summary>
		/// Initializes a new instance of the ValidationException class from serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context"> The contextual information about the source or destination.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ValidationException(SerializationInfo info, StreamingContext context) : base(info,context)
		{
			// The extra fields are not read back from the serialized data, so after
			// deserialization Sender, Text and Value are null and Reason is NoErrors.
			_reas=ErrorReasonEnum.NoErrors;
		}

		/// <summary>
		/// Gets the input control that raised the Validating event.
		/// </summary>
		public object Sender
		{
			get {return _sender;}
		}

		/// <summary>
		/// Gets a reason of the validation error.
		/// </summary>
		public ErrorReasonEnum Reason
		{
			get {return _reas;}
		}

		/// <summary>
		/// Gets an invalid string entered by an end-user before the ValidationError occurred.
		/// </summary>
		public string Text
		{
			get {return _text;}
		}

		/// <summary>
		/// Gets an invalid value entered by an end-user (converted to the corresponding .NET Type) before the ValidationError occurred.
		/// </summary>
		public object Value
		{
			get {return _val;}
		}
	}
	#endregion
}
