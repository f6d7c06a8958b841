using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Collections;
using System.Reflection;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Provides a type converter to convert object values to and from a comma separated
	/// string values.
	/// </summary>
	public abstract class dorviRoToStringTypeConverter : ExpandableObjectConverter
	{
        /// <summary>
        /// Internal constructor: only this assembly can derive converters from this class.
        /// </summary>
        internal dorviRoToStringTypeConverter() { }

        protected virtual object ObjFromString(object o, string str)
        {

            if (o != null)
            {
                // Property names in the text are looked up against this object's descriptors.
                // Names with no match are skipped silently.
                PropertyDescriptorCollection propdescs = GetProperties(o);
                string[] vals = str.Split(new char[] { ',' });
                if (vals != null)
                {
                    int index = -1;
                    // recombine group properties with their values
                    for (int ival = 0; ival < vals.Length; ival++)
                    {
                        string val = vals[ival];
                        if (val.IndexOf('=') >= 0)
                            index = ival;
                        else if (index >= 0)
                        {
                            val = vals[index] + "," + val;
                            vals[index] = val;
                            vals[ival] = null; // remove
                        }
                    }

                    foreach (string val in vals)
                    {
                        if (val != null)
                        {
                            string[] tokens = val.Split(new char[] { '=' });
                            // Only name=value pairs with exactly one '=' are applied. A value
                            // containing '=' is dropped.
                            if (tokens != null && tokens.Length == 2)
                            {
                                PropertyDescriptor pd = propdescs[tokens[0]];
                                if (pd != null)
                                {
                                    // Parses with the invariant culture to match StringFromObj, so
                                    // saved text reads back the same on any locale.
                                    object propVal = pd.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, tokens[1]);
                                    pd.SetValue(o, propVal);
                                }
                            }
                        }
                    }
                }
            }
            // Returns the object with every recognised property applied. When o is null, null is
            // returned and str is never read.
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
            PropertyDescriptorCollection propdescs = GetProperties(o);
            string str = "";
            IComparer ic = GetIComparer();
            string[] order = GetSortOrder();
            // Sorting fixes the property order so the same object always yields the same text. An
            // explicit order and comparer take precedence over the default alphabetical sort.
            if (order != null && ic != null)
                propdescs = propdescs.Sort(order, ic);
            else if (order != null)
                propdescs = propdescs.Sort(order);
            else if (ic != null)
                propdescs = propdescs.Sort(ic);
            else
                propdescs = propdescs.Sort();
            foreach (PropertyDescriptor pd in propdescs)
            {
                // we only serialize properties that are writable and browsable
                if (!pd.IsReadOnly && pd.IsBrowsable && pd.ShouldSerializeValue(o))
                {
                    if (str.Length > 0) str += ",";
                    // Names and values are joined as "Name=Value" with commas, using the invariant
                    // culture. For example, "ClusterOverlap=10,ClusterWidth=60".
                    str += pd.Name + "=" + pd.Converter.ConvertToString(null, CultureInfo.InvariantCulture, pd.GetValue(o));
                }
            }
            return str;
        }

		/// <summary>
		/// Gets a value indicating whether this instance can convert from the given context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="sourceType">Type from which ro convert.</param>
		/// <returns>True if it can convert from, false if not.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Gets a value indicating whether this instance can convert from the given context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="type">Type to which ro convert.</param>
		/// <returns>True if it can convert to, false if not.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Creates an object from a string.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="culture">The culture of the returned string.</param>
		/// <param name="value">The object to convert.</param>
        /// <returns>The object that was created from the string.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return ObjFromString(context, (string)value);
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the specified value to a string.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides information about the context.  This is an optional parameter since we cannot always guarantee it.</param>
		/// <param name="culture">The culture of the returned string.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="type">Type that object is convering to.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type type)
		{
			if (type.Equals(typeof(string)))
				return StringFromObj(value);
			return base.ConvertTo(context, culture, value, type);
		}

        /// <summary>
        /// Create the context object by using the ITypeDescriptorContext object.
        /// </summary>
        /// <param name="obj">The context object.</param>
        /// <param name="type">The object type.</param>
        /// <returns>The generated object.</returns>
        public object CreateContextObject(object obj, Type type)
        {
            object o = null;
            // With a designer context, the instance comes from GetService. If the context does not
            // offer the type, null is returned and nothing is parsed.
            if (obj != null && obj is ITypeDescriptorContext)
            {
                ITypeDescriptorContext tdc = (ITypeDescriptorContext)obj;
                o = tdc.GetService(type);
            }
            else
            {
                // NonPublic is included because the option types expose internal parameterless
                // constructors. Without it, Activator would fail on Bar, Gantt and the others.
                BindingFlags props = BindingFlags.Instance |
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
                o = Activator.CreateInstance(type, props, null, null, null, null);
            }
            return o;
        }

    }


}
