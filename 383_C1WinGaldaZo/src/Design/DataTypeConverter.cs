/*
 * Design-time converters that let the property grid show and edit Type values, format choices,
 * value intervals, placeholders and error-provider references. DataTypeConverter maps Types to
 * short names through a two-column table, and its subclasses only swap in a smaller table.
 * FormatTypeConverter narrows an enum list to numeric or date formats depending on the edited
 * object's type restriction. ValueIntervalConverter and CustomPlaceholderConverter render a value
 * as text and as an InstanceDescriptor built from its constructor arguments.
 * ErrorProviderConverter lists the sited ErrorProvider components in the edited object's container
 * and maps them to and from their site names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
	//------------------------------------------------------------------------------
	#region "DataTypeConverterriers"
	internal class DataTypeConverter : TypeConverter
	{
		/// <summary>
		/// Cached list of the Types from the table, built on the first GetStandardValues call for
		/// this instance.
		/// </summary>
		private TypeConverter.StandardValuesCollection _values;
		/// <summary>
		/// Rows of { Type, short name }; lookups scan the rows in order and the first match wins.
		/// </summary>
		private object[,] _names;

		#region "Constructor"
		/// <summary>
		/// Default table of fifteen types, listed alphabetically by name.
		/// </summary>
		public DataTypeConverter()
		{
			_names = new object[,]
				{
					{ typeof(Boolean), "Boolean" },
					{ typeof(Byte), "Byte" },
					{ typeof(Char), "Char" },
					{ typeof(DateTime), "DateTime" },
					{ typeof(Decimal), "Decimal" },
					{ typeof(Double), "Double" },
					{ typeof(Guid), "Guid" },
					{ typeof(Int16), "Int16" },
					{ typeof(Int32), "Int32" },
					{ typeof(Int64), "Int64" },
					{ typeof(Object), "Object" },
					{ typeof(Single), "Single" },
					{ typeof(String), "String" },
					{ typeof(TimeSpan), "TimeSpan" },
					{ typeof(Uri), "Uri" }
				};
		}

		/// <summary>
		/// Lets a subclass supply its own table; the array is stored as given and needs two
		/// columns, with a Type in column 0 and a string in column 1.
		/// </summary>
		public DataTypeConverter(object[,] names)
		{
			_names = names;
		}
		#endregion
		
		#region "Utility functions"
		/// <summary>
		/// A known type gets its short name, so typeof(Int32) gives Int32; any other type falls
		/// back to Type.ToString, the full name such as System.Guid.
		/// </summary>
		internal string TypeToString(Type type)
		{
			// Halving Length gives the row count because each row has two cells.
			int namesCount = _names.Length >> 1;
			for (int i=0; i<namesCount; i++)
				if (_names[i,0].Equals(type))
					return (string)(_names[i,1]);
			return type.ToString();
		}

		/// <summary>
		/// Matches the short name exactly and case-sensitively, so int32 is not found in the table.
		/// </summary>
		internal Type StringToType(string typeName)
		{
			int namesCount = _names.Length >> 1;
			for (int i=0; i<namesCount; i++)
				if (_names[i,1].Equals(typeName))
					return (Type)(_names[i,0]);
			// Names outside the table go to Type.GetType with throwOnError set, so an unresolvable
			// name throws instead of returning null. A name that is not assembly-qualified is
			// searched only in the executing assembly and the core library.
			return Type.GetType(typeName, true);
		}
		#endregion

		#region "Overrider methods"
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;

			return base.CanConvertFrom(context, type);
		}

		/// <summary>
		/// Text becomes a Type through StringToType, so an unknown name surfaces as the exception
		/// Type.GetType throws.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return StringToType((string)value);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// Only Type values get the short-name form; other values, including null, go to the
			// base converter.
			if ((destinationType == typeof(string)) && (value is Type))
				return TypeToString((Type)value);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning false leaves the list open, so a name that is not in the table can be typed
		/// and is resolved by StringToType.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_values == null)
			{
				// Copies column 0 in table order, so the drop-down follows the table's order.
				int nm, namesCount = _names.Length >> 1;
				Type[] types = new Type[namesCount];
				for (nm=0; nm<namesCount; nm++)
					types[nm] = (Type)_names[nm,0];
				_values = new TypeConverter.StandardValuesCollection(types);
			}
			return _values;
		}
		#endregion
	}

	/// <summary>
	/// Limits the list to the seven numeric types; other types still convert through the
	/// Type.ToString and Type.GetType fallbacks.
	/// </summary>
	internal class NumericDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public NumericDataTypeConverter() : base(new object[,]
				{
					{ typeof(Byte), "Byte" },
					{ typeof(Decimal), "Decimal" },
					{ typeof(Double), "Double" },
					{ typeof(Int16), "Int16" },
					{ typeof(Int32), "Int32" },
					{ typeof(Int64), "Int64" },
					{ typeof(Single), "Single" }
				})
		{ }
#endregion
	}

	/// <summary>
	/// Offers Color, String or Object.
	/// </summary>
	internal class ColorDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public ColorDataTypeConverter() : base(new object[,]
				{
					{ typeof(Color), "Color" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	/// <summary>
	/// Offers Font, String or Object.
	/// </summary>
	internal class FontDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public FontDataTypeConverter() : base(new object[,]
				{
					{ typeof(Font), "Font" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{ }
#endregion
	}

	/// <summary>
	/// Offers Image, String or Object.
	/// </summary>
	internal class ImageDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public ImageDataTypeConverter() : base(new object[,]
				{
					{ typeof(Image), "Image" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	/// <summary>
	/// Offers Icon, String or Object.
	/// </summary>
	internal class IconDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public IconDataTypeConverter() : base(new object[,]
				{
					{ typeof(Icon), "Icon" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	/// <summary>
	/// Offers Cursor, String or Object.
	/// </summary>
	internal class CursorDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public CursorDataTypeConverter() : base(new object[,]
				{
					{ typeof(Cursor), "Cursor" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	/// <summary>
	/// Offers AnchorStyles, String or Object.
	/// </summary>
	internal class AnchorDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public AnchorDataTypeConverter() : base(new object[,]
				{
					{ typeof(AnchorStyles), "AnchorStyles" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	/// <summary>
	/// Offers DockStyle, String or Object.
	/// </summary>
	internal class DockDataTypeConverter : DataTypeConverter
	{
		#region "Constructor"
		public DockDataTypeConverter() : base(new object[,]
				{
					{ typeof(DockStyle), "DockStyle" },
					{ typeof(String), "String" },
					{ typeof(Object), "Object" }
				})
		{}
#endregion
	}

	#endregion

	//------------------------------------------------------------------------------
	#region "FormatTypeConverter"
	internal class FormatTypeConverter : EnumConverter
	{
		#region "Constructor"
		/// <summary>
		/// Enum converter whose drop-down depends on Util.GetTypeRestriction for the single edited
		/// object; a multi-selection or a missing context falls through to EnumConverter.
		/// </summary>
		public FormatTypeConverter(Type type) : base(type)
		{
		}
		#endregion

		#region "Overriden methods"
		/// <summary>
		/// For one selected object the list is always offered.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null) && (!(context.Instance is object[])))
				return true;

			return base.GetStandardValuesSupported(context);
		}

		/// <summary>
		/// The list is closed only when the restriction is AnyType; under Numbers, DateTime or any
		/// other restriction the user may also type a value outside the offered subset.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])))
					return (Util.GetTypeRestriction(obj) == TypeRestrictionEnum.AnyType);
			}

			return base.GetStandardValuesExclusive(context);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])))
				{
					// Numbers yields the twelve numeric formats and DateTime the twenty date and
					// time formats; any other restriction, such as AnyType, gets every enum value
					// from the base.
					switch (Util.GetTypeRestriction(obj))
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
		#endregion

		#region "Nested static fields"
		/// <summary>
		/// Shared read-only subsets; both begin with the same three entries, DefaultFormat,
		/// UseEvent and CustomFormat.
		/// </summary>
		private static readonly StandardValuesCollection _numericValues = new StandardValuesCollection(
			new object[] {
				FormatTypeEnum.DefaultFormat,
				FormatTypeEnum.UseEvent,
				FormatTypeEnum.CustomFormat,
				FormatTypeEnum.GeneralNumber,
				FormatTypeEnum.Currency,
				FormatTypeEnum.FixedPoint,
				FormatTypeEnum.StandardNumber,
				FormatTypeEnum.Percent,
				FormatTypeEnum.Scientific,
				FormatTypeEnum.RoundTrip,
				FormatTypeEnum.Integer,
				FormatTypeEnum.Hexadecimal });

		private static readonly StandardValuesCollection _dateTimeValues = new StandardValuesCollection(
			new object[] {
				FormatTypeEnum.DefaultFormat,
				FormatTypeEnum.UseEvent,
				FormatTypeEnum.CustomFormat,
				FormatTypeEnum.GeneralDate,
				FormatTypeEnum.LongDate,
				FormatTypeEnum.MediumDate,
				FormatTypeEnum.ShortDate,
				FormatTypeEnum.LongTime,
				FormatTypeEnum.MediumTime,
				FormatTypeEnum.ShortTime,
				FormatTypeEnum.LongDateShortTime,
				FormatTypeEnum.LongDateLongTime,
				FormatTypeEnum.ShortDateShortTime,
				FormatTypeEnum.ShortDateLongTime,
				FormatTypeEnum.MonthAndDay,
				FormatTypeEnum.DateAndTimeGMT,
				FormatTypeEnum.DateTimeSortable,
				FormatTypeEnum.GMTSortable,
				FormatTypeEnum.LongDateTimeGMT,
				FormatTypeEnum.YearAndMonth });
		#endregion
	}
	#endregion

	//------------------------------------------------------------------------------
	#region "ValueIntervalConverter"
	internal class ValueIntervalConverter : TypeConverter
	{
		#region "Overrider methods"
		/// <summary>
		/// Converts a ValueInterval one way only, to display text or to an InstanceDescriptor for
		/// code serialization; no parsing from text is offered.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if ((type == typeof(string)) || (type == typeof(InstanceDescriptor)))
				return true;
			
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string))
			{
				// The value is cast to ValueInterval, so a value of any other type throws.
				ValueInterval valueInterval = (ValueInterval)value;
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				// An unused bound prints as infinity with a round bracket; a used bound gets a
				// square bracket when inclusive and a round one when exclusive.
				if (valueInterval.UseMinValue)
				{
					if (valueInterval.IncludeMin)
						str.Append('[');
					else
						str.Append('(');
					str.Append(valueInterval.MinValue.ToString());
				}
				else
					str.Append("(-∞");
				// The separator comes from the current culture. With min 1 inclusive, max 10
				// exclusive and a comma separator the result is [1, 10); with no minimum it is
				// (-∞, 10).
				str.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
				str.Append(' ');
				if (valueInterval.UseMaxValue)
				{
					str.Append(valueInterval.MaxValue.ToString());
					if (valueInterval.IncludeMax)
						str.Append(']');
					else
						str.Append(')');
				}
				else
					str.Append("+∞)");
				return str.ToString();
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				// The signature (object, object, bool, bool) is looked up on the runtime type of
				// value, so a subclass must declare the same constructor.
				Type[] ctorParams = new Type[4] { typeof(object),
												  typeof(object),
												  typeof(bool),
												  typeof(bool) };

				ConstructorInfo ctor =
					value.GetType().GetConstructor(ctorParams);

				ValueInterval valueInterval = (ValueInterval)value;

				// Arguments follow the constructor's order: MinValue, MaxValue, IncludeMin,
				// IncludeMax.
				object[] ctorValues = new object[4] { valueInterval.MinValue, 
				                                      valueInterval.MaxValue,
					                                  valueInterval.IncludeMin,
					                                  valueInterval.IncludeMax};

				return new InstanceDescriptor(ctor, ctorValues);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion

	}
	#endregion

	//------------------------------------------------------------------------------
	#region "CustomPlaceholderConverter"
	internal class CustomPlaceholderConverter : TypeConverter
	{
		#region "Overrider methods"
		/// <summary>
		/// Like ValueIntervalConverter, renders a CustomPlaceholder as caption text or as an
		/// InstanceDescriptor, with no conversion from text.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if ((type == typeof(string)) || (type == typeof(InstanceDescriptor)))
				return true;
			
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string))
			{
				CustomPlaceholder customPlaceholder = (CustomPlaceholder)value;
				// A '\0' placeholder is shown through the empty-placeholder name rather than as
				// the raw character.
				if (customPlaceholder.Placeholder == '\0')
					return string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.strCustomPlaceholderCaption, 
						GaldaZoStrings.strEmptyPlaceholderName);
				else
					return string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.strCustomPlaceholderCaption, 
						customPlaceholder.Placeholder);
			}
			else if (destinationType == typeof(InstanceDescriptor))
			{
				// Matches the constructor (char, bool, string, bool, bool); the values below must
				// keep that order: Placeholder, Optional, LookupChars, CaseSensitive, Excluding.
				Type[] ctorParams = new Type[5] { typeof(char),
											      typeof(bool),
												  typeof(string),
												  typeof(bool),
												  typeof(bool) };

				ConstructorInfo ctor =
					value.GetType().GetConstructor(ctorParams);

				CustomPlaceholder customPlaceholder = (CustomPlaceholder)value;

				object[] ctorValues = new object[5] { customPlaceholder.Placeholder, 
				                                      customPlaceholder.Optional,
					                                  customPlaceholder.LookupChars,
					                                  customPlaceholder.CaseSensitive,
					                                  customPlaceholder.Excluding};

				return new InstanceDescriptor(ctor, ctorValues);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion

	}
	#endregion

	//------------------------------------------------------------------------------
	#region "GenericInheritConverter"
	internal class GenericInheritConverter : GenericExpandableConverter
	{
		#region "Constructor"
		/// <summary>
		/// Only a parameterless constructor; all behaviour comes from GenericExpandableConverter.
		/// </summary>
		public GenericInheritConverter() : base()
		{}
		#endregion
	}
	#endregion

	//------------------------------------------------------------------------------
	#region "ErrorProviderConverter"
	internal class ErrorProviderConverter : TypeConverter
	{
		#region "Common methods"
		/// <summary>
		/// Fills two parallel lists, where names[i] is the site name of objects[i], with the
		/// ErrorProvider components in the edited object's container, and returns whether any were
		/// found.
		/// </summary>
		private bool GetProviders(ITypeDescriptorContext context, ArrayList names, ArrayList objects)
		{
			names.Clear();
			objects.Clear();
			if (context == null || context.Instance == null)
				return false;

			object obj = context.Instance;
			// With several objects selected, only the first one decides the container.
			if (obj is object[])
				obj = ((object[])obj)[0];

			IContainer container = null;
			// An ErrorInfo is resolved through its control's container; anything other than an
			// ErrorInfo or a Control leaves container null and yields no providers.
			if (obj is ErrorInfo)
				container = ((ErrorInfo)obj).GetControl().Container;
			else if (obj is Control)
				container = ((Control)obj).Container;
			if (container == null || container.Components == null)
				return false;

			foreach (object comp in container.Components)
			{
				// Unsited providers have no name to show, so they are skipped.
				if (comp is ErrorProvider && ((ErrorProvider)comp).Site != null)
				{
					names.Add(((ErrorProvider)comp).Site.Name);
					objects.Add(comp);
				}
			}
			return names.Count > 0;
		}
		#endregion
		#region "Overrider methods"
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom (context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string providerName = (string)value;
				// The none text maps back to null, matching ConvertTo and the null first entry of
				// the standard values.
				if (providerName == GaldaZoStrings.strNoneText)
					return null;
				ArrayList names = new ArrayList();
				ArrayList objects = new ArrayList();
				if (GetProviders(context, names, objects))
				{
					// An exact, case-sensitive match wins before the case-insensitive invariant
					// pass, so with providers named ep and EP the text EP picks EP.
					for (int i=0; i<names.Count; i++)
					{
						if ((string)(names[i]) == providerName)
							return objects[i];
					}
					CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;
					for (int i=0; i<names.Count; i++)
					{
						if (ci.Compare((string)(names[i]), providerName, CompareOptions.IgnoreCase) == 0)
							return objects[i];
					}
				}
				// Unknown names and an empty container give null instead of an exception.
				return null;
			}
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string))
			{
				if (value == null)
					return GaldaZoStrings.strNoneText;

				// A provider without a site, or a value of another type, falls through to the base
				// converter.
				if (value is ErrorProvider && ((ErrorProvider)value).Site != null)
					return ((ErrorProvider)value).Site.Name;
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

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList objects = new ArrayList();
			GetProviders(context, new ArrayList(), objects);
			// Slot 0 stays null so the list starts with the none entry; with providers ep1 and ep2
			// the list is null, ep1, ep2, in container order.
			ErrorProvider[] providers = new ErrorProvider[objects.Count+1];
			providers[0] = null;
			for (int i=0; i<objects.Count; i++)
				providers[i+1] = (ErrorProvider)objects[i];
			return new StandardValuesCollection(providers);
		}
		#endregion
	}
	#endregion
}
