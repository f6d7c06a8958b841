using System;

namespace C1.Win.GaldaZo
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ParseInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// Connects ParseInfoInheritFlags with its flag display strings for design-time editing.
		/// </summary>
		public ParseInfoInheritConverter()
			: base(typeof(ParseInfoInheritFlags), GaldaZoStrings.flagsParseInfoInherit)
		{ }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class NumberStylesConverter : FlagsConverter
	{
		public NumberStylesConverter() : base(typeof(NumberStyleFlags), GaldaZoStrings.flagsNumberStyles) { }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DateTimeStylesConverter : FlagsConverter
	{
		public DateTimeStylesConverter() : base(typeof(DateTimeStyleFlags), GaldaZoStrings.flagsDateTimeStyles) { }
	}

	/// <summary>
	/// Provides data for the ParseFormat event..
	/// </summary>
	public class ParseEventArgs : EventArgs
	{
		private string _text;
		private Type _destinationType;
		/// <summary>
		/// Parsing is treated as successful until a handler sets this to false.
		/// </summary>
		private bool _succeeded = true;
		private object _value;
		private ErrorInfo _errorInfo;
		private ParseInfo _parseInfo;
		private IGaldaZoControl _galdaZoControl;

		/// <summary>
		/// Initializes a new instance of the <see cref="ParseEventArgs"/> class. 
		/// <see cref="C1NumericEdit"/> or <see cref="C1DateEdit"/> 
		/// controls do not call this constructor.
		/// </summary>
		internal ParseEventArgs(string text, Type destinationType, object value, ErrorInfo errorInfo, ParseInfo parseInfo,
						IGaldaZoControl galdaZoControl)
		{
			_text = text;
			_destinationType = destinationType;
			_value = value;
			_errorInfo = errorInfo;
			_parseInfo = parseInfo;
			_galdaZoControl = galdaZoControl;
		}

		/// <summary>
		/// Gets the text being parsed.
		/// </summary>
		public string Text
		{
			get {
				return _text;
			}
		}

		/// <summary>
		/// Specifies the type required by the control.
		/// </summary>
		public Type DestinationType
		{
			get { return _destinationType; }
		}

		/// <summary>
		/// Specifies whether the operation was successful.
		/// </summary>
		public bool Succeeded
		{
			get { return _succeeded; }
			set { _succeeded = value; }
		}

		/// <summary>
		/// Specifies the numeric value associated with this event,
		/// either calculated by the control's internal fomatting
		/// services or by your own manipulations in an event handler.
		/// </summary>
		public object Value
		{
			get { return _value; }
			set 
			{ 
				// Assigning the same reference again is ignored, so no conversion runs. The check
				// compares references, not values, so an equal but separate boxed value is still
				// converted.
				if (value != _value)
				{
					// Both null and DBNull, as judged by Util.IsObjectDbNull, are stored as
					// DBNull.Value, so handlers always read DBNull.Value rather than null for an
					// empty result.
					if (!Util.IsObjectDbNull(value))
					{
						// A value already of the destination type, or any value when the
						// destination is object, is stored unchanged. Otherwise it is converted
						// using the control's culture, and a failed conversion surfaces to the
						// handler that set the value.
						if (value.GetType().Equals(_destinationType)
							|| _destinationType.Equals(typeof(object)))
						{
							_value = value;
						}
						else
						{
							_value = Util.ChangeType(value, _destinationType, _galdaZoControl.GetCultureInfo());
						}
					}
					else
					{
						_value = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Gets a ErrorInfo object that contains information
		/// about the error that occured.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get { return _errorInfo; }
		}

		/// <summary>
		/// Gets a ParseInfo object that contains information
		/// about the control being parsed.
		/// </summary>
		public ParseInfo ParseInfo
		{
			get { return _parseInfo; }
		}
	}
}
