using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
	// This class determines whether a coordinate point belongs to a element of chart (for example: a bar) or not.
	internal class HitTestHelper
	{
		// hit test for points
		public static bool HitTestDataPoint(ChartGroup g, int x, int y, ref int seriesIndex, ref int pointIndex)
		{
			// Computes the hit indices and distance in pixels, then applies a tolerance that
			// depends on the chart type.
			int dist = -1;
			if (g.CoordToDataIndex(x, y, CoordinateFocusEnum.XandYCoord, ref seriesIndex, ref pointIndex, ref dist))
			{
				// the visual effects painter (SmartPainter2) is not built: sizes are not scaled by it, as when its effects are off
				ChartDataSeries series = null;
				switch (g.ChartType)
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step:
						series = g.ChartData[seriesIndex];
						// Line-like charts count a hit within the scaled symbol size of the
						// nearest point.
						return dist <= series.SymbolStyle.Size;
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Gantt:
						// Filled shapes require the point to lie inside the shape, which is a
						// distance of zero.
						return dist == 0;
					case Chart2DTypeEnum.Bubble:
						// find exact bubble
						Rectangle viewRect = g.DataIndexToRect(seriesIndex, pointIndex);
						// With no rectangle for the bubble, the hit falls back to the
						// zero-distance test.
						if (viewRect.IsEmpty)
							return dist == 0;
						return viewRect.Contains(x, y);
					case Chart2DTypeEnum.Candle:
						series = g.ChartData[seriesIndex];
						// Unlike the line-like case, candle and HiLo tolerances use unscaled
						// sizes, and integer division halves them; for example, a size of 7 gives
						// 3.
						return dist <= series.SymbolStyle.Size / 2;
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
						series = g.ChartData[seriesIndex];
						return dist <= series.LineStyle.Thickness / 2;
				}
			}
			return false;
		}
		// hit test for series
		public static bool HitTestSeries(ChartGroup g, int x, int y, ref int seriesIndex)
		{
			// Area charts, like bars, register a series hit only at a distance of 0. The engine
			// measures an area series' distance to its line, so a point on the line hits, but
			// not one inside the filled region.
			int dist = -1;
			if (g.CoordToSeriesIndex(x, y, PlotElementEnum.Series, ref seriesIndex, ref dist))
			{
				// the visual effects painter (SmartPainter2) is not built: sizes are not scaled by it, as when its effects are off
				switch (g.ChartType)
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step:
						ChartDataSeries series = g.ChartData[seriesIndex];
						// Allows the scaled line thickness plus 2 pixels of slack.
						return dist <= series.LineStyle.Thickness + 2;
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Bubble:
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
					case Chart2DTypeEnum.Candle:
					case Chart2DTypeEnum.Gantt:
					case Chart2DTypeEnum.Area:
						return dist == 0;
				}
			}
			return false;
		}
		// hit test for lines
		public static bool HitTestSeriesWithTolerance(ChartGroup g, int x, int y, int t, ref int seriesIndex)
		{
			// CoordToSeriesIndex optimization: only use point info if point line is hit:
			PlotElementEnum seriesElement = PlotElementEnum.Points;
			// Line-like charts hit-test against the series line, while others test against points
			// only.
			if (g.ChartType == Chart2DTypeEnum.XYPlot || g.ChartType == Chart2DTypeEnum.Step ||
				g.ChartType == Chart2DTypeEnum.Polar || g.ChartType == Chart2DTypeEnum.Radar)
				seriesElement = PlotElementEnum.Series;
			int dist = -1;
			if (g.CoordToSeriesIndex(x, y, seriesElement, ref seriesIndex, ref dist))
			{
				switch (g.ChartType)
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step:
						ChartDataSeries series = g.ChartData[seriesIndex];
						// The caller's tolerance t is added to the unscaled line thickness.
						return dist <= series.LineStyle.Thickness + t;
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Gantt:
						return dist == 0;
				 	case Chart2DTypeEnum.Area:
					case Chart2DTypeEnum.Bubble:
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
					case Chart2DTypeEnum.Candle:
						return dist <= t;
				}
			}
			return false;
		}
	}
}
