/*
 * Supplies the negative-number display patterns a numeric box can use, chosen by the box's
 * StandardFormat. Currency, number and percent formats each have their own list, and any other
 * format has none. The base converter maps an index into the returned list to and from its pattern
 * text.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
	/// Converter for number pattern for negative values.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class NegativePatternConverter : NumericPatternConverter
	{
		private static readonly string[] _emptyPatterns;
		private static readonly string[] _currencyPatterns;
		private static readonly string[] _numberPatterns;
		private static readonly string[] _percentPatterns;

		static NegativePatternConverter() 
		{
			_emptyPatterns = new string[0];
			_currencyPatterns = new string[]
				{"($n)", "-$n", "$-n", "$n-", "(n$)", "-n$", "n-$", "n$-", "-n $", "-$ n", "n $-", "$ n-", "$ -n", "n- $", "($ n)", "(n $)"};
			_numberPatterns = new string[] { "(n)", "-n", "- n", "n-", "n -" };
			_percentPatterns = new string[]
				{"-n %", "-n%", "-%n", "%-n", "%n-", "n-%", "n%-", "-% n", "n %-", "% n-", "% -n", "n- %"};
		}

		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			// The context instance must be an InputNumericBox, and this cast throws otherwise.
			InputNumberFormat formatCode = ((InputNumericBox)context.Instance).StandardFormat;
			switch (formatCode)
			{
				case InputNumberFormat.Currency:
					return _currencyPatterns;
				case InputNumberFormat.Number:
					return _numberPatterns;
				case InputNumberFormat.Percent:
					return _percentPatterns;
				default:
					return _emptyPatterns;
			}
		}
	}
}
