// Written for 008_C1 from its callers (ColumnStyle, ViewSetGlobalColumnStyle, ColumnStylePropertyFlagsTypeConverter):
// the flags converter of the column styles' Inherit property, which stands in no part of this assembly
// (028_App's internal C1.Util.Design.FlagsConverter plays the same part in its own assembly with another table
// layout). Its table rows hold: a flag, its InheritModes entry, whether it is shown as a named choice, its name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Util.Design
{
	/// <summary>How a flag of the table is offered.</summary>
	internal enum InheritModes
	{
		/// <summary>A flag set or cleared on its own.</summary>
		Free,
		/// <summary>A named combination of flags (all, none).</summary>
		SpecialPurposeFlag,
		/// <summary>Shown, not changed.</summary>
		ReadOnly,
		/// <summary>Not shown.</summary>
		Hidden
	}

	/// <summary>Checks an assignment to a flags property before it is made.</summary>
	internal class PropertyUpdateValidator
	{
		private readonly object _instance;
		private readonly PropertyDescriptor _property;

		internal PropertyUpdateValidator(object instance, PropertyDescriptor property)
		{
			_instance = instance;
			_property = property;
		}

		/// <summary>Whether newValue is a change worth assigning: a value of the property's type other than the old one.</summary>
		public bool IsValidUpdate(object oldValue, object newValue)
		{
			return newValue != null && _property.PropertyType.IsInstanceOfType(newValue) && !object.Equals(oldValue, newValue);
		}
	}

	/// <summary>Hands out the validator of one of its flags properties.</summary>
	internal interface IPropertyValidatorSource
	{
		PropertyUpdateValidator GetPropertyValidator(string propertyName);
	}

	internal class FlagsConverter : EnumConverter
	{
		private readonly object[,] _valueInfo;

		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		/// <summary>The validator of the named flags property of the instance.</summary>
		internal static PropertyUpdateValidator NewUpdateValidator(IPropertyValidatorSource instance, string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance.GetType())[propertyName];
			if (pd == null)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found.", propertyName));
			return new PropertyUpdateValidator(instance, pd);
		}

		/// <summary>The named combinations of the table are the standard values.</summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<object> values = new List<object>();
			for (int i = 0; i < _valueInfo.GetLength(0); i++)
			{
				if ((InheritModes)_valueInfo[i, 1] == InheritModes.SpecialPurposeFlag)
					values.Add(_valueInfo[i, 0]);
			}
			return new StandardValuesCollection(values);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>A named combination shows its name; any other value as the enum shows it.</summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				for (int i = 0; i < _valueInfo.GetLength(0); i++)
				{
					if ((bool)_valueInfo[i, 2] && _valueInfo[i, 0].Equals(value))
						return (string)_valueInfo[i, 3];
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
			{
				for (int i = 0; i < _valueInfo.GetLength(0); i++)
				{
					if ((bool)_valueInfo[i, 2] && string.Equals((string)_valueInfo[i, 3], text.Trim(), StringComparison.OrdinalIgnoreCase))
						return _valueInfo[i, 0];
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
