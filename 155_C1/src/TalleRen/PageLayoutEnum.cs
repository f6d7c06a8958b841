namespace C1.TalleRen
{
	/// <summary>
	/// Values mirror the PDF viewer page layout names. Keep the order aligned with
	/// C1.FenleVel.Export.PageLayoutEnum, because the integers are shared.
	/// </summary>
	public enum PageLayoutEnum
	{
		ViewerDefault,	// Don't specify the page layout to be used, and let the conforming reader decide, typically according to user
						// preference. In Acrobat Reader: Preferences->Page Display->Page Layout Options (Bookmarks panel, Thumbnails panel, Attachments panel)
		SinglePage,		// Display one page at a time
		OneColumn,		// Display the pages in one column
		TwoColumnLeft,	// Display the pages in two columns, with odd-numbered pages on the left
		TwoColumnRight	// Display the pages in two columns, with odd-numbered pages on the right
	}
}
