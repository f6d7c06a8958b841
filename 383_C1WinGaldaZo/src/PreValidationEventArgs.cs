using System;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides data for the pre-validation of a text by <see cref="PreValidation"/>.
	/// </summary>
	public class PreValidationEventArgs : EventArgs
	{
		private string _text;
		private PreValidation _preValidation;
		private ErrorInfo _errorInfo;
		/// <summary>
		/// Starts as true, so the text passes unless a handler clears this flag.
		/// </summary>
		private bool _succeeded = true;

		internal PreValidationEventArgs(string text, PreValidation preValidation, ErrorInfo errorInfo)
		{
			_text = text;
			_preValidation = preValidation;
			_errorInfo = errorInfo;
		}
		/// <summary>
		/// The text which shall be validated.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		/// <summary>
		/// The pre-validation object which shall validate the text.
		/// </summary>
		public PreValidation PreValidation
		{
			get { return _preValidation; }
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
			// Handlers set this to false to reject the text.
			set { _succeeded = value; }
		}
	}
}
