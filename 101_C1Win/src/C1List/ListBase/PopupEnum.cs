namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Defines type of the area popup object is shown at.
	/// </summary>
	internal enum PopupEnum
	{
		/// <summary>None.</summary>
		None,
		/// <summary>Column header.</summary>
		ColHeader,
		/// <summary>Record selector.</summary>
		RecSel,
		/// <summary>Column footer.</summary>
		ColFooter,
		/// <summary>Cell.</summary>
		Cell
	}
}
