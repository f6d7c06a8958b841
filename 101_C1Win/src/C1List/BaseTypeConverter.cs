using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.C1List
{
/// <summary>
/// Abstract base class required to implement a custom type converter.
/// </summary>
    public abstract class BaseTypeConverter : TypeConverter
	{

/// <summary>
/// Determines whether a type having a custom type converter can be converted from another type.
/// </summary>
/// <param name="context">A format context.</param>
/// <param name="sourceType">The source type.</param>
/// <returns>true if a type having a custom type converter can be converted from another type; false otherwise.</returns>
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return (sourceType == typeof( string )) || base.CanConvertFrom( context, sourceType );
		}

/// <summary>
/// Determines whether a type having a custom type converter can be converted to the given type.
/// </summary>
/// <param name="context">A format context.</param>
/// <param name="type">The type.</param>
/// <returns>true if a type having a custom type converter can be converted to the given type; false otherwise.</returns>
		public override bool CanConvertTo( ITypeDescriptorContext context, Type type )
		{
			return (type == typeof( string )) || base.CanConvertTo( context, type );
		}

/// <summary>
/// Converts a textual representation of a parameter into a parameter of a specific type.
/// </summary>
/// <param name="context">A format context.</param>
/// <param name="culture">A culture identifier.</param>
/// <param name="value">A textual representation of a parameter.</param>
/// <returns>A parameter converted into a specific type or the textual representation of the parameter if the parameter cannot be converted.</returns>
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			// Only strings reach ObjFromString; any other value goes through the base
			// TypeConverter, which throws for types it cannot handle.
			if(value is string)
			{
				return ObjFromString((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}

/// <summary>
/// Converts a specific type of parameter to a textual representation of the parameter.
/// </summary>
/// <param name="context">A format context.</param>
/// <param name="culture">A culture identifier.</param>
/// <param name="value">A specific type of parameter.</param>
/// <param name="type">A type.</param>
/// <returns>A textual representation of the parameter or the parameter itself if the specified parameter cannot be converted to the specified type.</returns>
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type type )
		{
			// A request for string always goes to StringFromObj, even when the value is null.
			if (type == typeof(string))
			{
				return StringFromObj(value);
			}
			return base.ConvertTo(context, culture, value, type);
		}

/// <summary>
/// Converts the given textual representation to an object of a specific type.
/// </summary>
/// <param name="str">A textual representation.</param>
/// <returns>An object of a specific type.</returns>
		protected abstract object ObjFromString( string str );

/// <summary>
/// Converts the given object to a textual representation.
/// </summary>
/// <param name="o">An object.</param>
/// <returns>A textual representation.</returns>
		protected abstract string StringFromObj( object o );
	}

}
