// Written for 008_C1 from its callers (ColumnStyle, ViewSetGlobalColumnStyle, ColumnStylePropertyFlagsTypeConverter):
// the flags converter of the column styles' Inherit property, which stands in no part of this assembly
// (028_App's internal C1.Util.Design.FlagsConverter plays the same part in its own assembly with another table
// layout). Its table rows hold: a flag, its InheritModes entry, whether it is shown as a named choice, its name
// and optionally its ValueKind. The validator and the grid rows are EnumPropertyDescriptor's (with EnumValueDescriptor).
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

	/// <summary>How a flag of the table relates to the others (the table's optional column 4).</summary>
	internal enum ValueKind
	{
		Normal,
		/// <summary>The flag that Linked flags point at.</summary>
		Root,
		/// <summary>A flag that points at the Root flag.</summary>
		Linked
	}

	/// <summary>Checks an assignment to a flags property before it is made (EnumPropertyDescriptor is the one).</summary>
	internal interface FlagsValidator
	{
		bool Validating(object oldValue, object value);
	}

	/// <summary>Hands out the validator of one of its flags properties.</summary>
	internal interface IPropertyValidatorSource
	{
		FlagsValidator GetPropertyValidator(string propertyName);
	}

	internal class FlagsConverter : EnumConverter
	{
		private readonly object[,] _valueInfo;

		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		/// <summary>The validator of the named flags property of the instance.</summary>
		internal static FlagsValidator NewUpdateValidator(IPropertyValidatorSource instance, string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance.GetType())[propertyName];
			if (pd == null)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found.", propertyName));
			return new EnumPropertyDescriptor(instance, pd);
		}

		/// <summary>In the property grid each flag is a row of its own, ordered and named by the table.</summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return context != null;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			IPropertyValidatorSource source = context == null ? null : context.Instance as IPropertyValidatorSource;
			EnumPropertyDescriptor rows = source == null ? null : source.GetPropertyValidator(context.PropertyDescriptor.Name) as EnumPropertyDescriptor;
			if (rows == null)
				return base.GetProperties(context, value, attributes);
			if (rows.ValueMap == null)
			{
				rows.ValueMap = _valueInfo;
				rows.Reorder();
			}
			return rows.Descriptors;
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
