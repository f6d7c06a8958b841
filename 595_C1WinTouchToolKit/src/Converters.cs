// Written for 595_C1WinTouchToolKit from the properties that name them: the type converters of the zoom
// factors and snap distances (floats), of a control bar's content type (a type, shown by its full
// name), and of the alternative content settings (expandable) and their format (a string).
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.TouchToolKit
{
	internal class ZoomFactorConvertor : SingleConverter
	{
	}

	internal class ZoomSnapDistanceConvertor : SingleConverter
	{
	}

	/// <summary>Shows a type by its full name and finds it again by that name in the loaded assemblies.</summary>
	internal class ContentConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string name = value as string;
			if (name == null)
				return base.ConvertFrom(context, culture, value);
			name = name.Trim();
			if (name.Length == 0)
				return null;
			Type type = Type.GetType(name);
			if (type == null)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(name);
					if (type != null)
						break;
				}
			}
			if (type == null)
				throw new ArgumentException("Unknown type: " + name);
			return type;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : ((Type)value).FullName;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	internal class AlternativeContentSettingsTypeConverter : ExpandableObjectConverter
	{
	}

	internal class AlternativeContentFormatTypeConverter : StringConverter
	{
	}
}
