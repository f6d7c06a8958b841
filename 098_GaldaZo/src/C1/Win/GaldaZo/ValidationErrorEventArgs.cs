namespace C1.Win.GaldaZo
{
	using System;

	#region ValidationErrorEventArgs class

	/// <summary>
	/// Provides data for the ValidationError event.
	/// </summary>
	public class ValidationErrorEventArgs : EventArgs
	{
		#region fields
		private ErrorReasonEnum _reason;
		private string _text;
		private object _value;
		private ErrorInfo _session;
		#endregion

		#region ctor
		/// <summary>
		/// The session argument is the ErrorInfo of the control that raised the event.
		/// </summary>
		internal ValidationErrorEventArgs(ErrorReasonEnum reason, string text, object value, ErrorInfo session)
		{
			_reason = reason;
			
			_text = text;
			_value = value;
			_session = session;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets a reason of the validation error.
		/// </summary>
		public ErrorReasonEnum Reason
		{
			get {return _reason;}
		}

		/// <summary>
		/// Gets an invalid string entered by the end user before the validation error occurred.
		/// </summary>
		public string Text
		{
			get {return _text;}
		}

		/// <summary>
		/// Gets an invalid value entered by the end user (if it is possible to convert the entered text to a corresponding .NET data type) before the validation error occurred.
		/// </summary>
		public object Value
		{
			get {return _value;}
		}

		/// <summary>
		/// Gets the <see cref="ErrorInfo"/> object of the current input control that raised an input validation event.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get {return _session;}
		}
		#endregion
	}
	#endregion
}
