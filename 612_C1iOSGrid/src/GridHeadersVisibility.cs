using System;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies the headers areas that display in the grid.
	/// </summary>
	[Flags]
	public enum GridHeadersVisibility
	{
		/// <summary>
		/// No headers display.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Column headers display.
		/// </summary>
		Column = 0x0001,

		/// <summary>
		/// Row headers display.
		/// </summary>
		Row = 0x0002,

		/// <summary>
		/// Row and column headers display.
		/// </summary>
		All = 0x0003,
	}
}
