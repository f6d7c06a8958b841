/*
 * Turns a value into display text for a host control, and can apply settings of its own or take
 * them from the host, one choice per bit of the Inherit mask. Setting a property stores a local
 * value, clears that property's bit so the getter stops asking the host, and calls the host's
 * Update. The matching Reset method sets the bit again. Format(object) is the entry point: it
 * handles null, the event-driven path or the per-type conversions, then trimming, EmptyAsNull and
 * the host mask's check. Failures go through MarkError, which raises the error delegate and sets
 * the ErrorProvider; on success the provider's error is cleared and the formatted delegate is
 * raised. JapaneseFormatProvider writes DateTime values with era names and era-relative years.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{																																												/// <summary>
	/// Contains formatting instructions.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class FormatInfo : MarshalByRefObject, IDisposable, IFlagsUpdateValidatorHost
	{
		// fields
		string							_customFormat = "";
		/// <summary>
		/// Local value; the FormatType getter reads it only while the FormatType bit of _inherit is
		/// clear.
		/// </summary>
		FormatTypeEnum					_formatType;

		string							_nullText = "";

		bool							_emptyAsNull;
		bool							_trimStart;
		/// <summary>
		/// Starts as true, unlike the other local flags; Reset() restores the same default.
		/// </summary>
		bool							_trimEnd = true;

		/// <summary>
		/// Each set bit makes the matching getter return the host's value instead of the local
		/// field; All means no local value is used until a setter runs.
		/// </summary>
		FormatInfoInheritFlags			_inherit = FormatInfoInheritFlags.All;

		/// <summary>
		/// Decides in the Inherit setter whether a new mask must be applied; GetValidator returns
		/// it for any property name.
		/// </summary>
		IFlagsUpdateValidator			_uvInherit;

		// creation parameters
		FormatTargetEnum				_formatTarget;
		/// <summary>
		/// The same object as _control, cast once; it supplies inherited values, culture, mask
		/// info, error provider and Update.
		/// </summary>
		IGaldaZoControl					_galdaZoControl;
		/// <summary>
		/// Invoked in MarkError without a null check, so the constructor caller must pass a
		/// delegate.
		/// </summary>
		FormatErrorDelegate				_formatErrorDelegate;
		/// <summary>
		/// Invoked only for FormatTypeEnum.UseEvent, without a null check.
		/// </summary>
		FormatDelegate					_formattingDelegate;
		/// <summary>
		/// Invoked at the end of each successful Format(object) call; error paths return before it.
		/// </summary>
		FormatDelegate					_formattedDelegate;
		Control							_control;

		// Other
		CalendarType					_calendarType;

		// constructor
		internal FormatInfo(Control control, FormatTargetEnum formatTarget, FormatErrorDelegate formatErrorDelegate, FormatDelegate formattingDelegate, FormatDelegate formattedDelegate)
		{
			// The control must implement IGaldaZoControl, because every setting and service is
			// read from it.
			if (!(control is IGaldaZoControl))
				throw new System.ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			_uvInherit = FlagsConverter.NewUpdateValidator(this, "Inherit");

			_galdaZoControl = (IGaldaZoControl)control;
			_control = control;
			_formatTarget = formatTarget;
			_formatErrorDelegate = formatErrorDelegate;
			_formattingDelegate = formattingDelegate;
			_formattedDelegate = formattedDelegate;
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			// nothing to dispose
		}

		#endregion

		// IFlagsUpdateValidatorHost members

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return _uvInherit;
		}

		[
		C1Description("FormatInfo.Inherit", "Manages inheritance of the FormatInfo properties from the host control properties."),
		Browsable(false),
		Localizable(true),
		DefaultValue(FormatInfoInheritFlags.All),
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All)
		]
		public FormatInfoInheritFlags Inherit
		{
			get
			{
				return _inherit;
			}
			set
			{
				// The mask is stored and the host refreshed only when the validator reports a
				// change; otherwise nothing happens.
				if (_uvInherit.NeedsUpdate(_inherit, value))
				{
					_inherit = value;
					_galdaZoControl.Update();
				}
			}
		}
		
		#region ShouldSerialize and Reset methods
		
		protected bool ShouldSerializeInherit()
		{
			// Inherit is serialized whenever it differs from All, so a partly inherited mask is
			// written.
			return _inherit != FormatInfoInheritFlags.All;
		}

		protected void ResetInherit()
		{
			// Unlike the setter, this does not call the host's Update.
			_inherit = FormatInfoInheritFlags.All;
		}

		#endregion

		[
		C1Description("FormatInfo.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting."),
		Localizable(true),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))
		]
		public FormatTypeEnum FormatType
		{
			get
			{
				// Example: with Inherit = All, this returns the host's format type even after a
				// local value was stored by Reset.
				return ((_inherit & FormatInfoInheritFlags.FormatType) != 0 ? _galdaZoControl.GetFormatType() : _formatType);
			}
			set
			{
				// Clearing the bit here makes later gets return this local value, even if it
				// equals the host's.
				_formatType = value;
				_inherit &= ~FormatInfoInheritFlags.FormatType;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeFormatType()
		{
			// A local DefaultFormat is not written, so after loading, the property comes back with
			// its bit set and inherits again.
			return ((_inherit & FormatInfoInheritFlags.FormatType) == 0 && _formatType != FormatTypeEnum.DefaultFormat);
		}

		protected void ResetFormatType()
		{
			_formatType = FormatTypeEnum.DefaultFormat;
			// Restores the default and sets inheritance back on.
			_inherit |= FormatInfoInheritFlags.FormatType;
		}

		#endregion
	
		[
		C1Category("Format"),
		C1Description("C1TextBox.CalendarType", "Calendar, used to format date."),
		Localizable(true),
		Editor(typeof(C1.Win.GaldaZo.Design.CalendarTypeEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public CalendarType CalendarType
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.CalendarType) != 0 ? _galdaZoControl.GetCalendarType() : _calendarType);
			}
			set
			{
				_calendarType = value;
				_inherit &= ~FormatInfoInheritFlags.CalendarType;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected internal bool ShouldSerializeCalendarType()
		{
			// Written only when local and different from CalendarType.Default.
			return ((_inherit & FormatInfoInheritFlags.CalendarType) == 0 && _calendarType != CalendarType.Default);
		}

		protected internal void ResetCalendarType()
		{
			_calendarType = CalendarType.Default;
			_inherit |= FormatInfoInheritFlags.CalendarType;
		}

		#endregion

		[
		C1Description("FormatInfo.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat."),
		Localizable(true),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public string CustomFormat
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.CustomFormat) != 0 ? _galdaZoControl.GetCustomFormat() : _customFormat);
			}
			set
			{
				// Null is stored as "", so the local field is never null.
				_customFormat = (value != null ? value : "");
				_inherit &= ~FormatInfoInheritFlags.CustomFormat;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeCustomFormat()
		{
			return ((_inherit & FormatInfoInheritFlags.CustomFormat) == 0 && !Util.IsStringEmpty(_customFormat));
		}

		protected void ResetCustomFormat()
		{
			_customFormat = "";
			_inherit |= FormatInfoInheritFlags.CustomFormat;
		}

		#endregion

		[
		C1Description("FormatInfo.NullText", "String representing a DbNull value."),
		Localizable(true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public string NullText
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.NullText) != 0 ? _galdaZoControl.GetNullText() : _nullText);
			}
			set
			{
				// Null becomes "", which ShouldSerializeNullText treats as nothing to write.
				_nullText = (value != null ? value : "");
				_inherit &= ~FormatInfoInheritFlags.NullText;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeNullText()
		{
			return ((_inherit & FormatInfoInheritFlags.NullText) == 0 && _nullText.Length != 0);
		}

		protected void ResetNullText()
		{
			_nullText = "";
			_inherit |= FormatInfoInheritFlags.NullText;
		}

		#endregion

		[
		C1Description("FormatInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool EmptyAsNull
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.EmptyAsNull) != 0 ? _galdaZoControl.GetEmptyAsNull() : _emptyAsNull);
			}
			set
			{
				_emptyAsNull = value;
				_inherit &= ~FormatInfoInheritFlags.EmptyAsNull;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeEmptyAsNull()
		{
			// Compares with the host's current value rather than a constant, so a local value that
			// matches the host is not written.
			return ((_inherit & FormatInfoInheritFlags.EmptyAsNull) == 0 && _emptyAsNull != _galdaZoControl.GetEmptyAsNull());
		}

		protected void ResetEmptyAsNull()
		{
			// Copies the host's value into the local field, so a later switch to local starts from
			// what was shown.
			_emptyAsNull = _galdaZoControl.GetEmptyAsNull();
			_inherit |= FormatInfoInheritFlags.EmptyAsNull;
		}

		#endregion

		[
		C1Description("FormatInfo.TrimStart", "If True, leading spaces are removed."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimStart
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.TrimStart) != 0 ? _galdaZoControl.GetTrimStart() : _trimStart);
			}
			set
			{
				_trimStart = value;
				_inherit &= ~FormatInfoInheritFlags.TrimStart;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeTrimStart()
		{
			return ((_inherit & FormatInfoInheritFlags.TrimStart) == 0 && _trimStart != _galdaZoControl.GetTrimStart());
		}

		protected void ResetTrimStart()
		{
			_trimStart = _galdaZoControl.GetTrimStart();
			_inherit |= FormatInfoInheritFlags.TrimStart;
		}

		#endregion

		[
		C1Description("FormatInfo.TrimEnd", "If True, trailing spaces are removed."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimEnd
		{
			get
			{
				return ((_inherit & FormatInfoInheritFlags.TrimEnd) != 0 ? _galdaZoControl.GetTrimEnd() : _trimEnd);
			}
			set
			{
				_trimEnd = value;
				_inherit &= ~FormatInfoInheritFlags.TrimEnd;
				_galdaZoControl.Update();
			}
		}

		#region ShouldSerialize and Reset methods

		protected bool ShouldSerializeTrimEnd()
		{
			return ((_inherit & FormatInfoInheritFlags.TrimEnd) == 0 && _trimEnd != _galdaZoControl.GetTrimEnd());
		}

		protected void ResetTrimEnd()
		{
			_trimEnd = _galdaZoControl.GetTrimEnd();
			_inherit |= FormatInfoInheritFlags.TrimEnd;
		}

		#endregion

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public TypeRestrictionEnum TypeRestriction
		{
			get
			{
				// Always read from the host; there is no local copy or inherit bit.
				return _galdaZoControl.GetTypeRestriction();
			}
		}

		// methods

		public void Reset()
		{
			// inherit
			Inherit = FormatInfoInheritFlags.All;
			// format
			_customFormat = "";
			// Inherit is set through the property first, so the host may refresh; while every bit
			// is set, the getters ignore the local fields cleared here.
			_formatType = FormatTypeEnum.DefaultFormat;
			// null
			_nullText = "";
			// empty
			_emptyAsNull = false;
			// trim
			_trimStart = false;
			_trimEnd = true;
		}
		
		//
		public string Format(object value)
		{
			string str = null;
			// TextErroneous is cleared on each call; MarkError sets it again on any failure path.
			MaskInfo mi = _galdaZoControl.GetMaskInfo();

			mi.TextErroneous = false;
			// DbNull skips trimming, EmptyAsNull and the mask check.
			if (Util.IsObjectDbNull(value))
			{ // use DbNull string
				str = this.NullText; 
			}
			else
			{
				if (FormatType == FormatTypeEnum.UseEvent)
				{
					// Text starts empty; the handler must set Text and Succeeded.
					FormatEventArgs e = new FormatEventArgs(value, _formatTarget, "", this);
					try
					{
						_formattingDelegate(e);
					}
					catch (Exception ex)
					{
						return MarkError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, mi);
					}
					if (!e.Succeeded)
					{
						// A failure reported without a message gets one built from
						// value.ToString().
						if (Util.IsStringEmpty(e.ErrorMessage))
							e.ErrorMessage = String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errFormattingError, value.ToString());
						return MarkError(value, GaldaZoStrings.strIncorrectFormat, e.ErrorMessage, mi);
					}
					str = e.Text;
				}
				else
				{
					try
					{
						// Uses the resolved FormatType and the host's culture; any exception from
						// the conversion ends in MarkError.
						str = Format(value, FormatType, _galdaZoControl.GetCultureInfo());
					}
					catch (Exception ex)
					{
						return MarkError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, mi);
					}
				}
				// trim spaces
				str = Util.TrimSpaces(str, TrimStart, TrimEnd);
				//
				if (EmptyAsNull && Util.IsStringEmpty(str))
				{ // use DbNull string instead of empty value
					// Example: value "   " with TrimStart and TrimEnd set trims to "", so NullText
					// is shown and the mask check is skipped.
					str = NullText;
				}
				else
				{ // check stored content
					try
					{
						str = mi.FormatStoredContent(str);
					}
					catch (Exception ex)
					{
						// Here the text handed to MarkError is the trimmed string rather than the
						// incorrect-format placeholder.
						return MarkError(value, str, ex.Message, mi);
					}
				}
			}
			// The provider's error is cleared only when the host is not in an error state and some
			// error text is present, so SetError is not called needlessly.
			if (!_galdaZoControl.IsErrorState())
			{
				ErrorProvider errorProvider = _galdaZoControl.GetErrorProvider();
				if (errorProvider != null)
				{
					if (!(Util.IsStringEmpty(errorProvider.GetError(_control))))
						errorProvider.SetError(_control, "");
				}
			}
			_formattedDelegate(new FormatEventArgs(value, _formatTarget, str, this));
			return str;
		}

		public string Format(object value, FormatTypeEnum formatType, CultureInfo culture)
		{
			// A lone "-" string is returned as is for every format type, before the DbNull check.
			if ((value is string) && ((string)value == "-"))
			{
				return "-";
			}
			if (Util.IsObjectDbNull(value))
				return NullText;
			switch (formatType)
			{
				case FormatTypeEnum.DefaultFormat:
					// With the Japanese calendar, default formatting uses a fixed era pattern
					// through JapaneseFormatProvider.
					if (value is DateTime && CalendarType == C1.Win.GaldaZo.CalendarType.JapaneseCalendar)
					{
						JapaneseFormatProvider jp = new JapaneseFormatProvider(culture);
						return jp.Format("gg y/M/d H:mm:ss", value, jp);
					}
					if (value is IFormattable)
						return ((IFormattable)value).ToString(null, culture);
					return ConvertToDefaultFormat(value, culture);
				case FormatTypeEnum.CustomFormat:
					// Uses the resolved CustomFormat property, not a parameter.
					String formatStr = CustomFormat;
					if (!Util.IsStringEmpty(formatStr))
					{
						if (value is bool)
						{
							// Example: "Yes|No" gives "Yes" for true and "No" for false; without
							// '|', bool goes on to the TypeConverter path below.
							int delim = formatStr.IndexOf('|');
							if (delim != -1)
								return ((bool)value ? formatStr.Substring(0, delim) : formatStr.Substring(delim + 1));
						}
						else if (value is DateTime)
						{
							int delim = formatStr.IndexOf('|');
							// For dates only the part before '|' is used, e.g. "d|x" becomes "d".
							if (delim != -1)
								formatStr = formatStr.Substring(0, delim);
							// A Japanese display calendar sends the pattern through
							// JapaneseFormatProvider instead of DateTime.ToString.
							if (_galdaZoControl.GetDisplayCalendar() is JapaneseCalendarEx)
							{
								Calendar cal = _galdaZoControl.GetDisplayCalendar();
								JapaneseFormatProvider j = new JapaneseFormatProvider(culture);
								return j.Format(formatStr, value, j);
							}
						}
					}
					if (value is IFormattable)
						return ((IFormattable)value).ToString(formatStr, culture);
                    return ConvertToDefaultFormat(value, culture);
				case FormatTypeEnum.Currency:
					// The currency, fixed, number and percent specifiers all go through the
					// decimal path.
					return ConvertPerDecimal(value, culture, "c");
				case FormatTypeEnum.FixedPoint:
					return ConvertPerDecimal(value, culture, "f");
				case FormatTypeEnum.StandardNumber:
					return ConvertPerDecimal(value, culture, "n");
				case FormatTypeEnum.Percent:
					return ConvertPerDecimal(value, culture, "p");
				case FormatTypeEnum.GeneralNumber:
					return ConvertPerDouble(value, culture, "g");
				case FormatTypeEnum.Scientific:
					return ConvertPerDouble(value, culture, "e");
				case FormatTypeEnum.RoundTrip:
					return ConvertPerDouble(value, culture, "r");
				case FormatTypeEnum.Integer:
					// A formattable value is given "d" directly; a double then throws
					// FormatException, which Format(object) reports through MarkError.
					return ConvertPerInt64(value, culture, "d");
				case FormatTypeEnum.Hexadecimal:
					return ConvertPerInt64(value, culture, "X");
				case FormatTypeEnum.YesNo:
					// Convert.ToBoolean accepts numbers (nonzero is true) and "True"/"False"
					// strings; other input throws to the caller.
					return (Convert.ToBoolean(value, culture) ? GaldaZoStrings.strFormatYesNo_Yes : GaldaZoStrings.strFormatYesNo_No);
				case FormatTypeEnum.TrueFalse:
					return (Convert.ToBoolean(value, culture) ? Boolean.TrueString : Boolean.FalseString);
				case FormatTypeEnum.OnOff:
					return (Convert.ToBoolean(value, culture) ? GaldaZoStrings.strFormatOnOff_On : GaldaZoStrings.strFormatOnOff_Off);
				case FormatTypeEnum.GeneralDate:
					return ConvertPerDateTime(value, culture, "g");
				case FormatTypeEnum.LongDate:
					return ConvertPerDateTime(value, culture, "D");
				case FormatTypeEnum.MediumDate:
					// Literal patterns; unlike the standard letters, they do not follow the
					// culture's date patterns.
					return ConvertPerDateTime(value, culture, "dd-MMM-yy");
				case FormatTypeEnum.ShortDate:
					return ConvertPerDateTime(value, culture, "d");
				case FormatTypeEnum.LongTime:
					return ConvertPerDateTime(value, culture, "T");
				case FormatTypeEnum.MediumTime:
					return ConvertPerDateTime(value, culture, "hh:mm tt");
				case FormatTypeEnum.ShortTime:
					return ConvertPerDateTime(value, culture, "t");
				case FormatTypeEnum.LongDateShortTime:
					return ConvertPerDateTime(value, culture, "f");
				case FormatTypeEnum.LongDateLongTime:
					return ConvertPerDateTime(value, culture, "F");
				case FormatTypeEnum.ShortDateShortTime:
					// Same specifier as GeneralDate, so both give identical text.
					return ConvertPerDateTime(value, culture, "g");
				case FormatTypeEnum.ShortDateLongTime:
					return ConvertPerDateTime(value, culture, "G");
				case FormatTypeEnum.MonthAndDay:
					return ConvertPerDateTime(value, culture, "m");
				case FormatTypeEnum.DateAndTimeGMT:
					return ConvertPerDateTime(value, culture, "r");
				case FormatTypeEnum.DateTimeSortable:
					return ConvertPerDateTime(value, culture, "s");
				case FormatTypeEnum.GMTSortable:
					return ConvertPerDateTime(value, culture, "u");
				case FormatTypeEnum.LongDateTimeGMT:
					return ConvertPerDateTime(value, culture, "U");
				case FormatTypeEnum.YearAndMonth:
					return ConvertPerDateTime(value, culture, "y");
			}
			// Values with no case here, such as UseEvent when called directly, give "".
			return "";
		}

		private string MarkError(object value, string text, string msg, MaskInfo mi)
		{
			FormatErrorEventArgs e = new FormatErrorEventArgs(value, _formatTarget, text, this, msg);
			// The handler may replace Text and ErrorMessage; the returned text is whatever e.Text
			// holds afterwards.
			_formatErrorDelegate(e);
			if (e.ErrorMessage == null)
				e.ErrorMessage = "";
			mi.TextErroneous = true;
			ErrorProvider errorProvider = _galdaZoControl.GetErrorProvider();
			if (errorProvider != null)
			{
				// SetError is called only when the message differs from the one already shown.
				if (!Object.Equals(e.ErrorMessage, errorProvider.GetError(_control)))
					errorProvider.SetError(_control, e.ErrorMessage);
			}
			return e.Text;
		}

		private string ConvertPerDecimal(object value, CultureInfo culture, String format)
		{
			// Formattable values keep their own type, e.g. an Int32 with "c"; only non-formattable
			// convertibles such as strings are parsed to decimal first.
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			else if (value is IConvertible)
			{
				// Example: the string "12.5" with "f" under the invariant culture becomes 12.5m
				// and prints "12.50".
				Decimal val = Convert.ToDecimal(value, culture);
				return val.ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}

		private string ConvertPerDouble(object value, CultureInfo culture, String format)
		{
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			else if (value is IConvertible)
			{
				// Parsing uses the given culture, so the decimal separator follows it.
				Double val = Convert.ToDouble(value, culture);
				return val.ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}

		private string ConvertPerInt64(object value, CultureInfo culture, String format)
		{
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(format, culture);
			}
			else if (value is IConvertible)
			{
				// Example: the string "42" with "X" becomes 42 and prints "2A".
				Int64 val = Convert.ToInt64(value, culture);
				return val.ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}

		private string ConvertPerDateTime(object value, CultureInfo culture, String format)
		{
			// Only DateTime is formatted directly; strings and other convertibles are converted
			// with the culture first, and Convert.ToDateTime throws for types it cannot convert.
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				return dt.ToString(format, culture);
			}
			else if (value is IConvertible)
			{
				DateTime dt = Convert.ToDateTime(value, culture);
				return dt.ToString(format, culture);
			}
			return ConvertToDefaultFormat(value, culture);
		}
		
		private string ConvertToDefaultFormat(object value, CultureInfo culture)
		{
			// Last resort for types with neither IFormattable nor IConvertible handling; the value
			// must not be null here.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter == null)
				throw new NotSupportedException(String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errNoTypeConverter, value.GetType()));
			return converter.ConvertToString(null, culture, value);
		}

		// properties
		internal Control Control
		{
			get
			{
				return _control;
			}
		}

	}
	
	/// <summary>
	/// Acts as both the format provider and its own custom formatter, writing DateTime values with
	/// era information from JapaneseCalendarEx.
	/// </summary>
	class JapaneseFormatProvider: IFormatProvider, ICustomFormatter
	{
        CultureInfo _culture;

		public JapaneseFormatProvider(CultureInfo culture)
		{
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
			_culture = culture;
		}

        public object GetFormat(Type formatType)
        {
            // This provider is returned when ICustomFormatter is requested, so that composite
            // formatting is routed to Format(...). Any other request is passed on to the culture.
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return _culture.GetFormat(formatType);
        }

		public string Format(string fmt, object arg, IFormatProvider formatProvider)
		{
			// Values that are not DateTime are cast to IFormattable and formatted with the
			// culture.
			if (!(arg is DateTime))
				return ((IFormattable)arg).ToString(fmt, _culture);
			DateTime time = (DateTime)arg;
			JapaneseCalendarEx jc = JapaneseCalendarEx.DefaultInstance;
			string str = "";
			int eraindex = jc.GetEra(time);
			// A date outside every known era is formatted without era substitution.
			if (eraindex == -1)
				return ((IFormattable)arg).ToString(fmt, _culture);
			EraInfo era = jc.GetEraInfo(eraindex);
			//
            fmt = fmt.Replace("gggg", "gg").Replace("ggg", "gg");
			// After collapsing longer runs to "gg", the first 'g' marks where the era name goes.
			int gIdx = fmt.IndexOf('g');
			int gCount = 0;
			//
			bool hasPeriodAfterG = false;
			if (gIdx >= 0)
			{
				// count "g" symbols
				gCount = fmt.Split(new char[]{'g'}).Length - 1;
				// hack for support of "dd g. yyyy" as "dd 平成 2010"
				if (fmt.Contains("g."))
				{
					hasPeriodAfterG = true;
					// The period is dropped so that "g." counts as one 'g' and selects the symbol
					// era name below.
					fmt = fmt.Replace("g.", "g");
				}
			}
			// The chain below uses only the first token found in the order yyyy, yy, y, E.
			int yyyyIdx = fmt.IndexOf("yyyy");
			int yyIdx = yyyyIdx >= 0 ? -1 : fmt.IndexOf("yy");
			int yIdx = yyIdx >= 0? -1 : fmt.IndexOf("y");
			int eIdx = yyIdx >= 0? -1 : fmt.IndexOf("E");
            //
			bool isEra = gIdx >= 0 && fmt.Length > gIdx + 1 && fmt[gIdx + 1] == 'g';
			//
			str = fmt.Replace('g', ' ').Replace('y', ' ').Replace('E', ' ');
			// g, y and E become spaces at the same positions, so the rest of the pattern can pass
			// through DateTime.ToString, and the indices recorded above are applied to its result;
			// without any date or time letter, the spaced pattern is kept as is.
			if (str.IndexOfAny(new char[]{'d', 'D', 'm', 'M', 'h', 'H', 's', 'z'}) > -1)
			{ // format must clear era
				str = time.ToString(str, _culture);
			}

            if (gIdx >= 0)
			{ // replace era symbol
				if (isEra)
				{ // long era format
					// Two or more g's give the full era name, replacing all gCount characters.
					str = str.Remove(gIdx, gCount);
					str = str.Insert(gIdx, era.EraName);
				}
				else if (hasPeriodAfterG)
				{ // symbol format with period
					str = str.Remove(gIdx, gCount);
					str = str.Insert(gIdx, era.SymbolEraName);
				}
				else
				{ // short era format
					str = str.Remove(gIdx, 1);
					// A single g gives the abbreviated era name and replaces one character.
					str = str.Insert(gIdx, era.AbbreviatedEraName);
				}
			}
			if (yyyyIdx >= 0)
			{
				str = str.Remove(yyyyIdx, 4);
				// The year within the era, not the Gregorian year; e.g. era year 5 gives "0005",
				// and the branches below give "05" for yy and "5" for y.
				str = str.Insert(yyyyIdx, jc.GetYear(time).ToString("d4"));
			}
			else if(yyIdx >= 0)
			{
				str = str.Remove(yyIdx, 2);
				str = str.Insert(yyIdx, jc.GetYear(time).ToString("d2"));
			}
			else if (yIdx >= 0)
			{
				str = str.Remove(yIdx, 1);
				str = str.Insert(yIdx, jc.GetYear(time).ToString());
			}
			else if (eIdx >= 0)
			{
				str = str.Remove(eIdx, 1);
				int year = jc.GetYear(time);
				// Era year 1 is written as the special character; other years get two digits, e.g.
				// 7 gives "07".
				str = str.Insert(eIdx, year == 1 ? "元" : year.ToString("d2"));
			}

			return str;
		}
}

}
