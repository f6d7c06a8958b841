/*
 * Converts Corners values to and from text and design-time creation data, with one integer per
 * corner in LeftTop, RightTop, LeftBottom, RightBottom order. ConvertFrom splits a list of one,
 * two or four integers, and ConvertTo writes either one shared value or all four. An
 * InstanceDescriptor that calls the four-integer constructor is built from the value's properties,
 * read by reflection. CreateInstance and GetProperties use the same fixed order of property names,
 * so the property grid can show and rebuild each corner separately.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.C1Sizer
{
    internal class CornersConverter : TypeConverter
    {
        /// <summary>
        /// Constructor argument order and display order for the four corners; CreateInstance,
        /// GetProperties and the reflection lookup all depend on it.
        /// </summary>
        private static string[] _propNames = { "LeftTop", "RightTop", "LeftBottom", "RightBottom" };

        public CornersConverter()
        {
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Only strings are parsed here; any other source type is left to the base converter.
            return sourceType == typeof(string) ||
                base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) ||
                base.CanConvertTo(context, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string strval = value as string;
            if (strval != null)
                strval = strval.Trim();

            // Null, empty or all-blank input is not parsed here but handed to the base converter.
            if (string.IsNullOrEmpty(strval))
                return base.ConvertFrom(context, culture, value);

            if (culture == null)
                culture = CultureInfo.CurrentCulture;

            // parse a,b,c,d
            string[] vals = strval.Split(culture.TextInfo.ListSeparator[0]);
            int[] ivals = new int[vals.Length];
            TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));
            // Each part goes through the culture-aware Int32 converter, which throws if a part is
            // not an integer.
            for (int i = 0; i < ivals.Length; ++i)
                ivals[i] = (int)intConverter.ConvertFromString(context, culture, vals[i]);

            // construct
            switch (ivals.Length)
            {
                case 1:
                    return new Corners(ivals[0]);
                case 2:
                    // Two values mean one value for the top corners and one for the bottom: "3,5"
                    // gives Corners(3, 3, 5, 5).
                    return new Corners(ivals[0], ivals[0], ivals[1], ivals[1]);
                case 4:
                    return new Corners(ivals[0], ivals[1], ivals[2], ivals[3]);
                default:
                    // Three values, or more than four, cannot be mapped to corners and are
                    // rejected.
                    throw new System.ArgumentException("Cannot parse string value into Corners.");
            }
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == null)
                throw new System.ArgumentNullException("Missing destinationType.");

            // The descriptor is built from the object's LeftTop, RightTop, LeftBottom and
            // RightBottom properties, read by reflection. If any of them is missing, the code
            // falls through to the Corners-specific branch below.
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                System.Type[] types = new System.Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                if (ci != null)
                {
                    object[] options = GetParametersWithReflection(value, _propNames);
                    if (options != null)
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, options);
                }
            }
            if (value is Corners)
            {
                Corners r = (Corners)value;

                if (destinationType == typeof(string))
                {
                    TypeConverter intConverter = TypeDescriptor.GetConverter(typeof(int));
                    if (culture == null)
                        culture = CultureInfo.CurrentCulture;
                    // The trailing space only affects appearance. ConvertFrom splits on the
                    // separator character alone, and each part is then passed to the integer
                    // converter.
                    string separator = culture.TextInfo.ListSeparator + " ";
                    string[] vals;
                    // If all four corners are equal, a single number is written, e.g. Corners(4,
                    // 4, 4, 4) becomes "4". ConvertFrom turns one number back into four equal
                    // corners, so the text round-trips.
                    if (r.LeftTop == r.RightTop && r.LeftTop == r.LeftBottom && r.LeftTop == r.RightBottom)
                        vals = new string[] { intConverter.ConvertToString(context, culture, r.LeftTop) };
                    else
                        vals = new string[]
                        {
                            intConverter.ConvertToString(context, culture, r.LeftTop),
                            intConverter.ConvertToString(context, culture, r.RightTop),
                            intConverter.ConvertToString(context, culture, r.LeftBottom),
                            intConverter.ConvertToString(context, culture, r.RightBottom)
                        };
                    return string.Join(separator, vals);
                }
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                {
                    System.Type[] types = new System.Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                    ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                    if (ci != null)
                    {
                        object[] args = new object[] { r.LeftTop, r.RightTop, r.LeftBottom, r.RightBottom };
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, args);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            if (propertyValues == null)
                throw new System.ArgumentNullException("Missing propertyValues.");

            object[] values = new object[_propNames.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                values[i] = propertyValues[_propNames[i]];
                // Every corner entry must be present and must be a boxed int; otherwise the whole
                // instance is rejected rather than given a default.
                if (values[i] == null || (!(values[i] is int)))
                    throw new System.ArgumentException("Invalid property value.");
            }

            return new Corners((int)values[0],
                (int)values[1],
                (int)values[2],
                (int)values[3]);
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Sorting by the fixed name list makes the expanded property grid show the corners in
            // constructor order rather than in alphabetical order.
            return TypeDescriptor.GetProperties(typeof(Corners), attributes).Sort(_propNames);
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returns the named property values in the order given, or null as soon as one property
        /// does not exist on the value's runtime type.
        /// </summary>
        internal static object[] GetParametersWithReflection(object value, params string[] parmNames)
        {
            System.Type t = value.GetType();
            object[] parms = new object[parmNames.Length];
            for (int i = 0; i < parmNames.Length; ++i)
            {
                PropertyInfo pi = t.GetProperty(parmNames[i]);
                if (pi == null)
                    return null;
                parms[i] = pi.GetValue(value, null);
            }
            return parms;
        }
    }
}
