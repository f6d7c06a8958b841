/*
 * Converts an object to and from a comma-separated list of Name=Value pairs, using its property
 * descriptors and each property's own converter under the invariant culture. ConvertTo for string
 * calls StringFromObj, which sorts the properties using the order and comparer that subclasses
 * supply, and otherwise alphabetically. ConvertFrom for string passes the descriptor context, not
 * a target object, to ObjFromString. Subclasses therefore override ObjFromString to turn that
 * context into an instance, usually through CreateContextObject, and then let the base version
 * fill in the properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Type converter that converts an object to and from a "Name=Value,..." string.
	/// </summary>
	public abstract class dorviRoToStringTypeConverter : ExpandableObjectConverter
	{
		internal dorviRoToStringTypeConverter()
		{
		}

		/// <summary>
		/// Splits the text on ',' and then each pair on '='. A pair that does not give exactly two
		/// parts, such as "A=B=C" or an empty entry, is skipped, and so is an unknown name. For
		/// example, "IsContoured=True,IsZoned=False" sets both properties. A null o is returned
		/// unchanged.
		/// </summary>
		protected virtual object ObjFromString(object o, string str)
		{
			if (o != null)
			{
				PropertyDescriptorCollection properties = base.GetProperties(o);
				string[] pairs = str.Split(new char[] { ',' });
				if (pairs != null)
				{
					foreach (string pair in pairs)
					{
						string[] parts = pair.Split(new char[] { '=' });
						if (parts != null && parts.Length == 2)
						{
							PropertyDescriptor descriptor = properties[parts[0]];
							if (descriptor != null)
							{
								object propertyValue = descriptor.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, parts[1]);
								descriptor.SetValue(o, propertyValue);
							}
						}
					}
				}
			}
			return o;
		}

		protected virtual string[] GetSortOrder()
		{
			return null;
		}

		protected virtual IComparer GetIComparer()
		{
			return null;
		}

		/// <summary>
		/// A non-null GetSortOrder or GetIComparer picks which Sort overload is used. With neither,
		/// the properties are sorted by name.
		/// </summary>
		protected virtual string StringFromObj(object o)
		{
			PropertyDescriptorCollection properties = base.GetProperties(o);
			string result = "";
			IComparer comparer = GetIComparer();
			string[] sortOrder = GetSortOrder();
			if (sortOrder != null && comparer != null)
			{
				properties = properties.Sort(sortOrder, comparer);
			}
			else if (sortOrder != null)
			{
				properties = properties.Sort(sortOrder);
			}
			else if (comparer != null)
			{
				properties = properties.Sort(comparer);
			}
			else
			{
				properties = properties.Sort();
			}

			foreach (PropertyDescriptor descriptor in properties)
			{
				// Only writable, browsable properties that report ShouldSerializeValue are
				// written, so an object with all default values yields "". The separator goes
				// before every pair except the first, so the result never has a trailing comma.
				if (!descriptor.IsReadOnly && descriptor.IsBrowsable && descriptor.ShouldSerializeValue(o))
				{
					if (result.Length != 0)
					{
						result += ",";
					}
					result = result + descriptor.Name + "=" +
						descriptor.Converter.ConvertToString(null, CultureInfo.InvariantCulture, descriptor.GetValue(o));
				}
			}
			return result;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return ObjFromString(context, (string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return StringFromObj(value);
			}
			return base.ConvertTo(context, culture, value, type);
		}

		/// <summary>
		/// If obj is a descriptor context, the instance is asked for as a service of the given
		/// type, and the result may be null. Otherwise a new instance is made, with non-public
		/// constructors allowed, which reaches internal parameterless constructors.
		/// </summary>
		public object CreateContextObject(object obj, Type type)
		{
			object result = null;
			if (obj != null && obj is ITypeDescriptorContext)
			{
				ITypeDescriptorContext context = (ITypeDescriptorContext)obj;
				result = context.GetService(type);
			}
			else
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
				result = Activator.CreateInstance(type, flags, null, null, null, null);
			}
			return result;
		}
	}
}
