/*
 * Converts a CalviNixMenu's ShowToolTips bool to and from text for the property grid. The default
 * state is displayed as TriStateNames[0] and is read back as false. Other values use the bool's
 * own string form.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.CalviNix
{
    internal class CustomBoolConverter : EnumConverter
    {
        public CustomBoolConverter(Type type)
            : base(type)
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (context == null || context.Instance == null)
            {
                // Without a context instance the literal "error" is shown.
                return "error";
            }
            // Casts the instance to CalviNixMenu to learn whether the property is at its default.
            if (!((CalviNixMenu)context.Instance).IsShowToolTipsDefault())
            {
                return value.ToString();
            }
            return CalviNixMenu.TriStateNames[0];
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Selecting the default name yields false; any other text goes to bool.Parse, which
            // accepts "True" or "False" ignoring case and throws FormatException for anything
            // else.
            if (CalviNixMenu.TriStateNames[0] == (string)value)
            {
                return false;
            }
            return bool.Parse((string)value);
        }
    }
}
