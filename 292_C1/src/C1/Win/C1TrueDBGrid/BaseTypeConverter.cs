using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// The base type converter for classes and structures that can be transparent to resource serialization.
    /// </summary>
    public abstract class BaseTypeConverter : TypeConverter
    {
        /// <summary>
        /// Converts from string to object.
        /// </summary>
        protected abstract object ObjFromString(string str);

        /// <summary>
        /// Converts from object to string.
        /// </summary>
        protected abstract string StringFromObj(object o);

        // overloads
        /// <summary>
        /// Allows the conversion of any object to various types.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted here; other source types are left to the base converter.
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Allows the conversion of any object to string format type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Converts the specified value object to an object.
        /// </summary>
        /// <param name="context">A formatter context. Use this object to extract additional information about the environment this converter is being called from.
        /// This parameter can be a null reference (Nothing in Visual Basic).</param>
        /// <param name="culture">The System.Globalization.CultureInfo of the current culture.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Only strings, never null, reach ObjFromString.
                return ObjFromString((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the specified value object to a string format represented by the specified destination format type.
        /// </summary>
        /// <param name="context">A formatter context. Use this object to extract additional information about the environment this converter is being called from.
        /// This parameter can be a null reference (Nothing in Visual Basic).</param>
        /// <param name="culture">The System.Globalization.CultureInfo of the current culture.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <param name="type">The System.Type to convert this value to.</param>
        /// <returns>The converted value string object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
        {
            if (type == typeof(string))
            {
                // Any value, including null, is passed to StringFromObj, so subclasses must handle
                // null.
                return StringFromObj(value);
            }
            return base.ConvertTo(context, culture, value, type);
        }     
    }

	/// <summary>Converts values for type Bitmap</summary>
	public class BitmapTypeConverter : BaseTypeConverter
	{
        /// <summary>
        /// Converts from string to object.
        /// </summary>
		protected override object ObjFromString(string str)
		{
			// An empty string maps to null; any other string is kept as the name itself, not
			// loaded as an image.
			if (str.Length < 1)
				return null;
			else
				return str;
		}

        /// <summary>
        /// Converts from object to string.
        /// </summary>
		protected override string StringFromObj(object o)
		{
			// Null maps to "", so "" -> null -> "" round-trips.
			if (o != null)
			{
				return o.ToString();
			}
			else
				return "";
		}
	}

    /// <summary>
    /// The generic type converter for classes.  
    /// Converters provide a unified way of converting types of values to other types, 
    /// as well as for access to standard values and subproperties.
    /// </summary>
    public class GenericTypeConverter : ExpandableObjectConverter
    {
        // overloads
        /// <summary>
        /// Disallows the conversion from string; other types are handled by the base converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Refusing string conversion makes the property grid show only expandable
            // sub-properties, with no editable text.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Disallows the conversion to string; other types are handled by the base converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            // No string form is offered, so the value cannot be edited or serialized as one
            // string.
            if (type == typeof(string))
            {
                return false;
            }
            return base.CanConvertTo(context, type);
        }
    }
}
