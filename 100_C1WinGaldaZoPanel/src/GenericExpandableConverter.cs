using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZoPanel
{
	// generic expandable converter that forces all classes to display as 
	// "ClassName" instead of "(Name)"
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are rejected so the type name shown in the grid cannot be typed back in as a
			// value.
			if (sourceType != typeof(string))
				return base.CanConvertFrom(context, sourceType);
			return false;
		}
		
		// string representation is generic class name, so property
		// browser label is not (Name)
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if ((destinationType == typeof(string)) && (value != null)) 
			{
				// The type's full name is cut after its last dot, so A.B.Settings shows as
				// Settings; a name with no dot is shown whole.
				string str = value.GetType().ToString();
				int pos = str.LastIndexOf('.');
				if (pos != -1) return str.Substring(pos + 1);
				return str;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
