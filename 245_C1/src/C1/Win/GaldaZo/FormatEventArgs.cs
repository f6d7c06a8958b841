using System;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Used internally to convert a flag value into user friendly string.
	/// </summary>
	internal class FormatInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// Maps FormatInfoInheritFlags values to readable names using the localized table, for
		/// display at design time.
		/// </summary>
		public FormatInfoInheritConverter() : base(typeof(FormatInfoInheritFlags), GaldaZoStrings.FormatInfoInheritTable)
		{
		}
	}


	/// <summary>
	/// The event arguments for the Format and PreFormat events that occur when
	/// a format operation takes place.
	/// </summary>
	/// <include file='Doc-Common/FormatEventArgs.xml.doc' path='Class/Names/Name/*'/>
	/// <include file='Doc-Common/FormatEventArgs.xml.doc' path='Class/Remarks/Remark/*'/>
	public class FormatEventArgs : EventArgs
	{
		private object _value;
		private FormatTargetEnum _target;
		private string _text;
		private FormatInfo _formatInfo;
		/// <summary>
		/// Defaults describe success: an empty message and Succeeded set to true, so a handler that
		/// changes nothing leaves the operation successful.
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


		/// <summary>
		/// Gets the value being formatted.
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
		/// Gets the target of the format operation.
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
		/// Gets or sets the text which will be set to the control if the format operation succeeded.
		/// </summary>
		/// <seealso cref="Overview"/>
		public string Text
		{
			get
			{
				return _text;
			}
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
			set
			{
				_errorMessage = value;
			}
		}

		/// <summary>
		/// Indicates whether the format operation succeeded.
		/// </summary>
		/// <include file='Doc-Common/FormatEventArgs.xml.doc' path='Class/Succeeded/*'/>
		/// <seealso cref="Overview"/>
		public bool Succeeded
		{
			get
			{
				return _succeeded;
			}
			// Handlers set this to false to report failure; the Text property notes the text is
			// applied only if the operation succeeded.
			set
			{
				_succeeded = value;
			}
		}
	}
}
