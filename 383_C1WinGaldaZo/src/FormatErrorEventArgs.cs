using System;

namespace C1.Win.GaldaZo
{
    #region FormatErrorEventArgs
    /// <summary>
    /// Specifies the event arguments for formatting error events.
    /// </summary>
	public class FormatErrorEventArgs : EventArgs
	{
		private object			_value;
		private FormatTargetEnum	_target;
		private string			_text;
		private FormatInfo		_formatInfo;
		private string			_errorMessage;
        
		/// <summary>
		/// Text and ErrorMessage stay writable so handlers can supply replacement text and the
		/// message shown to the user.
		/// </summary>
		internal FormatErrorEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo, string errorMessage)
		{
			_value = value;
			_target = target;
			_formatInfo = formatInfo;
			_text = text;
			_errorMessage = errorMessage;
		}

		/// <summary>
		/// Returns actual value of the control.
		/// </summary>
		public object Value { get { return _value; } }

		/// <summary>
		/// Identifies target of the event - object value, input text, inherited format or the control display value. 
		/// </summary>
		public FormatTargetEnum Target { get { return _target; } }
        
		/// <summary>
		/// Text associated with the event. This property is not read-only only when Target = FormatTarget.Text.
		/// </summary>        
		public string Text { get { return _text; } set { _text = value; } }
        
		/// <summary>
		/// FormatInfo object causing the error. It might belong to different object in the inheritance chain.
		/// </summary>
		public FormatInfo FormatInfo { get { return _formatInfo; } }
        
		/// <summary>
		/// Error message to display in the corresponding MessageBox when ErrorMessageNeeded occurs.
		/// </summary>
		public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; } }
	}
	#endregion
}
