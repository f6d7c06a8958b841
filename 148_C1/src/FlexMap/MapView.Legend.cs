using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents kind of <see cref="MapLegendItem"/>.
	/// </summary>
	public enum MapLegendItemKind
	{
		/// <summary>
		/// Legend item is empty.
		/// </summary>
		None,

		/// <summary>
		/// Legend item represents <see cref="MapMarker"/>.
		/// </summary>
		Marker,

		/// <summary>
		/// Legend item represents dashed line.
		/// </summary>
		Line,

		/// <summary>
		/// Legend item represents rectangle.
		/// </summary>
		Rectangle
	}

	/// <summary>
	/// Represents layout of legend items.
	/// </summary>
	public enum MapLegendLayout
	{
		/// <summary>
		/// Items are arranged in a table chosen automatically.
		/// </summary>
		AutoTable,

		/// <summary>
		/// Items are arranged in a column.
		/// </summary>
		Column,

		/// <summary>
		/// Items are arranged in a row.
		/// </summary>
		Row,

		/// <summary>
		/// Items are arranged in a wide table.
		/// </summary>
		WideTable,

		/// <summary>
		/// Items are arranged in a tall table.
		/// </summary>
		TallTable
	}
}
