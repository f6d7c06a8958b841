#if WindowsCE
namespace C1.Win.Command.Design
#else
namespace C1.Win.Command.Design
#endif
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;

	/// <summary>
	/// A KeysConverter that converts ModifierKeys without NONE.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModifierKeysConverter : KeysConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				string none = base.ConvertTo(context, culture, Keys.None, destinationType) as string;
				string conv = base.ConvertTo(context, culture, value, destinationType) as string;
				int idx = conv.LastIndexOf(none);
				if (idx > 0)
				{
					conv = conv.Substring(0, idx-1);
				}
				conv = conv.Replace("+", " | ");
				return conv;
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}

}
