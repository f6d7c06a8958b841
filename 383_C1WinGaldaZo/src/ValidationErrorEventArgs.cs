using System;
using System.ComponentModel;
using System.Security.Permissions;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    #region ValidationException
    /// <summary>
    /// An exception thrown by the Galdazo control when its value is in error.
    /// </summary>
	[Serializable()]
    public class ValidationException : System.ApplicationException 
	{
		private object			_sender;
		private string			_text;
		private object			_value;
		private ErrorReasonEnum	_reason;

		/// <summary>
		/// Only this constructor records sender, text and value; the public ones leave them null
		/// with Reason NoErrors.
		/// </summary>
		internal ValidationException(object sender, ErrorReasonEnum reason, string text, object value, string message, System.Exception innerException) : base (message, innerException)
		{
			_sender = sender;
			_reason = reason;
			_text = text;
			_value = value;
		}

		/// <summary>
		/// Initializes a new instance of ValidationException class. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ValidationException(){ _reason = ErrorReasonEnum.NoErrors; }

		/// <summary>
		/// Initializes a new instance of ValidationException class.
		/// </summary>
		/// <param name="message">A string message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message) : base(message) { _reason = ErrorReasonEnum.NoErrors; }

		/// <summary>
		/// Initializes a new instance of ValidationException class.
		/// </summary>
		/// <param name="message">A string message.</param>
		/// <param name="innerException">Source exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message, System.Exception innerException) : base(message, innerException) { _reason = ErrorReasonEnum.NoErrors; }
		
		/// <summary>
		/// Initializes a new instance of the ValidationException class using deserialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ValidationException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) { _reason = ErrorReasonEnum.NoErrors; }

		/// <summary>
		/// Returns the object that invoked the exception.
		/// </summary>
		public object Sender { get { return _sender; } }

		/// <summary>
		/// Returns the reason caused the exception.
		/// </summary>
		public ErrorReasonEnum Reason { get { return _reason; } }

		/// <summary>
		/// Returns the text input that caused of the exception.
		/// </summary>
		public string Text { get { return _text; } }

		/// <summary>
		/// Returns the value input that caused of the exception.
		/// </summary>
		public object Value { get { return _value; } }
	}
	#endregion

	#region DataSourceException
	/// <summary>
	/// An exception thrown by the Galdazo control when its value is in error.
	/// </summary>
	[Serializable()]
    public class DataSourceException : System.ApplicationException 
	{
		private object			_sender;
		private object			_value;

		/// <summary>
		/// Only this constructor records sender and value; the public ones leave both null.
		/// </summary>
		internal DataSourceException(object sender, object value, string message, System.Exception innerException) : base (message, innerException)
		{
			_sender = sender;
			_value = value;
		}

		/// <summary>
		/// Initializes a new instance of DataSourceException class. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public DataSourceException(){}

		/// <summary>
		/// Initializes a new instance of DataSourceException class.
		/// </summary>
		/// <param name="message">A string message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of DataSourceException class.
		/// </summary>
		/// <param name="message">A string message.</param>
		/// <param name="innerException">Source exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message, System.Exception innerException) : base(message, innerException) {}
		
		/// <summary>
		/// Initializes a new instance of the DataSourceException class using deserialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataSourceException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Returns the object that invoked the exception.
		/// </summary>
		public object Sender { get { return _sender; } }

		/// <summary>
		/// Returns the value that caused the exception.
		/// </summary>
		public object Value { get { return _value; } }
	}
	#endregion

    #region ValidationErrorEventArgs
    /// <summary>
    /// Specifies the event arguments for validation error events.
    /// </summary>
	public class ValidationErrorEventArgs : EventArgs
	{
		private ErrorReasonEnum	_reason;
		private string			_text;
		private object			_value;
		private ErrorInfo		_errorInfo;
        
		/// <summary>
		/// The ErrorInfo passed in is kept by reference, so a handler changing its settings changes
		/// those of the object that raised the event.
		/// </summary>
		internal ValidationErrorEventArgs(ErrorReasonEnum reason, string text, object value, ErrorInfo errorInfo)
		{
			_reason = reason;
			_text = text;
			_value = value;
			_errorInfo = errorInfo;
		}

		/// <summary>
		/// Returns the major error causing current event.
		/// When reason is not NoErrors, ValidationError event occurs.
		/// </summary>
		public ErrorReasonEnum Reason { get { return _reason; } }

		/// <summary>
		/// Text associated with the error.
		/// </summary>
		public string Text { get { return _text; } }

		/// <summary>
		/// Value associated with the error.
        /// </summary>        
		public object Value { get { return _value; } }

		/// <summary>
		/// Error info object causing the error. It might belong to different object in the inheritance chain.
		/// </summary>
		public ErrorInfo ErrorInfo { get { return _errorInfo; } }
	}
	#endregion
}
