/*
 * Carries one format operation between the control and a Format event handler. The value, target
 * and FormatInfo are fixed at construction and read-only, while Text, ErrorMessage and Succeeded
 * are writable so the handler can hand back formatted text and an outcome.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides data for Format events.
	/// </summary>
	public class FormatEventArgs : EventArgs
	{
		private object	_value;
		private FormatTargetEnum _target;
		private string	_text;
		private FormatInfo _formatInfo;

        /// <summary>
        /// ErrorMessage and Succeeded are not constructor parameters, so until a handler assigns
        /// them an instance reads as a success with an empty message.
        /// </summary>
        private string _errorMessage = "";
        private bool _succeeded = true;

		internal FormatEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo)
		{
			_value = value;
			_target = target;
			_formatInfo = formatInfo;
			_text = text;
		}

		public object Value
		{
			get { return _value; }
		}

		public FormatTargetEnum Target
		{
			get { return _target; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public FormatInfo FormatInfo
		{
			get { return _formatInfo; }
		}

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public bool Succeeded
        {
            get { return _succeeded; }
            set { _succeeded = value; }
        }
    }
}
