/*
 * Viewer page layouts, with ViewerDefault first so zero leaves the choice to the viewer.
 */
namespace C1.TorveRex
{
	internal enum PageLayoutEnum
	{
		ViewerDefault,
		SinglePage,
		OneColumn,
		TwoColumnLeft,
		TwoColumnRight,
		TwoPageLeft,
		TwoPageRight
	}
}
