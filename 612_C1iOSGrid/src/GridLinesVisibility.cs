using System;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies which grid lines display in the grid.
	/// </summary>
	[Flags]
	public enum GridLinesVisibility
	{
		/// <summary>
		/// No grid lines display.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Horizontal gridlines display.
		/// </summary>
		Horizontal = 0x0001,

		/// <summary>
		/// Vertical grid lines display.
		/// </summary>
		Vertical = 0x0002,

		/// <summary>
		/// Horizontal and vertical grid lines display.
		/// </summary>
		All = 0x0003,
	}
}
