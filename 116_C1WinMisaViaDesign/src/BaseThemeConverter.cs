using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Resources;
using SmartAssembly.Attributes;
using System.ComponentModel.Design.Serialization;
using C1.Win.MisaVia.Localization;


namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// The incoming string is ignored; the owning component's current Theme is returned, so typed
    /// text never replaces the theme.
    /// </summary>
    [DoNotObfuscateType]
    internal class BaseThemeConverter : StringConverter
    {
        /// <summary>
        /// Determines if this converter can convert an object in the given source 
        /// type to the native type of the converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // given source type is a string, perform the conversion
            if (sourceType == typeof(String))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Determines if this converter can convert an object to the given destination type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // if the destination type is a string, then we can convert it
            if (destinationType == typeof(String))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts from acceptable convert-from type to the class type
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The instance may be the control or its action list; each route reaches the same
            // Theme.
            if (context.Instance is MisaVia)
                return (context.Instance as MisaVia).Theme;

            if (context.Instance is C1Calendar)
                return (context.Instance as C1Calendar).Theme;

            if (context.Instance is MisaViaActionList)
                return (context.Instance as MisaViaActionList).Scheduler.Theme;
            
            if (context.Instance is C1CalendarActionList)
                return (context.Instance as C1CalendarActionList).Calendar.Theme;
            
            // Other instances fall back to StringConverter, which returns the string itself.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
