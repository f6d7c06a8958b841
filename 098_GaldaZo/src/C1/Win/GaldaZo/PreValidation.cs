using System;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
	internal class PreValidationInheritConverter : C1.Win.GaldaZo.FlagsConverter
	{
		public PreValidationInheritConverter() : 
			base(typeof(C1.Win.GaldaZo.PreValidationInheritFlags), GaldaZoStrings.PreValidationInheritFlagDescriptions)
		{
		}
	}
	internal class RegexOptionsConverter : C1.Win.GaldaZo.FlagsConverter
	{
		public RegexOptionsConverter() : 
			base(typeof(C1.Win.GaldaZo.RegexOptionFlags), GaldaZoStrings.RegexOptionFlagDescriptions)
		{
		}
	}

	/// <summary>
	/// Provides data for the pre-validation events.
	/// </summary>
	public class PreValidationEventArgs : EventArgs
	{
		private string _text;
		/// <summary>
		/// This field holds the PreValidation that raised the event, despite its name.
		/// </summary>
		private PreValidation _postVal;
		private ErrorInfo _errorInfo;
		/// <summary>
		/// Validation succeeds unless a handler sets this to false.
		/// </summary>
		private bool _succeeded = true;

		internal PreValidationEventArgs(string text, PreValidation val, ErrorInfo errorInfo)
		{
			_text = text;
			_postVal = val;
			_errorInfo = errorInfo;
		}

		/// <summary>
		/// Gets the text to validate.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		/// <summary>
		/// Gets current validation mode.
		/// </summary>
		public PreValidation PreValidation
		{
			get { return _postVal; }
		}
		/// <summary>
		/// Gets the detailed information about validation error(s).
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get { return _errorInfo; }
		}

		/// <summary>
		/// Gets or sets a value determining whether the input text is considered valid.
		/// </summary>
		public bool Succeeded
		{
			get { return _succeeded; }
			set { _succeeded = value; }
		}
	}
}
