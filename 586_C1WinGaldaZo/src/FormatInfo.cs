/*
 * Turns a control's value into display text and reports the result through delegates supplied by
 * the host control. FormatInfo keeps its own format settings, and for each setting an Inherit flag
 * decides whether the host EditableControl's value or the local field is used; changing a setting
 * that is in effect calls the host's UpdateFormat. Format(object) handles null by showing
 * NullText. Otherwise it gets text from the Formatting delegate (UseEvent) or from Format(value,
 * type, culture), trims it, replaces it with NullText when it is empty and EmptyAsNull is set, and
 * passes it through the control's MaskInfo. Any failure goes to FormatError, which raises the
 * error delegate and updates the ErrorProvider.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design;
using C1.Util.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// A Formatting handler writes Text; to report failure it sets Succeeded to false, with an
	/// optional ErrorMessage. Format reads all three back after the call.
	/// </summary>
	public class FormatEventArgs : EventArgs
	{
		private	object					value;
		private	FormatTargetEnum		target;
		private	string					text;
		private	FormatInfo				formatInfo;
		private	string					errorMessage		= "";
		/// <summary>
		/// Starts true, so a handler that only sets Text counts as a success.
		/// </summary>
		private	bool					succeeded			= true;

		internal FormatEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo) : base()
		{
			this.value				= value;
			this.target				= target;
			this.formatInfo			= formatInfo;
			this.text				= text;
		}

		#region public properties
		public object  Value							
		{
			get 
			{
				return value;
			}
		}

		public FormatTargetEnum Target						
		{
			get 
			{
				return target;
			}
		}
		public string Text
		{
			get 
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public FormatInfo FormatInfo						
		{
			get 
			{
				return formatInfo;
			}
		}

		public string ErrorMessage
		{
			get 
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}

		public bool Succeeded
		{
			get 
			{
				return succeeded;
			}
			set
			{
				succeeded = value;
			}
		}
		#endregion
	}


	#region FormatErrorEventArgs
	/// <summary>
	/// FormatError passes the text to show and, after the handler returns, reads Text and
	/// ErrorMessage back, so a handler can replace both; a null ErrorMessage becomes an empty
	/// string.
	/// </summary>
	public class FormatErrorEventArgs : EventArgs
	{
		private	object					value;
		private	FormatTargetEnum		target;
		private	string					text;
		private	FormatInfo				formatInfo;
		private	string					errorMessage;

		internal FormatErrorEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo, string errorMessage) : base()
		{
			this.value			= value;
			this.target			= target;
			this.formatInfo		= formatInfo;
			this.text			= text;
			this.errorMessage	= errorMessage;
		}


		#region public properties
		public object  Value							
		{
			get 
			{
				return value;
			}
		}

		public FormatTargetEnum Target						
		{
			get 
			{
				return target;
			}
		}
		public string Text
		{
			get 
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public FormatInfo FormatInfo						
		{
			get 
			{
				return formatInfo;
			}
		}

		public string ErrorMessage
		{
			get 
			{
				return errorMessage;
			}
			set
			{
				errorMessage = value;
			}
		}
		#endregion
	}
	#endregion

	#region FormatInfo

	[TypeConverter(typeof(GenericInheritConverter))]
	public class FormatInfo : MarshalByRefObject, IDisposable, IValidatorProvider
	{
		#region private variables
		private	FormatTypeEnum				formatType			= FormatTypeEnum.DefaultFormat;
		private	string						customFormat		= "";
		private	string						nullText			= "";
		private	bool						emptyAsNull			= false;
		private	bool						trimStart			= false;
		private	bool						trimEnd				= true;
		/// <summary>
		/// With every bit set, every setting below is read from the host control until its bit is
		/// cleared.
		/// </summary>
		private	FormatInfoInheritFlags		inherit				= FormatInfoInheritFlags.All;
		private	FormatTargetEnum			target;
		private	EditableControl				icontrol;
		/// <summary>
		/// These delegates are invoked without a null check. Formatting runs only for UseEvent,
		/// FormatError only on failure, and Formatted at the end of every Format(object) call that
		/// does not fail.
		/// </summary>
		private	FormatErrorHandler			RaiseFormatError;
		private	FormatEventHandler2			RaiseFormattedEvent;
		private	FormatEventHandler2			RaiseFormattingEvent;
		/// <summary>
		/// Created in the constructor for the Inherit property; GetValidator returns it whatever
		/// property name is asked for.
		/// </summary>
		private	UpdateValidator				validator			= null; 
		private	Control						container;

		#endregion

		#region constructors
		internal FormatInfo(Control control, FormatTargetEnum formatTarget, 
			FormatErrorHandler formatErrorDelegate, 
			FormatEventHandler2 formattingDelegate,
			FormatEventHandler2 formattedDelegate)
		{
			if (control as EditableControl == null)
			{
				throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");
			}

			this.validator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			this.icontrol = (EditableControl) control;
            this.container = control;
			this.target = formatTarget;
			this.RaiseFormatError = formatErrorDelegate;
			this.RaiseFormattingEvent = formattingDelegate;
			this.RaiseFormattedEvent = formattedDelegate;
		}
		#endregion

		#region IDisposable implementation
		/// <summary>
		/// Does nothing; the class holds nothing to release.
		/// </summary>
		void IDisposable.Dispose()
		{
		}
		#endregion

		#region IValidatorProvider members
        UpdateValidator IValidatorProvider.GetValidator(string property)
		{
			return validator;
		}
		#endregion

		#region public properties

		[
		Localizable(true),
		DefaultValue(FormatInfoInheritFlags.All),
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All),
		LocalizationAttribute("FormatInfo.Inherit", "Manages inheritance of the FormatInfo properties from the host control properties."),
		]
		public FormatInfoInheritFlags Inherit
		{
			get 
			{
				return this.inherit;
			}
			set
			{
				// The new flags are stored only when UpdateField returns true; the host then
				// reformats, because any setting may now come from a different source.
				if (validator.UpdateField(this.inherit, value))
				{
					this.inherit = value;
					this.icontrol.UpdateFormat();
				}
			}
		}

		[	
		Localizable(true),
		TypeConverter(typeof(FormatTypeConverter)),
		LocalizationAttribute("FormatInfo.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting."),
		]
		public FormatTypeEnum FormatType
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.FormatType) != 0)
					return this.icontrol.FormatType;
				return this.formatType;
			}
			set
			{
				// The local field is stored even while it is inherited, but the host reformats
				// only when the local field is in effect. With Inherit = All, setting Currency
				// shows no change until the FormatType bit is cleared, which then triggers
				// UpdateFormat through the Inherit setter.
				this.formatType = value;
				if ((inherit & FormatInfoInheritFlags.FormatType) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		/// <summary>
		/// The designer writes FormatType only when it is not inherited and differs from
		/// DefaultFormat; the other ShouldSerialize methods follow the same rule for their
		/// settings.
		/// </summary>
		protected bool ShouldSerializeFormatType() 
		{ 
			return ((inherit & FormatInfoInheritFlags.FormatType) == 0 
				&& this.formatType != FormatTypeEnum.DefaultFormat);
		}


		[	
		Localizable(true),
		LocalizationAttribute("FormatInfo.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat."),
		]
		public string CustomFormat
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.CustomFormat) != 0)
					return this.icontrol.CustomFormat;
				return this.customFormat;
			}
			set
			{
				this.customFormat = ((value == null) ? "" : value);
				if ((inherit & FormatInfoInheritFlags.CustomFormat) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		protected bool ShouldSerializeCustomFormat() 
		{ 
			return ((inherit & FormatInfoInheritFlags.CustomFormat) == 0 
				&& !InternalUtils.IsNullOrEmpty(this.customFormat)); 
		}

		[	
		Localizable(true),
		LocalizationAttribute("FormatInfo.NullText", "String representing a DbNull value."),
		]
		public string NullText
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.NullText) != 0)
					return this.icontrol.NullText;
				return this.nullText;
			}
			set
			{
				this.nullText = ((value == null) ? "" : value);
				if ((inherit & FormatInfoInheritFlags.NullText) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		protected bool ShouldSerializeNullText() 
		{ 
			// nullText is never null, because the setter stores an empty string for null.
			return ((inherit & FormatInfoInheritFlags.NullText) == 0 
				&& (nullText.Length > 0)); 
		}

		[
		LocalizationAttribute("FormatInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		]
		public bool EmptyAsNull
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.EmptyAsNull) != 0)
					return this.icontrol.EmptyAsNull;
				return this.emptyAsNull;
			}
			set
			{
				emptyAsNull = value;
				if ((inherit & FormatInfoInheritFlags.EmptyAsNull) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		protected bool ShouldSerializeEmptyAsNull() 
		{ 
			return ((inherit & FormatInfoInheritFlags.EmptyAsNull) == 0 
				&& this.emptyAsNull); 
		}
		[	
		Localizable(true),
		LocalizationAttribute("FormatInfo.TrimStart", "If True, leading spaces are removed."),
		]
		public bool TrimStart
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.TrimStart) != 0)
					return this.icontrol.TrimStart;
				return this.trimStart;
			}
			set
			{
				trimStart = value;
				if ((inherit & FormatInfoInheritFlags.TrimStart) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		protected bool ShouldSerializeTrimStart() 
		{ 
			return ((inherit & FormatInfoInheritFlags.TrimStart) == 0 
				&& this.trimStart); 
		}
		[	
		Localizable(true),
		LocalizationAttribute("FormatInfo.TrimEnd", "If True, trailing spaces are removed."),
		]
		public bool TrimEnd
		{
			get 
			{
				if ((inherit & FormatInfoInheritFlags.TrimEnd) != 0)
					return this.icontrol.TrimEnd;
				return this.trimEnd;
			}
			set
			{
				trimEnd = value;
				if ((inherit & FormatInfoInheritFlags.TrimEnd) == 0)
					this.icontrol.UpdateFormat();
			}

		}
		protected bool ShouldSerializeTrimEnd() 
		{ 
			// TrimEnd starts as true, so it is written only when it is false and not inherited.
			return ((inherit & FormatInfoInheritFlags.TrimEnd) == 0 
				&& !this.trimEnd); 
		}
		#region EditorBrowsable never members

		[	
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public TypeRestrictionEnum TypeRestriction
		{
			// Read-only pass-through of the host's setting, hidden from the designer and
			// IntelliSense.
			get 
			{
				return this.icontrol.TypeRestriction;
			}
		}
		#endregion

		#endregion

		#region public methods
		public string Format(object value)
		{
			string result;
			MaskInfo maskInfo = this.icontrol.MaskInfo;
			// Cleared at the start of each call, so that only a failure in this call leaves it
			// true; FormatError sets it.
			maskInfo.ContentInvalid		= false;
			// Null or DBNull skips formatting, trimming and the mask and shows NullText directly.
			if (InternalUtils.IsNullOrDBNull(value))
			{
				result		= NullText;
			}
			else
			{
				// Reads the property, so an inherited FormatType of UseEvent also takes the event
				// path.
				if (this.FormatType == FormatTypeEnum.UseEvent)
				{
					FormatEventArgs fargs		= new FormatEventArgs(value, this.target, "", this);
					try
					{
						RaiseFormattingEvent(fargs);
					}
					catch (Exception ex)
					{
						// An exception thrown by a handler ends formatting; the unknown-text
						// placeholder is shown along with the exception message.
						return FormatError(value, InputResources.UnknownText, ex.Message, maskInfo);
					}

					if (!fargs.Succeeded)
					{
						// A handler that fails without a message gets a default one built from
						// value.ToString() in LocalizationProvider.CurrentCulture.
						if (InternalUtils.IsNullOrEmpty(fargs.ErrorMessage))
						{
							fargs.ErrorMessage = string.Format(LocalizationProvider.CurrentCulture, InputResources.FormatFailedMessage, value.ToString());
						}
						return FormatError(value, InputResources.UnknownText, fargs.ErrorMessage, maskInfo);
					}
					result = fargs.Text;
				}
				else
				{
					try
					{
						result = Format(value, this.FormatType, this.icontrol.Culture);
					}
					catch (Exception ex)
					{
						return FormatError(value, InputResources.UnknownText, ex.Message, maskInfo);
					}
				}
				// Trimming applies to both the event result and the built-in result.
				result		= InternalUtils.TrimText(result, TrimStart, TrimEnd);

				// With TrimStart, TrimEnd and EmptyAsNull all on, a result of three spaces trims
				// to empty, so NullText is shown and the mask is not applied.
				if (EmptyAsNull && InternalUtils.IsNullOrEmpty(result))
				{
					result	= NullText;
				}
				else
				{
					try
					{
						result = maskInfo.FormatStoredContent(result);
					}
					catch (Exception ex)
					{
						// On a mask failure the trimmed, unmasked text goes to FormatError,
						// whereas the earlier failures pass the unknown-text placeholder.
						return FormatError(value, result, ex.Message, maskInfo);
					}
				}
			}
			// When ValueTested is false, a successful format clears any error the provider still
			// shows for the control. Failures return earlier, so this step does not run for them.
			if (!this.icontrol.ValueTested)
			{
				ErrorProvider provider = this.icontrol.ErrorProvider;
				if (provider != null && !InternalUtils.IsNullOrEmpty(provider.GetError(this.container)))
					provider.SetError(this.container, "");
			}

			// Raised with the final text, including for null values; changes a handler makes to
			// this argument's Text are not read back.
			this.RaiseFormattedEvent(new FormatEventArgs(value, this.target, result,	this));
			return result;
		}


		/// <summary>
		/// Formats without events, trimming or the mask, and null or DBNull returns NullText.
		/// FormatTypeEnum values with no case, such as UseEvent, give an empty string.
		/// </summary>
		public string Format(object value, FormatTypeEnum formatType, CultureInfo culture)
		{
			if (InternalUtils.IsNullOrDBNull(value))
				return NullText;
			switch (formatType)
			{
				case FormatTypeEnum.DefaultFormat:
					// IFormattable values use their general format in the given culture; other
					// values go through their TypeConverter.
					if (value is IFormattable)
						return((IFormattable) value).ToString(null, culture);
					return DefaultFormat(value, culture);
				case FormatTypeEnum.CustomFormat:
					string customFormat = CustomFormat;
					if (!InternalUtils.IsNullOrEmpty(customFormat))
					{
						// For bool, a custom format such as "Yes|No" is split at the first '|':
						// true shows "Yes" and false shows "No". Without a '|', the value falls
						// through to the IFormattable or TypeConverter path below.
						if (value is bool)
						{
							int pos = customFormat.IndexOf('|');
							if (pos != -1 )
							{ 
								if ((bool) value)
									return customFormat.Substring(0, pos);
								return customFormat.Substring(pos + 1);
							}
						}
						else if (value is System.DateTime)
						{
							// For DateTime only the part before the first '|' is used, so
							// "dd/MM/yyyy|x" formats as "dd/MM/yyyy".
							int pos = customFormat.IndexOf('|');
							if (pos != -1 )
							{ 
								customFormat = customFormat.Substring(0, pos);
							}

						}
					}
					// An empty custom format reaches ToString as an empty string, which the
					// standard IFormattable types treat as their general format.
					if (value is IFormattable)
						return((IFormattable) value).ToString(customFormat, culture);
					return DefaultFormat(value, culture);
				// Each numeric case picks a helper by target number type: decimal for currency,
				// fixed, number and percent; double for general, scientific and round-trip; Int64
				// for integer and hex. The string "12.5", which is IConvertible but not
				// IFormattable, becomes decimal 12.5 and is then formatted with "c".
				case FormatTypeEnum.Currency:
					return DecimalFormat(value, culture, "c");
				case FormatTypeEnum.FixedPoint:
					return DecimalFormat(value, culture, "f");
				case FormatTypeEnum.StandardNumber:
					return DecimalFormat(value, culture, "n");
				case FormatTypeEnum.Percent:
					return DecimalFormat(value, culture, "p");
				case FormatTypeEnum.GeneralNumber:
					return DoubleFormat(value, culture, "g");
				case FormatTypeEnum.Scientific:
					return DoubleFormat(value, culture, "e");
				case FormatTypeEnum.RoundTrip:
					return DoubleFormat(value, culture, "r");
				case FormatTypeEnum.Integer:
					return Int64Format(value, culture, "d");
				case FormatTypeEnum.Hexadecimal:
					return Int64Format(value, culture, "X");

				// These three cases use Convert.ToBoolean, so a non-zero number counts as true,
				// and a string other than True or False throws; Format(object) reports that
				// through FormatError.
				case FormatTypeEnum.YesNo:
					if (!Convert.ToBoolean(value, culture))
						return InputResources.NoText;
					return InputResources.YesText;
				case FormatTypeEnum.TrueFalse:
					if (!Convert.ToBoolean(value, culture))
						return System.Boolean.FalseString;
					return System.Boolean.TrueString;
				case FormatTypeEnum.OnOff:
					if (!Convert.ToBoolean(value, culture))
						return InputResources.OffText;
					return InputResources.OnText;

				// GeneralDate and ShortDateShortTime both use "g"; MediumDate and MediumTime use
				// fixed custom patterns rather than standard specifiers.
				case FormatTypeEnum.GeneralDate:
					return DateTimeFormat(value, culture, "g");
				case FormatTypeEnum.LongDate:
					return DateTimeFormat(value, culture, "D");
				case FormatTypeEnum.MediumDate:
					return DateTimeFormat(value, culture, "dd-MMM-yy");
				case FormatTypeEnum.ShortDate:
					return DateTimeFormat(value, culture, "d");
				case FormatTypeEnum.LongTime:
					return DateTimeFormat(value, culture, "T");
				case FormatTypeEnum.MediumTime:
					return DateTimeFormat(value, culture, "hh:mm tt");
				case FormatTypeEnum.ShortTime:
					return DateTimeFormat(value, culture, "t");
				case FormatTypeEnum.LongDateShortTime:
					return DateTimeFormat(value, culture, "f");
				case FormatTypeEnum.LongDateLongTime:
					return DateTimeFormat(value, culture, "F");
				case FormatTypeEnum.ShortDateShortTime:
					return DateTimeFormat(value, culture, "g");
				case FormatTypeEnum.ShortDateLongTime:
					return DateTimeFormat(value, culture, "G");

				case FormatTypeEnum.MonthAndDay:
					return DateTimeFormat(value, culture, "m");
				case FormatTypeEnum.DateAndTimeGMT:
					return DateTimeFormat(value, culture, "r");
				case FormatTypeEnum.DateTimeSortable:
					return DateTimeFormat(value, culture, "s");
				case FormatTypeEnum.GMTSortable:
					return DateTimeFormat(value, culture, "u");
				case FormatTypeEnum.LongDateTimeGMT:
					return DateTimeFormat(value, culture, "U");
				case FormatTypeEnum.YearAndMonth:
					return DateTimeFormat(value, culture, "y");
				default:
					return "";
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Raises the error delegate first so the handler can change the text and message. It then
		/// marks the mask content invalid and sets the ErrorProvider message only when it differs
		/// from the current one. The returned text is whatever the handler left in Text.
		/// </summary>
		private string FormatError(object value, string text, string message, MaskInfo maskInfo)
		{
			FormatErrorEventArgs errargs		= new FormatErrorEventArgs(value, this.target, text, this, message);
			this.RaiseFormatError(errargs);
			if (errargs.ErrorMessage == null)
				errargs.ErrorMessage = "";
			maskInfo.ContentInvalid = true;
			ErrorProvider provider = this.icontrol.ErrorProvider;
			if (provider != null && !errargs.ErrorMessage.Equals(provider.GetError(this.container)))
				provider.SetError(this.container, errargs.ErrorMessage);
			return  errargs.Text;
		}

		/// <summary>
		/// Each numeric helper tries IFormattable first, so an int formatted as Currency keeps its
		/// own type. Only other IConvertible values, such as strings, are converted, and anything
		/// else falls back to DefaultFormat.
		/// </summary>
		private string DecimalFormat(object value, CultureInfo culture, string specifier)
		{
			if (value is IFormattable)
				return((IFormattable) value).ToString(specifier, culture);
			if (value is IConvertible)
				return Convert.ToDecimal(value, culture).ToString(specifier, culture);
			return DefaultFormat(value, culture);
		}

		private string DoubleFormat(object value, CultureInfo culture, string specifier)
		{
			if (value is IFormattable)
				return((IFormattable) value).ToString(specifier, culture);
			if (value is IConvertible)
				return Convert.ToDouble(value, culture).ToString(specifier, culture);
			return DefaultFormat(value, culture);
		}

		private string Int64Format(object value, CultureInfo culture, string specifier)
		{
			if (value is IFormattable)
				return((IFormattable) value).ToString(specifier, culture);
			if (value is IConvertible)
				return Convert.ToInt64(value, culture).ToString(specifier, culture);
			return DefaultFormat(value, culture);
		}
		
		private string DateTimeFormat(object value, CultureInfo culture, string specifier)
		{
			if (value is System.DateTime)
				return((DateTime) value).ToString(specifier, culture);
			// Non-DateTime IConvertible values are converted with the culture, so a date string is
			// read in that culture's field order.
			if (value is IConvertible)
			{
				DateTime result = Convert.ToDateTime(value, culture);
				return result.ToString(specifier, culture);
			}

			return DefaultFormat(value, culture);
		}
		private string DefaultFormat(object value, CultureInfo culture)
		{
			// Uses the value type's TypeConverter with the given culture; if no converter is
			// returned, it throws NotSupportedException naming the type.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter == null)
				throw new NotSupportedException(string.Format(LocalizationProvider.CurrentCulture, InputResources.TypeConverterMessage, value.GetType()));
			return converter.ConvertToString(null, culture, value);
		}
		#endregion
	}
	#endregion

	#region convertors
	internal class FormatInfoInheritConverter : FlagsConverter
	{
		/// <summary>
		/// Passes FlagsConverter the FormatInfoInheritFlags type and the table from InputResources
		/// that is used for the Inherit property.
		/// </summary>
		public FormatInfoInheritConverter() : base(typeof(FormatInfoInheritFlags), InputResources.FormatInfoInheritTable)
		{
		}
	}
	#endregion
}
