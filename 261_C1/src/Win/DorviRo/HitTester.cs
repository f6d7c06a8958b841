/*
 * Static helpers that decide whether a mouse position hits a data point or a series of a
 * ChartGroup. Most ask the group to resolve the position to the nearest index plus a pixel
 * distance (epsilon), then accept by a chart-type rule: within symbol size, within line thickness,
 * or exactly inside (epsilon 0). Area and histogram charts, and 3D XY plots, are instead tested
 * against polygons recorded by the group's SeriesHitTester paint engine. Chart types missing from
 * a switch return false.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Determines whether the specified point intersects any part of 
	/// data series or it's markers.
	/// </summary>
	internal class HitTester
	{
		// X,Y point resolved to data index
		static public bool IsHitOnDataPoint(ChartGroup cg, int x, int y, ref int dataIndex, ref int seriesIndex)
		{
			// Receives the distance the group reports for the nearest point; -1 until then.
			int epsilon = -1;

			// The position is resolved by both X and Y coordinates.
			if (cg.CoordToDataIndex(x, y, CoordinateFocusEnum.XandYCoord, ref dataIndex, ref seriesIndex, ref epsilon))
			{
				Ui.Util.VisualEffects.ColorHelper walker = cg._chart.SmartPainterEngine;
				switch (cg.ChartType)
				{
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Step:
					{
						ChartDataSeries s = cg.ChartData[seriesIndex];
						// For example, a symbol size of 8 at scale 1 accepts up to 8 pixels from
						// the point.
						return epsilon <= walker.ScaleFactor((float)s.SymbolStyle.Size);
					}
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Gantt:
						// These shapes count only when the pointer is inside them.
						return epsilon == 0;
					case Chart2DTypeEnum.Bubble:
						// Bubbles are tested against their own rectangle when the group can supply
						// one, and otherwise need an exact hit.
						Rectangle rect = cg.DataIndexToRect(dataIndex, seriesIndex);
						if (!rect.IsEmpty)
							return rect.Contains(x, y);
						return epsilon == 0;
					case Chart2DTypeEnum.Candle:
					{
						ChartDataSeries s = cg.ChartData[seriesIndex];
						// Half the symbol size, unscaled: a size of 10 accepts up to 5 pixels.
						return epsilon <= s.SymbolStyle.Size / 2;
					}
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
					{
						ChartDataSeries s = cg.ChartData[seriesIndex];
						// Half the line thickness, since these charts draw a line for each point.
						return epsilon <= s.LineStyle.Thickness / 2;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Tests the position against recorded polygons and returns the hit series index through
		/// seriesIndex. Returns false if the paint engine is not a SeriesHitTester.
		/// </summary>
		static private bool HasHitArea(ChartGroup cg, int x, int y, ref int seriesIndex)
		{
			bool area = false;
            SeriesHitTester pe = cg.PaintEngine as SeriesHitTester;
            if (pe == null)
                return false;

			if (pe.Hits != null && pe.Hits.Count > 0)
			{
				if (cg.ChartType == Chart2DTypeEnum.Area
				    || (cg.ChartType == Chart2DTypeEnum.Histogram))
				{
                    // Scans from the end, so the last recorded polygon that contains the point
                    // wins.
                    for (int i = pe.Hits.Count - 1; i >= 0; i--)
                    {
                        SeriesRenderBase.PointGroup ap = pe.Hits[i] as SeriesRenderBase.PointGroup;
						if (ap != null && C1.Win.DorviRoBase.ChartGeometry.IsPointInPolygon(ap.GetPoints().Length, ap.GetPoints(), (float)x, (float)y))
						{
						    seriesIndex = ap.GetIndex();
							area = true;
                            break;
						}
                    }
				}
			}
			
			// A 3D polygon sets the index when the 2D pass found nothing, or replaces it only with
			// a larger series index; the scan stops at the first such match.
			if (cg.Is3DPlot && pe.Polygons3D != null)
			{
				if (pe.Polygons3D.Count == 0)
					return false;
				for (int q = 0; q < pe.Polygons3D.Count; q++)
				{
					PolylineShape polyQuad = pe.Polygons3D.get(q);
					if (C1.Win.DorviRoBase.ChartGeometry.IsPointInPolygon(polyQuad.Points.Length, polyQuad.Points, (float)x, (float)y))
					{	
						if (!area)
						{
							seriesIndex = polyQuad.SeriesIndex;
							area = true;
							break;
						}
						else if (seriesIndex >= 0 && seriesIndex < polyQuad.SeriesIndex)
						{
							seriesIndex = polyQuad.SeriesIndex;
							area = true;
							break;
						}
					}
				}
			}
			return area;
		}
		// X,Y point resolved to SeriesIndex
		static public bool IsHitOnSeries(ChartGroup cg, int x, int y, ref int seriesIndex)
		{
			int epsilon = -1;
			// 3D XY plots with recorded polygons use the polygon test like area charts.
			bool isArea = (cg.ChartType == Chart2DTypeEnum.XYPlot && cg.Is3DPlot && (cg.PaintEngine != null && ((SeriesHitTester)cg.PaintEngine).Polygons3D != null));
			bool isHistogram = (cg.ChartType == Chart2DTypeEnum.Histogram) && cg.PaintEngine != null && (((SeriesHitTester)cg.PaintEngine).Markers != null || ((SeriesHitTester)cg.PaintEngine).Polygons3D != null);
			if (cg.ChartType == Chart2DTypeEnum.Area || isArea || isHistogram)
				return HasHitArea(cg, x, y, ref seriesIndex); // We cannot do this any other way

			if (cg.CoordToSeriesIndex(x, y, PlotElementEnum.Series, ref seriesIndex, ref epsilon))
			{
				Ui.Util.VisualEffects.ColorHelper walker = cg._chart.SmartPainterEngine;
				Chart2DTypeEnum ct = cg.ChartType;
				switch (ct)
				{
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step:
					{
						ChartDataSeries s = cg.ChartData[seriesIndex];
						// Scaled line thickness plus 2 pixels: thickness 1 at scale 1 accepts up
						// to 3 pixels.
						return epsilon <= walker.ScaleFactor((float)s.LineStyle.Thickness) + 2;
					}
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Bubble:
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
					case Chart2DTypeEnum.Candle:
					case Chart2DTypeEnum.Gantt:
						return epsilon == 0;
				}
			}
			return false;
		}

		// x,y point resolved to SeriesIndex with lineThickes penalty
		static public bool IsHitOnSeriesWithThreshold(ChartGroup cg, int x, int y, int lineThickess, ref int seriesIndex)
		{
			int epsilon = -1;
			// Line-like charts measure distance to the series line; the other types measure
			// distance to individual points.
			PlotElementEnum pe = PlotElementEnum.Points;
			if (cg.ChartType == Chart2DTypeEnum.XYPlot || cg.ChartType == Chart2DTypeEnum.Step 
				|| cg.ChartType == Chart2DTypeEnum.Polar || cg.ChartType == Chart2DTypeEnum.Radar 
				|| cg.ChartType == Chart2DTypeEnum.Histogram)
			{
				pe = PlotElementEnum.Series;
			}

			if (cg.CoordToSeriesIndex(x, y, pe, ref seriesIndex, ref epsilon))
			{
				Chart2DTypeEnum ct = cg.ChartType;
				switch (ct)
				{
					// The following chart types compare actual pixel distances returned by CoordToSeriesIndex.
					case Chart2DTypeEnum.XYPlot:
					case Chart2DTypeEnum.Polar:
					case Chart2DTypeEnum.Radar:
					case Chart2DTypeEnum.Step:
					case Chart2DTypeEnum.Histogram:
					{
						ChartDataSeries s = cg.ChartData[seriesIndex];
						// For example, thickness 2 with lineThickess 3 accepts up to 5 pixels.
						return epsilon <= s.LineStyle.Thickness + lineThickess;
					}
						// The following chart types are "hit" only if they're exactly under mouse pointer 
					case Chart2DTypeEnum.Bar:
					case Chart2DTypeEnum.Pie:
					case Chart2DTypeEnum.Gantt:
						return epsilon == 0;
					// The following chart types compare actual pixel distances returned by CoordToSeriesIndex.
					case Chart2DTypeEnum.Area:
					case Chart2DTypeEnum.Bubble:
					case Chart2DTypeEnum.HiLo:
					case Chart2DTypeEnum.HiLoOpenClose:
					case Chart2DTypeEnum.Candle:
						return epsilon <= lineThickess;
				}
			}
			return false;
		}
	}
}
