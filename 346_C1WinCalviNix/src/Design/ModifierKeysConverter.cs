/*
 * Turns a Keys value into display text: the base KeysConverter text is trimmed of its trailing
 * Keys.None part, and the + separators become " | ". Any other target type goes straight to the
 * base converter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.CalviNix.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModifierKeysConverter : KeysConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				string s0 = base.ConvertTo(context, culture, Keys.None, destinationType) as string;
				string s = base.ConvertTo(context, culture, value, destinationType) as string;
				int i = s.LastIndexOf(s0);
				// Only a match after position 0 is cut, along with the one separator character
				// before it. A value whose whole text is the None text is kept as it is.
				if (i > 0)
					s = s.Substring(0, i - 1);
				s = s.Replace("+", " | ");
				return s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
