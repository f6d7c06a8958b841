namespace C1.Win.BrateTra
{
	/// <summary>
	/// How a search marks the cells that hold its text (written from its callers: the search event data and the
	/// newer versions' ApplySearch overloads).
	/// </summary>
	public enum SearchHighlightMode
	{
		/// <summary>No cell is marked.</summary>
		None,
		/// <summary>Only the first match is marked.</summary>
		OnlyFirst,
		/// <summary>Every matching cell is marked.</summary>
		All,
		/// <summary>Every matching cell is marked (the name the search event data use for <see cref="All"/>).</summary>
		AllCells = All
	}
}
