/*
 * Supplies the positive-number display patterns for a numeric box. Currency and percent formats
 * each have four, and every other format, the number format included, gets an empty list, so only
 * the not-set value can be chosen.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
	/// Converter for number pattern for positive values.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[DoNotObfuscateType]
	internal class PositivePatternConverter : NumericPatternConverter
	{
		private static readonly string[] _emptyPatterns;
		private static readonly string[] _currencyPatterns;
		private static readonly string[] _percentPatterns;

		static PositivePatternConverter()
		{
			_emptyPatterns = new string[0];
			_currencyPatterns = new string[] { "$n", "n$", "$ n", "n $" };
			_percentPatterns = new string[] { "n %", "n%", "%n", "% n" };
		}

		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			// A context whose instance is not an InputNumericBox makes this cast throw.
			InputNumberFormat formatCode = ((InputNumericBox)context.Instance).StandardFormat;
			switch (formatCode)
			{
				case InputNumberFormat.Currency:
					return _currencyPatterns;
				case InputNumberFormat.Percent:
					return _percentPatterns;
				default:
					return _emptyPatterns;
			}
		}
	}
}
