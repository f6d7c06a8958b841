using System;

namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies whether <see cref="GridCellRange"/> instances can be merged across cells, 
	/// columns, rows, or headers.
	/// </summary>
	[Flags]
	public enum GridAllowMerging
	{
		/// <summary>
		/// Cells do not merge on the <see cref="C1.iOS.Grid.GridBase"/>. 
		/// The full border of every grid cell, header cell, 
		/// and grouping indicator is displayed.
		/// </summary>
		None = 0x0000,

		/// <summary>
		/// Cells span across columns, rows, or both. Borders 
		/// are also displayed between adjacent cells that have 
		/// the same value.
		/// </summary>
		Cells = 0x0001,

		/// <summary>
		/// Column headers span across adjacent headers when they 
		/// contain the same associated value. Borders are also displayed 
		/// between adjacent cells that have the same value.
		/// </summary>
		ColumnHeaders = 0x0002,

		/// <summary>
		/// Row headers span across adjacent headers when they 
		/// contain the same associated value. Borders are also displayed 
		/// between adjacent cells that have the same value.
		/// </summary>
		RowHeaders = 0x0004,

		/// <summary>
		/// Row and column headers span across adjacent headers when they
		/// contain the same associated value. Borders are also displayed 
		/// between adjacent cells that have the same value.
		/// </summary>
		AllHeaders = 0x0006,

		/// <summary>
		/// Row and column headers span across adjacent headers and cells when they 
		/// contain the same associated value. Borders are also displayed 
		/// between adjacent cells that have the same value.
		/// </summary>
		All = 0x0007,
	}
}
