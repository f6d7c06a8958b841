using System;

namespace C1.Win.GaldaZo
{
    #region FormatEventArgs
    /// <summary>
    /// Specifies the event arguments for formatting events.
    /// </summary>
	public class FormatEventArgs : EventArgs
	{
		private object			_value;
		private FormatTargetEnum	_target;
		private string			_text;
		private FormatInfo		_formatInfo;
		/// <summary>
		/// Starts empty and succeeded, so a handler that does nothing reports a successful
		/// conversion with no message.
		/// </summary>
		private string			_errorMessage = "";
		private bool			_succeeded = true;
        
		internal FormatEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo)
		{
			_value = value;
			_target = target;
			_formatInfo = formatInfo;
			_text = text;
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
		/// Text to display or represent the object value.
		/// </summary>        
		public string Text { get { return _text; } set { _text = value; } }
        
		/// <summary>
		/// FormatInfo object causing the format event. It might belong to different object in the inheritance chain.
		/// </summary>
		public FormatInfo FormatInfo { get { return _formatInfo; } }
        
		/// <summary>
		/// Error message to display in the corresponding MessageBox if the conversion fails.
		/// </summary>
		public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; } }

		/// <summary>
		/// Determines whether the conversion succeeded.
		/// Set when handling the event if the conversion could not be performed.
		/// </summary>        
		public bool Succeeded { get { return _succeeded; } set { _succeeded = value; } }
	}
	#endregion
}
