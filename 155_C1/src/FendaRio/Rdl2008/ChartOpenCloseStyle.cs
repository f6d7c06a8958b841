/*
 * Triangle is zero and so the default; Line is 1 and Candlestick 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartOpenCloseStyle
	{
		Triangle = 0,
		Line = 1,
		Candlestick = 2
	}
}
