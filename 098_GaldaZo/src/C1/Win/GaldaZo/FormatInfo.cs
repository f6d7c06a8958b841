namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using Design = C1.Win.GaldaZo.Design;
	using C1.Win.GaldaZo.Localization;

	#region FormatInfoInheritConverter
	/// <summary>
	/// Shows the FormatInfoInheritFlags values in the designer with localized descriptions.
	/// </summary>
	internal class FormatInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FormatInfoInheritConverter"/> class.
		/// </summary>
		public FormatInfoInheritConverter() : base(typeof (FormatInfoInheritFlags), GaldaZoStrings.FormatInfoInheritFlagDescriptions) { }
	}
	#endregion
	
	#region FormatEventArgs
	/// <summary>
	/// Provides data for the FormatValue and FormatText events.
	/// </summary>
	public class FormatEventArgs : EventArgs
	{
		#region Fields
		private object _value;
		private FormatTargetEnum _target;
		private string _text;
		/// <summary>
		/// An empty message means that none was supplied, and Format then builds a default message
		/// from the value.
		/// </summary>
		private string _errMsg = "";
		private FormatInfo _fi;
		/// <summary>
		/// Starts as true, so a handler only has to set this when formatting fails.
		/// </summary>
		private bool _success=true;
		#endregion

		#region ct'or
		/// <summary>
		/// Initializes a new instance of the <see cref="FormatEventArgs"/> class.
		/// </summary>
		/// <param name="value">Value to be formatted.</param>
		/// <param name="target">Location at which the formatting takes place.</param>
		/// <param name="text">Formatted text.</param>
		/// <param name="fi">An <see cref="FormatInfo"/> object that contains formatting information.</param>
		internal FormatEventArgs(object value, FormatTargetEnum target, string text, FormatInfo fi)
		{
			_value = value;
			_target=target;
			_fi = fi;
			_text = text;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the value to be formatted.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets an enumerated value of the <see cref="FormatTargetEnum"/> indicating the location of the format error.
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
		/// Gets or sets the error message that marks the parse event as unsuccessful (ignored, if it is empty).
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return _errMsg;
			}
			set
			{
				_errMsg = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the parse or format event you handle has been successful.
		/// </summary>
		public bool Succeeded
		{
			get {return _success;}
			set {_success=value;}
		}
		#endregion
	}
	#endregion
	
	#region FormatInfo
	/// <summary>
	/// Defines format options.
	/// </summary>
	[TypeConverter(typeof(Design.GenericInheritConverter))]
	public class FormatInfo : MarshalByRefObject, IDisposable, IValidatorProvider
	{
		#region fields
		private FormatTypeEnum _formatType=FormatTypeEnum.DefaultFormat;
		private string _customFormat="";
		private string _nullText="";
		private bool _emptyAsNull=false;
		private bool _trimStart=false;
		private bool _trimEnd=true;
		private System.Windows.Forms.Control _ctrl;
		private UpdateValidator _veto;
		private FormatTargetEnum _target;
		private NumericEditHost _expInput;
		private FormatErrorHandler _formatErrorHandler;
		private FormatEventHandler2 _formatHandler;
		private FormatEventHandler2 _formattedHandler;
		private FormatInfoInheritFlags _var=FormatInfoInheritFlags.All;
		private CalendarType _calendarType;
		#endregion

		#region ctor
		/// <summary>
		/// Creates a new instance of the FormatInfo object.
		/// </summary>
		/// <param name="control">The parent input control.</param>
		/// <param name="target"><see cref="FormatTargetEnum"/> enumerated value that determines the location at which the formatting takes place.</param>
		/// <param name="formatError">Delegate for the FormatError event.</param>
		/// <param name="format">Delegate used to format the value if the format type is UseEvent.</param>
		/// <param name="formatted">Delegate called with the formatted text.</param>
		internal FormatInfo(System.Windows.Forms.Control control, FormatTargetEnum target, FormatErrorHandler formatError, FormatEventHandler2 format, FormatEventHandler2 formatted)
		{
			// The control must be a NumericEditHost, because every inherited getter and the
			// culture lookup go through it.
			if(!(control is NumericEditHost))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			_veto=FlagsConverter.NewUpdateValidator(this, "Inherit");
			_expInput=(NumericEditHost)control;
			_ctrl=control;
			_target=target;
			_formatErrorHandler=formatError;
			_formatHandler=format;
			_formattedHandler=formatted;
		}
		#endregion

		#region IDisposable members
		/// <summary>
		/// There is nothing to release, and the method is present only to satisfy the interface.
		/// </summary>
		void IDisposable.Dispose()
		{}
		#endregion

		#region IValidatorProvider members
		UpdateValidator IValidatorProvider.GetValidator(string propertyName)
		{
			return _veto;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets whether inherited properties have been inherited from parent control.
		/// </summary>
		[C1Description("FormatInfo.Inherit", "Manages inheritance of the FormatInfo properties from the host control properties.")]
		[Localizable(true)]
		[DefaultValue(FormatInfoInheritFlags.All)]
		[ParenthesizePropertyName(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		public FormatInfoInheritFlags Inherit
		{
			get
			{
				return _var;
			}
			set
			{
				// The validator decides whether the change is applied; only an applied change
				// notifies the host.
				if (_veto.IsValueChanged(_var, value))
				{
					_var = value;
					_expInput.InheritFlagsChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize 'Inherit'.
		/// </summary>
		/// <returns>true if 'Inherit' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeInherit()
		{
			// Inherit is serialized whenever it differs from All, so a partly inherited mask is
			// written.
			return _var != FormatInfoInheritFlags.All;
		}

		/// <summary>
		/// Resets the 'Inherit' option to its default value.
		/// </summary>
		protected void ResetInherit()
		{
			_var = FormatInfoInheritFlags.All;
		}

		/// <summary>
		/// Gets or sets an enumerated value, which determines the format that will be applied to the control display.
		/// </summary>
		[C1Description("FormatInfo.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		[TypeConverter(typeof(Design.FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public FormatTypeEnum FormatType
		{
			get 
			{
				// While the inherit bit is set, the host value wins over the stored field.
				if ((_var & FormatInfoInheritFlags.FormatType) != 0)
					return _expInput.GetInheritedFormatType();
				return _formatType;
			}
			set 
			{
				_formatType=value;
				// Any assignment, even of the current value, clears the inherit bit so the local
				// value is used from then on.
				_var &= ~FormatInfoInheritFlags.FormatType;
				_expInput.InheritFlagsChanged();
			}
		}

		/// <summary>
		/// Determines whether to serialize 'FormatType'.
		/// </summary>
		/// <returns>true if 'FormatType' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeFormatType()
		{
			return (_var & FormatInfoInheritFlags.FormatType) == 0 && _formatType !=FormatTypeEnum.DefaultFormat;
		}

		/// <summary>
		/// Resets the 'FormatType' option to its default value.
		/// </summary>
		protected void ResetFormatType()
		{
			_formatType=FormatTypeEnum.DefaultFormat;
			_var |= FormatInfoInheritFlags.FormatType;
		}


		/// <summary>
		/// Gets or sets the calendar, used to format date.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CalendarType", "Calendar, used to format date.")]
		[Localizable(true)]
		[Editor(typeof(Design.CalendarTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CalendarType CalendarType
		{
			get 
			{
				if ((_var & FormatInfoInheritFlags.CalendarType) != 0)
					return _expInput.GetInheritedCalendarType();
				return _calendarType;
			}
			set 
			{
				_calendarType = value;
                _var &= ~FormatInfoInheritFlags.CalendarType;
				_expInput.InheritFlagsChanged();
			}
		}

		/// <summary>
		/// Determines whether to serialize 'CalendarType'.
		/// </summary>
		/// <returns>true if 'CalendarType' have to be serialized; otherwise false.</returns>
		protected internal bool ShouldSerializeCalendarType()
		{
			return (_var & FormatInfoInheritFlags.CalendarType) == 0 && _calendarType != CalendarType.Default;
		}

		/// <summary>
		/// Resets the 'CalendarType' option to its default value.
		/// </summary>
		protected internal void ResetCalendarType()
		{
			_calendarType=CalendarType.Default;
            _var |= FormatInfoInheritFlags.CalendarType;
		}

		/// <summary>
		/// Gets or sets a custom format specifier used if the <see cref="FormatInfo.FormatType"/>is set to <see cref="FormatTypeEnum.CustomFormat"/>.
		/// </summary>
		[C1Description("FormatInfo.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string CustomFormat
		{
			get {
				if((_var & FormatInfoInheritFlags.CustomFormat) != 0)
					return _expInput.GetInheritedCustomFormat();
				return _customFormat;
			}
			set 
			{
				_customFormat=value==null?"":value;
				_var &= ~FormatInfoInheritFlags.CustomFormat;
				_expInput.InheritFlagsChanged();
			}
		}
		/// <summary>
		/// Determines whether to serialize 'CustomFormat'.
		/// </summary>
		/// <returns>true if 'CustomFormat' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeCustomFormat()
		{
			return (_var & FormatInfoInheritFlags.CustomFormat) == 0 && !StringHelper.IsEmptyString(_customFormat);
		}
		/// <summary>
		/// Resets the 'CustomFormat' option to its default value.
		/// </summary>
		protected void ResetCustomFormat()
		{
			_customFormat="";
			_var |= FormatInfoInheritFlags.CustomFormat;
		}

		/// <summary>
		/// Gets or sets the string representing a DbNull value.
		/// </summary>
		[C1Description("FormatInfo.NullText", "String representing a DbNull value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string NullText
		{
			get 
			{
				if((_var & FormatInfoInheritFlags.NullText) != 0)
					return _expInput.GetInheritedNullText();
				return _nullText;
			}
			set 
			{
				_nullText= value==null?"":value;
				_var &= ~FormatInfoInheritFlags.NullText;
				_expInput.InheritFlagsChanged();
			}
		}
		
		/// <summary>
		/// Determines whether to serialize 'NullText'.
		/// </summary>
		/// <returns>true if 'NullText' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeNullText()
		{
			return (_var & FormatInfoInheritFlags.NullText) == 0 && _nullText.Length != 0;
		}

		/// <summary>
		/// Resets the 'NullText' option to its default value.
		/// </summary>
		protected void ResetNullText()
		{
			_nullText="";
			_var |= FormatInfoInheritFlags.NullText;
		}

		/// <summary>
		/// Gets or sets a Boolean value that indicates whether empty strings are interpreted as null values (DbNull).
		/// </summary>
		[C1Description("FormatInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool EmptyAsNull
		{
			get 
			{
				if((_var & FormatInfoInheritFlags.EmptyAsNull) != 0)
					return _expInput.GetInheritedEmptyAsNull();
				return _emptyAsNull;
			}
			set 
			{
				_emptyAsNull=value;
				_var &= ~FormatInfoInheritFlags.EmptyAsNull;
				_expInput.InheritFlagsChanged();
			}
		}
		/// <summary>
		/// Determines whether to serialize 'EmptyAsNull'.
		/// </summary>
		/// <returns>true if 'EmptyAsNull' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeEmptyAsNull()
		{
			// The default compared against is the host value, so a property is serialized only
			// when it differs from the host.
			return (_var & FormatInfoInheritFlags.EmptyAsNull) == 0 && _emptyAsNull != _expInput.GetInheritedEmptyAsNull();
		}
		/// <summary>
		/// Resets the 'EmptyAsNull' option to its default value.
		/// </summary>
		protected void ResetEmptyAsNull()
		{
			// The reset copies the current host value into the field and turns inheritance back
			// on.
			_emptyAsNull=_expInput.GetInheritedEmptyAsNull();
			_var |= FormatInfoInheritFlags.EmptyAsNull;
		}

		/// <summary>
		/// Determines whether the leading spaces are removed.
		/// </summary>
		[C1Description("FormatInfo.TrimStart", "If True, leading spaces are removed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimStart
		{
			get 
			{
				if((_var & FormatInfoInheritFlags.TrimStart) != 0)
					return _expInput.GetInheritedTrimStart();
				return _trimStart;
			}
			set 
			{
				_trimStart=value;
				_var &= ~FormatInfoInheritFlags.TrimStart;
				_expInput.InheritFlagsChanged();
			}
		}
		/// <summary>
		/// Determines whether to serialize 'TrimStart'.
		/// </summary>
		/// <returns>true if 'TrimStart' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeTrimStart()
		{
			return (_var & FormatInfoInheritFlags.TrimStart) == 0 && _trimStart != _expInput.GetInheritedTrimStart();
		}
		/// <summary>
		/// Resets the 'TrimStart' option to its default value.
		/// </summary>
		protected void ResetTrimStart()
		{
			_trimStart=_expInput.GetInheritedTrimStart();
			_var |= FormatInfoInheritFlags.TrimStart;
		}

		/// <summary>
		/// Determines whether the trailing spaces are removed.
		/// </summary>
		[C1Description("FormatInfo.TrimEnd", "If True, trailing spaces are removed.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimEnd
		{
			get
			{
				if((_var & FormatInfoInheritFlags.TrimEnd) != 0)
					return _expInput.GetInheritedTrimEnd();
				return _trimEnd;
			}
			set
			{
				_trimEnd=value;
				_var &= ~FormatInfoInheritFlags.TrimEnd;
				_expInput.InheritFlagsChanged();
			}
		}
		/// <summary>
		/// Determines whether to serialize 'TrimEnd'.
		/// </summary>
		/// <returns>true if 'TrimEnd' have to be serialized; otherwise false.</returns>
		protected bool ShouldSerializeTrimEnd()
		{
			return (_var & FormatInfoInheritFlags.TrimEnd) == 0 && _trimEnd != _expInput.GetInheritedTrimEnd();
		}
		/// <summary>
		/// Resets the 'TrimEnd' option to its default value.
		/// </summary>
		protected void ResetTrimEnd()
		{
			_trimEnd=_expInput.GetInheritedTrimEnd();
			_var |= FormatInfoInheritFlags.TrimEnd;
		}

		/// <summary>
		/// Gets an applicable Type for the current <see cref="FormatInfo.FormatType"/> property.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TypeRestrictionEnum TypeRestriction
		{
			get 
			{
				return _expInput.GetInheritedTypeRestriction();
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Resets the all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Assigning through the property setter goes through the validator and notifies the
			// host, whereas the remaining fields are set directly.
			Inherit = FormatInfoInheritFlags.All;
			_customFormat="";
			_formatType=FormatTypeEnum.DefaultFormat;			
			_nullText="";
			_emptyAsNull=false;
			_trimStart=false;
			_trimEnd=true;
		}


		/// <summary>
		/// Returns a string value to be displayed by a control according to a format specified by the user.
		/// </summary>
		/// <param name="value">A object value to be displayed by a control.</param>
		/// <returns>A string value to be displayed by a control if it is successfully formatted, or a string parameter <paramref name="value"/> otherwise.</returns>
		public string Format(object value)
		{
			string retVal=null;

			MaskInfo mi=_expInput.GetMaskInfo();
			// Processing is turned back on at the start of each call, because OnFormatError
			// suspends it.
			mi.SuspendProcessing=false;
			if(StringHelper.IsDbNull(value))
				retVal=NullText;
			else
			{
				#region UseEvent
				if(FormatType==FormatTypeEnum.UseEvent)
				{
					FormatEventArgs e = new FormatEventArgs(value, _target, "", this);
					try
					{
						// A handler that throws and a handler that sets Succeeded to false are
						// both routed to OnFormatError.
						_formatHandler(e);
					}
					catch(Exception ex)
					{
						return OnFormatError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, mi);
					}
					if(!e.Succeeded) 
					{
						if(StringHelper.IsEmptyString(e.ErrorMessage)) 
						{
							// If the handler gives no message, one is built from the value's text.
							e.ErrorMessage = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errFormattingError, value.ToString());				
						}
						return OnFormatError(value, GaldaZoStrings.strIncorrectFormat, e.ErrorMessage, mi);
					}
					retVal=e.Text;
				}
				#endregion
				else
				{
					try
					{
						retVal=Format(value, FormatType, _expInput.GetCulture());
					}
					catch(Exception ex)
					{
						return OnFormatError(value, GaldaZoStrings.strIncorrectFormat, ex.Message, mi);
					}
				}

				// The text is trimmed before the empty check, so an all-space result also counts
				// as empty.
				retVal=StringHelper.FormatString(retVal, TrimStart, TrimEnd);
				if(EmptyAsNull && StringHelper.IsEmptyString(retVal))
					retVal=NullText;
				else
				{
					try
					{
						// The mask is applied last, and only to text that is not NullText.
						retVal=mi.FormatStoredContent(retVal);
					}
					catch(Exception ex) 
					{
						return OnFormatError(value, retVal, ex.Message, mi);
					}
				}
			}
			// The provider message is cleared after a successful format, unless the host reports
			// an internal error of its own.
			if(!_expInput.HasInternalError())
			{
				ErrorProvider ep = _expInput.GetErrorProvider();
				if(ep!=null && !StringHelper.IsEmptyString(ep.GetError(_ctrl)))
					ep.SetError(_ctrl, "");
			}
			// The formatted handler runs only on success; error paths return early without calling
			// it.
			_formattedHandler(new FormatEventArgs(value, _target, retVal, this));
			return retVal;
		}

		/// <summary>
		/// Returns a string value to be displayed by a control according to a format specified by the user.
		/// </summary>
		/// <param name="value">A value to be displayed by a control.</param>
		/// <param name="formatType"><see cref="FormatTypeEnum"/> enumerated value that specifies a format type.</param>
		/// <param name="culture">The System.Globalization.CultureInfo object that specifies formatting conventions.</param>
		/// <returns>A string value to be displayed by a control according if it is successfully formatted, or a string parameter <paramref name="value"/> otherwise.</returns>
		public string Format(object value, FormatTypeEnum formatType, CultureInfo culture)
		{
			// A lone minus sign passes through unchanged, so partly typed negative input survives
			// formatting.
			if(value is string && ((string)value)=="-")
				return "-";
			if (StringHelper.IsDbNull(value))
				return NullText;
			switch (formatType)
			{
					#region DefaultFormat
				case FormatTypeEnum.DefaultFormat:
                    // Under the Japanese calendar a DateTime is shown with its era, in the form
                    // "gg y/M/d H:mm:ss".
                    if (value is DateTime && this.CalendarType == CalendarType.JapaneseCalendar)
                    {
                        EraDateFormatter culturex = new EraDateFormatter(culture);
                        return culturex.Format("gg y/M/d H:mm:ss", value, culturex);
                    }
                    if (value is IFormattable)
						return ((IFormattable)value).ToString((string)null, culture);
                    return FormatValueToString(value, culture);
                    #endregion

					#region CustomFormat
				case FormatTypeEnum.CustomFormat:
					string format=CustomFormat;
					if(!StringHelper.IsEmptyString(format)) 
					{
						// For a bool, a format like "Yes|No" gives the part before '|' for true
						// and the part after it for false, so true shows "Yes". Without a '|', the
						// whole string is used as a normal format.
						if (value is bool)
						{
							int boolNdx=format.IndexOf('|');
							if(boolNdx!=-1)
							{
								if((bool)value)
									return format.Substring(0, boolNdx);
								return format.Substring(boolNdx+1);
							}
						}
						else if(value is DateTime)
						{
							// For a DateTime, only the part before '|' is used as the format.
							int dateNdx=format.IndexOf('|');
							if(dateNdx!=-1)
								format=format.Substring(0, dateNdx);
							// The era formatter is used only when the host's calendar is a
							// JapaneseCalendarEx; otherwise a normal DateTime format applies.
							if(this._expInput.GetInheritedCalendar() is C1.Globalization.JapaneseCalendarEx)
							{
								EraDateFormatter culturex = new EraDateFormatter(culture);
								return culturex.Format(format, value, culturex);
							}
						}
					}
					// An empty custom format also lands here, and it formats the same way as the
					// default format.
					if (value is IFormattable)
						return ((IFormattable)value).ToString(format, culture);
					return FormatValueToString(value, culture);
                    #endregion

					#region Numeric
				case FormatTypeEnum.Currency:
					return FormatNumeric(value, culture, "c");

				case FormatTypeEnum.FixedPoint:
					return FormatNumeric(value, culture, "f");

				case FormatTypeEnum.StandardNumber:
					return FormatNumeric(value, culture, "n");

				case FormatTypeEnum.Percent:
					return FormatNumeric(value, culture, "p");

				case FormatTypeEnum.GeneralNumber:
					return FormatDouble(value, culture, "g");

				case FormatTypeEnum.Scientific:
					return FormatDouble(value, culture, "e");

				case FormatTypeEnum.RoundTrip:
					return FormatDouble(value, culture, "r");

				case FormatTypeEnum.Integer:
					return FormatInt64(value, culture, "d");

				case FormatTypeEnum.Hexadecimal:
					return FormatInt64(value, culture, "X");
                    #endregion

					#region Boolean
				case FormatTypeEnum.YesNo:
					if (!Convert.ToBoolean(value, culture))
						return GaldaZoStrings.strFormatYesNo_No;				
					return GaldaZoStrings.strFormatYesNo_Yes;

				case FormatTypeEnum.TrueFalse:
					if (!Convert.ToBoolean(value, culture))
						return bool.FalseString;					
					return bool.TrueString;

				case FormatTypeEnum.OnOff:
					if (!Convert.ToBoolean(value, culture))
						return GaldaZoStrings.strFormatOnOff_Off;
					return GaldaZoStrings.strFormatOnOff_On;
                    #endregion

					#region DateTime
				case FormatTypeEnum.GeneralDate:
					return FormatDateTime(value, culture, "g");

				case FormatTypeEnum.LongDate:
					return FormatDateTime(value, culture, "D");

				case FormatTypeEnum.MediumDate:
					// Fixed patterns such as this one still use the culture's month names and
					// AM/PM designators.
					return FormatDateTime(value, culture, "dd-MMM-yy");

				case FormatTypeEnum.ShortDate:
					return FormatDateTime(value, culture, "d");

				case FormatTypeEnum.LongTime:
					return FormatDateTime(value, culture, "T");

				case FormatTypeEnum.MediumTime:
					return FormatDateTime(value, culture, "hh:mm tt");

				case FormatTypeEnum.ShortTime:
					return FormatDateTime(value, culture, "t");	
				
				case FormatTypeEnum.LongDateShortTime:
					return FormatDateTime(value, culture, "f");	
				
				case FormatTypeEnum.LongDateLongTime:
					return FormatDateTime(value, culture, "F");	
				
				case FormatTypeEnum.ShortDateShortTime:
					return FormatDateTime(value, culture, "g");	
				
				case FormatTypeEnum.ShortDateLongTime:
					return FormatDateTime(value, culture, "G");	
				
				case FormatTypeEnum.MonthAndDay:
					return FormatDateTime(value, culture, "m");	
				
				case FormatTypeEnum.DateAndTimeGMT:
					return FormatDateTime(value, culture, "r");	
				
				case FormatTypeEnum.DateTimeSortable:
					return FormatDateTime(value, culture, "s");	
				
				case FormatTypeEnum.GMTSortable:
					return FormatDateTime(value, culture, "u");	
				
				case FormatTypeEnum.LongDateTimeGMT:
					return FormatDateTime(value, culture, "U");	
				
				case FormatTypeEnum.YearAndMonth:
					return FormatDateTime(value, culture, "y");	
                    #endregion

				default:
					// A format type not listed here yields an empty string rather than an error.
					return "";
			}
		}
		#endregion

		#region internal
		/// <summary>
		/// Handlers may change the text and the message; the returned text is what the control
		/// shows.
		/// </summary>
		private string OnFormatError(object value, string text, string errMsg, MaskInfo mi)
		{
			FormatErrorEventArgs e=new FormatErrorEventArgs(value, _target, text, this, errMsg);
			_formatErrorHandler(e);
			
			if(e.ErrorMessage == null) e.ErrorMessage = "";

			// Mask processing is suspended so that the error text is not forced through the mask.
			mi.SuspendProcessing=true;

			ErrorProvider ep = _expInput.GetErrorProvider();
			// The provider is updated only when its message differs, and an empty message clears
			// it.
			if(ep!=null && !object.Equals(e.ErrorMessage, ep.GetError(_ctrl)))
				ep.SetError(_ctrl, e.ErrorMessage);

			return e.Text;
		}

		/// <summary>
		/// IFormattable values use their own formatting; other IConvertible values are first
		/// converted to decimal, then formatted.
		/// </summary>
		private string FormatNumeric(object value, CultureInfo culture, string format)
		{
			if (value is IFormattable)
				return ((IFormattable)value).ToString(format, culture);
			if (value is IConvertible)
				return Convert.ToDecimal(value, culture).ToString(format, culture);
			return FormatValueToString(value, culture);
		}

		private string FormatDouble(object value, CultureInfo culture, string format)
		{
			if (value is IFormattable)
				return ((IFormattable)value).ToString(format, culture);
			if (value is IConvertible)
				return Convert.ToDouble(value, culture).ToString(format, culture);
			return FormatValueToString(value, culture);
		}

		private string FormatInt64(object value, CultureInfo culture, string format)
		{
			if (value is IFormattable)
				return ((IFormattable)value).ToString(format, culture);
			if (value is IConvertible)
				return Convert.ToInt64(value, culture).ToString(format, culture);
			return FormatValueToString(value, culture);
		}

		/// <summary>
		/// Only DateTime is formatted directly; a DateTimeOffset, for example, is converted to
		/// DateTime first.
		/// </summary>
		private string FormatDateTime(object value, CultureInfo culture, string format)
		{
			if (value is DateTime)
				return ((DateTime)value).ToString(format, culture);
			if (value is IConvertible)
				return Convert.ToDateTime(value, culture).ToString(format, culture);
			return FormatValueToString(value, culture);
		}
		
		private string FormatValueToString(object value, CultureInfo culture)
		{
			// A null value here would throw, but the callers have already filtered DbNull.
			TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
            if (tc == null)
                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errNoTypeConverter, value.GetType()));
			return tc.ConvertToString(null, culture, value);
		}

		internal Control HostControl
		{
			get {return _ctrl;}
		}
		#endregion
	}
	#endregion
}
