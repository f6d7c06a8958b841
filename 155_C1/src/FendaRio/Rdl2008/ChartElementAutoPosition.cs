/*
 * Twelve positions with explicit values 0 to 11; TopCenter is zero and so the default.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartElementAutoPosition
	{
		TopCenter=0,
		TopLeft=1,
		TopRight=2,
		LeftTop=3,
		LeftCenter=4,
		LeftBottom=5,
		RightTop=6,
		RightCenter=7,
		RightBottom=8,
		BottomRight=9,
		BottomCenter=10,
		BottomLeft=11
	}
}
