/*
 * Property-grid type converters. dorviRoTypeConverter shows objects as expandable and refuses to
 * convert them to or from strings. HiddenPropsTypeConverter also hides the property names returned
 * by the object's own GetHiddenProperties method. dorviRoToStringTypeConverter converts objects to
 * and from comma-separated "Name=value" strings using invariant-culture property converters.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Reflection;

namespace C1.Win.DorviRoBase
{
	public class dorviRoTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Refusing string conversion keeps the grid row read-only as text, so it can only be
			// edited by expanding it.
			if (sourceType.Equals(typeof(string)))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return false;
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// True only when both context and attrs are non-null and attrs contains a
		/// BrowsableAttribute set to true.
		/// </summary>
		protected internal virtual bool isBrowsable(ITypeDescriptorContext context, Attribute[] attrs)
		{
			bool ret = false;
			if (context != null && attrs != null)
			{
				foreach (Attribute attr in attrs)
				{
					if (attr is BrowsableAttribute)
					{
						if (((BrowsableAttribute)attr).Browsable)
						{
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}
	}

	public class HiddenPropsTypeConverter : dorviRoTypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
		{
			if (isBrowsable(context, attrs) && value != null)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				// Looks up a GetHiddenProperties method on the value, public or not; it is used
				// only if it returns string[].
				MethodInfo method = value.GetType().GetMethod("GetHiddenProperties", flags);
				if (method != null && method.ReturnType == typeof(string[]))
				{
					string[] hidden = (string[])method.Invoke(value, null);
					if (hidden != null && hidden.Length > 0)
					{
						PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
						PropertyDescriptorCollection p0 = TypeDescriptor.GetProperties(value, attrs);
						foreach (PropertyDescriptor prop in p0)
						{
							// Only properties whose names are absent from the hidden list are
							// kept.
							if (Array.IndexOf(hidden, prop.Name) < 0)
								props.Add(prop);
						}
						return props;
					}
				}
			}
			// When the filter does not apply, or the hidden list is null or empty, the base
			// property list is returned.
			return base.GetProperties(context, value, attrs);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	public abstract class dorviRoToStringTypeConverter : ExpandableObjectConverter
	{
		internal dorviRoToStringTypeConverter()
		{
		}
		
		protected virtual object ObjFromString(object o, string str)
		{
			if (o != null)
			{
				PropertyDescriptorCollection props = GetProperties(o);
				// A value that itself contains commas is split into extra pieces that have no '='.
				string[] values = str.Split(',');
				if (values != null)
				{
					int si = -1;
					for (int i = 0; i < values.Length; i++)
					{
						string p = values[i];
						// A piece without '=' is joined back onto the last piece that had one. For
						// "A=1,2,B=3" this gives "A=1,2", then null, then "B=3".
						if (p.IndexOf('=') >= 0)
							si = i;
						else if (si >= 0)// DataFormatString is Empty Eg: "Table5:DataFormatString=, MaximumX=2/1/2008 10:52:11 AM"
						{
							p = values[si] + "," + p;
							values[si] = p;
							values[i] = null;
						}
					}
					foreach (string p in values)
					{
						if (p != null)
						{
							string[] pv = p.Split('=');
							// Pieces that hold more than one '=' are skipped, as are names with no
							// matching property.
							if (pv != null && pv.Length == 2)
							{
								PropertyDescriptor prop = props[pv[0]];
								if (prop != null)
								{
									// Invariant culture matches StringFromObj, so strings it
									// produced can be read back.
									object val = prop.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, pv[1]);
									prop.SetValue(o, val);
								}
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
		
		protected virtual string StringFromObj(object o)
		{
			PropertyDescriptorCollection props = GetProperties(o);
			string str = "";
			IComparer comparer = GetIComparer();
			string[] sortOrder = GetSortOrder();
			// Without a sort order or comparer, the properties are sorted with the default
			// ordering of PropertyDescriptorCollection.Sort().
			if (sortOrder != null && comparer != null)
				props = props.Sort(sortOrder, comparer);
			else if (sortOrder != null)
				props = props.Sort(sortOrder);
			else if (comparer != null)
				props = props.Sort(comparer);
			else
				props = props.Sort();
			foreach (PropertyDescriptor p in props)
			{
				// Only writable, browsable properties that report a value to serialize are
				// written, with entries separated by commas.
				if (!p.IsReadOnly && p.IsBrowsable && p.ShouldSerializeValue(o))
				{
					if (str.Length > 0)
						str += ",";
					str += p.Name + "=" + p.Converter.ConvertToString(null, CultureInfo.InvariantCulture, p.GetValue(o));
				}
			}
			return str;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertTo(context, type);
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// The descriptor context itself is passed as the object whose properties are set.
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

		public object CreateContextObject(object obj, System.Type type)
		{
			object service = null;
			// With a context, the object is fetched from it as a service; otherwise a new instance
			// of the type is created, and non-public constructors are allowed.
			if (obj != null && obj is ITypeDescriptorContext)
				service = ((ITypeDescriptorContext)obj).GetService(type);
			else
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
				service = Activator.CreateInstance(type, flags, null, null, null, null);
			}
			return service;
		}
	}
}
