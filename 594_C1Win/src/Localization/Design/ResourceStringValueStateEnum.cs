using System;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Localization features
	/// <b>The ResourceString object value states.</b>
	/// </summary>
    [Flags]
	internal enum ResourceStringValueStateEnum
	{
		/// <summary>
		/// Not defined state
		/// </summary>
		None,
		/// <summary>
		/// No translation.
		/// </summary>
		New = 1,
		/// <summary>
		/// ResourceString value is changed in the resulted translation.
		/// </summary>
		Changed = 2
	}
}
