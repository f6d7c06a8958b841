/*
 * Eight series types, Column 0 to Polar 7; Column is the default.
 */
using System;

namespace C1.FendaRio.Rdl2008
{
	public enum ChartSeriesType
	{
		Column = 0,
		Bar = 1,
		Line = 2,
		Shape = 3,
		Scatter = 4,
		Area = 5,
		Range = 6,
		Polar = 7
	}
}
