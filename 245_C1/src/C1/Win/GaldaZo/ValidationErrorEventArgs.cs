using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The event arguments for the ValidationError event is raised when a validation error occurs.
	/// </summary>
	/// <include file='Doc-Common/ValidationErrorEventArgs.xml.doc' path='Class/Names/Name/*'/>
	/// <include file='Doc-Common/ValidationErrorEventArgs.xml.doc' path='Class/Remarks/Remark/*'/>
	public class ValidationErrorEventArgs : EventArgs
	{
		#region Private variables

		/// <summary>
		/// Data for the ValidationError event; all values are read-only and fixed when the event is
		/// raised.
		/// </summary>
		private	ErrorReasonEnum _reason;
		private string			_text;
		private object			_value;
		private ErrorInfo		_errInfo;

		#endregion

		internal ValidationErrorEventArgs(ErrorReasonEnum reason, string text, object value, ErrorInfo errInfo)
		{
			_reason = reason;
			_text = text;
			_value = value;
			// This is the control's own ErrorInfo, not a copy, so changes a handler makes to it
			// affect the control.
			_errInfo = errInfo;
		}


		/// <summary>
		/// Gets the reason why the error occurred.
		/// </summary>
		/// <remarks>
		/// The reason is the type of the ValidationException that has been thrown.
		/// <para>The possible errors are: OverflowException, FormatException, InvalidValueException, RequiredException,
		/// AlreadyExistsException and ListCountException.</para>
		/// </remarks>
		public ErrorReasonEnum Reason
		{
			get
			{
				return _reason;
			}
		}

		/// <summary>
		/// Gets the text, the control contains when the error occurred.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
		}

		/// <summary>
		/// Gets the value object, the control contains when the error occurred.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Gets the ErrorInfo object of the control.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get
			{
				return _errInfo;
			}
		}
	};



	/// <summary>
	/// The validation exception that is thrown when an error occurs during the validation of the input.
	/// </summary>
	[Serializable]
	public class ValidationException : ApplicationException
	{

		#region Private variables

		/// <summary>
		/// The sender, text and value are set only by the internal constructor; the public
		/// constructors leave them null.
		/// </summary>
		private object _sender;
		private string _text;
		private object _value;
		private ErrorReasonEnum _reason;


		#endregion


		/// <summary>
		/// The only constructor that records the sender, reason, text and value; the message and
		/// inner exception go to ApplicationException.
		/// </summary>
		internal ValidationException(object sender, ErrorReasonEnum reason, string text, object value, string message, Exception innerException) : base(message, innerException)
		{
			_sender = sender;
			_reason = reason;
			_text = text;
			_value = value;
		}


		/// <summary>
		/// Creates an empty <see cref="ValidationException"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException()
		{
			// The public and serialization constructors report NoErrors because they carry no
			// validation context.
			_reason = ErrorReasonEnum.NoErrors;
		}


		/// <summary>
		/// Creates a <see cref="ValidationException"/> with a specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message) : base(message)
		{
			_reason = ErrorReasonEnum.NoErrors;
		}


		/// <summary>
		/// Creates a <see cref="ValidationException"/> with a specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="innerException">The internal exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message, Exception innerException) : base(message, innerException)
		{
			_reason = ErrorReasonEnum.NoErrors;
		}


		/// <summary>
		/// Creates a <see cref="ValidationException"/> with serialized data.
		/// </summary>
		/// <param name="info">SerializationInfo.</param>
		/// <param name="context">StreamingContext.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ValidationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			// Sender, text, value and reason are not restored from SerializationInfo, so a
			// deserialized instance has null fields and reports NoErrors.
			_reason = ErrorReasonEnum.NoErrors;
		}


	
		/// <summary>
		/// Gets the sender, raising the exception.
		/// </summary>
		public object Sender
		{
			get
			{
				return _sender;
			}
		}

		/// <summary>
		/// Gets the reason why the error occurred.
		/// </summary>
		/// <remarks>
		/// The reason is the type of the ValidationException that has been thrown.
		/// <para>The possible errors are: OverflowException, FormatException, InvalidValueException, RequiredException,
		/// AlreadyExistsException and ListCountException.</para>
		/// </remarks>
		public ErrorReasonEnum Reason
		{
			get
			{
				return _reason;
			}
		}
		
		/// <summary>
		/// Gets the text of the control when the error occurred.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
		}
		
		/// <summary>
		/// Gets the value, raising the exception.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
		}
	}
}
