/*
 * A string-based type converter for theme properties. It reports conversion to and from strings,
 * but converting from a string returns the edited component's current Theme rather than a theme
 * parsed from the text. The component is taken from context.Instance, which may be a MisaVia, a
 * C1Calendar or the action list of either.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.MisaVia.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BaseThemeConverter : StringConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (context.Instance is MisaVia)
            {
                return ((MisaVia)context.Instance).Theme;
            }
            else if (context.Instance is C1Calendar)
            {
                return ((C1Calendar)context.Instance).Theme;
            }
            else if (context.Instance is MisaViaActionList)
            {
                return ((MisaViaActionList)context.Instance).Scheduler.Theme;
            }
            else if (context.Instance is C1CalendarActionList)
            {
                return ((C1CalendarActionList)context.Instance).Calendar.Theme;
            }

            // Any other instance falls through to the StringConverter base, which hands a string
            // value back as it is.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
