/*
 * Two 3D base shapes: CircularBase is zero and SquareBase is 1.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartFunnelPyramid3DDrawingStyle
	{
		CircularBase = 0,
		SquareBase
	}
}
