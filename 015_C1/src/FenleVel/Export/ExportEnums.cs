/*
 * Export settings for a viewer's initial page layout and page mode.
 */
namespace C1.FenleVel.Export
{
	public enum PageLayoutEnum
	{
		ViewerDefault,
		SinglePage,
		OneColumn,
		TwoColumnLeft,
		TwoColumnRight,
	}

	public enum PageModeEnum
	{
		Automatic,
		UseNone,
		UseOutlines,
		UseThumbs,
		FullScreen,
	}
}
