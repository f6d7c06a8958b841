using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Specifies the Regex options.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(RegexOptionsConverter))]
	public enum RegexOptionFlags
	{
		/// <summary>
		/// Specifies that no options are set.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies ECMAScript-compliant behavior for the expression. This value can be used only in conjunction with the IgnoreCase, Multiline, and Compiled values. The use of this value with any other values results in an exception.
		/// </summary>
		ECMAScript = 256,
		/// <summary>
		/// Specifies that the only valid captures are explicitly named or numbered groups of the form (?&lt;name&gt;…).
		/// This allows unnamed parentheses to act as noncapturing groups without the syntactic clumsiness of the expression
		/// </summary>
		ExplicitCapture = 4,
		/// <summary>
		/// Specifies that white space in the regular expression is ignored, and that the "#" comment mark can be used to indicate that the remainder of that line is a comment.
		/// </summary>
		IgnorePatternWhitespace = 32,
		/// <summary>
		/// Specifies multiline mode. Changes the meaning of "^" and "$" so they 
		/// match at the beginning and end, respectively, of any line, and not just 
		/// the beginning and end of the entire string.
		/// </summary>
		Multiline = 2,
		/// <summary>
		/// Specifies that the search will be from right to left instead of from left to right.
		/// </summary>
		RightToLeft = 64,
		/// <summary>
		/// Specifies single-line mode. Changes the meaning of the "." character so that 
		/// it matches every character (instead of every character except "\n").
		/// </summary>
		Singleline = 16
	}
}
