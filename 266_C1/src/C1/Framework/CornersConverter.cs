namespace C1.Framework
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.ComponentModel.Design.Serialization;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// TypeConverter for Corners.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated via TypeConverter Attribute.")]
    public class CornersConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. You can use this object to get additional information about the environment this converter object is being invoked from. 
        ///                       This object may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="sourceType">A Type object that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Determines whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. You can use this object to get additional information about the environment this converter object is being invoked from. 
        ///                       This object may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="destinationType">A Type object that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. You can use this object to get additional information about the environment this converter object is being invoked from. 
        ///                       This object may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        /// <exception cref="ArgumentException">The conversion could not be performed.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                str = str.Trim();
            }

            // A null, empty or all-whitespace string, and any value that is not a string, goes to
            // the base converter, which throws for values it cannot convert.
            if (str == null || str.Length == 0)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // With no culture given, parsing uses the invariant culture, whose list separator is a
            // comma, so text written with a null culture in ConvertTo reads back the same way.
            if (culture == null)
            {
                culture = CultureInfo.InvariantCulture;
            }

            // Only the first character of the culture's list separator is used, so a
            // multi-character separator splits on its first character alone. With a comma
            // separator, "4, 6" splits into "4" and " 6"; the int converter is then given the part
            // with its leading space.
            string[] parts = str.Split(new char[] { culture.TextInfo.ListSeparator[0] });
            int[] intParts = new int[parts.Length];
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
            for (int i = 0; i < intParts.Length; i++)
            {
                // A part that is not an integer, including an empty part from "4,,6", makes the
                // int converter throw before the count of parts is checked.
                intParts[i] = (int)converter.ConvertFromString(context, culture, parts[i]);
            }

            switch (intParts.Length)
            {
                case 1:
                    return new Corners(intParts[0]);

                case 2:
                    // Two values give the top pair the first value and the bottom pair the second,
                    // so "4, 6" yields LeftTop = RightTop = 4 and LeftBottom = RightBottom = 6.
                    return new Corners(intParts[0], intParts[0], intParts[1], intParts[1]);

                case 4:
                    return new Corners(intParts[0], intParts[1], intParts[2], intParts[3]);
            }

            // Three values, or five or more, reach this point and fail; only one, two or four
            // values are accepted.
            throw new ArgumentException("Cannot parse string value into Corners.");
        }

        /// <summary>
        /// Converts the given object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. You can use this object to get additional information about the environment this converter object is being invoked from. 
        ///                       This object may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        /// <exception cref="ArgumentNullException">The destinationType parameter is null.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("Missing destinationType.");
            }

            // This branch runs for any value, not just Corners, and reads the four properties by
            // name in constructor order. If that lookup gives null, the Corners-specific branch
            // below still gets a chance.
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                if (ci != null)
                {
                    // The order of _propertyNames must match the parameter order of the four-int
                    // constructor, or generated code would swap corners.
                    object[] arg = ThicknessConverter.GetPropertyValues(value, _propertyNames);
                    if (arg != null)
                    {
                        return new InstanceDescriptor(ci, arg);
                    }
                }
            }

            if (value is Corners)
            {
                Corners corners = (Corners)value;
                if (destinationType == typeof(string))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
                    if (culture == null)
                    {
                        culture = CultureInfo.InvariantCulture;
                    }

                    // The space after the separator is for display only; parsing trims the parts,
                    // so the text still reads back.
                    string separator = culture.TextInfo.ListSeparator + " ";
                    string[] stringParts;
                    // When all four corners are equal, a single number is written, and ConvertFrom
                    // reads one number back into the same uniform value.
                    if (corners.LeftTop == corners.RightTop && corners.LeftTop == corners.LeftBottom && corners.LeftTop == corners.RightBottom)
                    {
                        stringParts = new string[] { converter.ConvertToString(context, culture, corners.LeftTop) };
                    }
                    else
                    {
                        // Four values are written in constructor order (LeftTop, RightTop,
                        // LeftBottom, RightBottom), which is the order the four-value case of
                        // ConvertFrom reads them in.
                        stringParts = new string[] { converter.ConvertToString(context, culture, corners.LeftTop), converter.ConvertToString(context, culture, corners.RightTop), converter.ConvertToString(context, culture, corners.LeftBottom), converter.ConvertToString(context, culture, corners.RightBottom) };
                    }

                    return string.Join(separator, stringParts);
                }

                if (destinationType == typeof(InstanceDescriptor))
                {
                    Type[] types = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                    ConstructorInfo ci = typeof(Corners).GetConstructor(types);
                    if (ci != null)
                    {
                        // The argument order here matches the four-int constructor and
                        // _propertyNames.
                        object[] arg = new object[] { corners.LeftTop, corners.RightTop, corners.LeftBottom, corners.RightBottom };
                        return new InstanceDescriptor(ci, arg);
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Creates an instance of the Type that this TypeConverter is associated with, using the specified context, given a set of property values for the object.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. You can use this object to get additional information about the environment this converter object is being invoked from. 
        ///                       This object may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="propertyValues">An IDictionary of new property values.</param>
        /// <returns>An Object representing the given IDictionary.</returns>
        /// <exception cref="ArgumentNullException">The propertyValues parameter is null.</exception>
        /// <exception cref="ArgumentException">A property value is missing or is not an integer.</exception>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                throw new ArgumentNullException("Missing propertyValues.");
            }

            // Values are collected in _propertyNames order so they line up with the constructor
            // parameters. A missing name or a non-int value throws instead of defaulting to zero.
            object[] propertyValuesInOrder = new object[_propertyNames.Length];
            for (int i = 0; i < propertyValuesInOrder.Length; i++)
            {
                propertyValuesInOrder[i] = propertyValues[_propertyNames[i]];
                if (propertyValuesInOrder[i] == null || !(propertyValuesInOrder[i] is int))
                {
                    throw new ArgumentException("Invalid property value.");
                }
            }

            return new Corners((int)propertyValuesInOrder[0], (int)propertyValuesInOrder[1], (int)propertyValuesInOrder[2], (int)propertyValuesInOrder[3]);
        }

        /// <summary>
        /// Determines whether changing a value on this object should require a call to CreateInstance to create a new value.
        /// </summary>
        /// <param name="context">A ITypeDescriptorContext that indicates the context in which the value will be created.</param>
        /// <returns>true if CreateInstance should be called when the object's property values are changed; otherwise, false.</returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Corners is rebuilt through CreateInstance whenever one corner is edited in the
            // designer, not changed in place.
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="value">An Object that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type Attribute that is used as a filter.</param>
        /// <returns>A PropertyDescriptorCollection with the properties that are exposed for this data type, or null if there are no properties.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Sorting by _propertyNames shows the corners in constructor order instead of
            // alphabetical order.
            return TypeDescriptor.GetProperties(typeof(Corners), attributes).Sort(_propertyNames);
        }

        /// <summary>
        /// Determines whether this object supports properties, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>true if this object supports properties using the specified context; otherwise, false.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// This order is shared by CreateInstance, GetProperties and the InstanceDescriptor path,
        /// and it must follow the parameters of the Corners(int, int, int, int) constructor.
        /// </summary>
        private static readonly string[] _propertyNames = new string[] { "LeftTop", "RightTop", "LeftBottom", "RightBottom" };
    }
}
