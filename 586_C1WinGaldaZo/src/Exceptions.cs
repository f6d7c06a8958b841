/*
 * Defines what is reported when input fails. ValidationErrorEventArgs gives an event handler the
 * reason, the entered text, the value and the ErrorInfo settings of a failed validation.
 * ValidationException and DataSourceException carry similar data when the error is thrown instead
 * of raised. Only the internal constructors fill these extra fields. The public and serialization
 * constructors, hidden from IntelliSense, leave Reason at NoErrors and Sender, Text and Value
 * null.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	#region ValidationErrorEventArgs

	/// <summary>
	/// Handlers cannot replace any of the four values, but ErrorInfo is the shared settings object,
	/// so its properties stay writable through this argument.
	/// </summary>
	public class ValidationErrorEventArgs : EventArgs
	{
		private ErrorReasonEnum	reason;
		private string			text;
		private object			value;
		private ErrorInfo		errorInfo;
		internal ValidationErrorEventArgs(ErrorReasonEnum reason, string text, object value, ErrorInfo errorInfo) : base()
		{
			this.reason = reason;
			this.text = text;
			this.value = value;
			this.errorInfo = errorInfo;
		}
		
		#region public properties

		public ErrorReasonEnum Reason
		{
			get 
			{
				return this.reason;
			}
		}
		public string Text
		{
			get 
			{
				return this.text;
			}
		}
		public object Value
		{
			get 
			{
				return this.value;
			}
		}
		public ErrorInfo ErrorInfo
		{
			get 
			{
				return this.errorInfo;
			}
		}
		#endregion
	};
	#endregion

	#region ValidationException

	[Serializable()]
	public class ValidationException : ApplicationException
	{
		private object			sender;
		private string			text;
		private object			value;
		private ErrorReasonEnum	reason;

		/// <summary>
		/// message and innerException go to ApplicationException; the other four arguments become
		/// the read-only properties below.
		/// </summary>
		internal ValidationException(object sender, ErrorReasonEnum reason, string text, object value, string message, Exception innerException) : base(message, innerException)
		{
			this.sender = sender;
			this.reason = reason;
			this.text = text;
			this.value = value;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException() : base()
		{
			reason = ErrorReasonEnum.NoErrors;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message) : base(message)
		{
			reason = ErrorReasonEnum.NoErrors;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message, Exception innerException) : base(message, innerException)
		{
			reason = ErrorReasonEnum.NoErrors;
		}
    
		/// <summary>
		/// Only what the base class restores comes back from serialized data; sender, text and
		/// value stay null and Reason is NoErrors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ValidationException(
			SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{
			reason = ErrorReasonEnum.NoErrors;
		}
		#region public properties

		public object Sender
		{
			get 
			{
				return this.sender;
			}
		}
		public ErrorReasonEnum Reason
		{
			get 
			{
				return this.reason;
			}
		}
		public string Text
		{
			get 
			{
				return this.text;
			}
		}
		public object Value
		{
			get 
			{
				return this.value;
			}
		}
		#endregion
	};

	#endregion

	#region DataSourceException

	[Serializable()]
	public class DataSourceException : ApplicationException
	{
		private object		sender;
		private object		value;

		/// <summary>
		/// Besides the message and inner exception, this keeps only the sender and the offending
		/// value; unlike ValidationException it has no reason code.
		/// </summary>
		internal DataSourceException(object sender, object value, string message, Exception innerException) : base(message, innerException)
		{
			this.sender = sender;
			this.value = value;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException() : base()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message) : base(message)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message, Exception innerException) : base(message, innerException)
		{
		}
    
		/// <summary>
		/// As with ValidationException, deserialization leaves Sender and Value null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataSourceException(
			SerializationInfo info, 
			StreamingContext context) : base(info, context)
		{
		}
		#region public properties

		public object Sender
		{
			get 
			{
				return this.sender;
			}
		}
		public object Value
		{
			get 
			{
				return this.value;
			}
		}
		#endregion
	}
#endregion
}
