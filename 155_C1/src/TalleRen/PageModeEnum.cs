namespace C1.TalleRen
{
	/// <summary>
	/// Values mirror the PDF viewer page modes. Keep the order aligned with
	/// C1.FenleVel.Export.PageModeEnum.
	/// </summary>
	public enum PageModeEnum
	{
		Automatic,		// Uses current setting
		UseNone,		// Neither document outline nor thumbnail images visible
		UseOutlines,	// Document outline (bookmarks) visible
		UseThumbs,		// Thumbnail images visible
		FullScreen		// Full-screen mode, with no menu bar, window controls, or any other window visible
	}
}
