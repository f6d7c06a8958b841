/*
 * None 0, Emboss 1, Raised 2 and Sunken 3 come first; FrameThinN equals N plus 3 and FrameTitleN
 * equals N plus 9, so FrameTitle8 is 17.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartBorderSkinType
	{
		None = 0,
		Emboss = 1,
		Raised = 2,
		Sunken = 3,
		FrameThin1 = 4,
		FrameThin2 = 5,
		FrameThin3 = 6,
		FrameThin4 = 7,
		FrameThin5 = 8,
		FrameThin6 = 9,
		FrameTitle1 = 10,
		FrameTitle2 = 11,
		FrameTitle3 = 12,
		FrameTitle4 = 13,
		FrameTitle5 = 14,
		FrameTitle6 = 15,
		FrameTitle7 = 16,
		FrameTitle8 = 17
	}
}
