using System;
using System.Globalization;

namespace System.ComponentModel
{
    //Just a place holder so we don't duplicate code
    public class TypeConverterAttribute : Attribute
    {
        /// <summary>
        /// Both constructors ignore their arguments, so the converter type named in the attribute
        /// is never stored.
        /// </summary>
        public TypeConverterAttribute()
        {
        }

        public TypeConverterAttribute(Type type)
        {
        }
    }

    //Just a place holder so we don't duplicate code
    public class TypeConverter
    {
        /// <summary>
        /// Reports no conversions, so a caller asking first never calls ConvertFrom or ConvertTo.
        /// </summary>
        public virtual bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// Always returns null, whatever the value or culture.
        /// </summary>
        public virtual object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return null;
        }

        public virtual bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return false;
        }

        public virtual object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return null;
        }
    }

    //Just a place holder so we don't duplicate code
    public class ITypeDescriptorContext
    {
    }
}
