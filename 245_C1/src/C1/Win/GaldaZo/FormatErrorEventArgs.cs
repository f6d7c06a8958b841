using System;


namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The event arguments for the FormatError event that occurs when an error is occured during the formatting.
	/// </summary>
	/// <include file='Doc-Common/FormatErrorEventArgs.xml.doc' path='Class/Names/Name/*'/>
	/// <include file='Doc-Common/FormatErrorEventArgs.xml.doc' path='Class/Remarks/Remark/*'/>
	public class FormatErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Arguments for a formatting failure; only Text and ErrorMessage can be changed by
		/// handlers, while Value, Target and FormatInfo stay fixed as constructed.
		/// </summary>
		private object _value;
		private FormatTargetEnum _target;
		private string _text;
		private FormatInfo _formatInfo;
		private string _errorMessage;
		
		
		internal FormatErrorEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo, string errorMessage)
		{
			_value = value;
			_target = target;
			_formatInfo = formatInfo;
			_text = text;
			_errorMessage = errorMessage;
		}
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <seealso cref="Overview"/>
		public object Value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <seealso cref="Overview"/>
		public FormatTargetEnum Target
		{
			get
			{
				return _target;
			}
		}

		/// <summary>
		/// Gets or sets the formatted text.
		/// </summary>
		/// <seealso cref="Overview"/>
		public string Text
		{
			get
			{
				return _text;
			}
			// A handler may replace the text that failed to format; no null check is made here.
			set
			{
				_text = value;
			}
		}
	
		/// <summary>
		/// Gets the format information.
		/// </summary>
		/// <include file='Doc-Common/FormatEventArgs.xml.doc' path='Class/FormatInfo/*'/>
		/// <seealso cref="Overview"/>
		public FormatInfo FormatInfo
		{
			get
			{
				return _formatInfo;
			}
		}

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <seealso cref="Overview"/>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            // Handlers may replace the message; null is stored as given, unlike
            // ErrorInfo.ErrorMessage, which turns null into an empty string.
            set
            {
                _errorMessage = value;
            }
        }
	}
}
