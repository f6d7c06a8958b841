// Enums of the grid's core that stand in no part: written from their callers.
namespace C1.Win.C1TrueDBGrid
{
	/// <summary>How the values in a column's filter drop-down are sorted (C1DataColumn.FilterSortType).</summary>
	public enum FilterSortType
	{
		/// <summary>As text.</summary>
		Default,
		/// <summary>By the column's data type.</summary>
		DataType
	}

	/// <summary>How a style wraps its text (the WrapText attribute read by StyleContext).</summary>
	public enum TextWrapping
	{
		/// <summary>No wrapping.</summary>
		NoWrap,
		/// <summary>Wraps at word boundaries.</summary>
		Wrap,
		/// <summary>Wraps, letting a word that does not fit overflow.</summary>
		WrapWithOverflow
	}
}
