/*
 * Converts an AlphabetReadingMapEntry to and from display text of the form character, list
 * separator, space, reading. It also converts an entry to an InstanceDescriptor that rebuilds it
 * through its (char, string) constructor. Parsing and formatting use the given culture's list
 * separator, or the current culture when none is given. An entry with a zero character and empty
 * reading is shown as the localized null string, and that string parses back to a
 * parameterless-constructor entry. The property methods let a property grid expand the entry and
 * rebuild it from its Alphabet and Reading values.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Linq;

using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using C1.Framework;
using C1.Win.GaldaZo.GrapeCity.Editors;
using C1.Win.GaldaZo.GrapeCity.Resources;

internal class AlphabetReadingMapEntryConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return typeof(InstanceDescriptor).IsAssignableFrom(destinationType) ||
                        base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value is string)
        {
            string str = value.ToString().Trim();
            // Blank or whitespace-only text yields null rather than an entry.
            if (str.Length == 0) return null;

            if (culture == null) culture = CultureInfo.CurrentCulture;

            if ( str == SR<Strings>.GetString("Common.NullString")) return new AlphabetReadingMapEntry();

            // Only the first character of the list separator splits the text, so with a comma "a,
            // alpha" gives "a" and " alpha". Text with no separator, or with more than one, falls
            // through to the base converter, which throws for strings.
            var values = str.Split(culture.TextInfo.ListSeparator[0]);

            if (values.Length == 2)
            {
                char alphabet = (char)TypeDescriptor.GetConverter(typeof(char)).ConvertFromString(context, culture, values[0]);
                // The reading is trimmed, which drops the space that ConvertTo writes after the
                // separator.
                string reading = values[1].Trim();
                return new AlphabetReadingMapEntry(alphabet, reading); 
            }
        }
        return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == null)
        {
            throw new ArgumentNullException("destinationType");
        }

        if ((typeof(string) == destinationType) &&
                            (value != null) && value is AlphabetReadingMapEntry)
        {
            AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)value;

            // A null reading counts as empty here, so an entry holding '\0' and a null reading is
            // also shown as the null string.
            if (entry.Alphabet == '\0' && string.IsNullOrEmpty(entry.Reading))
            {
                return SR<Strings>.GetString("Common.NullString");
            }

            if (culture == null) culture = CultureInfo.CurrentCulture;

            // With a comma separator, the character 'a' and the reading "alpha" format as "a,
            // alpha", which ConvertFrom splits back into the same two values.
            string separator = culture.TextInfo.ListSeparator + " ";
            string[] values = new string[] {
                TypeDescriptor.GetConverter( typeof(char)).ConvertToString(context, culture, entry.Alphabet), 
                entry.Reading, 
            };
            return string.Join(separator, values);                                   
        }

        if (typeof(InstanceDescriptor).IsAssignableFrom(destinationType) &&
                                    (value != null) && value is AlphabetReadingMapEntry)
        {
            AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)value;
            // If no public (char, string) constructor is found, the conversion falls through to
            // the base call.
            ConstructorInfo ctor = typeof(AlphabetReadingMapEntry).GetConstructor(new Type[] { typeof(char), typeof(string) });
            if (ctor != null)
            {
                return new InstanceDescriptor(ctor, new object[] {
                                entry.Alphabet, entry.Reading
                 });
            }
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
    {
        // The Alphabet value must be present and boxed as a char, or the unboxing cast throws; a
        // missing Reading just gives a null reading.
        return new AlphabetReadingMapEntry(
            (char)propertyValues["Alphabet"],
            (string)propertyValues["Reading"]
            );
    }

    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
        // Creation is refused only when a context is given without a property descriptor; a null
        // context still allows it.
        if (context != null && context.PropertyDescriptor == null) return false;
        return true; 
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        return TypeDescriptor.GetProperties(value, attributes);
    }

    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        return true;
    }
}
