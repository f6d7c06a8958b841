namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the highlight marquee style of the control.
	/// </summary>
	internal enum MarqueeEnum
	{
		/// <summary>Dotted Cell border</summary>
		DottedCellBorder,

		/// <summary>Solid Cell border.</summary>
		SolidCellBorder,

		/// <summary>Highlight Cell.</summary>
		HighlightCell,

		/// <summary>Highlight Row (RTM look).</summary>
		HighlightRow,

		/// <summary>Highlight Current (selected) Row and Raise Current (selected) Cell</summary>
		HighlightRowRaiseCell,

		/// <summary>No Marquee.</summary>
		NoMarquee,

		/// <summary>Floating editor.</summary>
		FloatingEditor,

		/// <summary>Dotted Row Border.</summary>
		DottedRowBorder
	}
}
