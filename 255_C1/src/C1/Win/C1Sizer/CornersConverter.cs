/*
 * Lets designers and the property grid treat Corners both as text and as an expandable object.
 * ConvertFrom splits a string on the culture's list separator and maps one, two or four integers
 * onto the four radii. ConvertTo writes the reverse string and builds an InstanceDescriptor over
 * the four-int constructor so designer code can recreate a value. GetProperties and CreateInstance
 * let the grid edit each radius on its own and rebuild the struct from the edited values. The name
 * array fixes one order, left-top, right-top, left-bottom, right-bottom, which is shared by the
 * constructor arguments, the reflection lookup and the property listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Collections;

namespace C1.Win.C1Sizer
{
	internal class CornersConverter : TypeConverter
	{
		/// <summary>
		/// This order must match the Corners(int, int, int, int) parameters, because CreateInstance
		/// and GetParametersWithReflection pass values to it by position in this order.
		/// </summary>
		private static string[] _properties = new string[] {"LeftTop", "RightTop", "LeftBottom", "RightBottom" };

		public CornersConverter() { }

		/// <summary>
		/// Override CanConvertFrom to indicate that we accept string instances.
		/// </summary>		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) ||
				base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Override CanConvertTo to indicate that we'll convert to an InstanceDescriptor.
		/// </summary>		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) ||
				base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// ConvertFrom override.  We only accept strings.
		/// </summary>		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string valueAsString = value as string;
			if (valueAsString != null)
			{
				valueAsString = valueAsString.Trim();
			}

			// Null, empty or whitespace-only input is handed to the base converter instead of
			// being parsed here.
			if (valueAsString == null || valueAsString.Length == 0)
			{
				return base.ConvertFrom(context, culture, value);
			}

			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}

			// Only the first character of the list separator is used. With a ',' separator, "3, 5"
			// yields the components "3" and " 5", and each is converted by the int converter under
			// the same culture.
			String[] components = valueAsString.Split(new char[] { culture.TextInfo.ListSeparator[0] });
			int[] corners = new int[components.Length];
			TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));
			for (int i = 0; i < corners.Length; i++)
			{
				corners[i] = (int)intConverter.ConvertFromString(context, culture, components[i]);
			}

			// Two values set the top pair from the first and the bottom pair from the second, so
			// "3, 5" becomes Corners(3, 3, 5, 5). Three values, or more than four, throw.
			switch (corners.Length)
			{
				case 1:
					return new Corners(corners[0]);
				case 2:
					return new Corners(corners[0], corners[0], corners[1], corners[1]);
				case 4:
					return new Corners(corners[0], corners[1], corners[2], corners[3]);
				default:
					throw new ArgumentException("Cannot parse string value into Corners.");
			}
		}

		/// <summary>
		/// ConvertTo override.  We only accept Corners.
		/// </summary>		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("Missing destinationType.");
			}

			//  Custom implementation of InstanceDescriptor
			if (destinationType == typeof(InstanceDescriptor))
			{
				Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
				ConstructorInfo ctor = typeof(Corners).GetConstructor(types);
				if (ctor != null)
				{
					// Property values are read by name from the runtime type of value. If any of
					// the four is missing, args is null and control falls through to the branches
					// below.
					object[] args = GetParametersWithReflection(value, _properties);
					if (args != null)
					{
						return new InstanceDescriptor(ctor, args);
					}
				}
			}

			//  Custom toString
			if (value is Corners)
			{
				Corners corners = (Corners)value;
				if (destinationType == typeof(string))
				{
					TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));
					if (culture == null)
					{
						culture = CultureInfo.CurrentCulture;
					}
					string separator = culture.TextInfo.ListSeparator + " ";
					string[] valueParts;
					// When all four radii are equal only one number is written, so Corners(4)
					// gives "4". Otherwise all four are written in constructor order, such as "1,
					// 2, 3, 4" with a ',' separator. Both forms parse back through ConvertFrom to
					// the same value.
					if(corners.LeftTop == corners.RightTop && corners.LeftTop == corners.LeftBottom &&
						corners.LeftTop == corners.RightBottom)
					{
						valueParts = new string[]
						{
							intConverter.ConvertToString(context, culture, corners.LeftTop)
						};
					}
					else
					{
						valueParts = new string[]
						{
							intConverter.ConvertToString(context, culture, corners.LeftTop),
							intConverter.ConvertToString(context, culture, corners.RightTop),
							intConverter.ConvertToString(context, culture, corners.LeftBottom),
							intConverter.ConvertToString(context, culture, corners.RightBottom)
						};
					}

					return string.Join(separator, valueParts);
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
					ConstructorInfo ctor = typeof(Corners).GetConstructor(types);
					if (ctor != null)
					{
						object[] args = new object[] { corners.LeftTop, corners.RightTop, corners.LeftBottom, corners.RightBottom };
						return new InstanceDescriptor(ctor, args);
					}
				}
			}

			//  Stock ConvertTo
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Create an instance of Corners given a set of property values for the
		/// object AND the type descriptor.
		/// </summary>		
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			if (propertyValues == null)
			{
				throw new ArgumentNullException("Missing propertyValues.");
			}

			object[] values = new object[_properties.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = propertyValues[_properties[i]];
				// A null entry, or one that is not a boxed int, throws ArgumentException.
				if (values[i] == null || !(values[i] is int))
				{
					throw new ArgumentException("Invalid property value.");
				}
			}

			return new Corners((int)values[0], (int)values[1], (int)values[2], (int)values[3]);
		}

		/// <summary>
		/// We're saying that this type can be created via CreateInstance.
		/// </summary>		
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// We're saying that this type has properties.
		/// </summary>		
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Sorting by the name array lists the radii in constructor order in the property grid
			// instead of alphabetically.
			return TypeDescriptor.GetProperties(typeof(Corners), attributes).Sort(_properties);
		}

		/// <summary>
		/// We're saying that this type has properties.
		/// </summary>		
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		internal static object[] GetParametersWithReflection(object value, params string[] parmNames)
		{
			// Each name is looked up as a public property. The first name not found makes the
			// whole result null; otherwise the values come back in the order of the names.
			Type type = value.GetType();
			object[] arguments = new object[parmNames.Length];

			for (int i = 0; i < parmNames.Length; i++)
			{
				PropertyInfo prop = type.GetProperty(parmNames[i]);
				if (prop == null)
				{
					return null;
				}

				arguments[i] = prop.GetValue(value, null);
			}

			return arguments;
		}
	}
}
