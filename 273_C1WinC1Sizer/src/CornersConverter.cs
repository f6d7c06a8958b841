/*
 * Converts Corners values to and from text and design-time forms, for property grids and code
 * serialization. Text is a list of one, two or four integers split on the culture's list
 * separator. ConvertTo writes either one value or all four, in LeftTop, RightTop, LeftBottom,
 * RightBottom order. For code generation it builds an InstanceDescriptor over the four-int Corners
 * constructor. CreateInstance and GetProperties let a grid edit the four radii as sub-properties
 * and rebuild the value from them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// _propNames lists the four radius properties in the argument order of the four-int Corners
    /// constructor. CreateInstance, GetProperties and the reflection-based InstanceDescriptor path
    /// all depend on that order.
    /// </summary>
    internal class CornersConverter : TypeConverter
    {
        // static data
        private static string[] _propNames = new string[] { "LeftTop", "RightTop", "LeftBottom", "RightBottom" };

        #region overrides
        // Overrides the CanConvertFrom method of TypeConverter.
        // The ITypeDescriptorContext interface provides the context for the
        // conversion. Typically, this interface is used at design time to 
        // provide information about the design-time container.
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted in addition to whatever the base converter supports.
            return (sourceType == typeof(string) || base.CanConvertFrom(context,
                sourceType));
        }

        // Overrides the CanConvertTo method of TypeConverter.
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor is advertised so the designer can serialize a Corners as a
            // constructor call.
            return (destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType));
        }

        // Overrides the ConvertFrom method of TypeConverter.
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null) str = str.Trim();
            // A non-string value, null, or a string that is empty after trimming falls through to
            // the base converter.
            if (string.IsNullOrEmpty(str))
                return base.ConvertFrom(context, culture, value);

            if (culture == null) culture = CultureInfo.CurrentCulture;
            // Only the first character of the culture's list separator is used for splitting; with
            // ',' the text "3,7" gives two parts.
            string[] parms = str.Split(new char[] { culture.TextInfo.ListSeparator[0] });
            int[] val = new int[parms.Length];
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(int));
            for (int i = 0; i < val.Length; i++)
                val[i] = (int)tc.ConvertFromString(context, culture, parms[i]);
            // Example: "5" gives all four radii 5, and "3,7" gives LeftTop=RightTop=3 and
            // LeftBottom=RightBottom=7. Three, or five or more, values are rejected.
            switch (val.Length)
            {
                case 1: return new Corners(val[0]);
                case 2: return new Corners(val[0], val[0], val[1], val[1]);
                case 4: return new Corners(val[0], val[1], val[2], val[3]);
                default: throw new ArgumentException("Cannot parse string value into Corners.");
            }
        }

        // Overrides the ConvertTo method of TypeConverter.
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("Missing destinationType.");

            // This branch is tried for any value, not only Corners. The four radii are read by
            // property name through reflection; if any property is missing, execution falls
            // through to the Corners-specific branch below.
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                if (ci != null)
                {
                    object[] parms = GetParametersWithReflection(value, _propNames);
                    if (parms != null) return new InstanceDescriptor(ci, parms);
                }
            }

            if (value is Corners)
            {
                Corners c = (Corners)value;
                if (destinationType == typeof(string))
                {
                    TypeConverter tc = TypeDescriptor.GetConverter(typeof(int));
                    if (culture == null) culture = CultureInfo.CurrentCulture;
                    string separator = culture.TextInfo.ListSeparator + " ";
                    string[] values;
                    // When all four radii match, a single value such as "5" is written, which
                    // ConvertFrom reads back in its one-value form. Otherwise all four are joined
                    // with the list separator plus a space, so the two-value form is never
                    // produced.
                    if (c.LeftTop == c.RightTop && c.LeftTop == c.LeftBottom && c.LeftTop == c.RightBottom)
                    {
                        values = new string[]
                        {
                            tc.ConvertToString(context, culture, c.LeftTop),
                        };
                    }
                    else
                    {
                        values = new string[]
                        {
                            tc.ConvertToString(context, culture, c.LeftTop),
                            tc.ConvertToString(context, culture, c.RightTop),
                            tc.ConvertToString(context, culture, c.LeftBottom),
                            tc.ConvertToString(context, culture, c.RightBottom)
                        };
                    }
                    return string.Join(separator, values);
                }

                if (destinationType == typeof(InstanceDescriptor))
                {
                    Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                    ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                    if (ci != null)
                    {
                        // Uses the same constructor as above and is reached when the reflection
                        // path returned no parameters.
                        object[] parms = new object[] { c.LeftTop, c.RightTop, c.LeftBottom, c.RightBottom };
                        return new InstanceDescriptor(ci, parms);
                    }
                }
            }
            
            // Other destination types, and non-Corners values, go to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (propertyValues == null)
                throw new ArgumentNullException("Missing propertyValues.");

            // Each of the four names must map to a boxed int; a missing key yields null and is
            // rejected the same way as a wrong type.
            object[] parms = new object[_propNames.Length];
            for (int i = 0; i < parms.Length; i++)
            {
                parms[i] = propertyValues[_propNames[i]];
                if (parms[i] == null || !(parms[i] is int))
                    throw new ArgumentException("Invalid property value.");
            }

            return new Corners((int)parms[0], (int)parms[1], (int)parms[2], (int)parms[3]);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Sorting by _propNames makes the grid list the sub-properties in constructor order
            // instead of alphabetically.
            return TypeDescriptor.GetProperties(typeof(Corners), attributes).Sort(_propNames);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion

        #region helpers
        internal static object[] GetParametersWithReflection(object value, params string[] parmNames)
        {
            // value must not be null. The method returns null as soon as a named public property
            // is absent, so callers can tell an unsupported type from a real result.
            Type t = value.GetType();
            object[] parms = new object[parmNames.Length];
            for (int i = 0; i < parmNames.Length; i++)
            {
                PropertyInfo pi = t.GetProperty(parmNames[i]);
                if (pi == null) return null;
                parms[i] = pi.GetValue(value, null);
            }
            return parms;
        }
        #endregion
    }
}
