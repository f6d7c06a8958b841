using System;

namespace C1.Win.GaldaZo
{    
	/// <summary>
	/// Provides data for the post-validation of a value by <see cref="PostValidation"/>.
	/// </summary>
	public class PostValidationEventArgs: EventArgs
	{
		private object                        _value;
		private PostValidation                _postValidation;
		private ErrorInfo                    _errorInfo;
		/// <summary>
		/// Starts as true, so the event handler has to clear it explicitly to report a failure.
		/// </summary>
		private bool                        _succeeded = true;

		internal PostValidationEventArgs(object value, PostValidation postValidation, ErrorInfo errorInfo)
		{
			_value = value;
			_postValidation = postValidation;
			_errorInfo = errorInfo;
		}
		/// <summary>
		/// The value which shall be validated.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}
		/// <summary>
		/// The post-validation object which shall validate the value.
		/// </summary>
		public PostValidation PostValidation
		{
			get { return _postValidation; }
		}
		/// <summary>
		/// Information about the error occurred.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get { return _errorInfo; }
		}
		/// <summary>
		/// True if the validation was successful.
		/// </summary>
		public bool Succeeded
		{
			get { return _succeeded; }
			// Handlers set this to false to reject the value; Validate returns what is left here
			// after the validating handler runs.
			set { _succeeded = value; }
		}
	}
}
