/*
 * Sheet view modes numbered from zero: normal, page break preview or page layout.
 */
namespace C1.ZenraFen
{
	internal enum ViewLayout
	{
		Normal = 0,
		PageBreakPreview,
		PageLayout,
	};
}
