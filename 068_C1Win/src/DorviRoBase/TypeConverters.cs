/*
 * Supplies property-grid type converters for expandable objects. dorviRoTypeConverter refuses
 * conversion to and from string, so values are edited only through their expanded properties.
 * HiddenPropsTypeConverter narrows that expanded list by names the value itself reports through a
 * GetHiddenProperties method. dorviRoToStringTypeConverter instead round-trips an object as a
 * comma-separated list of name=value pairs: ConvertTo builds the text from properties, and
 * ConvertFrom parses it back and sets each named property. Both directions convert individual
 * values with the invariant culture, so the text does not depend on the user's locale.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.DorviRoBase
{
	public class dorviRoTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			// Turning off string conversion keeps the value from being edited as text in the grid,
			// while the base class still lets it expand.
			if (sourceType.Equals(typeof(string)))
				return false;
			return base.CanConvertFrom(context,sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
		{
			if (type.Equals(typeof(string)))
				return false;
			return base.CanConvertTo(context,type);
		}

		/// <summary>
		/// Returns true only when a context exists and the filter attributes include a
		/// BrowsableAttribute set to true; a null context, null or empty attrs, or only
		/// Browsable(false) all give false.
		/// </summary>
		protected internal virtual bool isBrowsable(ITypeDescriptorContext context,Attribute[] attrs)
		{
			bool show = false;
			if (context != null && attrs != null)
			{
				foreach(Attribute attribute in attrs)
				{
					if (attribute is BrowsableAttribute) {
						BrowsableAttribute ba = (BrowsableAttribute) attribute;
						if (ba.Browsable)
						{
							show = true;
							break;
						}
					}
				}
			}
			return show;
		}
	}

	public class HiddenPropsTypeConverter : dorviRoTypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
		{
			// Filtering applies only to browsable-filtered requests. Otherwise, or when the value
			// has no GetHiddenProperties method returning string[], or that method returns null or
			// an empty array, the base property list is used unchanged.
			if (isBrowsable(context,attrs) && value != null)
			{
				// get value by reflection 
				BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
				MethodInfo mi = value.GetType().GetMethod("GetHiddenProperties",flags);
				if(mi != null && mi.ReturnType == typeof(string[]))
				{
					string[] keys = (string[])mi.Invoke(value,null);
					if (keys != null && keys.Length > 0)
					{
						PropertyDescriptorCollection filteredProps = new PropertyDescriptorCollection(null);
						PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(value,attrs);
						foreach(PropertyDescriptor pd in propCollection)
						{
							// Names are matched case-sensitively, so with keys {"Width"} a
							// property named Width is dropped while one named width stays.
							if (Array.IndexOf(keys,pd.Name) < 0)
							{
								filteredProps.Add(pd);
							}
						}
						
						return filteredProps;
					}
				}
			}
			return base.GetProperties(context,value,attrs);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	public abstract class dorviRoToStringTypeConverter:  ExpandableObjectConverter
	{
		internal dorviRoToStringTypeConverter()
		{}

		protected virtual object ObjFromString(object o, string str)
		{
			if (o != null)
			{
				PropertyDescriptorCollection pdc = GetProperties(o);
				// Each comma-separated piece must split on '=' into exactly two parts, so
				// "Size=3,Bold" sets only Size; names with no matching property are ignored.
				string[] props = str.Split(new char[] {','});
				if (props != null)
				{
					foreach(string p in props)
					{
						string[] eachProperty = p.Split(new char[] {'='});
						if (eachProperty != null && eachProperty.Length == 2)
						{
							PropertyDescriptor p2 = pdc[eachProperty[0]];
							if (p2 != null)
							{
								object val = p2.Converter.ConvertFromString(null,System.Globalization.CultureInfo.InvariantCulture,eachProperty[1]);
								p2.SetValue(o,val);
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
			PropertyDescriptorCollection col = GetProperties(o);
			string str = "";
			IComparer comparer = GetIComparer();
			string[] sortOrder = GetSortOrder();
			// A subclass's sort order and comparer decide the order of the pairs; with neither,
			// properties are sorted by name.
			if (sortOrder != null && comparer != null)
			{
				col = col.Sort(sortOrder,comparer);
			}
			else if(sortOrder != null)
			{
				col = col.Sort(sortOrder);
			}
			else if(comparer != null)
			{
				col = col.Sort(comparer);
			}
			else
			{
				col = col.Sort();
			}
			foreach(PropertyDescriptor pd in col)
			{
				// Read-only, hidden and default-valued properties are left out, so properties A=1
				// and B=2 with B at its default produce just "A=1".
				if (!pd.IsReadOnly && pd.IsBrowsable && pd.ShouldSerializeValue(o))
				{
					if (str.Length > 0)
					{  
						str += ",";
					}
					str += pd.Name + "=" + pd.Converter.ConvertToString(null,CultureInfo.InvariantCulture,pd.GetValue(o));						  
				}
			}
			return str;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context,sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertTo(context,type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return ObjFromString(context, (string) value);
			return base.ConvertFrom(context,culture,value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,System.Type type )
		{
			if (type.Equals(typeof(string)))
				return StringFromObj(value);
			return base.ConvertTo(context,culture,value,type);
		}

		public object CreateContextObject(object obj, System.Type type)
		{
			// this is a workaround for objects that implements ITypeDescriptorContext and give null
			// when asking for another service
			object result = null;
			// A context argument is asked for the service; any other input is ignored, and a new
			// instance of type is made through its public or non-public parameterless constructor.
			if (obj != null && obj is ITypeDescriptorContext)
			{
				ITypeDescriptorContext  ctx = (ITypeDescriptorContext) obj;
				result = ctx.GetService(type);
			}
			else
			{
				BindingFlags constructorFlags = BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				result = System.Activator.CreateInstance(type,constructorFlags,null,(object[]) null,null,(object[]) null);
			}
			return result;
		}
	}
}
