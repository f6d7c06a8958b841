using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Globalization;

namespace C1.Win.GaldaZo
{
	#region FormatInfo
	/// <summary>
	/// Defines format information for an input element.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class FormatInfo : MarshalByRefObject, IDisposable, IComparerProvider
	{
		internal FormatInfo(Control control, FormatTargetEnum target, 
			FormatErrorHandler errorHandler, FormatHandler formatHandler, FormatHandler formattedHandler)
		{
			// The host must implement IInputBehavior, because every inherited property getter and
			// every setter calls back into it through ic.
			if(!(control is IInputBehavior))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			// The validator is made before any property can be set; the Inherit setter and
			// GetComparer both use it.
			m_updateValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			ic = (IInputBehavior)control;
			ctl = control;
			m_formatTarget   = target;
			m_errorEvent     = errorHandler;
			m_formatEvent    = formatHandler;
			m_formattedEvent = formattedHandler;
		}

		void IDisposable.Dispose()
		{}

		#region IComparerProvider implementation

		/// <summary>
		/// The same comparer is returned for every property name; propertyName is ignored.
		/// </summary>
		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			return m_updateValidator;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Manages inheritance of the FormatInfo properties from the host control properties.
		/// </summary>
		[
		C1Description("FormatInfo.Inherit", "Manages inheritance of the FormatInfo properties from the host control properties."),
		DefaultValue(FormatInfoInheritFlags.All), 
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All),
		Browsable(false),
		Localizable(true)
		]
		public FormatInfoInheritFlags Inherit
		{
			get
			{
				return m_inherit;
			}
			set
			{
				// The stored flags change and ic.Validate runs only when the validator's Compare
				// returns true for the old and new value.
				if(m_updateValidator.Compare(m_inherit, value))
				{
					m_inherit = value;
					ic.Validate();
				}
			}
		}

		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.Inherit"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeInherit()
		{
			// Serialized whenever the mask differs from All, so a partly inherited mask is
			// written.
			return m_inherit != FormatInfoInheritFlags.All;
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.Inherit"/> to the default value.
		/// </summary>
		protected void ResetInherit()
		{
			m_inherit = FormatInfoInheritFlags.All;
		}

		/// <summary>
		/// Enumeration value determining the formatting method, including standard .NET format specifiers, 
		/// custom and programmatic formatting.
		/// </summary>
		[
		C1Description("FormatInfo.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting."),
		TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter)), 
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public FormatTypeEnum FormatType
		{	
			get 
			{
				// While the flag bit is set, the host control's value is returned and m_formatType
				// is ignored.
				if((m_inherit & FormatInfoInheritFlags.FormatType) != 0)
					return ic.GetFormatType();
				else
					return m_formatType;
			}
			set 
			{
				m_formatType = value;
				// Setting an explicit value clears its inherit bit, so the host control's value
				// stops showing through until ResetFormatType sets the bit again.
				m_inherit &= ~FormatInfoInheritFlags.FormatType;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.FormatType"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeFormatType()
		{
			// Also skipped when the explicit value equals the default, since the reset leaves that
			// value with inheritance restored.
			return (m_inherit & FormatInfoInheritFlags.FormatType) == 0 && m_formatType != FormatTypeEnum.DefaultFormat;
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.FormatType"/> to the default value.
		/// </summary>
		protected void ResetFormatType()
		{
			m_formatType = FormatTypeEnum.DefaultFormat;
			m_inherit |= FormatInfoInheritFlags.FormatType;
		}

		/// <summary>
		/// Calendar, used to format <see cref="C1TextBox.Text"/>.
		/// </summary>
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
				if((m_inherit & FormatInfoInheritFlags.CalendarType) != 0)
					return ic.GetCalendarType();
				else
					return m_calendarType;
			}
			set 
			{
				m_calendarType = value;
				m_inherit &= ~FormatInfoInheritFlags.CalendarType;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.CalendarType"/> should be serialized.
		/// </summary>
		protected internal bool ShouldSerializeCalendarType()
		{
			return(m_inherit & FormatInfoInheritFlags.CalendarType) == 0 && m_calendarType != CalendarType.Default;
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.CalendarType"/> to the default value.
		/// </summary>
		protected internal void ResetCalendarType()
		{
			m_calendarType = CalendarType.Default;
			m_inherit |= FormatInfoInheritFlags.CalendarType;
		}

		/// <summary>
		/// Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.
		/// </summary>
		[
		C1Description("FormatInfo.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string CustomFormat
		{
			get 
			{
				// When inherited, the custom format comes from ic.GetEditText.
				if((m_inherit & FormatInfoInheritFlags.CustomFormat) != 0)
					return ic.GetEditText();
				else
					return m_customFormat;
			}
			set 
			{
				// Null is stored as "" so the ShouldSerialize and Length checks never see null.
				m_customFormat = value == null ? "" : value;
				m_inherit &= ~FormatInfoInheritFlags.CustomFormat;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.CustomFormat"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeCustomFormat()
		{
			return(m_inherit & FormatInfoInheritFlags.CustomFormat) == 0 && !TextHelper.IsNullOrEmptyString(m_customFormat);
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.CustomFormat"/> to the default value ("")
		/// </summary>
		protected void ResetCustomFormat()
		{
			m_customFormat = "";
			m_inherit |= FormatInfoInheritFlags.CustomFormat;
		}

		/// <summary>
		/// String representing a DbNull value.
		/// </summary>
		[
		C1Description("FormatInfo.NullText", "String representing a DbNull value."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string NullText
		{
			get 
			{
				// When inherited, the null text comes from ic.GetDisplayText.
				if((m_inherit & FormatInfoInheritFlags.NullText) != 0)
					return ic.GetDisplayText();
				else
					return m_nullText;
			}
			set 
			{
				m_nullText = value == null ? "" : value;
				m_inherit &= ~FormatInfoInheritFlags.NullText;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.NullText"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeNullText()
		{
			return (m_inherit & FormatInfoInheritFlags.NullText) == 0 && m_nullText.Length != 0;
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.NullText"/> to the default value ("")
		/// </summary>
		protected void ResetNullText()
		{
			m_nullText = "";
			m_inherit |= FormatInfoInheritFlags.NullText;
		}

		/// <summary>
		/// If True, empty strings are interpreted as null values (DbNull).
		/// </summary>
		[
		C1Description("FormatInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool EmptyAsNull
		{
			get 
			{
				if((m_inherit & FormatInfoInheritFlags.EmptyAsNull) != 0)
					return ic.IsAllowNull();
				else
					return m_emptyAsNull;
			}
			set 
			{
				m_emptyAsNull = value;
				m_inherit &= ~FormatInfoInheritFlags.EmptyAsNull;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.EmptyAsNull"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeEmptyAsNull()
		{
			// The default here is the host's current IsAllowNull, so the answer can change when
			// the host changes even though m_emptyAsNull did not.
			return (m_inherit & FormatInfoInheritFlags.EmptyAsNull) == 0 && m_emptyAsNull != ic.IsAllowNull();
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.EmptyAsNull"/> to the host control's value.
		/// </summary>
		protected void ResetEmptyAsNull()
		{
			m_emptyAsNull = ic.IsAllowNull();
			m_inherit |= FormatInfoInheritFlags.EmptyAsNull;
		}

		/// <summary>
		/// If True, leading spaces are removed.
		/// </summary>
		[
		C1Description("FormatInfo.TrimStart", "If True, leading spaces are removed."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimStart
		{
			get 
			{
				// When inherited, TrimStart follows ic.IsMultiline.
				if((m_inherit & FormatInfoInheritFlags.TrimStart) != 0)
					return ic.IsMultiline();
				else
					return m_trimStart;
			}
			set 
			{
				m_trimStart = value;
				m_inherit &= ~FormatInfoInheritFlags.TrimStart;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.TrimStart"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeTrimStart()
		{
			return (m_inherit & FormatInfoInheritFlags.TrimStart) == 0 && m_trimStart != ic.IsMultiline();
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.TrimStart"/> to the host control's value.
		/// </summary>
		protected void ResetTrimStart()
		{
			m_trimStart = ic.IsMultiline();
			m_inherit |= FormatInfoInheritFlags.TrimStart;
		}

		/// <summary>
		/// If True, trailing spaces are removed.
		/// </summary>
		[
		C1Description("FormatInfo.TrimEnd", "If True, trailing spaces are removed."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimEnd
		{
			get 
			{
				// When inherited, TrimEnd follows ic.IsSelectable.
				if((m_inherit & FormatInfoInheritFlags.TrimEnd) != 0)
					return ic.IsSelectable();
				else
					return m_trimEnd;
			}
			set 
			{
				m_trimEnd = value;
				m_inherit &= ~FormatInfoInheritFlags.TrimEnd;

				ic.Validate();
			}
		}
		
		/// <summary>
		/// Determines whether <see cref="C1.Win.GaldaZo.FormatInfo.TrimEnd"/> should be serialized.
		/// </summary>
		protected bool ShouldSerializeTrimEnd()
		{
			return (m_inherit & FormatInfoInheritFlags.TrimEnd) == 0 && m_trimEnd != ic.IsSelectable();
		}

		/// <summary>
		/// Resets <see cref="C1.Win.GaldaZo.FormatInfo.TrimEnd"/> to the host control's value.
		/// </summary>
		protected void ResetTrimEnd()
		{
			m_trimEnd = ic.IsSelectable();
			m_inherit |= FormatInfoInheritFlags.TrimEnd;
		}

		#region Public read-only properties

		/// <summary>
		/// The prefered value type assigned to <see cref="C1.Win.GaldaZo.C1TextBoxBase.FormatInfo"/> 
		/// property by the host control.
		/// </summary>
		/// <remarks>
		/// This read-only property represents host control's format information and
		/// should be customized from the inherited class.
		/// </remarks>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public TypeRestrictionEnum TypeRestriction
		{
			get { return ic.GetRestrictionType(); }
		}

		#endregion

		#endregion Public Properties

		#region Public methods

		/// <summary>
		/// Resets format to default state.
		/// </summary>
		public void Reset()
		{
			// Going through the property setter runs the validator and Validate once with all
			// flags set; the fields below are then written directly with no further validation.
			Inherit			= FormatInfoInheritFlags.All;
            m_customFormat  = "";
			m_formatType    = FormatTypeEnum.DefaultFormat;
            m_nullText      = "";
            m_emptyAsNull   = false;
            m_trimStart     = false;
            // Trailing spaces are trimmed by default while leading ones are kept, matching the
            // field initializers.
            m_trimEnd       = true;
		}

        /// <summary>
        /// Formats specified value (object instance) according to current format settings.
        /// </summary>
        public string Format(object value)
        {
			string formattedValue = null; // result

            // The mask's invalid flag is cleared up front; only ProcessFormatError sets it again,
            // so a successful format always leaves it false.
            MaskInfo maskInfo = ic.GetMaskInfo();
			maskInfo.IsContentInvalid = false;

			// Null and DBNull go straight to NullText, skipping the handler, trimming and the
			// mask.
			if(TextHelper.IsNullOrDBNull(value))
				formattedValue = NullText;
			else
			{
				// use format event if FormatType = FormatTypeEnum.UseEvent:
				if(FormatType == FormatTypeEnum.UseEvent)
				{
					// The handler gets an empty Text and must set Text and Succeeded; a thrown
					// exception is reported like a failed result.
					FormatEventArgs args = new FormatEventArgs(value, m_formatTarget, "", this);
					try
					{
						m_formatEvent(args);
					}
					catch(Exception ex)
					{
						return ProcessFormatError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, maskInfo);
					}

					// A handler that reports failure without a message gets a default one built
					// from value.ToString().
					if(!args.Succeeded)
					{
						// ...use default message if not set:
						if(TextHelper.IsNullOrEmptyString(args.ErrorMessage))
							args.ErrorMessage = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errFormattingError, value.ToString());
						return ProcessFormatError(value, GaldaZoStrings.strIncorrectFormat, args.ErrorMessage, maskInfo);
					}
					formattedValue = args.Text;
				}
				else
				// ...otherwise, use FormatType enumeration for formatting the value:
				{
					try
					{
						formattedValue = Format(value, FormatType, ic.GetCulture());
					}
					catch(Exception ex)
					{
						return ProcessFormatError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, maskInfo);
					}
				}

				// apply trimming options if set:
				formattedValue = TextHelper.TrimString(formattedValue, TrimStart, TrimEnd);
				// try turn empty to null:
				if(EmptyAsNull && TextHelper.IsNullOrEmptyString(formattedValue))
					formattedValue = NullText;
				else
				{
					try
					{
						// The mask is applied last, after trimming, and a mask failure passes the
						// already formatted text to the error handler.
						formattedValue = maskInfo.FormatStoredContent(formattedValue);
					}
					catch(Exception ex)
					{
						return ProcessFormatError(value, formattedValue, ex.Message, maskInfo);
					}
				}

			}

			// clear error text, if set:
			if(!ic.HasErrors())
			{
				ErrorProvider ep = ic.GetErrorProvider();
				if(ep != null && !TextHelper.IsNullOrEmptyString(ep.GetError(ctl)))
					ep.SetError(ctl, "" );
			}

            // throw OnFormatted event
			m_formattedEvent(new FormatEventArgs(value, m_formatTarget, formattedValue, this));
            return(formattedValue);
        }

        /// <summary>
        /// Converts an object to a formatted string, using specified FormatInfo and Culture
        /// (without using a current FormatInfo instance).
        /// </summary>
        public string Format(object value, FormatTypeEnum formatType, CultureInfo culture)
        {
            // A lone "-" is returned as it is, before the null check and whatever the format type,
            // so a partly typed negative number survives formatting.
            if(value is string && (string)value == "-")
                return "-";
			if(TextHelper.IsNullOrDBNull(value))
				return NullText;
			
			switch(formatType)
            {
				// -------------------------------------
				// DefaultFormat (ToString by default)
				// -------------------------------------
				case FormatTypeEnum.DefaultFormat:
					// The Japanese pattern is used only when the value is a DateTime and
					// CalendarType is JapaneseCalendar; for example a date gives era, year,
					// month/day and time.
					if(value is DateTime && CalendarType == CalendarType.JapaneseCalendar)
					{				
						JapaneseCalendarFormatter JPDTFormatProvider = new JapaneseCalendarFormatter(culture);
						return JPDTFormatProvider.Format("gg y/M/d H:mm:ss", value, JPDTFormatProvider);
					}
					if(value is IFormattable)
						return((IFormattable)value).ToString(null, culture);
					else
						return FormatObject(value, culture);

				// -------------------------------------
				// Custom Format
				// -------------------------------------
				case FormatTypeEnum.CustomFormat:
					string format = CustomFormat;
					// With an empty custom format, values are formatted with a null format string,
					// the same as DefaultFormat.
					if(!TextHelper.IsNullOrEmptyString(format))
					{
						// bool:
						if(value is bool)
						{
							// if set, use substring corresponding to the current value:
							// "True string"|"False string" 
							int index = format.IndexOf('|');
							// "Yes|No" with true gives "Yes" and with false gives "No". Without
							// '|' the whole string goes to bool.ToString, which ignores it.
							if(index != -1)
								// if value is true, use first substring; otherwise, use second one.
								return (bool)value == true ? format.Substring(0, index):
															 format.Substring(index + 1);
						}
							// DateTime Japanese calendar
						else if(value is DateTime)
						{
							// For dates only the part before '|' is used as the pattern.
							int index = format.IndexOf('|');
							if(index != -1)
								format = format.Substring(0, index);
							// The era formatter depends on the display calendar, not on the
							// CalendarType property checked in the DefaultFormat branch.
							if(this.ic.GetDisplayCalendar() is JapaneseCalendarEx)
							{
								JapaneseCalendarFormatter JPDTFormatProvider = new JapaneseCalendarFormatter(culture);
								return JPDTFormatProvider.Format(format, value, JPDTFormatProvider);
							}
						}
					}

					if(value is IFormattable)
						return((IFormattable)value).ToString(format, culture);
					else
						return FormatObject(value, culture);

				// ---------------------
				// Currency 
				// ---------------------
				case FormatTypeEnum.Currency:
					return(FmtCore_Numeric(value, culture, "c"));
				// ---------------------
				// FixedPoint
				// ---------------------
				case FormatTypeEnum.FixedPoint:
					return(FmtCore_Numeric(value, culture, "f"));
				// ---------------------
				// StandardNumber
				// ---------------------
				case FormatTypeEnum.StandardNumber:
					return(FmtCore_Numeric(value, culture, "n"));
				// ---------------------
				// Percent
				// ---------------------
				case FormatTypeEnum.Percent:
					return(FmtCore_Numeric(value, culture, "p"));
				// ---------------------
				// GeneralNumber
				// ---------------------
				case FormatTypeEnum.GeneralNumber:
					return(FmtCore_Real(value, culture, "g"));
				// -------------------------------------
				// Scientific
				// -------------------------------------
				case FormatTypeEnum.Scientific:
					return(FmtCore_Real(value, culture, "e"));
				// -------------------------------------
				// RoundTrip
				// -------------------------------------
				case FormatTypeEnum.RoundTrip:
					return(FmtCore_Real(value, culture, "r"));
				// ---------------------
				// Hexadecimal
				// ---------------------
				case FormatTypeEnum.Hexadecimal:
					return(FmtCore_Integer(value, culture, "X"));
				// ---------------------
				// Integer
				// ---------------------
				case FormatTypeEnum.Integer:
					return(FmtCore_Integer(value, culture, "d"));
				// ---------------------
				// YesNo
				// ---------------------
				case FormatTypeEnum.YesNo:
				{
					// Convert.ToBoolean can throw for strings other than "True" or "False"; the
					// instance Format catches that and reports it as a format error.
					bool b = Convert.ToBoolean(value, culture);
					return(b == false ? GaldaZoStrings.strFormatYesNo_No : GaldaZoStrings.strFormatYesNo_Yes);
				}
				// ---------------------
				// TrueFalse
				// ---------------------
				case FormatTypeEnum.TrueFalse:
				{
					bool b = Convert.ToBoolean(value, culture);
					return(b == false ? bool.FalseString : bool.TrueString);
				}
				// ---------------------
				// OnOff
				// ---------------------
				case FormatTypeEnum.OnOff:
				{
					bool b = Convert.ToBoolean(value, culture);
					return(b == false ? GaldaZoStrings.strFormatOnOff_Off : GaldaZoStrings.strFormatOnOff_On);
				}
				// ---------------------
				// GeneralDate
				// ---------------------
				case FormatTypeEnum.GeneralDate:
					return(FmtCore_DateTime(value, culture, "g"));
				// ---------------------
				// LongDate
				// ---------------------
				case FormatTypeEnum.LongDate:
					return(FmtCore_DateTime(value, culture, "D"));
				// ---------------------
				// MediumDate
				// ---------------------
				case FormatTypeEnum.MediumDate:
					// A fixed custom pattern; the month abbreviation still follows the culture,
					// for example 05-Mar-24.
					return(FmtCore_DateTime(value, culture, "dd-MMM-yy"));
				// ---------------------
				// ShortDate
				// ---------------------
				case FormatTypeEnum.ShortDate:
					return(FmtCore_DateTime(value, culture, "d"));
				// ---------------------
				// LongTime
				// ---------------------
				case FormatTypeEnum.LongTime:
					return(FmtCore_DateTime(value, culture, "T"));
				// ---------------------
				// MediumTime
				// ---------------------
				case FormatTypeEnum.MediumTime:
					return(FmtCore_DateTime(value, culture, "hh:mm tt"));
				// ---------------------
				// ShortTime
				// ---------------------
				case FormatTypeEnum.ShortTime:
					return(FmtCore_DateTime(value, culture, "t"));
				// ---------------------
				// LongDateShortTime
				// ---------------------
				case FormatTypeEnum.LongDateShortTime:
					return(FmtCore_DateTime(value, culture, "f"));
				// ---------------------
				// LongDateLongTime
				// ---------------------
				case FormatTypeEnum.LongDateLongTime:
					return(FmtCore_DateTime(value, culture, "F"));
				// ---------------------
				// ShortDateShortTime
				// ---------------------
				case FormatTypeEnum.ShortDateShortTime:
					return(FmtCore_DateTime(value, culture, "g"));
				// ---------------------
				// ShortDateLongTime
				// ---------------------
				case FormatTypeEnum.ShortDateLongTime:
					return(FmtCore_DateTime(value, culture, "G"));
				// ---------------------
				// MonthAndDay
				// ---------------------
				case FormatTypeEnum.MonthAndDay:
					return(FmtCore_DateTime(value, culture, "m"));
				// ---------------------
				// DateTimeRFC1123
				// ---------------------
				case FormatTypeEnum.DateAndTimeGMT:
					return(FmtCore_DateTime(value, culture, "r"));
				// ---------------------
				// DateAndTimeSortable
				// ---------------------
				case FormatTypeEnum.DateTimeSortable:
					return(FmtCore_DateTime(value, culture, "s"));
				// ---------------------
				// GMTSortable
				// ---------------------
				case FormatTypeEnum.GMTSortable:
					return(FmtCore_DateTime(value, culture, "u"));
				// ---------------------
				// LongDateAndTimeGMT
				// ---------------------
				case FormatTypeEnum.LongDateTimeGMT:
					return(FmtCore_DateTime(value, culture, "U"));
				// ---------------------
				// YearAndMonth
				// ---------------------
				case FormatTypeEnum.YearAndMonth:
					return(FmtCore_DateTime(value, culture, "y"));
				// -------------------------------------
				// ProcessEvent - not supported here
				// -------------------------------------
				case FormatTypeEnum.UseEvent:
					return("");
				// -------------------------------------
				// UseMask - not supported here
				// -------------------------------------
				default:
					return("");
			}
        }

		#endregion

		#region Fields	
	
		FormatInfoInheritFlags	m_inherit = FormatInfoInheritFlags.All;

		string			m_customFormat  = "";
		FormatTypeEnum	m_formatType    = FormatTypeEnum.DefaultFormat;
		string			m_nullText      = "";
		bool			m_emptyAsNull   = false;
		bool			m_trimStart     = false;
		bool			m_trimEnd       = true;
		CalendarType	m_calendarType	= CalendarType.Default;

		IValueComparer	m_updateValidator;

		IInputBehavior		ic;
		FormatTargetEnum	m_formatTarget;
		FormatErrorHandler	 m_errorEvent;	// failed to format text
		FormatHandler        m_formatEvent;	// format event
		FormatHandler        m_formattedEvent; // after formatting - to update control's text
		Control		ctl;
	
		#endregion Fields

		#region Static and protected methods

		/// <summary>
		/// The error handler may replace both Text and ErrorMessage; the returned text is whatever
		/// it leaves in args.Text.
		/// </summary>
		string ProcessFormatError(object value, string text, string errorMessage, MaskInfo maskInfo)
		{
			FormatErrorEventArgs args = new FormatErrorEventArgs(value, m_formatTarget, text, this, errorMessage);
			m_errorEvent(args);

			// A null message becomes "" so Object.Equals against the provider's current text works
			// and SetError never receives null.
			if(args.ErrorMessage == null)
				args.ErrorMessage = "";
		
			maskInfo.IsContentInvalid = true;

			ErrorProvider ep = ic.GetErrorProvider();
			// SetError is called only when the message differs, which avoids repeated updates of
			// the error provider for the same error.
			if(ep != null && !Object.Equals(args.ErrorMessage, ep.GetError(ctl)))
				ep.SetError(ctl, args.ErrorMessage );
			return( args.Text );
		}		
		
		#region Formatting core

		string FmtCore_Numeric(
			object value, CultureInfo provider,
			string format_spec) // decimal type (currency, percent, fixed-point, and number)
		{
			// IFormattable values use their own ToString, so a double stays a double here; only
			// other IConvertible values are converted to decimal first.
			if(value is IFormattable)
				return((IFormattable) value).ToString(format_spec, provider);
			else if(value is IConvertible)
				return(Convert.ToDecimal(value, provider).ToString(format_spec, provider));
			return FormatObject(value, provider);
		}

		string FmtCore_Real(
			object value, CultureInfo provider,
			string format_spec) // real type (general, scientific, and roundtrip)
		{
			if(value is IFormattable)
				return((IFormattable) value).ToString(format_spec, provider);
			else if(value is IConvertible)
				return(Convert.ToDouble(value, provider).ToString(format_spec, provider));
			return FormatObject(value, provider);
		}

		string FmtCore_Integer(
			object value, CultureInfo provider,
			string format_spec) // integer type (integer and hexadecimal)
		{
			if(value is IFormattable)
				return((IFormattable) value).ToString(format_spec, provider);
			else if(value is IConvertible)
				return(Convert.ToInt64(value,provider).ToString(format_spec, provider));
			return FormatObject(value, provider);
		}

		string FmtCore_DateTime(
			object value, CultureInfo provider,
			string format_spec) // datetime types
		{
			// Only a real DateTime is formatted directly; any other IConvertible, such as a date
			// string, is parsed with the culture first and can throw.
			if(value is DateTime)
				return((IFormattable) value).ToString(format_spec, provider);
			else if(value is IConvertible)
				return(Convert.ToDateTime(value, provider).ToString(format_spec, provider));
			return FormatObject(value, provider);
		}

		string FormatObject(object value, CultureInfo provider)
		{
			// This is the fallback when a value is neither IFormattable nor IConvertible; the
			// converter formats it with the given culture.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if(converter == null)
				throw new NotSupportedException(
					string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errNoTypeConverter, value.GetType()));
			return converter.ConvertToString(null, provider, value);
		}
		#endregion Formatting core


		#endregion Static and protected methods

		// For internal use
		internal Control HostControl { get { return ctl; } }
	}
	#endregion FormatInfo
}

#region JapaneseCalendarFormatter
/// <summary>
/// Formats DateTime values with Japanese era names and era-relative years taken from
/// JapaneseCalendarEx.DefaultInstance.
/// </summary>
internal class JapaneseCalendarFormatter : System.IFormatProvider, System.ICustomFormatter
{
	System.Globalization.CultureInfo m_culture;
	public JapaneseCalendarFormatter( System.Globalization.CultureInfo culture )
	{
		// Null is rejected here because every formatting path later reads m_culture.
		if(culture == null)
			throw new System.ArgumentNullException("culture");
		this.m_culture = culture;
	}
	
	public object GetFormat( System.Type formatType )
	{
		// Returning itself for DateTimeFormatInfo routes date formatting through this formatter;
		// every other format type comes from the wrapped culture.
		return( formatType == typeof(System.Globalization.DateTimeFormatInfo) ? 
			this : m_culture.GetFormat( formatType ) );
	}
	public string Format( string format, object arg, System.IFormatProvider formatProvider )
	{
		// Non-DateTime arguments skip the era logic entirely and format with the stored culture.
		if(!(arg is System.DateTime))
			return ((System.IFormattable)arg).ToString( format, this.m_culture );
			
		// gg yyE-M-d 'aa'
		System.DateTime inputDT = (System.DateTime)arg;
		C1.Globalization.JapaneseCalendarEx JpCal = C1.Globalization.JapaneseCalendarEx.DefaultInstance;
		string newText = "";
			
		int intEra = JpCal.GetEra(inputDT);
		// GetEra returns -1 for dates it cannot place in an era, and then the standard culture
		// formatting is used unchanged.
		if(intEra == -1)
			// arg is not in Japanese calendar
			return ((System.IFormattable)arg).ToString( format, this.m_culture );
		// jyj is passed the era index returned by GetEra and its EraName, SymbolEraName and
		// AbbreviatedEraName replace the "g" run below.
		C1.Globalization.EraInfo era = JpCal.jyj(intEra);

		// format era
		format = format.Replace("gggg", "gg").Replace("ggg", "gg");
		int indexEra = format.IndexOf('g');
		int eraCount = 0;
		bool symbolEra = false;
		if(indexEra >= 0)
		{
			// Counts every 'g' in the pattern, not only adjacent ones; this count is how many
			// characters are removed at indexEra when the era name is inserted.
			eraCount = format.Split('g').Length - 1;
			if(format.Contains("g."))
			{
				symbolEra = true;
				// "g." becomes a single 'g' before the indexes are used, so removing eraCount
				// characters at indexEra matches the shortened pattern.
				format = format.Replace("g.", "g");
			}
		}

		// format year: "yyyy" -> "yy", "yy" -> "d2", "y" -> "d"
		int indexYear1 = format.IndexOf("yyyy"); int indexYear2 = -1; int indexYear3 = -1;
		// Only the longest year run is handled. "yyyy" wins over "yy", which wins over "y", and
		// only the first match is replaced.
		if(indexYear1 < 0)
		{
			indexYear2 = format.IndexOf("yy");
			if(indexYear2 < 0)
				indexYear3 = format.IndexOf("y");
		}

		#region support Emperor Era as unnormal format
		// 'E' is looked for only when no "yy" run was found, and it is used only when no other
		// year token matched.
		int indexADEE = -1;
		if(indexYear2 < 0)
			indexADEE = format.IndexOf("E");
		#endregion

		// format day of the week
		bool DoW = (indexEra >= 0 && format.Length > (indexEra+1) && format[indexEra+1] == 'g');

		// get reformatted string
		newText = format.Replace('g', ' ').Replace('y', ' ').Replace('E', ' ');

		// The 'g', 'y' and 'E' tokens are blanked to spaces first, so DateTime.ToString leaves
		// their positions and lengths as they are and the indexes found above stay valid. Without
		// a remaining date or time letter the text is not passed to ToString at all.
		if(newText.IndexOfAny(new char[]{'d','D','m','M','h','H','s','z'}) > -1)
		{
			// non-era formatting
			newText = inputDT.ToString(newText, this.m_culture);
		}

		// replace era string with appropriate symbol from EraInfo
		if(indexEra >= 0)
		{	// replace the first "g" or "g." before "y" characters
			if(DoW)	
			{
				// remove all previous g characters
				newText = newText.Remove(indexEra, eraCount);
				// insert actual era name
				newText = newText.Insert(indexEra, era.EraName);
			}
			else if(symbolEra)
			{
				// remove all previous g characters
				newText = newText.Remove(indexEra, eraCount);
				// insert actual symbol era name
				newText = newText.Insert(indexEra, era.SymbolEraName);
			}
			else
			{
				// remove the only one g character
				newText = newText.Remove(indexEra, 1);
				// insert actual abbreviated era
				newText = newText.Insert(indexEra, era.AbbreviatedEraName);
			}
		}

		// replace year
		if(indexYear1 >= 0) {	// "yyyy"
			// These index positions assume nothing before them changed length. An era name
			// inserted earlier in the pattern shifts the text, so a year after the era relies on
			// the era replacement keeping the same offset.
			newText = newText.Remove(indexYear1, 4);
			newText = newText.Insert(indexYear1, JpCal.GetYear(inputDT).ToString("d4"));
		}
		else if(indexYear2 >= 0) { // "yy"
			newText = newText.Remove(indexYear2, 2);
			newText = newText.Insert(indexYear2, JpCal.GetYear(inputDT).ToString("d2"));
		}
		else if(indexYear3 >= 0) { 
			newText = newText.Remove(indexYear3, 1);
			newText = newText.Insert(indexYear3, JpCal.GetYear(inputDT).ToString());
		}
		else if(indexADEE >= 0) {
			// Emperor Era format
			newText = newText.Remove(indexADEE, 1);
			int year = JpCal.GetYear(inputDT);
			// Year 1 of an era gets a fixed single-character string instead of a number; every
			// other year is padded to at least two digits, so year 5 gives "05".
			newText = newText.Insert(indexADEE, (year == 1) ? "\x5143" : year.ToString("d2"));
		}

		return( newText );
	}
}
#endregion JapaneseCalendarFormatter
