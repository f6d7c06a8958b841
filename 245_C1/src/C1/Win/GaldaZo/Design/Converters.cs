/*
 * Design-time type converters for the GaldaZo controls, used by the property grid and the code
 * serializer. Most of them read other properties of the selected object (context.Instance) to
 * decide whether a value can be typed, offered from a list or expanded. A multi-selection arrives
 * as an object[] and usually falls back to base behaviour. Several converters map between stored
 * values and display names through two-column lookup tables. Margins, ValueInterval and
 * CustomPlaceholder values are written into designer code as constructor calls through
 * InstanceDescriptor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo.Design
{
	#region Margins Converter
	/// <summary>
	/// Converts Margins to and from a four-number text such as "1, 2, 3, 4" and to a constructor
	/// call for code serialization; the grid shows its four sides as child properties.
	/// </summary>
	internal class MarginsConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom (context, sourceType);
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}
		
		/// <summary>
		/// An empty or blank string gives null, not a zero Margins. Any count of comma-separated
		/// parts other than four throws an ArgumentException with the offending text.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string str = ((string)value).Trim();
				if (str.Length == 0)
				{
					return null;
				}
				string[] items = str.Split(',');
				int itemCount = (int)items.Length;
				if (itemCount != 4)
				{
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errWrongMargins, str));
				}
				int[] values = new int[itemCount];
				// Each part is parsed by the int converter, which trims it, so the space that
				// ConvertTo writes after each comma is accepted. Text that is not an integer makes
				// that converter throw.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
				for (int i = 0; i < itemCount; i++)
				{
					values[i] = (int)converter.ConvertFromString(context, culture, items[i]);
				}
				// The parsed parts are passed in text order, so "1, 2, 3, 4" gives Left 1, Right
				// 2, Top 3, Bottom 4.
				return new Margins(values[0], values[1], values[2], values[3]);
			}
			return base.ConvertFrom(context, culture, value);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (value is Margins)
			{
				Margins margins = (Margins)value;
				if (destinationType == typeof(string))
				{
					// The order Left, Right, Top, Bottom must match ConvertFrom, or a round trip
					// through the grid would swap the sides.
					string[] items = new string[4];

					items[0] = margins.Left.ToString(culture);
					items[1] = margins.Right.ToString(culture);
					items[2] = margins.Top.ToString(culture);
					items[3] = margins.Bottom.ToString(culture);
					return string.Join(", ", items);
				}
				if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] paramTypes = new Type[] {typeof(int), typeof(int), typeof(int), typeof(int)};
					// If no four-int constructor exists, control falls through to the base
					// converter instead of producing a descriptor.
					ConstructorInfo info = typeof(Margins).GetConstructor(paramTypes);
					if (info != null)
					{
						object[] args = new object[] {margins.Left, margins.Right, margins.Top, margins.Bottom};
						return new InstanceDescriptor(info, args);
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Orders the child properties to match the order used in the text form.
			return base.GetProperties(context, value, attributes).Sort(new string[] {"Left", "Right", "Top", "Bottom"});
		}
	}
	#endregion

	#region MultitypeValue Converter
	/// <summary>
	/// Offers a fixed True/False list for a value only when the selected object has a DataType
	/// property equal to typeof(bool); otherwise the value is plain editable text.
	/// </summary>
	internal class MultitypeValueConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// A multi-selection is passed as object[] and gets no list, because there is no
				// single DataType to read.
				if (instance != null && instance is object[] == false)
				{
					PropertyInfo info = instance.GetType().GetProperty("DataType");
					if (info != null)
					{
						object value = info.GetValue(instance, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						return (value != null && value.Equals(typeof(bool)));
					}
				}
			}
			return false;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// When the list is offered it is also exclusive, so a Boolean value can only be
			// picked, not typed.
			return GetStandardValuesSupported(context);
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return TypeDescriptor.GetConverter(typeof(bool)).GetStandardValues(context);
		}
	}
	#endregion

	#region GMTOffset Property Converter
	/// <summary>
	/// Shows a time zone offset as a signed hours-and-minutes text and makes it read-only in the
	/// grid while CurrentTimeZone is true.
	/// </summary>
	internal class GMTOffsetPropertyConverter : TimeSpanConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object instance = context.Instance;
				// Returning false for string makes the grid treat the value as not editable as
				// text. TextHelper.GetBooleanPropertyValue is read for "CurrentTimeZone" on the
				// single selected object.
				if (instance != null && instance is object[] == false && type.Equals(typeof(string)))
				{
					return !TextHelper.GetBooleanPropertyValue(instance, "CurrentTimeZone");
				}
			}
			return base.CanConvertFrom(context, type);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string str = ((string)value).Trim();
				// TimeSpanConverter does not take a leading '+', so it is removed: "+05:30"
				// becomes "05:30", which parses to 5 hours 30 minutes. A lone "+" is left as it
				// is.
				if (str.Length > 1 && str[0] == '+')
				{
					str = str.Substring(1);
				}
				return base.ConvertFrom(context, culture, str);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string) && value is TimeSpan)
			{
				TimeSpan span = (TimeSpan)value;
				System.Text.StringBuilder sb = new System.Text.StringBuilder(6);
				// A negative span is negated so that Hours and Minutes are written without their
				// own minus signs: -3h30m becomes "-03:30", and zero becomes "+00:00".
				if (span.Ticks < 0)
				{
					sb.Append('-');
					span = span.Negate();
				}
				else
				{
					sb.Append('+');
				}

				// Only the Hours and Minutes components are written; days and seconds of the span
				// do not appear in the text.
				sb.Append(span.Hours.ToString("d2", CultureInfo.InvariantCulture));
				sb.Append(':');
				sb.Append(span.Minutes.ToString("d2", CultureInfo.InvariantCulture));

				return sb.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion

	#region DaylightTimeAdjustment Property Converter
	/// <summary>
	/// Offers the enum's drop-down list only when CurrentTimeZone reads false on the single
	/// selected object.
	/// </summary>
	internal class DaylightTimeAdjustmentPropertyConverter : EnumConverter
	{
		public DaylightTimeAdjustmentPropertyConverter(Type type) : base(type)
		{
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false)
				{
					return !TextHelper.GetBooleanPropertyValue(instance, "CurrentTimeZone");
				}
			}
			return base.GetStandardValuesSupported(context);
		}
	}
	#endregion
}

#region Property Dependent Boolean Converter
/// <summary>
/// Base for Boolean properties whose True/False list is offered only while another Boolean property
/// of the selected object is true; subclasses name that property.
/// </summary>
internal abstract class PropertyDependentBooleanConverter : BooleanConverter
{
	public abstract string GetPropertyName();

	public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
	{
		if (context != null)
		{
			object instance = context.Instance;
			if (instance != null && instance is object[] == false)
			{
				// Reads the named property through TextHelper; a multi-selection or missing
				// context falls back to the BooleanConverter default.
				return TextHelper.GetBooleanPropertyValue(instance, GetPropertyName());
			}
		}
		return base.GetStandardValuesSupported(context);
	}
}
#endregion

namespace C1.Win.GaldaZo.Design
{
	#region CausesValidation Property Converter
	/// <summary>
	/// Ties the True/False list of this property to TextDetached.
	/// </summary>
	internal class CausesValidationPropertyConverter : PropertyDependentBooleanConverter
	{
		public override string GetPropertyName()
		{
			return "TextDetached";
		}
	}
	#endregion

	#region Text Property Converter
	internal class TextPropertyConverter : StringConverter
	{
		/// <summary>
		/// Text can be typed into the grid only while TextDetached reads true; otherwise the grid
		/// treats the value as read-only.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false && type.Equals(typeof(string)))
				{
					return TextHelper.GetBooleanPropertyValue(instance, "TextDetached");
				}
			}
			return base.CanConvertFrom(context, type);
		}
	}
	#endregion

	#region Lines Property Converter
	internal class LinesPropertyConverter : ArrayConverter
	{
		/// <summary>
		/// The array's items are shown as expandable child properties only while TextDetached reads
		/// true.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false)
				{
					return TextHelper.GetBooleanPropertyValue(instance, "TextDetached");
				}
			}
			return base.GetPropertiesSupported(context);
		}
	}
	#endregion

	#region TabStop Property Converter
	/// <summary>
	/// Ties the True/False list of this property to PositionVisible.
	/// </summary>
	internal class TabStopPropertyConverter : PropertyDependentBooleanConverter
	{
		public override string GetPropertyName()
		{
			return "PositionVisible";
		}
	}
	#endregion
}

#region Culture Display Name Comparer
/// <summary>
/// Orders CultureInfo objects by display name, ignoring case, using the current culture's rules.
/// Either argument not being a CultureInfo throws an InvalidCastException.
/// </summary>
internal class CultureDisplayNameComparer : IComparer
{
	public int Compare(object a, object b)
	{
		return string.Compare(((CultureInfo)a).DisplayName, ((CultureInfo)b).DisplayName, true, CultureInfo.CurrentCulture);
	}
}
#endregion

namespace C1.Win.GaldaZo.Design
{
	#region Culture Converter
	/// <summary>
	/// Edits a culture code stored as an int, showing culture display names in a fixed drop-down
	/// list built once for the whole process.
	/// </summary>
	internal class CultureConverter : TypeConverter
	{
		/// <summary>
		/// Cache of distinct codes for the drop-down, shared by every instance and filled on first
		/// use.
		/// </summary>
		private static StandardValuesCollection _values;
		/// <summary>
		/// Rows of {int code, string name}. Row 0 is code 0 with the current-culture caption, row 1
		/// is code 127 with the invariant caption, and the remaining rows are the specific cultures
		/// in name order.
		/// </summary>
		private static readonly object[,] _cultureNames;

		static CultureConverter()
		{
			CultureInfo[] allCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			Array.Sort(allCultures, new CultureDisplayNameComparer());

			// Two extra rows are reserved for the fixed entries ahead of the sorted cultures, so
			// culture k lands in row k + 2.
			int j = allCultures.Length + 2;
			_cultureNames = new object[j, 2];
			_cultureNames[0, 0] = (int)0;
			_cultureNames[0, 1] = GaldaZoStrings.strCurrentCultureName;
			_cultureNames[1, 0] = (int)127;
			_cultureNames[1, 1] = GaldaZoStrings.strInvariantCultureName;
			CultureInfo cultureInfo;
			for (int i = 2; i < j; ++i)
			{
				cultureInfo = allCultures[i - 2];
				_cultureNames[i, 0] = cultureInfo.LCID;
				_cultureNames[i, 1] = cultureInfo.DisplayName;
			}
		}
		
		/// <summary>
		/// Length of a two-dimensional array counts all cells, so halving it gives the row count.
		/// The match is linear and case-insensitive; an unknown name returns 0, the same code as
		/// the current-culture row.
		/// </summary>
		internal static int StringToCode(string cultureName)
		{
			int count = _cultureNames.Length / 2;
			for (int i = 0; i < count; ++i)
			{
				if (string.Compare((string)_cultureNames[i, 1], cultureName, true, CultureInfo.CurrentCulture) == 0)
				{
					return (int)_cultureNames[i, 0];
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the name of the first row whose code matches. An unknown code maps to the
		/// current-culture caption, so it displays like code 0.
		/// </summary>
		internal static string CodeToString(int cultureCode)
		{
			int count = _cultureNames.Length / 2;
			for (int i = 0; i < count; ++i)
			{
				if (((int)_cultureNames[i, 0]).Equals(cultureCode))
				{
					return (string)_cultureNames[i, 1];
				}
			}
			return GaldaZoStrings.strCurrentCultureName;
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom (context, type);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return StringToCode((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string) && value is int)
			{
				return CodeToString((int)value);
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		
		/// <summary>
		/// Several rows can share one LCID, so each code is added only on its first occurrence.
		/// Code 4096 is left out of the list entirely.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_values == null)
			{
				int result = _cultureNames.Length / 2;
				List<int> codes = new List<int>();
				for (int i = 0; i < result; ++i)
				{
					int code = (int)_cultureNames[i, 0];
					// check if code already in list:
					if (!codes.Contains(code) && code != 4096)
					{   // it is not in list yet, so add:
						codes.Add(code);
					}
				}
				_values = new StandardValuesCollection(codes);
			}
			return _values;
		}
	}
	#endregion

	#region DataType Converter
	/// <summary>
	/// Picks a Type for a property by short display name. The table of {Type, name} rows is per
	/// instance, so subclasses narrow the choices by passing their own table.
	/// </summary>
	internal class DataTypeConverter : TypeConverter
	{
		private StandardValuesCollection _values;
		private readonly object[,] _names;
		
		public DataTypeConverter()
		{
			// Fifteen commonly used types, each shown under its framework type name, such as
			// "Int32" for int.
			_names = new object[,] {{ typeof(bool), "Boolean" }, { typeof(byte), "Byte" }, { typeof(char), "Char" }, { typeof(DateTime), "DateTime" },
				{ typeof(decimal), "Decimal" }, { typeof(double), "Double" }, { typeof(Guid), "Guid" }, { typeof(short), "Int16" }, { typeof(int), "Int32" }, { typeof(long), "Int64" },
				{ typeof(object), "Object" }, { typeof(float), "Single" }, { typeof(string), "String" }, { typeof(TimeSpan), "TimeSpan" }, { typeof(Uri), "Uri" }};
		}
		
		public DataTypeConverter(object[,] names)
		{
			_names = names;
		}
		
		/// <summary>
		/// Falls back to Type.ToString(), the full type name, for a type outside the table, so
		/// "System.Uri"-style text can still appear.
		/// </summary>
		internal string TypeToString(Type type)
		{
			int count = _names.Length / 2;
			for (int i = 0; i < count; ++i)
			{
				if (((Type)_names[i, 0]).Equals(type))
				{
					return (string)_names[i, 1];
				}
			}
			return type.ToString();
		}
		
		/// <summary>
		/// The table match is exact and case-sensitive: "Int32" gives typeof(int) but "int32" does
		/// not. Unmatched text goes to Type.GetType with throwOnError true, so an unknown name
		/// throws rather than returning null.
		/// </summary>
		internal Type StringToType(string typeName)
		{
			int count = _names.Length / 2;
			for (int i = 0; i < count; ++i)
			{
				if (((string)_names[i, 1]).Equals(typeName))
				{
					return (Type)_names[i, 0];
				}
			}
			return Type.GetType(typeName, true);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom (context, type);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return StringToType((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string) && value is Type)
			{
				return TypeToString((Type)value);
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		/// <summary>
		/// Not exclusive, so a user may type a type name outside the list and have it resolved by
		/// Type.GetType.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The list holds Type objects, not names; the grid shows each one through ConvertTo,
			// which maps it back to its short name. The list is built once per converter instance.
			if (_values == null)
			{
				int count = _names.Length / 2;
				Type[] types = new Type[count];
				for (int i = 0; i < count; ++i)
				{
					types[i] = (Type)_names[i, 0];
				}
				_values = new StandardValuesCollection(types);
			}
			return _values;
		}
	}
	#endregion
	
	#region NumericDataType Converter
	/// <summary>
	/// Limits the choices to seven numeric types.
	/// </summary>
	internal class NumericDataTypeConverter : DataTypeConverter
	{
		public NumericDataTypeConverter() : base(new object[,] {{ typeof(byte), "Byte" }, { typeof(decimal), "Decimal" }, { typeof(double), "Double" }, { typeof(short), "Int16" }, { typeof(int), "Int32" }, { typeof(long), "Int64" }, { typeof(float), "Single" }})
		{
			
		}
	}
	#endregion
}

#region ColorDataType Converter
/// <summary>
/// Limits the choices to Color, String and Object; the same three-row pattern follows below for
/// Font, Image, Icon, Cursor, AnchorStyles and DockStyle.
/// </summary>
internal class ColorDataTypeConverter : DataTypeConverter
{
	public ColorDataTypeConverter() : base(new object[,] { { typeof(Color), "Color" }, { typeof(string), "String" }, { typeof(object), "Object" } })
	{
		
	}
}
#endregion

#region FontDataType Converter
internal class FontDataTypeConverter : DataTypeConverter
{
	public FontDataTypeConverter() : base(new object[,] { { typeof(Font), "Font" }, { typeof(string), "String" }, { typeof(object), "Object" } })
	{
		
	}
}
#endregion

#region ImageDataType Converter
internal class ImageDataTypeConverter : DataTypeConverter
{
	public ImageDataTypeConverter() : base(new object[,] { { typeof(Image), "Image" }, { typeof(string), "String" }, { typeof(object), "Object" } })
	{
		
	}
}
#endregion

#region IconDataType Converter
internal class IconDataTypeConverter : DataTypeConverter
{
	public IconDataTypeConverter() : base(new object[,] { {typeof(Icon), "Icon"}, {typeof(string), "String"}, {typeof(object), "Object"}})
	{
		
	}
}
#endregion

#region CursorDataType Converter
internal class CursorDataTypeConverter : DataTypeConverter
{
	public CursorDataTypeConverter() : base(new object[,] { {typeof(Cursor), "Cursor"}, {typeof(string), "String"}, {typeof(object), "Object"}})
	{
		
	}
}
#endregion

#region AnchorStylesDataType Converter
internal class AnchorStylesDataTypeConverter : DataTypeConverter
{
	public AnchorStylesDataTypeConverter() : base(new object[,] { {typeof(AnchorStyles), "AnchorStyles"}, {typeof(string), "String"}, {typeof(object), "Object"}})
	{
		
	}
}
#endregion

#region DockStyleDataType Converter
internal class DockStyleDataTypeConverter : DataTypeConverter
{
	public DockStyleDataTypeConverter() : base(new object[,] { {typeof(DockStyle), "DockStyle"}, {typeof(string), "String"}, {typeof(object), "Object"}})
	{
		
	}
}
#endregion

namespace C1.Win.GaldaZo.Design
{
	#region Format Type Converter
	/// <summary>
	/// Narrows the format list offered for a FormatTypeEnum property according to the type
	/// restriction of the selected object.
	/// </summary>
	internal class FormatTypeConverter : EnumConverter
	{
		/// <summary>
		/// Twelve entries: the three general choices followed by the number formats.
		/// </summary>
		private static readonly StandardValuesCollection _numericValues =
			new StandardValuesCollection(new object[] {FormatTypeEnum.DefaultFormat, FormatTypeEnum.UseEvent, FormatTypeEnum.CustomFormat,
			FormatTypeEnum.GeneralNumber, FormatTypeEnum.Currency, FormatTypeEnum.FixedPoint, FormatTypeEnum.StandardNumber, FormatTypeEnum.Percent, 
			FormatTypeEnum.Scientific, FormatTypeEnum.RoundTrip, FormatTypeEnum.Integer, FormatTypeEnum.Hexadecimal});
		/// <summary>
		/// Twenty entries: the same three general choices followed by the date and time formats.
		/// </summary>
		private static readonly StandardValuesCollection _dateTimeValues =
			new StandardValuesCollection(new object[] {FormatTypeEnum.DefaultFormat, FormatTypeEnum.UseEvent, FormatTypeEnum.CustomFormat,
			FormatTypeEnum.GeneralDate, FormatTypeEnum.LongDate, FormatTypeEnum.MediumDate, FormatTypeEnum.ShortDate, FormatTypeEnum.LongTime, 
			FormatTypeEnum.MediumTime, FormatTypeEnum.ShortTime, FormatTypeEnum.LongDateShortTime, FormatTypeEnum.LongDateLongTime, FormatTypeEnum.ShortDateShortTime, 
			FormatTypeEnum.ShortDateLongTime, FormatTypeEnum.MonthAndDay, FormatTypeEnum.DateAndTimeGMT, FormatTypeEnum.DateTimeSortable, FormatTypeEnum.GMTSortable,
			FormatTypeEnum.LongDateTimeGMT, FormatTypeEnum.YearAndMonth});
		
		public FormatTypeConverter(Type type) : base(type)
		{
		}
		
		/// <summary>
		/// For a single selected object a list is always offered, whatever its restriction.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false)
				{
					return true;
				}
			}
			return base.GetStandardValuesSupported(context);
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false)
				{
					// The list is exclusive only for AnyType; for Numbers or DateTime the value
					// may also be typed.
					return (TextHelper.GetTypeRestriction(instance) == TypeRestrictionEnum.AnyType);
				}
			}
			return base.GetStandardValuesExclusive(context);
		}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && instance is object[] == false)
				{
					// Numbers and DateTime get their own narrowed lists; any other restriction
					// falls through to all enum values from the base.
					switch (TextHelper.GetTypeRestriction(instance))
					{
						case TypeRestrictionEnum.Numbers:
							return _numericValues;
						case TypeRestrictionEnum.DateTime:
							return _dateTimeValues;
					}
				}
			}
			return base.GetStandardValues(context);
		}
	}
	#endregion
	
	#region ValueInterval Converter
	/// <summary>
	/// Displays a ValueInterval in interval notation and serializes it as a constructor call. There
	/// is no string-to-value conversion, so the text is display only.
	/// </summary>
	internal class ValueIntervalConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) || type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string))
			{
				// A square bracket marks an included bound and a round one an excluded bound. With
				// min 0 included, max 100 excluded and a "," list separator the result is "[0,
				// 100)". An unused bound is written as an infinity with a round bracket.
				ValueInterval item = (ValueInterval)value;

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (item.UseMinValue)
				{
					if (item.IncludeMin) sb.Append('[');
					else sb.Append('(');
					sb.Append(item.MinValue.ToString());
				}
				else
				{
					sb.Append("(-∞");
				}

				// The separator comes from the current culture, so the text can differ between
				// machines.
				sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
				sb.Append(' ');

				if (item.UseMaxValue)
				{
					sb.Append(item.MaxValue.ToString());
					if (item.IncludeMax) sb.Append(']');
					else sb.Append(')');
				}
				else
				{
					sb.Append("+∞)");
				}

				return sb.ToString();
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				// The descriptor passes MinValue, MaxValue, IncludeMin and IncludeMax to the
				// (object, object, bool, bool) constructor; UseMinValue and UseMaxValue are not
				// arguments.
				ConstructorInfo ci = value.GetType().GetConstructor(new Type[] {typeof(object), typeof(object), typeof(bool), typeof(bool)});
				ValueInterval minMax = (ValueInterval)value;
				return new InstanceDescriptor(ci, new object[] {minMax.MinValue, minMax.MaxValue, minMax.IncludeMin, minMax.IncludeMax});
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
	#endregion
	
	#region CustomPlaceholder Converter
	/// <summary>
	/// Shows a CustomPlaceholder as a caption naming its character and serializes it through a
	/// five-argument constructor. It has no string-to-value conversion.
	/// </summary>
	internal class CustomPlaceholderConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string) || type == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string))
			{
				CustomPlaceholder cp = (CustomPlaceholder)value;
				// The char value 0 means no placeholder character is set, so the caption uses the
				// empty-placeholder name instead of an unprintable character.
				if (cp.Placeholder == (char)0)
				{
					return string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.strCustomPlaceholderCaption, GaldaZoStrings.strEmptyPlaceholderName);
				}
				return string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.strCustomPlaceholderCaption, cp.Placeholder);
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				ConstructorInfo ci = value.GetType().GetConstructor(new Type[] {typeof(char), typeof(bool), typeof(string), 
					typeof(bool), typeof(bool)});
				CustomPlaceholder cp = (CustomPlaceholder)value;
				// The argument order must match the constructor signature above: character,
				// Optional, LookupChars, CaseSensitive, Excluding.
				return new InstanceDescriptor(ci, new object[] {cp.Placeholder, cp.Optional, cp.LookupChars, cp.CaseSensitive, cp.Excluding});
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
	#endregion
	
	#region GenericInherit Converter
	/// <summary>
	/// Adds no members; all of its behaviour comes from GenericExpandableConverter.
	/// </summary>
	internal class GenericInheritConverter : GenericExpandableConverter
	{
	}
	#endregion
	
	#region ErrorProvider Converter
	/// <summary>
	/// Lets a property pick one of the sited ErrorProvider components in the same container as the
	/// edited control, by site name, or none.
	/// </summary>
	internal class ErrorProviderConverter : TypeConverter
	{
		/// <summary>
		/// Fills the two parallel lists, so names[i] is the site name of objects[i], and returns
		/// true when at least one provider was found. Both lists are cleared first, so stale
		/// entries never survive a call.
		/// </summary>
		private bool GetProviders(ITypeDescriptorContext context, ArrayList names, ArrayList objects)
		{
			names.Clear();
			objects.Clear();
			if (context == null || context.Instance == null)
			{
				return false;
			}

			object obj = context.Instance;
			// For a multi-selection only the first selected object is used to find the container.
			if (obj is object[])
			{
				obj = ((object[])obj)[0];
			}

			IContainer container = null;
			// An ErrorInfo is resolved to its container through its control; any other object type
			// leaves the container null and gives an empty result.
			if (obj is ErrorInfo)
			{
				container = ((ErrorInfo)obj).GetControl().Container;
			}
			else if (obj is Control)
			{
				container = ((Control)obj).Container;
			}
			if (container == null || container.Components == null)
			{
				return false;
			}
			foreach (object item in container.Components)
			{
				// Unsited providers are skipped because they have no name to show or match.
				if (item is ErrorProvider && ((ErrorProvider)item).Site != null)
				{
					names.Add(((ErrorProvider)item).Site.Name);
					objects.Add(item);
				}
			}

			return (names.Count > 0);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string str = (string)value;
				// The none caption maps to null, the same value that ConvertTo shows as that
				// caption.
				if (str == GaldaZoStrings.strNoneText)
				{
					return null;
				}

				ArrayList names = new ArrayList();
				ArrayList providers = new ArrayList();

				if (GetProviders(context, names, providers))
				{
					// An exact name match is tried first so that names differing only by case
					// resolve to the exact one. Only if none matches is a case-insensitive
					// invariant comparison used; no match at all gives null.
					for (int i = 0; i < names.Count; ++i)
					{
						if ((string)names[i] == str)
						{
							return providers[i];
						}
					}

					CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;
					for (int i = 0; i < names.Count; ++i)
					{
						if (ci.Compare((string)names[i], str, CompareOptions.IgnoreCase) == 0)
						{
							return providers[i];
						}
					}
				}
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					return GaldaZoStrings.strNoneText;
				}
				// An unsited provider has no name, so it falls through to the base conversion.
				if (value is ErrorProvider && ((ErrorProvider)value).Site != null)
				{
					return ((ErrorProvider)value).Site.Name;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList names = new ArrayList();
			ArrayList providers = new ArrayList();
			GetProviders(context, names, providers);

			// Slot 0 is null for the none choice, so the list always has at least one item even
			// when no providers are found.
			ErrorProvider[] items = new ErrorProvider[providers.Count + 1];
			items[0] = null;
			for (int i = 0; i < providers.Count; ++i)
			{
				items[i + 1] = (ErrorProvider)providers[i];
			}
			return new StandardValuesCollection(items);
		}
	}
	#endregion
}
