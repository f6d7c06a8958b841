/*
 * Holds the text-parsing settings of a host control and turns entered text into a value of a
 * requested type. The control given to the constructor must implement IInputBehavior; it supplies
 * the culture, the type restriction and the value of every inheritable setting whose bit is set in
 * the Inherit flags. Parse is the entry point: it checks for the null text, trims, then either
 * hands the text to the parse event handler or picks a conversion from the destination type and
 * FormatType, using the ParseFixed, ParseFloat, ParseInteger, ParseBoolean and ParseDateTime
 * helpers. A failed conversion is reported through ErrorInfo and a false result, while a
 * destination and format pair with no conversion throws a FormatException. The
 * ICustomTypeDescriptor and IComparerProvider members let a property grid hide NumberStyle or
 * DateTimeStyle by restriction and check flag changes through validators.
 */
using System;
using System.ComponentModel;
using System.Reflection;
namespace C1.Win.GaldaZo
{
	#region ** class ParseInfo
	/// <summary>
	/// Information about how to handle text parsing of the <see cref="C1.Win.GaldaZo.GaldaZo"/>.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class ParseInfo : System.MarshalByRefObject, System.IDisposable, System.ComponentModel.ICustomTypeDescriptor, IComparerProvider
	{
		#region ** fields
		/// <summary>
		/// Built in the constructor for every instance; the Inherit setter asks it before storing
		/// new flags.
		/// </summary>
		private IValueComparer _inheritValidator;
		/// <summary>
		/// Null when the control was DateTime-restricted at construction; the NumberStyle setter
		/// then stores any value.
		/// </summary>
		private IValueComparer _numberStyleValidator;
		/// <summary>
		/// Null when the control was Numbers-restricted at construction; the DateTimeStyle setter
		/// then stores any value.
		/// </summary>
		private IValueComparer _dateTimeStyleValidator;
		//
		private ParseInfoInheritFlags		_inheritFlags = ParseInfoInheritFlags.All;
		//
		private bool						_caseSensitive;
		/// <summary>
		/// NumberStyle and DateTimeStyle have no inherit bit, so their getters always return these
		/// fields.
		/// </summary>
		private NumberStyleFlags			_numberStyle = NumberStyleFlags.Any;
		/// <summary>
		/// The string fields are never null: the setters map null to an empty string and the resets
		/// store an empty string.
		/// </summary>
		private string						_customFormat = "";
		private DateTimeStyleFlags			_dateTimeStyle = DateTimeStyleFlags.AllowWhiteSpaces;
		private string						_errorMessage = "";
		/// <summary>
		/// Each inheritable backing value here and _caseSensitive above is used only while its bit
		/// in _inheritFlags is clear; with the bit set the getter asks _control instead, and the
		/// stored value is ignored but kept.
		/// </summary>
		private FormatTypeEnum				_formatType;
		private string						_nullText = "";
		private bool						_emptyAsNull;
		private bool						_trimStart;
		/// <summary>
		/// Starts as true, unlike the other booleans, and Reset restores that.
		/// </summary>
		private bool						_trimEnd = true;
		//
		private IInputBehavior _control;
		/// <summary>
		/// _parse is called only for the UseEvent format type; _afterParse runs after every
		/// successful parse, including one whose result is DBNull.
		/// </summary>
		private ParseHandler _parse;
		private ParseHandler _afterParse;
		#endregion
		#region ** constructor
		/// <summary>
		/// Every inherited getter and Parse call through the control, so it must implement
		/// IInputBehavior; parse and afterParse are stored for Parse.
		/// </summary>
		internal ParseInfo(System.Windows.Forms.Control control, ParseHandler parse, ParseHandler afterParse)
		{
			// A control of the wrong kind is refused at once with an ArgumentException naming the
			// control parameter.
			if (!(control is IInputBehavior))
			{
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}
			_control = (IInputBehavior)control;
			// The restriction is read once here, so which validators exist is fixed at
			// construction, while FilterProperties and TypeRestriction read it again on every
			// call.
			TypeRestrictionEnum tr = _control.GetRestrictionType();
			_inheritValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			if (tr != TypeRestrictionEnum.DateTime)
				_numberStyleValidator = FlagsConverter.NewUpdateValidator(this, "NumberStyle");
			if (tr != TypeRestrictionEnum.Numbers)
				_dateTimeStyleValidator = FlagsConverter.NewUpdateValidator(this, "DateTimeStyle");
			_parse = parse;
			_afterParse = afterParse;
		}
		#endregion
		#region ** IDisposable
		/// <summary>
		/// Releases nothing: the body is empty and the references to the control and handlers
		/// remain.
		/// </summary>
		void System.IDisposable.Dispose()
		{
		}
		#endregion
		#region ** IComparerProvider

		/// <summary>
		/// Maps a property name to a validator built in the constructor; unknown names, and a style
		/// whose validator was not created, give null.
		/// </summary>
		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			switch (propertyName)
			{
				case "Inherit": return _inheritValidator;
				case "NumberStyle": return _numberStyleValidator;
				case "DateTimeStyle": return _dateTimeStyleValidator;
			}
			return null;
		}

		#endregion
		#region ** ICustomTypeDescriptor
		/// <summary>
		/// Each ICustomTypeDescriptor member forwards to TypeDescriptor with noCustomTypeDesc set
		/// to true, so TypeDescriptor uses the class's own metadata instead of calling back into
		/// this descriptor and recursing.
		/// </summary>
		System.ComponentModel.AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
		}
		string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
		}
		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
		}
		System.ComponentModel.TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
		}
		System.ComponentModel.EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
		}
		System.ComponentModel.PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
		}
		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
		}
		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
		}
		System.ComponentModel.EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
		}
		/// <summary>
		/// Returns the original collection unchanged for an unrestricted control; otherwise copies
		/// every descriptor except one. A Numbers restriction drops DateTimeStyle and any other
		/// restriction drops NumberStyle, so a DateTime control shows only DateTimeStyle.
		/// </summary>
		System.ComponentModel.PropertyDescriptorCollection FilterProperties(System.ComponentModel.PropertyDescriptorCollection origProperties)
		{
			TypeRestrictionEnum tr = _control.GetRestrictionType();
			if (tr == TypeRestrictionEnum.None)
				return origProperties;
			string removePropName;
			if (tr == TypeRestrictionEnum.Numbers)
				removePropName = "DateTimeStyle";
			else
				removePropName = "NumberStyle";
            // The final count is not known until the loop ends, so descriptors are gathered in a
            // list and then copied into an array of exact size for the collection constructor.
            System.Collections.ArrayList list = new System.Collections.ArrayList(origProperties.Count);
			foreach (System.ComponentModel.PropertyDescriptor pd in origProperties)
				if (pd.Name != removePropName) list.Add(pd);
            System.ComponentModel.PropertyDescriptor[] newArr = new System.ComponentModel.PropertyDescriptor[list.Count];
			list.CopyTo(newArr, 0);
			return new System.ComponentModel.PropertyDescriptorCollection(newArr);
		}
		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			return FilterProperties(System.ComponentModel.TypeDescriptor.GetProperties(this, true));
		}
		/// <summary>
		/// The attributes argument is not passed on; this overload returns the same filtered set as
		/// the parameterless one.
		/// </summary>
		System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return FilterProperties(System.ComponentModel.TypeDescriptor.GetProperties(this, true));
		}
		/// <summary>
		/// Property values are read and written on this instance itself.
		/// </summary>
		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
		{
			return this;
		}
		#endregion
		#region ** properties
		#region Inherit
		//
		/// <summary>
		/// Manages inheritance of the ParseInfo properties from the host control properties.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.Inherit", "Manages inheritance of the ParseInfo properties from the host control properties.")]
        [DefaultValue(ParseInfoInheritFlags.All)]
        [ParenthesizePropertyName(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
		[Browsable(false)]
		public ParseInfoInheritFlags Inherit
		{
			// Each bit of the flags marks one property as taken from the host control; All, the
			// default, makes every such getter ask _control.
			get
			{
				return _inheritFlags;
			}
			set 
			{
				// The new flags are stored only if the validator's Compare accepts the change from
				// the current flags; otherwise the assignment is dropped without notice.
				if (_inheritValidator.Compare(_inheritFlags, value))
					_inheritFlags = value;
			}
		}
		#endregion
		#region CaseSensitive
		/// <summary>
		/// True if string comparisons are case-sensitive; otherwise, False.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public bool CaseSensitive
		{
			// While the CaseSensitive bit is set the value comes from _control.IsReadOnlyMode()
			// rather than _caseSensitive; IsTextDbNull and TryParseBooleanPair read this getter to
			// choose IgnoreCase.
			get
			{
				if ((_inheritFlags & ParseInfoInheritFlags.CaseSensitive) == 0)
					return _caseSensitive;
				else
					return _control.IsReadOnlyMode();
			}
			set
			{
				_caseSensitive = value;
				// Assigning clears the inherit bit, so the assigned value wins from then on even
				// if it equals the control's value; only ResetCaseSensitive, Reset or the Inherit
				// property set the bit again.
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.CaseSensitive);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeCaseSensitive()
		{
			// Serializes only an own value that differs from what the control would supply now, so
			// an own value equal to the control's is not written even though the bit is clear.
			return ((_inheritFlags & ParseInfoInheritFlags.CaseSensitive) == 0) && (_caseSensitive != _control.IsReadOnlyMode());
		}
		/// <exclude/> Exclude from documentation
		protected void ResetCaseSensitive()
		{
			// Copies the control's current value into the field before setting the bit, so
			// clearing the bit later through Inherit keeps that value.
			_caseSensitive = _control.IsReadOnlyMode();
			_inheritFlags |= ParseInfoInheritFlags.CaseSensitive;
		}
		#endregion
		#region FormatType
		//
		/// <summary>
		/// The format used for parsing.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.FormatType", "The format used for parsing.")]
		[System.ComponentModel.TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public FormatTypeEnum FormatType
		{
			get
			{
				// Taken from _control.GetFormatType() while the bit is set; Parse reads this
				// property once per call to choose its conversion.
				if ((_inheritFlags & ParseInfoInheritFlags.FormatType) == 0)
					return _formatType;
				else
					return _control.GetFormatType();
			}
			set
			{
				_formatType = value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.FormatType);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeFormatType()
		{
			// Unlike CaseSensitive, the default compared against is the constant DefaultFormat,
			// not the control's format.
			return ((_inheritFlags & ParseInfoInheritFlags.FormatType) == 0) && (_formatType != FormatTypeEnum.DefaultFormat);
		}
		/// <exclude/> Exclude from documentation
		protected void ResetFormatType()
		{
			_formatType = FormatTypeEnum.DefaultFormat;
			_inheritFlags |= ParseInfoInheritFlags.FormatType;
		}
		#endregion
		#region CustomFormat
		/// <summary>
		/// Custom format specifier (in parsing used for DateTime and Boolean types only).
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.CustomFormat", "Custom format specifier (in parsing used for DateTime and Boolean types only).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public string CustomFormat
		{
			get
			{
				// With the CustomFormat bit set, the text comes from _control.GetEditText(). Parse
				// uses it for Boolean, as true and false words split at the first '|', and for
				// DateTime, as patterns split at every '|'.
				if ((_inheritFlags & ParseInfoInheritFlags.CustomFormat) == 0)
					return _customFormat;
				else
					return _control.GetEditText();
			}
			set
			{
				// Storing an empty string for null lets later IndexOf and Split calls on this
				// value run without a null check.
				_customFormat = (value == null) ? "" : value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.CustomFormat);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeCustomFormat()
		{
			// Any own non-empty text is serialized, even one equal to the control's text.
			return ((_inheritFlags & ParseInfoInheritFlags.CustomFormat) == 0) && (TextHelper.IsNullOrEmptyString(_customFormat) == false);
		}
		/// <exclude/> Exclude from documentation
		protected void ResetCustomFormat()
		{
			_customFormat = "";
			_inheritFlags |= ParseInfoInheritFlags.CustomFormat;
		}
		#endregion
		#region NullText
		/// <summary>
		/// The string representing DbNull value.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.NullText", "The string representing DbNull value.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public string NullText
		{
			get
			{
				// With the NullText bit set, the text comes from _control.GetDisplayText();
				// IsTextDbNull compares input against this value to detect DBNull.
				if ((_inheritFlags & ParseInfoInheritFlags.NullText) == 0)
					return _nullText;
				else
					return _control.GetDisplayText();
			}
			set
			{
				_nullText = (value == null) ? "" : value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.NullText);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeNullText()
		{
			// Length can be read directly because the field starts empty and the setter,
			// ResetNullText and Reset never store null.
			return ((_inheritFlags & ParseInfoInheritFlags.NullText) == 0) && (_nullText.Length != 0);
		}
		/// <exclude/> Exclude from documentation
		protected void ResetNullText()
		{
			_nullText = "";
			_inheritFlags |= ParseInfoInheritFlags.NullText;
		}
		#endregion
		#region EmptyAsNull
		/// <summary>
		/// If True, empty strings are interpreted as null values (DbNull).
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public bool EmptyAsNull
		{
			get
			{
				// Taken from _control.IsAllowNull() while the bit is set; IsTextDbNull honours it
				// only when NullText is empty as well.
				if ((_inheritFlags & ParseInfoInheritFlags.EmptyAsNull) == 0)
					return _emptyAsNull;
				else
					return _control.IsAllowNull();
			}
			set
			{
				_emptyAsNull = value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.EmptyAsNull);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeEmptyAsNull()
		{
			// Compared against the control's current IsAllowNull(), so an own value equal to it is
			// not written.
			return ((_inheritFlags & ParseInfoInheritFlags.EmptyAsNull) == 0) && (_emptyAsNull != _control.IsAllowNull());
		}
		/// <exclude/> Exclude from documentation
		protected void ResetEmptyAsNull()
		{
			_emptyAsNull = _control.IsAllowNull();
			_inheritFlags |= ParseInfoInheritFlags.EmptyAsNull;
		}
		#endregion
		#region ErrorMessage
		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public string ErrorMessage
		{
			get
			{
				// With the ErrorMessage bit set, the text comes from _control.GetNullText().
				if ((_inheritFlags & ParseInfoInheritFlags.ErrorMessage) == 0)
					return _errorMessage;
				else
					return _control.GetNullText();
			}
			set
			{
				_errorMessage = (value == null) ? "" : value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.ErrorMessage);
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeErrorMessage()
		{
			// Serialized like CustomFormat: any own non-empty text counts.
			return ((_inheritFlags & ParseInfoInheritFlags.ErrorMessage) == 0) && (TextHelper.IsNullOrEmptyString(_errorMessage) == false);
		}
		/// <exclude/> Exclude from documentation
		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			_inheritFlags |= ParseInfoInheritFlags.ErrorMessage;
		}
		#endregion
		#region TrimStart
		/// <summary>
		/// If True, leading spaces are removed before parsing.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.TrimStart", "If True, leading spaces are removed before parsing.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public bool TrimStart
		{
			get
			{
				// Taken from _control.IsMultiline() while the bit is set; read by IsTextDbNull and
				// Parse when trimming input.
				if ((_inheritFlags & ParseInfoInheritFlags.TrimStart) == 0)
					return _trimStart;
				else
					return _control.IsMultiline();
			}
			set
			{
				_trimStart = value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.TrimStart);
				//ensures text re-parsing (if we are called in ParseText)
				_control.Validate();
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeTrimStart()
		{
			return ((_inheritFlags & ParseInfoInheritFlags.TrimStart) == 0) && (_trimStart != _control.IsMultiline());
		}
		/// <exclude/> Exclude from documentation
		protected void ResetTrimStart()
		{
			// Copies the control's current multiline state into the field before the bit is set
			// again.
			_trimStart = _control.IsMultiline();
			_inheritFlags |= ParseInfoInheritFlags.TrimStart;
		}
		#endregion
		#region TrimEnd
		/// <summary>
		/// If True, trailing spaces are removed before parsing.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.TrimEnd", "If True, trailing spaces are removed before parsing.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public bool TrimEnd
		{
			get
			{
				// Taken from _control.IsSelectable() while the bit is set; the own value defaults
				// to true but is not consulted until the bit is cleared.
				if ((_inheritFlags & ParseInfoInheritFlags.TrimEnd) == 0)
					return _trimEnd;
				else
					return _control.IsSelectable();
			}
			set
			{
				_trimEnd = value;
				_inheritFlags &= (ParseInfoInheritFlags)~(ParseInfoInheritFlags.TrimEnd);
				//ensures text re-parsing (if we are called in ParseText)
				_control.Validate();
			}
		}
		//
		/// <exclude/> Exclude from documentation
		protected bool ShouldSerializeTrimEnd()
		{
			return ((_inheritFlags & ParseInfoInheritFlags.TrimEnd) == 0) && (_trimEnd != _control.IsSelectable());
		}
		/// <exclude/> Exclude from documentation
		protected void ResetTrimEnd()
		{
			// Copies the control's current selectable state into the field, replacing the initial
			// true.
			_trimEnd = _control.IsSelectable();
			_inheritFlags |= ParseInfoInheritFlags.TrimEnd;
		}
		#endregion
		#region NumberStyle
		//
		/// <summary>
		/// Determines the styles (flags) permitted in input strings representing numbers.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.NumberStyle", "Determines the styles (flags) permitted in input strings representing numbers.")]
        [DefaultValue(NumberStyleFlags.Any)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public NumberStyleFlags NumberStyle
		{
			get
			{
				// Parse casts this field to NumberStyles only in its CustomFormat branches for
				// numeric destinations; other formats ignore it.
				return _numberStyle;
			}
			set
			{
				// A null validator, left by a DateTime-restricted control, lets every value
				// through; otherwise Compare decides.
				if ((_numberStyleValidator == null) || _numberStyleValidator.Compare((object)_numberStyle, value))
					_numberStyle = value;
			}
		}
		#endregion
		#region DateTimeStyle
		//
		/// <summary>
		/// Determines the styles (flags) permitted in input strings representing date/time.
		/// </summary>
		[C1.Win.GaldaZo.Localization.C1Description("ParseInfo.DateTimeStyle", "Determines the styles (flags) permitted in input strings representing date/time.")]
        [DefaultValue(DateTimeStyleFlags.AllowWhiteSpaces)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public DateTimeStyleFlags DateTimeStyle
		{
			get
			{
				// ParseDateTime and Parse's DateTime branches cast this field directly to
				// DateTimeStyles for every date/time format.
				return _dateTimeStyle;
			}
			set
			{
				// A null validator, left by a Numbers-restricted control, lets every value
				// through.
				if ((_dateTimeStyleValidator == null) || _dateTimeStyleValidator.Compare(_dateTimeStyle, value))
					_dateTimeStyle = value;
			}
		}
		#endregion
        //
        /// <summary>
        /// Indicates the current type of the connected control restricting what types
        /// can be modified by the bound field.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TypeRestrictionEnum TypeRestriction
        {
            get
            {
                // Read live from the control, unlike the validators, which were fixed in the
                // constructor.
                return _control.GetRestrictionType();
            }
        }

		#endregion
        //
		#region ** methods

		#region Reset
		/// <summary>
		/// Resets all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Goes through the Inherit setter, so the validator may refuse the change; the fields
			// below are then set to constants either way. These constants can differ from what the
			// per-property reset methods store, since those copy values from the control.
			this.Inherit = ParseInfoInheritFlags.All;
			//
			this._numberStyle = NumberStyleFlags.Any;
			this._dateTimeStyle = DateTimeStyleFlags.AllowWhiteSpaces;
			this._customFormat = "";
			this._errorMessage = "";
			this._caseSensitive = false;
			this._formatType = FormatTypeEnum.DefaultFormat;
			this._nullText = "";
			this._emptyAsNull = false;
			this._trimStart = false;
			this._trimEnd = true;
		}
		#endregion
		#region Formatting
		/// <exclude/> Exclude from documentation
		public bool IsTextDbNull(string text, System.Globalization.CultureInfo culture)
		{
			// Trimming follows TrimStart and TrimEnd as their getters report them, which may be
			// inherited values.
			text = TextHelper.TrimString(text, TrimStart, TrimEnd);
			bool empty = TextHelper.IsNullOrEmptyString(text);
			bool nulltext = TextHelper.IsNullOrEmptyString(NullText);
			// Empty input counts as DBNull only when EmptyAsNull is on and no NullText is defined;
			// for example EmptyAsNull true, NullText empty and input empty after trimming give
			// true.
			if (empty && EmptyAsNull && nulltext)
				return true;
			// With a NullText defined, empty input is never DBNull; with no NullText, non-empty
			// input never is.
			if (empty || nulltext)
				return false;
			// Culture-aware comparison that ignores case unless CaseSensitive; NullText "n/a" with
			// CaseSensitive false matches input "N/A".
			return (culture.CompareInfo.Compare( text, NullText, this.CaseSensitive ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase ) == 0);
		}
		//
		#region ParseFixed
		/// <summary>
		/// Parses string to decimal type according to the specified number format type.
		/// </summary>
		/// <param name="text">Text to be parsed (may be null).</param>
		/// <param name="formatType">Number format type.</param>
		/// <param name="culture">Culture used for parsing.</param>
		/// <returns>Parsed decimal value.</returns>
		public decimal ParseFixed(string text, FormatTypeEnum formatType, System.Globalization.CultureInfo culture)
		{
			// Any exception inside the switch, from a parse or from Substring, is rewrapped below
			// as a FormatException carrying the text, decimal as the type, the format type and the
			// inner message.
			try
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralNumber:
						// GeneralNumber allows white space, a sign at either end, a decimal point,
						// thousands separators and an exponent, but no currency symbol or
						// parentheses.
						return decimal.Parse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowDecimalPoint |System.Globalization. NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent, culture);

					case FormatTypeEnum.Currency:
						// NumberStyles.Currency also accepts the culture's currency symbol and
						// parentheses for negative values.
						return decimal.Parse(text, System.Globalization.NumberStyles.Currency, culture);

					case FormatTypeEnum.FixedPoint:
						// FixedPoint rejects thousands separators, a trailing sign and exponents,
						// so with '.' as decimal separator "1,000" fails while "-1000.5" parses.
						return decimal.Parse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, culture);

					case FormatTypeEnum.StandardNumber:
						// NumberStyles.Number adds thousands separators and a trailing sign to
						// FixedPoint's set, still without a currency symbol.
						return decimal.Parse(text, System.Globalization.NumberStyles.Number, culture);

					case FormatTypeEnum.Percent:
						// Percent is handled by hand: the culture's sign and percent symbol are
						// located using its percent patterns, stripped, and the rest parsed and
						// divided by 100.
						System.Globalization.NumberFormatInfo nf = culture.NumberFormat;
						string percentStr = nf.PercentSymbol;
						int percentLen = percentStr.Length;
						// Null becomes empty and surrounding white space is cut, so the prefix and
						// suffix checks below look at the first and last visible characters.
						text = (text == null) ? "" : text.Trim();
						int strLen = text.Length;
						string negStr = nf.NegativeSign;
						int negLen = negStr.Length;
						System.Globalization.CompareInfo comp = culture.CompareInfo;
						int totLen, totInd = 0;
						bool negative = false;
						// The sign is taken only when the text is longer than the sign itself, so
						// a lone "-" stays in and fails to parse.
						if ((strLen > negLen) && (comp.Compare(text, 0, negLen, negStr, 0, negLen) == 0))
						{
							totInd += negLen;
							strLen -= negLen;
							// totLen holds a pattern number here, not a length: a leading sign
							// picks the negative pattern, otherwise the positive one is used.
							totLen = nf.PercentNegativePattern;
							negative = true;
						}
						else
							totLen = nf.PercentPositivePattern;
						// The symbol is stripped only if something remains besides it, so a lone
						// "%" is left in and fails to parse.
						if (strLen > percentLen)
						{
							// Patterns 0 and 1 put the symbol after the number and pattern 2 puts
							// it before; other pattern numbers strip nothing, and a symbol left in
							// the text makes decimal.Parse fail.
							if ((totLen == 0) || (totLen == 1))
							{
								// With negative pattern 1 and text "-12.5%": the sign moves totInd
								// to 1 and strLen to 5, the symbol is found at index 1+5-1=5,
								// strLen becomes 4 and Substring(1, 4) is "12.5", giving 0.125 and
								// finally -0.125.
								if (comp.Compare(text, totInd + strLen - percentLen, percentLen, percentStr, 0, percentLen) == 0)
									strLen -= percentLen;
							}
							else if (totLen == 2)
							{
								// A leading symbol advances totInd past it, so the substring
								// starts at the digits.
								if (comp.Compare(text, totInd, percentLen, percentStr, 0, percentLen) == 0)
								{
									totInd += percentLen;
									strLen -= percentLen;
								}
							}
						}
						decimal val;
						// Percent separators that differ from the number separators are rewritten
						// first, because parsing with NumberStyles.Number reads the culture's
						// number separators.
						if ((nf.PercentDecimalSeparator != nf.NumberDecimalSeparator) || (nf.PercentGroupSeparator != nf.NumberGroupSeparator))
						{
							System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Substring(totInd, strLen));
							sb.Replace(nf.PercentDecimalSeparator, nf.NumberDecimalSeparator);
							sb.Replace(nf.PercentGroupSeparator, nf.NumberGroupSeparator);
							// Dividing by 100 turns the parsed "50" into 0.5.
							val = decimal.Parse(sb.ToString(), System.Globalization.NumberStyles.Number, culture) / new decimal(100);
						}
						else
						{
							val = decimal.Parse(text.Substring(totInd, strLen), System.Globalization.NumberStyles.Number, culture) / new decimal(100);
						}
						// The sign was cut off before parsing, so it is applied here.
						return negative ? -val : val;
				}
			}
			catch (Exception ex)
			{
				// The inner message is appended to the resource text before formatting, which
				// receives the text, the target type and the format type as arguments 0 to 2.
				string str = GaldaZoStrings.errParsingFormatTypeError + " (" + ex.Message + ")";
				throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, str, text, typeof(decimal), formatType));
			}
			// Reached only when formatType has no case above, such as Scientific; this exception
			// is outside the try and is not rewrapped.
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(decimal), formatType));
		}
		/// <summary>
		/// Lists the formats ParseFixed handles besides GeneralNumber; Parse decides per
		/// destination type whether GeneralNumber goes to ParseFixed, ParseFloat or ParseInteger.
		/// </summary>
		bool IsFixedFormat(FormatTypeEnum formatType)
		{
			switch (formatType)
			{
				case FormatTypeEnum.Currency:
				case FormatTypeEnum.FixedPoint:
				case FormatTypeEnum.StandardNumber:
				case FormatTypeEnum.Percent:
					return true;
			}
			return false;
		}
		#endregion
		#region ParseFloat
		/// <summary>
		/// Parses string to double type according to the specified number format type.
		/// </summary>
		/// <param name="text">Text to be parsed (may be null).</param>
		/// <param name="formatType">Number format type.</param>
		/// <param name="culture">Culture used for parsing.</param>
		/// <returns>Parsed double value.</returns>
		public double ParseFloat(string text, FormatTypeEnum formatType, System.Globalization.CultureInfo culture)
		{
			try
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralNumber:
					case FormatTypeEnum.Scientific:
					case FormatTypeEnum.RoundTrip:
						// NumberStyles.Float accepts white space, a leading sign, a decimal point
						// and an exponent but no thousands separators, so "1.5e3" gives 1500.
						return double.Parse(text, System.Globalization.NumberStyles.Float, culture);
				}
			}
			catch (Exception ex)
			{
				string str = GaldaZoStrings.errParsingFormatTypeError + " (" + ex.Message + ")";
				throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, str, text, typeof(double), formatType));
			}
			// Any other format type ends here with a FormatException naming double.
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(double), formatType));
		}
		/// <summary>
		/// GeneralNumber is left out, as in IsIntegerFormat, so each destination in Parse chooses
		/// its own route for it.
		/// </summary>
		bool IsFloatFormat(FormatTypeEnum formatType)
		{
			switch (formatType)
			{
				case FormatTypeEnum.Scientific:
				case FormatTypeEnum.RoundTrip:
					return true;
			}
			return false;
		}
		#endregion
		#region ParseInteger
		/// <summary>
		/// Parses string to long type according to the specified number format type.
		/// </summary>
		/// <param name="text">Text to be parsed (may be null).</param>
		/// <param name="formatType">Number format type.</param>
		/// <param name="culture">Culture used for parsing.</param>
		/// <returns>Parsed long value.</returns>
		public long ParseInteger(string text, FormatTypeEnum formatType, System.Globalization.CultureInfo culture)
		{
			try
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralNumber:
					case FormatTypeEnum.Integer:
						// NumberStyles.Integer permits only white space and a leading sign, so
						// "12.0" is rejected.
						return long.Parse(text, System.Globalization.NumberStyles.Integer, culture);

					case FormatTypeEnum.Hexadecimal:
						// HexNumber takes hex digits without a prefix or sign: "1A" gives 26 and
						// "0x1A" fails.
						return long.Parse(text, System.Globalization.NumberStyles.HexNumber, culture);
				}
			}
			catch (Exception ex)
			{
				string str = GaldaZoStrings.errParsingFormatTypeError + " (" + ex.Message + ")";
				throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, str, text, typeof(long), formatType));
			}
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(long), formatType));
		}
		bool IsIntegerFormat(FormatTypeEnum formatType)
		{
            switch (formatType)
			{
				case FormatTypeEnum.Integer:
				case FormatTypeEnum.Hexadecimal:
					return true;
			}
			return false;
		}
		#endregion
		#region ParseBoolean
		/// <summary>
		/// Parses string to bool type according to the specified boolean format type.
		/// </summary>
		/// <param name="text">Text to be parsed (may be null).</param>
		/// <param name="formatType">Boolean format type.</param>
		/// <param name="culture">Culture used for parsing.</param>
		/// <returns>Parsed bool value.</returns>
		public bool ParseBoolean(string text, FormatTypeEnum formatType, System.Globalization.CultureInfo culture)
		{
			try
			{
				bool res;
				switch (formatType)
				{
					case FormatTypeEnum.YesNo:
						// An input matching neither word breaks out of the switch and ends in the
						// FormatException after the try.
						if(TryParseBooleanPair(text, GaldaZoStrings.strFormatYesNo_Yes, GaldaZoStrings.strFormatYesNo_No, culture, out res))
							return res;
						break;

					case FormatTypeEnum.TrueFalse:
						// bool.TrueString and bool.FalseString supply the pair "True" and "False"
						// for this format.
						if(TryParseBooleanPair(text, bool.TrueString, bool.FalseString, culture, out res))
							return res;
						break;

					case FormatTypeEnum.OnOff:
						if(TryParseBooleanPair(text, GaldaZoStrings.strFormatOnOff_On, GaldaZoStrings.strFormatOnOff_Off, culture, out res))
							return res;
						break;
				}
			}
			catch (Exception ex)
			{
				string str = GaldaZoStrings.errParsingFormatTypeError + " (" + ex.Message + ")";
				throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, str, text, typeof(bool), formatType));
			}
			// Also reached for a format type that is not a boolean format.
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(bool), formatType));
		}
		bool IsBooleanFormat(FormatTypeEnum formatType)
		{
			switch (formatType)
			{
				case FormatTypeEnum.YesNo:
				case FormatTypeEnum.TrueFalse:
				case FormatTypeEnum.OnOff:
					return true;
			}
			return false;
		}
		/// <summary>
		/// Accepts any non-empty prefix of either word, compared by the culture's rules and
		/// ignoring case unless CaseSensitive; a prefix shared by both words is refused as
		/// ambiguous.
		/// </summary>
		bool TryParseBooleanPair(string text, string trueString,string falseString, System.Globalization.CultureInfo culture, out bool result)
		{
			System.Globalization.CompareInfo comp = culture.CompareInfo;
			System.Globalization.CompareOptions opt = this.CaseSensitive ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase;
			// Empty text or a missing word gives false with result false, and callers then report
			// an error or mark the pair unsupported.
			if (!TextHelper.IsNullOrEmptyString(text) && (trueString != null) && (falseString != null))
			{
				int tlen = text.Length;
				int len1 = trueString.Length;
				int len2 = falseString.Length;
				// Text longer than both words cannot be a prefix of either.
				if ((tlen <= len1) || (tlen <= len2))
				{
					// The ambiguity test runs only when the text fits in both words. For the pair
					// "On"/"Off", "o" is refused because both start with "O", while "of" passes
					// since "On" and "Of" differ and then matches "Off".
					if ((tlen > len1) || (tlen > len2) || (comp.Compare(trueString, 0, tlen, falseString, 0, tlen, opt) != 0))
					{
						// The true word is tried first. For "Yes"/"No", "y" and "YES" both give
						// true when case is ignored; "yes" skips the ambiguity test because it is
						// longer than "No".
						if ((tlen <= len1) && (comp.Compare(text, 0, tlen, trueString, 0, tlen, opt) == 0))
						{
							result = true;
							return true;
						}
						// For "Yes"/"No", "n" gives false, while "nox" is longer than "No" and
						// matches neither.
						if ((tlen <= len2) && (comp.Compare(text, 0, tlen, falseString, 0, tlen, opt) == 0))
						{
							result = false;
							return true;
						}
					}
				}
			}
			result = false;
			return false;
		}
		#endregion
		#region ParseDateTime
		/// <summary>
		/// Parses string to DateTime type according to the specified date/time format type.
		/// </summary>
		/// <param name="text">Text to be parsed (may be null).</param>
		/// <param name="formatType">Number format type.</param>
		/// <param name="culture">Culture used for parsing.</param>
		/// <returns>Parsed DateTime value.</returns>
		public System.DateTime ParseDateTime(string text, FormatTypeEnum formatType, System.Globalization.CultureInfo culture)
		{
			// Taken from the field rather than a property and applied to every ParseExact below.
			System.Globalization.DateTimeStyles styles = (System.Globalization.DateTimeStyles)_dateTimeStyle;
			try
			{
				switch (formatType)
				{
					case FormatTypeEnum.GeneralDate:
						// ParseExact needs the whole text to fit the one pattern; ShortDate, for
						// example, uses the culture's "d" pattern, so a text that also has a time
						// part fails.
						return System.DateTime.ParseExact(text, "g", culture, styles);

					case FormatTypeEnum.LongDate:
						return System.DateTime.ParseExact(text, "D", culture, styles);

					case FormatTypeEnum.MediumDate:
						// MediumDate and MediumTime use fixed custom patterns instead of standard
						// specifiers; month names and the AM/PM designator still come from the
						// culture.
						return System.DateTime.ParseExact(text, "dd-MMM-yy", culture, styles);

					case FormatTypeEnum.ShortDate:
						return System.DateTime.ParseExact(text, "d", culture, styles);

					case FormatTypeEnum.LongTime:
						return System.DateTime.ParseExact(text, "T", culture, styles);

					case FormatTypeEnum.MediumTime:
						return System.DateTime.ParseExact(text, "hh:mm tt", culture, styles);

					case FormatTypeEnum.ShortTime:
						return System.DateTime.ParseExact(text, "t", culture, styles);

					case FormatTypeEnum.LongDateShortTime:
						return System.DateTime.ParseExact(text, "f", culture, styles);

					case FormatTypeEnum.LongDateLongTime:
						return System.DateTime.ParseExact(text, "F", culture, styles);

					case FormatTypeEnum.ShortDateShortTime:
						// ShortDateShortTime shares the "g" pattern with GeneralDate, so both
						// accept the same texts.
						return System.DateTime.ParseExact(text, "g", culture, styles);

					case FormatTypeEnum.ShortDateLongTime:
						return System.DateTime.ParseExact(text, "G", culture, styles);

					case FormatTypeEnum.MonthAndDay:
						return System.DateTime.ParseExact(text, "m", culture, styles);

					case FormatTypeEnum.DateAndTimeGMT:
						// The "r" pattern, like "s" and "u", is the same for every culture, so the
						// culture argument does not change it.
						return System.DateTime.ParseExact(text, "r", culture, styles);

					case FormatTypeEnum.DateTimeSortable:
						return System.DateTime.ParseExact(text, "s", culture, styles);

					case FormatTypeEnum.GMTSortable:
						return System.DateTime.ParseExact(text, "u", culture, styles);

					case FormatTypeEnum.LongDateTimeGMT:
						return System.DateTime.ParseExact(text, "U", culture, styles);

					case FormatTypeEnum.YearAndMonth:
						return System.DateTime.ParseExact(text, "y", culture, styles);
				}
			}
			catch (Exception ex)
			{
				string str = GaldaZoStrings.errParsingFormatTypeError + " (" + ex.Message + ")";
				throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, str, text, typeof(System.DateTime), formatType));
			}
			// Format types outside the date/time set end here.
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, typeof(System.DateTime), formatType));
		}
		/// <summary>
		/// Must list the same types as ParseDateTime's switch, since Parse relies on it to route
		/// text to ParseDateTime.
		/// </summary>
		bool IsDateTimeFormat(FormatTypeEnum formatType)
		{
			switch (formatType)
			{
				case FormatTypeEnum.GeneralDate:
				case FormatTypeEnum.LongDate:
				case FormatTypeEnum.MediumDate:
				case FormatTypeEnum.ShortDate:
				case FormatTypeEnum.LongTime:
				case FormatTypeEnum.MediumTime:
				case FormatTypeEnum.ShortTime:
				case FormatTypeEnum.LongDateShortTime:
				case FormatTypeEnum.LongDateLongTime:
				case FormatTypeEnum.ShortDateShortTime:
				case FormatTypeEnum.ShortDateLongTime:
				case FormatTypeEnum.MonthAndDay:
				case FormatTypeEnum.DateAndTimeGMT:
				case FormatTypeEnum.DateTimeSortable:
				case FormatTypeEnum.GMTSortable:
				case FormatTypeEnum.LongDateTimeGMT:
				case FormatTypeEnum.YearAndMonth:
					return true;
			}
			return false;
		}
		#endregion
		#region Parse
		/// <exclude/> Exclude from documentation
		public bool Parse(string text, System.Type destinationType, out object result, ErrorInfo errorInfo)
		{
			// result starts as DBNull, so it stays DBNull when the null text matches and is also
			// the value first handed to the parse event.
			result = DBNull.Value;
			// The culture is fetched from the control on every call and used by all helpers and by
			// the TypeConverter fallback.
			System.Globalization.CultureInfo culture = _control.GetCulture();
			//
			FormatTypeEnum formatType = this.FormatType;
			// Marks a destination and format pair with no conversion; such a pair leaves the try
			// and throws instead of returning false.
			bool unsupported = false;
			try
			{
				// ---------- Handling NullText
				if (IsTextDbNull(text, culture))
				{
					result = DBNull.Value;
					// no return here, because we need a apply After-Parsing handling (coercion)
				}
				else
				{
					// A null input becomes an empty string so it never reaches TrimString.
					if (text != null) 
						text = TextHelper.TrimString(text, TrimStart, TrimEnd);
					else
						text = "";
					//
					if (formatType == FormatTypeEnum.UseEvent)
					{
						// The arguments start with the trimmed text and DBNull; the handler's
						// Succeeded and Value are read back below.
						ParseEventArgs pea = new ParseEventArgs(text, destinationType, result, errorInfo, this, _control);
						// Any exception from the handler is caught below and turns into a false
						// result.
						_parse(pea);
						//
						if (pea.Succeeded)
						{
							result = pea.Value;
							// On success the same argument object goes to the after-parse handler,
							// and the early return skips the shared after-parse call at the end of
							// the try.
							_afterParse(pea);
						}
						else
						{
							// A failed event fills in a default message only when none was set,
							// and leaves result as DBNull.
							if ((errorInfo!=null) && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
									errorInfo.ErrorMessage = GaldaZoStrings.errParsingError;
						}
						return pea.Succeeded;
					}
					// From here the destination type picks a branch. In each, DefaultFormat uses
					// the type's own parser, CustomFormat uses NumberStyle or CustomFormat, and
					// other formats go through the helper for their family followed by a Convert
					// call with the invariant culture.
					if (destinationType.Equals(typeof(System.Boolean)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Boolean.Parse accepts only the true and false strings, ignoring
								// case and surrounding white space.
								result = System.Boolean.Parse(text);
								break;
							case FormatTypeEnum.CustomFormat:
								string customFormat = this.CustomFormat;
								if (!TextHelper.IsNullOrEmptyString(customFormat))
								{
									// Only the first '|' splits: "Ja|Nein" makes "Ja" the true
									// word and "Nein" the false one, so "j" parses to true.
									// Without a '|' or with no match the pair counts as
									// unsupported and Parse throws.
									int ind = customFormat.IndexOf('|');
									bool res;
									if ((ind != -1) && TryParseBooleanPair(text,customFormat.Substring(0, ind), customFormat.Substring(ind+1), culture, out res))
										result = res;
									else
										unsupported = true;
								}
								else
									result = System.Boolean.Parse(text);
								break;
							default:
								// Boolean routes GeneralNumber through ParseFloat, so "0" gives
								// false and any non-zero number gives true.
								if(IsFixedFormat(formatType))
									result = System.Convert.ToBoolean(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsFloatFormat(formatType)))
									result = System.Convert.ToBoolean(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToBoolean(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
                                else if(IsBooleanFormat(formatType))
									result = ParseBoolean(text, formatType, culture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToBoolean(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Byte)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Byte.Parse with only a culture uses NumberStyles.Integer,
								// whereas most other integer branches pass NumberStyles.Any.
								result = System.Byte.Parse(text, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								// CustomFormat applies the NumberStyle flags cast to NumberStyles.
								result = System.Byte.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								// Whole-number types route GeneralNumber to ParseInteger and
								// Convert checks the range, so "300" gives 300 and then an
								// OverflowException in ToByte, caught below as a failed parse.
								// From ParseFixed, Convert rounds to the nearest even integer:
								// FixedPoint "2.5" gives 2.
								if(IsFixedFormat(formatType))
									result = System.Convert.ToByte(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToByte(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToByte(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToByte(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToByte(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.SByte)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.SByte.Parse(text, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.SByte.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToSByte(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToSByte(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToSByte(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToSByte(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToSByte(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Char)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Char.Parse accepts exactly one character, so "ab" fails and is
								// reported through errorInfo.
								result = System.Char.Parse(text);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToChar(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsFloatFormat(formatType)))
									result = System.Convert.ToChar(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToChar(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToChar(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToChar(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.DateTime)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// DefaultFormat parses freely with the culture's patterns and the
								// DateTimeStyle flags.
								result = System.DateTime.Parse(text, culture, (System.Globalization.DateTimeStyles)_dateTimeStyle);
								break;
							case FormatTypeEnum.CustomFormat:
								if (TextHelper.IsNullOrEmptyString(CustomFormat))
									result = System.DateTime.Parse(text, culture, (System.Globalization.DateTimeStyles)_dateTimeStyle);
								else
								{
									// Every '|' separates one allowed pattern, so
									// "dd.MM.yyyy|yyyy-MM-dd" accepts text in either layout.
									string[] formats = CustomFormat.Split('|');
									result = System.DateTime.ParseExact(text, formats, culture, (System.Globalization.DateTimeStyles)_dateTimeStyle);
								}
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToDateTime(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsFloatFormat(formatType)))
									result = System.Convert.ToDateTime(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToDateTime(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToDateTime(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = ParseDateTime(text, formatType, culture);
								else
									unsupported = true;
								break;
						}
					}
                    else if (destinationType.Equals(typeof(System.Decimal)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// NumberStyles.Any lets the default decimal parse accept currency
								// symbols, parentheses, thousands separators and exponents.
								result = System.Decimal.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Decimal.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								// Decimal is the one destination that sends GeneralNumber to
								// ParseFixed, so its GeneralNumber styles, including exponents,
								// apply here and the decimal is stored without conversion.
								if((formatType == FormatTypeEnum.GeneralNumber) || (IsFixedFormat(formatType)))
									result = ParseFixed(text, formatType, culture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToDecimal(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToDecimal(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToDecimal(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToDecimal(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Double)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.Double.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Double.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								// Double routes GeneralNumber to ParseFloat, whose result is
								// stored without conversion.
								if(IsFixedFormat(formatType))
									result = System.Convert.ToDouble(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsFloatFormat(formatType)))
									result = ParseFloat(text, formatType, culture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToDouble(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToDouble(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToDouble(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Guid)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Guid, TimeSpan, Uri and the string types accept only
								// DefaultFormat; any other format is unsupported and throws.
								result = new System.Guid(text);
								break;
							default:
								unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Int16)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.Int16.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Int16.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToInt16(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToInt16(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToInt16(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToInt16(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToInt16(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.UInt16)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.UInt16.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.UInt16.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToUInt16(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToUInt16(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToUInt16(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToUInt16(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToUInt16(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Int32)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.Int32.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Int32.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToInt32(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToInt32(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToInt32(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToInt32(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToInt32(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.UInt32)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.UInt32.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.UInt32.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToUInt32(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToUInt32(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToUInt32(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToUInt32(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToUInt32(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Int64)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.Int64.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Int64.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							// Int64 stores the long from ParseInteger directly for GeneralNumber
							// and the integer formats.
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToInt64(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToInt64(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = ParseInteger(text, formatType, culture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToInt64(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToInt64(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.UInt64)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.UInt64.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.UInt64.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToUInt64(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsFloatFormat(formatType))
									result = System.Convert.ToUInt64(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsIntegerFormat(formatType)))
									result = System.Convert.ToUInt64(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToUInt64(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToUInt64(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if ((destinationType.Equals(typeof(System.Object))) || (destinationType.Equals(typeof(System.String))))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// Object and String destinations receive the trimmed text itself.
								result = text;
								break;
							default:
								unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Single)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								result = System.Single.Parse(text, System.Globalization.NumberStyles.Any, culture);
								break;
							case FormatTypeEnum.CustomFormat:
								result = System.Single.Parse(text, (System.Globalization.NumberStyles)_numberStyle, culture);
								break;
							default:
								if(IsFixedFormat(formatType))
									result = System.Convert.ToSingle(ParseFixed(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if((formatType == FormatTypeEnum.GeneralNumber) || (IsFloatFormat(formatType)))
									result = System.Convert.ToSingle(ParseFloat(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsIntegerFormat(formatType))
									result = System.Convert.ToSingle(ParseInteger(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsBooleanFormat(formatType))
									result = System.Convert.ToSingle(ParseBoolean(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else if(IsDateTimeFormat(formatType))
									result = System.Convert.ToSingle(ParseDateTime(text, formatType, culture), System.Globalization.CultureInfo.InvariantCulture);
								else
									unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.TimeSpan)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// TimeSpan.Parse is called without the control's culture.
								result = System.TimeSpan.Parse(text);
								break;
							default:
								unsupported = true;
								break;
						}
					}
					else if (destinationType.Equals(typeof(System.Uri)))
					{
						switch (formatType)
						{
							case FormatTypeEnum.DefaultFormat:
								// new Uri(text) needs an absolute URI, so relative text fails and
								// is reported through errorInfo.
								result = new System.Uri(text);
								break;
							default:
								unsupported = true;
								break;
						}
					}
					else
					{
						// Any other destination type is converted by its TypeDescriptor converter
						// with the control's culture, whatever the format type.
						result = System.ComponentModel.TypeDescriptor.GetConverter(destinationType).ConvertFromString(null, culture, text );
					}
				}
				// Reached for the DBNull case and for every converted value; unsupported pairs
				// skip it and throw after the try.
				if (!unsupported)
				{
					// A new argument object carries the final result to the after-parse handler;
					// an exception from that handler is caught below and gives false although
					// conversion succeeded.
					_afterParse(new ParseEventArgs(text, destinationType, result, errorInfo, this, _control));
					return true;
				}
			}
			catch (Exception ex)
			{
				// Conversion failures never escape; with no ErrorInfo the caller just gets false.
				if (errorInfo != null)
				{
					if (TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errParsingError;
					// The exception message is always appended, also to a message set earlier by a
					// handler; a Byte overflow, for example, yields the default text followed by
					// the overflow message in parentheses.
					errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + ex.Message + ")";
				}
		
				return false;
			}
			// Only an unsupported pair gets here, and this FormatException is outside the try, so
			// callers see it thrown instead of a false result.
			throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errParsingFormatTypeError, text, destinationType, formatType));
		}
		#endregion
		#endregion
		#endregion
	}
	#endregion
}
