// Written from its caller, ChartPanel.CreateRenderer (no part holds a histogram renderer for this engine; the older
// engines of 068 and 261 draw it in their Chart2DRenderer2): a histogram group draws each series' intervals
// (ChartDataSeries.histogramIntervals, 261's Histogram2) as bars, a frequency line or a stepped line, as the series'
// ChartHistogram.DisplayType says.
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

internal class HistogramRenderer : SeriesRenderer
{
	internal HistogramRenderer(ChartPanel view, ChartGroup group) : base(view, group)
	{
	}

	public override void Draw(Graphics g, Rectangle rect)
	{
		Group._plotCache = null;
		if (!View.Visible)
			return;

		ChartAxis xAxis = GetPlotArea().GetAxisX();
		ChartAxis yAxis = Group.DrawingOrder == 1 ? GetPlotArea().GetAxisY2() : GetPlotArea().GetAxisY();
		GroupPlotCache cache = new GroupPlotCache(View, Group);
		Group._plotCache = cache;
		cache.SetTransform(IsHorizontal(), xAxis.ScaleFactor(), yAxis.ScaleFactor(), xAxis.ScreenOffset(), yAxis.ScreenOffset());

		GraphicsState state = g.Save();
		Rectangle clip = GetPlotArea().AdjustRect(View._rect);
		clip.Inflate(2, 2);
		g.SetClip(clip);
		// the bars stand on zero, or on the axis' minimum when zero is below it
		double baseY = yAxis.Minimum() > 0 ? yAxis.Minimum() : 0;

		foreach (ChartDataSeries cds in Group.ChartData.SeriesList)
		{
			if (cds.Display == SeriesDisplayEnum.Exclude || cds.Display == SeriesDisplayEnum.Hide || !cds._isHistogram)
				continue;
			if (cds.HasDraw && cds.RaiseDraw(new DrawSeriesEventArgs(cds, g)))
				continue;
			double[] bounds = cds.histogramIntervals.GetBounds();
			double[] counts = cds.histogramIntervals.GetCounts();
			if (bounds == null || counts == null)
				continue;
			using (Pen pen = cds.LineStyle._createPen(true))
			{
				switch (cds.Histogram.DisplayType)
				{
					case DisplayTypeEnum.FrequencyGraph:
						PointF[] line = new PointF[counts.Length];
						for (int i = 0; i < counts.Length; i++)
							line[i] = cache.DataToPoint((bounds[i] + bounds[i + 1]) / 2, counts[i]);
						if (line.Length > 1)
							g.DrawLines(pen, line);
						break;
					case DisplayTypeEnum.SteppedFrequencyGraph:
						PointF[] steps = new PointF[2 * counts.Length];
						for (int i = 0; i < counts.Length; i++)
						{
							steps[2 * i] = cache.DataToPoint(bounds[i], counts[i]);
							steps[2 * i + 1] = cache.DataToPoint(bounds[i + 1], counts[i]);
						}
						g.DrawLines(pen, steps);
						break;
					default:
						for (int i = 0; i < counts.Length; i++)
						{
							Point a = cache.DataToPoint(bounds[i], baseY);
							Point b = cache.DataToPoint(bounds[i + 1], counts[i]);
							Rectangle bar = Rectangle.FromLTRB(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y),
								System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
							if (bar.Width <= 0 || bar.Height <= 0)
								continue;
							// the fill style owns and caches its brush
							Brush brush = cds.FillStyle.GetBrush(bar);
							if (brush != null)
								g.FillRectangle(brush, bar);
							g.DrawRectangle(pen, bar);
						}
						break;
				}
			}
			if (cds.HasPostDraw)
				cds.RaisePostDraw(new PostDrawSeriesEventArgs(cds, g));
		}
		g.Restore(state);
	}
}
