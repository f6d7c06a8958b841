namespace C1.Win.GaldaZo
{
	using System;
	using System.Windows.Forms;

	#region FormatErrorEventArgs class

	/// <summary>
	/// Provides data for the FormatError event.
	/// </summary>
	public class FormatErrorEventArgs : EventArgs
	{
		#region fields
		private object _value;
		private FormatTargetEnum _target;
		private string _text;
		private FormatInfo _fi;
		private string _errMsg;
		#endregion

		#region ctor

		/// <summary>
		/// The order of the parameters differs from the order of assignment; callers pass value,
		/// target, text, format info and message.
		/// </summary>
		internal FormatErrorEventArgs(object value, FormatTargetEnum target, string text, FormatInfo fi, string errMsg)
		{
			_value = value;
			_target=target;
			_fi = fi;
			_text = text;
			_errMsg = errMsg;
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets the value that has an incorrect format.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets an enumerated value of the <see cref="FormatTargetEnum"/>, which indicates the location of the invalid data.
		/// </summary>
		public FormatTargetEnum Target
		{
			get {return _target;}
		}

		/// <summary>
		/// Gets or a sets value whether to show the text of the control.
		/// </summary>
		public string Text
		{
			// Handlers can replace this text; OnFormatError returns it as the text the control
			// displays.
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Gets the <see cref="FormatInfo"/> object that contains formatting information.
		/// </summary>
		public FormatInfo FormatInfo
		{
			get {return _fi;}
		}

		/// <summary>
		/// Gets or sets the internal error message.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return _errMsg;
			}
			set
			{
				// Null is allowed here; OnFormatError turns null into an empty string after the
				// handlers have run.
				_errMsg = value;
			}
		}
		#endregion
	}
	#endregion
}
