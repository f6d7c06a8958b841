/*
 * Shows an expandable object's text as the last dot-separated segment of its runtime type name,
 * leaving every other conversion to the base converter.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if ((destinationType.Equals(typeof(string)) && (value != null)))
			{
				// For a type named "A.B.Gauge" the split yields three parts and the last, "Gauge",
				// is returned.
				string[] splitName = value.GetType().ToString().Split('.');
				return splitName[splitName.Length - 1];
			}
			// A null value also ends up here, even when the target is string.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
