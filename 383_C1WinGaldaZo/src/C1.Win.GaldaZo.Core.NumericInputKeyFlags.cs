using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	#region NumericInputKeyFlags enum

	/// <summary>
	/// Specifies the keys that are accepted in the numeric input field.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(NumericInputKeyConverter))]
	public enum NumericInputKeyFlags
	{
		/// <summary>
		/// Specifies that no keys are accepted in the numeric input field.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that F2 key is accepted in the numeric input field.
		/// </summary>
		F2 = 1,
		/// <summary>
		/// Specifies that F3 key is accepted in the numeric input field.
		/// </summary>
		F3 = 2,
		/// <summary>
		/// Specifies that F4 key is accepted in the numeric input field.
		/// </summary>
		F4 = 4,
		/// <summary>
		/// Specifies that F9 key is accepted in the numeric input field.
		/// </summary>
		F9 = 8,
		/// <summary>
		/// Specifies that minus(-) key is accepted in the numeric input field.
		/// </summary>
		Minus = 16,
		/// <summary>
		/// Specifies that plus(+) key is accepted in the numeric input field.
		/// </summary>
		Plus = 32,
		/// <summary>
		/// Specifies that plus(.) key is accepted in the numeric input field.
		/// </summary>
		Decimal = 64,
		/// <summary>
		/// Specifies that x(X) key is accepted in the numeric input field.
		/// </summary>
		X = 128,
		/// <summary>
		/// Specifies that limited keys are accepted in the numeric input field.
		/// </summary>
		Standard = F9 | Minus | Plus | Decimal | X,
		/// <summary>
		/// Specifies that all the keys are accepted in the numeric input field.
		/// </summary>
		All = F2 | F3 | F4 | F9 | Minus | Plus | Decimal | X
	}
	#endregion
}
