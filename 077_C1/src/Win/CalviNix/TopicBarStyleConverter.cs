using System;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Type converter for TopicBarStyle objects.
	/// </summary>
	public class TopicBarStyleConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Determines if the converter can convert to the supplied type.
		/// </summary>
		/// <param name="context">TypeDescriptor context.</param>
		/// <param name="destinationType">Destination.</param>
		/// <returns>Boolean of true or false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(TopicBarStyle))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts a TopicBarStyle object to the supplied type.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <param name="culture">Culture info.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">Destination type.</param>
		/// <returns>The converted object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is TopicBarStyle)
			{
				return ((TopicBarStyle)value).ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
