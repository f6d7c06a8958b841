using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	#region NumberStyleFlags enum

	/// <summary>
	/// Specifies both options and the character elements that can be present in strings
	/// that are processed by the Parse and TryParse methods of the numeric editor controls.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(NumberStylesConverter))]
	public enum NumberStyleFlags
	{
		/// <summary>
		/// Specifies that only the integer digits (Decimal type only) are valid. The string argument
		/// cannot represent a number with an exponent. Style member is the composite NumberStyles
		/// value.
		/// </summary>
		Integer = AllowLeadingWhite | AllowTrailingWhite | AllowLeadingSign,
		/// <summary>
		/// Specifies the styles present in the Integer value and the
		/// decimal point. Style member is the composite NumberStyles value.
		/// </summary>
		Number = Integer | AllowTrailingSign | AllowDecimalPoint | AllowThousands,
		/// <summary>
		/// Specifies the styles present in the Number value as well as
		/// the optional currency symbol. Style member is the composite NumberStyles value.
		/// </summary>
		Currency = Number | AllowParentheses | AllowTrailingSign | AllowCurrencySymbol,
		/// <summary>
		/// Specifies the styles present in the Number value as well as
		/// the optional exponent. Style member is the composite NumberStyles value.
		/// </summary>
		Float = Integer | AllowDecimalPoint | AllowExponent,
		/// <summary>
		/// Specifies that the string is interpreted as a number in hexadecimal format.
		/// Style member is the composite NumberStyles value.
		/// </summary>
		HexNumber = AllowLeadingWhite | AllowTrailingWhite | AllowHexSpecifier,
		/// <summary>
		/// Specifies that all styles except the hexadecimal specifier are allowed. Thius value is a composite of 
		/// AllowLeadingSign | 
		/// AllowLeadingWhite | 
		/// AllowParentheses | 
		/// AllowThousands | 
		/// AllowTrailingSign | 
		/// AllowTrailingWhite | 
		/// AllowExponent | 
		/// AllowDecimalPoint | 
		/// AllowCurrencySymbol.
		/// </summary>
		Any = AllowLeadingSign |
			AllowLeadingWhite |
			AllowParentheses |
			AllowThousands |
			AllowTrailingSign |
			AllowTrailingWhite |
			AllowExponent |
			AllowDecimalPoint |
			AllowCurrencySymbol,
		/// <summary>
		/// Indicates that no style element is allowed in the string.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates that white space at the beginning of the string is ignored by the Parse operation and must not be present 
		/// in the string that is being converted by the Parse operation. This member is a composite
		/// specification.
		/// </summary>
		AllowLeadingWhite = (int)System.Globalization.NumberStyles.AllowLeadingWhite,
		/// <summary>
		/// Indicates that white space at the end of the string is ignored by the Parse operation and must not be present in the 
		/// string to be converted.
		/// </summary>
		AllowTrailingWhite = (int)System.Globalization.NumberStyles.AllowTrailingWhite,
		/// <summary>
		/// Indicates that the string to be converted can have a leading
		/// sign. This member is a composite specification.
		/// </summary>
		AllowLeadingSign = (int)System.Globalization.NumberStyles.AllowLeadingSign,
		/// <summary>
		/// Indicates that the string to be converted can have a trailing
		/// sign.
		/// </summary>
		AllowTrailingSign = (int)System.Globalization.NumberStyles.AllowTrailingSign,
		/// <summary>
		/// Indicates that parentheses encompassing a number in the string
		/// to be converted indicates that the number is negative.
		/// </summary>
		AllowParentheses = (int)System.Globalization.NumberStyles.AllowParentheses,
		/// <summary>
		/// Indicates that a decimal point can exist in the string to
		/// be converted. This member is a composite specification.
		/// </summary>
		AllowDecimalPoint = (int)System.Globalization.NumberStyles.AllowDecimalPoint,
		/// <summary>
		/// Indicates that a thousands separator can exist in the string
		/// to be converted. This member is a composite specification.
		/// </summary>
		AllowThousands = (int)System.Globalization.NumberStyles.AllowThousands,
		/// <summary>
		/// Indicates that the string to be converted can have an exponent,
		/// which indicates whether the number can be expressed in exponential notation.
		/// </summary>
		AllowExponent = (int)System.Globalization.NumberStyles.AllowExponent,
		/// <summary>
		/// Indicates that a hexadecimal number can exist in the string
		/// to be converted.
		/// </summary>
		AllowHexSpecifier = (int)System.Globalization.NumberStyles.AllowHexSpecifier,
		/// <summary>
		/// Indicates that a currency symbol can exist in the string to
		/// be converted. This member is a composite specification.
		/// </summary>
		AllowCurrencySymbol = (int)System.Globalization.NumberStyles.AllowCurrencySymbol
	}
	#endregion
}
