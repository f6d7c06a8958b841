/*
 * Nineteen subtypes with explicit values 0 to 18; Plain is zero and so the default, and Radar is
 * 18.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartSeriesSubtype
	{
		Plain = 0,
		Stacked = 1,
		PercentStacked = 2,
		Smooth = 3,
		Stepped = 4,
		Pie = 5,
		ExplodedPie = 6,
		Doughnut = 7,
		ExplodedDoughnut = 8,
		Funnel = 9,
		Pyramid = 10,
		Bubble = 11,
		Candlestick = 12,
		Stock = 13,
		Bar = 14,
		Column = 15,
		BoxPlot = 16,
		ErrorBar = 17,
		Radar = 18
	}
}
