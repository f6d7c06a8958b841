using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Enumeration values that can be assigned to the <see cref="ScrollBarBase.ScrollOnKeysFlags"/> property.
	/// </summary>
	[Flags] public enum ScrollKeyFlags
	{
		/// <summary>
		/// No keyups and arrows are used to scroll the chart.
		/// </summary>
		None				= 0,
		/// <summary>
		/// Keyups and arrows are used to scroll the chart.
		/// </summary>
		Cursor				= 1
	}
}
