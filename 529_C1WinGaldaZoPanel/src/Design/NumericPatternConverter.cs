/*
 * Converts a numeric pattern property between its stored integer index and the pattern text shown
 * in the property grid. It uses the list a subclass returns from GetPatterns for the instance
 * being edited. The standard values form a closed list of -1 followed by every index in that list.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
	/// Base class for positive and negative pattern converter.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal abstract class NumericPatternConverter : TypeConverter
	{
		internal abstract string[] GetPatterns(ITypeDescriptorContext context);

		private static int StringToCode(string patternText, string[] patterns)
		{
			// Returns -1 when no entry matches, ignoring case, and the first match wins; for
			// example, "N%" gives 1 against the positive percent list.
			int patternCode = -1;
			for (int i = 0; i < patterns.Length; i++)
			{
				if (string.Compare(patterns[i], patternText, StringComparison.OrdinalIgnoreCase) == 0)
				{
					patternCode = i;
					break;
				}
			}
			return patternCode;
		}

		private static string CodeToString(int patternCode, string[] patterns)
		{
			// Any out-of-range code, -1 included, shows as InputConst.PatternNotSetText.
			if (patternCode < 0 || patternCode >= patterns.Length)
			{
				return InputConst.PatternNotSetText;
			}
			return patterns[patternCode];
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Without a context there is no instance to pick a list from, so the base conversion
			// is used.
			if (context != null && value is string)
			{
				return StringToCode((string)value, GetPatterns(context));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			if (destinationType == typeof(string) && context != null && value is int)
			{
				return CodeToString((int)value, GetPatterns(context));
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				string[] patterns = GetPatterns(context);
				// Slot 0 holds -1 for "not set", so four patterns give {-1, 0, 1, 2, 3}.
				int[] values = new int[patterns.Length + 1];
				values[0] = -1;
				for (int i = 0; i < patterns.Length; i++)
				{
					values[i + 1] = i;
				}
				return new StandardValuesCollection(values);
			}
			return base.GetStandardValues(context);
		}
	}
}
