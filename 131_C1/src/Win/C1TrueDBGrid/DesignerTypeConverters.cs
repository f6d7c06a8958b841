using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Text;

namespace C1.Win.C1TrueDBGrid
{
    #region ** BaseTypeConverter

    /// <summary>
    /// Base class for the custom type converters.
    /// </summary>
    public abstract class BaseTypeConverter : TypeConverter
    {
        /// <summary>
        /// Convert from the specified string to an object.
        /// </summary>
        /// <param name="str">String with the object's data.</param>
        /// <returns>The converted object.</returns>
        protected abstract object ObjFromString(string str);

        /// <summary>
        /// Convert the specified object to a serializable string.
        /// </summary>
        /// <param name="o">Object to convert.</param>
        /// <returns>The object's serialized representation.</returns>
        protected abstract string StringFromObj(object o);

        /// <summary>
        /// Determines whether conversion from the specified type
        /// is supported by this converter.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="sourceType">Type the conversion is from.</param>
        /// <returns>True if conversions is supported.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Determines whether the conversion to the specified type
        /// is supported by this converter.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="type">Type the conversion is to.</param>
        /// <returns>True if conversion is supported.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            return type == typeof(string) || base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Converts from the given object.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="culture">Culture to use in the conversion.</param>
        /// <param name="value">Object to convert.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string
                     ? this.ObjFromString((string)value)
                     : base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given object to the destination type.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="culture">Culture to use in the conversion.</param>
        /// <param name="value">Object to convert.</param>
        /// <param name="type">Destination type.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
        {
            return type == typeof(string)
                     ? this.StringFromObj(value)
                     : base.ConvertTo(context, culture, value, type);
        }
    }
    #endregion

    #region ** BitmapTypeConverter

    /// <summary>
    /// Converter for the Bitmap type to allow it to persist into designer's cs file.
    /// Supported via string serialization.
    /// </summary>
    public class BitmapTypeConverter : BaseTypeConverter
    {
        /// <summary>
        /// Creates an object from the string serialization.
        /// </summary>
        /// <param name="str">Serialized object.</param>
        /// <returns>Deserialized object.</returns>
        protected override object ObjFromString(string str)
        {
            // We do not actually support converting the string to a bitmap
            // but we allow it to fill up the cs file
            return str.Length < 1 ? (object)null : (object)str;
        }

        /// <summary>
        /// Serializes an object into a string.
        /// </summary>
        /// <param name="o">Object to be serialized.</param>
        /// <returns>Serialized object.</returns>
        protected override string StringFromObj(object o)
        {
            return o != null ? o.ToString() : "";
        }
    }
    #endregion

	/// <summary>
	/// Converter for the generic (Layout, ValueList, etc.) classes.
	/// </summary>
	public class GenericTypeConverter : System.ComponentModel.ExpandableObjectConverter
	{
		/// <summary>
		/// Turning off string conversion makes the property grid show these objects only as
		/// expandable, with no editable text.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string)) return false;
			return base.CanConvertTo(context, type);
		}
	}

	internal abstract class StringListConverter : StringConverter
	{
		protected StandardValuesCollection _common;
		protected bool _exclusive;

		protected void SetList(bool exclusive, string[] values)
		{
			_common = new StandardValuesCollection(values);
			_exclusive = exclusive;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return _common != null;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return _exclusive;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			return _common;
		}
	}

	internal class GroupTextConverter : StringListConverter
	{
		public GroupTextConverter()
			: base()
		{
			// The list is not exclusive, so typed values other than these are accepted.
			SetList(false, new string[] { "{0}", "{1}: {0}", C1.Util.Localization.C1Localizer.GetString("Custom") });
		}
	}

    internal class DataTypeConverter : TypeListConverter
    {
        static Type[] _sysTypes = new Type[] { 
            typeof(string),
            typeof(DateTime),
            typeof(decimal),
			typeof(int),
            typeof(double),
            typeof(bool),
			typeof(byte),
			typeof(char),
			typeof(short),
			typeof(long),
			typeof(float),
			typeof(ushort),
			typeof(uint),
			typeof(ulong)
        };

        public DataTypeConverter()
            : base(_sysTypes)
        {
        }

		public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) return true;
			return base.CanConvertTo(ctx, type);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) return true;
			return base.CanConvertFrom(ctx, type);
		}

		public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
		{
			if (type == typeof(string))
			{
				if (obj == null) obj = typeof(object);
				string str = obj.ToString();
				// Type names are shown without their leading namespace part, so System.Int32 shows
				// as Int32, and null shows as Object.
				int pos = str.IndexOf('.');
				if (pos > -1)
					str = str.Substring(pos + 1);
				return str;
			}

			return base.ConvertTo(ctx, ci, obj, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
		{
			if (obj is string)
			{
				string tstr = (string)obj;
				// A name without a dot is taken to be in System, which undoes ConvertTo. A name
				// that is not found gives null.
				if (tstr.IndexOf('.') < 0)
					tstr = "System." + tstr;
				return Type.GetType(tstr);
			}

			return base.ConvertFrom(ctx, ci, obj);
		}
    }    
}
