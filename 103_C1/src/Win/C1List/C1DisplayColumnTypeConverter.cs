using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    /// <summary>
	/// The base class for a variety of other type converters.
	/// </summary>
	public abstract class BaseTypeConverter : TypeConverter
	{
		/// <summary>
		/// Subclasses should override this to convert the string form to an instance of their data type.
		/// </summary>
		/// <param name="str">The string to be converted.</param>
		/// <returns>The instance of the Object created during conversion.</returns>
		protected abstract Object ObjFromString(string str);

		/// <summary>
		/// Subclasses should override this to convert their data type into a string.
		/// </summary>
		/// <param name="o">The instance of the Object to be converted.</param>
		/// <returns>The converted string.</returns>
		protected abstract string StringFromObj(Object o);

		/// <summary>
		/// Determines whether this converter can convert an object of the given type to the type of this converter, using the specified context..
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Adds string to whatever the base class already accepts.
			return ((sourceType == typeof(string))  ||  base.CanConvertFrom(context, sourceType));
		}

		/// <summary>
		/// Determines whether this converter can convert the object to the specified type, using the specified context
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return ((type == typeof(string))  ||  base.CanConvertTo(context, type));
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// Strings go to the subclass parser; any other type is handed to the base converter.
			if (value is string)
				return ObjFromString((string)value);
			else
				return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type type)
		{
			if (type == typeof(string))
				return StringFromObj(value);
			else
				return base.ConvertTo(context, culture, value, type);
		}
	}

	/// <summary>
	/// This class provides conversion to/from a Bitmap.
	/// </summary>
	public class BitmapTypeConverter : BaseTypeConverter
	{
		protected override Object ObjFromString(string str)
		{
			// An empty string becomes null; any other string is returned unchanged, not turned
			// into a bitmap.
			if (str.Length < 1)
				return null;
			else
				return str;
		}

		protected override string StringFromObj(Object o)
		{
			// null turns into an empty string, which round-trips back to null through
			// ObjFromString.
			if (o != null)
				return o.ToString();
			else
				return "";
		}
	}

	/// <summary>
	/// This class provides conversion to/from an object.
	/// </summary>
	public class GenericTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Refusing string conversion shows the value only as an expandable object in the
			// property grid, not as editable text.
			return ((sourceType != typeof(string))  &&  base.CanConvertFrom(context, sourceType));
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return ((type != typeof(string))  &&  base.CanConvertTo(context, type));
		}
	}
}
