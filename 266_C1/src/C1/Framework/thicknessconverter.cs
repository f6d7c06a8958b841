using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

#region Thickness
namespace C1.Framework
{
    #region ThicknessConverter

    /// <summary>
    /// Thickness converter
    /// </summary>
	public class ThicknessConverter : TypeConverter
    {
        #region Fields

        // catalog of Thickness property names (in constructor order)
#pragma warning disable 0169
        // field initialization: static fields are initialized before static constructor of the class (see C# specification 10.5.5.1)
        static private string[] m_propertyNames = new string[]
        {
            "Left", "Top", "Right", "Bottom"
        };
#pragma warning restore 0169
        #endregion        
        #region CanConvertFrom/CanConvertTo overrides

        /// <summary>
		/// Gets a value indicating whether this converter can
		/// convert an object in the given source type to a Thickness.
        /// </summary>
		/// <returns>True if sourceType is string.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
		/// Gets a value indicating whether this converter can convert
		/// an instance of Thickness to the given destination type.
        /// </summary>
		/// <returns>True is destinationType is InstanceDescriptor.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            return (destinationType == typeof(InstanceDescriptor))
                || base.CanConvertTo(context, destinationType);
        }
        #endregion
        #region ConvertFrom/ConvertTo overrides

        /// <summary>
		/// Converts the given object to a Thickness object.
        /// </summary>
		/// <returns>
		/// An Thickness created from the string, using the
		/// left, top, right, bottom order.
		/// For example, a string "3,4,20,5" gets converted to
		/// an Thickness instance with
		/// Left = 3, Top = 4, Right = 20, Bottom = 5.
		/// If the conversion cannot be performed, the base TypeConvert.ConvertFrom
		/// returns a null reference.
        /// </returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if(s != null) s = s.Trim();
            if (s == null || s.Length == 0) return base.ConvertFrom(context, culture, value);

            // A null culture falls back to the invariant culture, so the separator is then a comma
            // and numbers parse without local formatting.
            if (culture == null) culture = CultureInfo.InvariantCulture;
            // Only the first character of the list separator is used; in cultures whose separator
            // is ';' a text such as "3,4" is one element, not two.
            char[] _separator = {culture.TextInfo.ListSeparator[0]};

            // Empty pieces are kept, so "3,,4" gives three parts; the int converter then throws on
            // the empty part.
            string[] _numbers = s.Split(_separator);

            int[] _ints = new int[_numbers.Length];
            TypeConverter _converter = TypeDescriptor.GetConverter(typeof(int));
            // Each part goes through the int converter, so a part that is not an integer throws
            // there before the count is checked.
            for (int i = 0; i < _ints.Length; i++)
                    _ints[i] = (int)_converter.ConvertFromString(context, culture, _numbers[i]);

            // One value sets all four sides, two values are read as (Left, Top), and four as Left,
            // Top, Right, Bottom; three or more than four throw.
            switch (_ints.Length)
            {
                case 1:
                    return new Thickness(_ints[0]);
                case 2:
                    return new Thickness(_ints[0], _ints[1]);
                case 4:
                    return new Thickness(_ints[0], _ints[1], _ints[2], _ints[3]);
                default:
                    throw new ArgumentException("Cannot parse string value into Thickness.");
            }
        }

        /// <summary>
		/// Converts the given Thickness object to another
		/// representation.
        /// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null) throw new ArgumentNullException("Missing destinationType.");
            // This branch reads the four properties by reflection in m_propertyNames order, which
            // must match the (int, int, int, int) constructor order.
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type[] _parameterTypes = new Type[] {typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo _constructor = typeof(Thickness).GetConstructor(_parameterTypes);
                if (_constructor != null)
                {
                    // GetPropertyValues calls value.GetType(), so a null value throws here; a
                    // missing property yields null and the code falls through.
                    object[] _currentCTORValues = GetPropertyValues(value, m_propertyNames);
                    if (_currentCTORValues != null)
                        return new InstanceDescriptor(_constructor, _currentCTORValues);
                }
            }

            if (value is Thickness)
            {
                Thickness _changed = (Thickness)value;
                if (destinationType == typeof(string))
                {
                    // Note:'Top', 'Left', 'Right', 'Bottom'
                    TypeConverter _converter = TypeDescriptor.GetConverter(typeof(int));

                    if (culture == null) culture = CultureInfo.InvariantCulture;
                    // A space follows the separator; ConvertFrom copes with it because the int
                    // converter trims the parts.
                    string _join = culture.TextInfo.ListSeparator + " ";
                    string[] _parts;
                    // The shortest form that round-trips through ConvertFrom is written: all sides
                    // equal gives "5", Left == Right and Top == Bottom gives "5, 2".
                    if (_changed.Left == _changed.Right && _changed.Left == _changed.Top && _changed.Left == _changed.Bottom)
                    {
                        _parts = new string[]
                        {
                            _converter.ConvertToString(context, culture, _changed.Left)
                        };
                    }
                    else if (_changed.Left == _changed.Right && _changed.Top == _changed.Bottom)
                    {
                        _parts = new string[]
                        {
                            _converter.ConvertToString(context, culture,_changed.Left),
                            _converter.ConvertToString(context, culture,_changed.Top)
                        };
                    }
                    else
                    {
                        _parts = new string[]
                            {
                                _converter.ConvertToString(context, culture, _changed.Left),
                                _converter.ConvertToString(context, culture,_changed.Top),
                                _converter.ConvertToString(context, culture,_changed.Right),
                                _converter.ConvertToString(context, culture,_changed.Bottom)
                            };
                    }

                    return String.Join(_join, _parts);
                }
                // This branch only runs when the earlier InstanceDescriptor branch produced no
                // result.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    Type[] _parameterTypes = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                    ConstructorInfo _constructor = typeof(Thickness).GetConstructor(_parameterTypes);
                    if (_constructor != null)
                    {
                        object[] _currentCTORValues = new object[]
                        {
                            _changed.Left,
                                _changed.Top,
                                _changed.Right,
                                _changed.Bottom
                        };
                        return new InstanceDescriptor(_constructor, _currentCTORValues);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
        #region activator support

        /// <summary>
        /// Uses the current Thickness property values 
        /// to construct an instance.
        /// </summary>
        /// <returns>A new instance of Thickness, or null.</returns>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            // Null is returned rather than thrown when values are missing, so the caller keeps the
            // old instance.
            if (propertyValues == null) return null;
            object[] _args = new object[m_propertyNames.Length];
            for (int i = 0; i < _args.Length; i++)
            {
                _args[i] = propertyValues[m_propertyNames[i]];
                // Each of Left, Top, Right and Bottom must be present and boxed as int; any other
                // type, such as long, makes the whole call return null.
                if (_args[i] == null || !(_args[i] is int)) return null;
            }
            return new Thickness((int)_args[0], (int)_args[1], (int)_args[2], (int)_args[3]);
        }

        /// <summary>
        /// Indicates this type supports property value based construction.
        /// </summary>
        /// <returns>True.</returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Retrieves Thickness properties that have been marked
        /// with the reflection attribute.
        /// </summary>
        /// <returns>A collection containing Thickness properties.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // Sorting by m_propertyNames shows the sides in constructor order instead of
            // alphabetical order.
            return TypeDescriptor.GetProperties(typeof(Thickness), attributes).Sort(m_propertyNames);
        }
        
        /// <summary>
        /// Indicates this type does support reflection properties.
        /// </summary>
        /// <returns>True.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion
        #region static helper functions

        /// <summary>
        /// Gets values for the specified properties of the specified object.
        /// </summary>
        /// <param name="instance">The object that contains the specified property values.</param>
        /// <param name="propertyNames">The array of properties names to lookup.</param>
        /// <returns>An array of type System.Object that contains the property values
        /// that correspond to the specified object and property names.</returns>
        internal static object[] GetPropertyValues(object instance, params string[] propertyNames)
        {
            // Throws on a null instance; callers must pass a non-null object.
            Type t = instance.GetType();
            object[] values = new object[propertyNames.Length];
            for (int i = 0; i < values.Length; i++)
            {
                PropertyInfo pi = t.GetProperty(propertyNames[i]);
                // A single missing property makes the whole result null rather than a partial
                // array.
                if (pi == null) return null; //property not found.
                values[i] = pi.GetValue(instance, null);
            }
            return values;
        }
        #endregion
    }
    #endregion
}
#endregion
