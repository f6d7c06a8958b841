/*
 * Converts between a list string and an array of names, splitting and joining on the culture's
 * list separator.
 */
using System;
using System.ComponentModel;

namespace C1.Web.UI.Controls.NormeRel
{
	internal class RemovedButtonNamesConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (!(value is string))
			{
				throw GetConvertFromException(value);
			}
			if (((string)value).Length == 0)
			{
				return (new string[0]);
			}
			else
			{
				// Only the first character of the separator splits, and each piece is trimmed:
				// with a comma separator, "Bold, Italic" becomes Bold and Italic.
				string[] values = ((string)value).Split(new char[] { culture.TextInfo.ListSeparator[0] });
				for (int i = 0; i < values.Length; ++i)
				{
					values[i] = values[i].Trim();
				}
				return values;
			}
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
			{
				throw GetConvertToException(value, destinationType);
			}

			if (value == null)
			{
				return string.Empty;
			}

			// Joins without spaces, so that array comes back as Bold,Italic; a null array gives an
			// empty string.
			return string.Join(culture.TextInfo.ListSeparator, (string[])value);
		}
	}
}
