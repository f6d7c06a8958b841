namespace C1.Win.C1Win7Pack.Design
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Shows a nested settings object (jump list, progress indicator, thumbnail) as an expandable
	/// property with no text of its own; only its sub-properties are edited.
	/// </summary>
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string)) return string.Empty;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
