/*
 * Draws HiLo, HiLoOpenClose and Candle series for one chart group, clipped to the plot area. Draw
 * saves the graphics state and picks the X axis plus Y or Y2. It stores a new HiLoPlotCache
 * carrying the screen transform on the group. It then walks every series and point, turning each
 * point's values into vertical lines, open/close ticks or candle bodies through the nested
 * SeriesPainter, which maps data coordinates to the screen with an AffineTransform. Functions and
 * trends get one pass before the series (false) and one after (true), and the saved state is
 * restored last.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.DorviRo;

/// <summary>
/// Handles drawing of HiLo, HiLoOpenClose, and Candle.
/// </summary>
[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))] 
internal class CandleRenderer : SeriesRenderer 
{
	
	public CandleRenderer (ChartPanel owner,ChartGroup group) 
		: base(owner,group) 
	{
	}
	#region helpers
	private HiLoData HiLo 
	{ 
		get { return Group.HiLoData; }
	}
	private bool ShowOpen 
	{ 
		get { return HiLo.ShowOpen; }
	}
	private bool ShowClose 
	{ 
		get { return HiLo.ShowClose; }
	}
	private bool FullWidth 
	{ 
		get { return HiLo.FullWidth; }
	}
	private bool IsHiLo 
	{ 
		get { return Group.ChartType == Chart2DTypeEnum.HiLo; }
	}
	private bool IsHiLoOpenClose 
	{ 
		get { return Group.ChartType == Chart2DTypeEnum.HiLoOpenClose; }
	}
	private bool IsCandle
	{ 
		get { return Group.ChartType == Chart2DTypeEnum.Candle; }
	}
	/// <summary>
	/// True when the plot area's X axis is reversed; Draw combines it with IsHorizontal to decide
	/// the sign of the tick and body width.
	/// </summary>
	internal bool HasReversedAxis
	{
		get { return GetPlotArea().GetAxisX().IsReversed(); }
	}
	#endregion

	#region Draw stuff

	/// <summary>
	/// Helps us to draw a line with a clipper and non-default axis.
	/// </summary>
	private class SeriesPainter 
	{
		/// <summary>
		/// DrawLine and Flush skip the transform when it is null, drawing raw coordinates instead.
		/// </summary>
		Graphics graphics;
		AffineTransform transform;

		public SeriesPainter(Graphics g, AffineTransform bounds) 
		{
			graphics = g;
			transform = bounds;
		}

		/// <summary>
		/// A null pen draws nothing; both end points are transformed together in place and then
		/// narrowed to float for GDI+.
		/// </summary>
		public void DrawLine(Pen p, double x1, double y1, double x2, double y2) 
		{
			if (p == null)
				return;

			PointD[] dp = new PointD[2];
			dp[0] = new PointD(x1, y1);
			dp[1] = new PointD(x2, y2);

			if (transform != null)
				transform.TransformInPlace(dp);

			graphics.DrawLine(p, (float)dp[0].X, (float)dp[0].Y, (float)dp[1].X, (float)dp[1].Y);
		}
		
		/// <summary>
		/// Rectangles that map to zero or negative width or height are skipped, which is why Draw
		/// handles a flat candle body with a line instead. The fill is drawn before the outline so
		/// the border stays visible.
		/// </summary>
		public void DrawBar(Pen p, Brush b, RectangleD wnd) 
		{
			RectangleF rect = transform.TransformBounds(wnd).ToRectangleF();
			if (rect.Width > 0 && rect.Height > 0) 
			{
				if (b != null)
					graphics.FillRectangle(b, rect.X, rect.Y, rect.Width, rect.Height);
				if (p != null)
				graphics.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}

		public void Flush() 
		{
			if (transform != null)
				transform.Commit();
		}
	}

	public override void Draw(Graphics g, Rectangle rcBounds) 
	{
		// Clearing the cache first means a hidden view leaves the group with no plot cache.
		Group._plotCache = null;

		if (View.Visible) 
		{
			GraphicsState state = g.Save();

			// The clip spans the plot area horizontally and the view vertically, grown one pixel
			// up and down; a view at top 10 with height 200 clips from 9 with height 202.
			Rectangle rcClip = new Rectangle(GetPlotArea()._left, View._top, GetPlotArea()._width, View._height);
			rcClip.Inflate(0,1);
			
			g.SetClip(rcClip);

			ChartData data = Group.ChartData;
	
			ChartAxis xAxis = GetPlotArea().GetAxisX();
			ChartAxis yAxis; 
			// DrawingOrder 1 plots against Y2; any other value uses Y.
			if (Group.DrawingOrder == 1)
				yAxis = GetPlotArea().GetAxisY2();
			else
				yAxis = GetPlotArea().GetAxisY();

			HiLoPlotCache cache = new HiLoPlotCache(View, Group);
			Group._plotCache = cache;

			bool xAxisIsLog = xAxis.IsLogScale();
			bool yAxisIsLog = yAxis.IsLogScale();

			double xScale = xAxis.ScaleFactor();
			double yScale = yAxis.ScaleFactor();
			double xOffset = xAxis.ScreenOffset();
			double yOffset = yAxis.ScreenOffset();

			// Raw axis limits: a point is skipped when its X lies outside them, and the test runs
			// before any log transform.
			double xmin_tmp = xAxis.Minimum();
			double xmax_tmp = xAxis.Maximum();

			cache.SetTransform(IsHorizontal(), xScale, yScale, xOffset, yOffset);

			data.FunctionsList.DrawFiltered(g, false);

			int nSeries = data.SeriesList.Count;
			if (nSeries > 0) 
			{
				data.TrendsList.DrawFiltered(g, Group, false);

				SeriesPainter fftd = new SeriesPainter(g, CreateTransform(xScale, yScale, xOffset, yOffset));

				// A Draw handler returning true replaces default drawing for that series, but
				// PostDraw is still raised for it.
				foreach (ChartDataSeries cds in data.SeriesList) 
				  if (!cds.HasDraw || !cds.RaiseDraw(new DrawSeriesEventArgs(cds,g))) 
				  {
					if (cds.PointData.Length > 0) 
					{
						if ((cds.Display == SeriesDisplayEnum.Show) || (cds.Display == SeriesDisplayEnum.ExcludeHoles)) 
						{
							Pen p = null;

							// Call the OnDrawDataSeries event handler for this series.
							DrawDataSeriesEventArgs ea = new DrawDataSeriesEventArgs(GroupIndex, data.SeriesList.IndexOf(cds), Bounds);
							GetChart().OnDrawDataSeries(cds, ea);

							// A brush supplied by the event replaces the line style pen, at the
							// series thickness.
							if (ea.Brush != null)
								p = new Pen(ea.Brush, cds.LineStyle.Thickness);
							else
								p = cds.LineStyle._createPen();

							if (p != null) 
							{
								// Width in data units: symbol size in pixels divided by the X
								// scale, with ticks adding half of thickness plus one. For size 8,
								// thickness 2 and xScale 4 this gives (8 + 1.5) / 4 = 2.375. The
								// sign flips when exactly one of horizontal layout and reversed X
								// holds.
								double dx;
								if (this.IsCandle)
									dx = cds.SymbolStyle.Size / xScale;
								else
									dx = (cds.SymbolStyle.Size + 0.5f * (cds.LineStyle.Thickness + 1)) / xScale;
								if (IsHorizontal() != HasReversedAxis) 
									dx = -dx;
								int nPoints = cds.SeriesPoints.GetLength();

								for (int np = 0; np < nPoints; np++) 
								{ // draw each value
									// p1 keeps the series pen; a selected point style swaps in its
									// own pen for this point only, and the block after drawing
									// disposes that pen and restores p1.
									Pen p1 = p;
									PointStyle ps = data.PointStylesList.FindSelectedStyle(data.SeriesList.IndexOf(cds), np);
									if (ps != null) 
										p = ps.LineStyle._createPen();

									double[] d = cds.SeriesPoints.GetPointValues(np);

									// On log axes, non-positive values become holes so they are
									// skipped instead of log-transformed.
									if (xAxisIsLog && d[0] <= 0) 
										d[0] = data.Hole; 

									if (yAxisIsLog) 
									  for (int i = 1; i < d.Length; i++) 
										if (d[i] <= 0) d[i] = data.Hole; 

									// X and both extremes must be present and X inside the axis
									// range; open and close may still be holes.
									if (!cds.IsHole(d[0]) && !cds.IsHole(d[1]) && !cds.IsHole(d[2]) && d[0] >= xmin_tmp && d[0] <= xmax_tmp) 
									{
									  if (xAxisIsLog) 
										d[0] = xAxis.LogTransform(d[0]);
									  
									  if (yAxisIsLog) 
										for (int i = 1; i < d.Length; i++) 
										  if (!cds.IsHole(d[i])) 
											d[i] = yAxis.LogTransform(d[i]);

									  if (this.IsCandle) 
									  {
										if (!cds.IsHole(d[3]) && !cds.IsHole(d[4])) 
										{
										  // fb marks a falling candle (close d[4] below open
										  // d[3]); the swap puts the higher extreme in d[1]. For
										  // high 10, low 5, open 9, close 7 the wicks run 10 to 9
										  // and 5 to 7, and the body starts at 7 with height 2.
										  bool fb = d[4] < d[3];
										  double sv = 0;
										  if (d[1] < d[2]) 
										  {
											sv = d[1];
											d[1] = d[2];
											d[2] = sv;
										  }

										  if (fb) 
										  {
											fftd.DrawLine(p, d[0], d[1], d[0], d[3]);
											fftd.DrawLine(p, d[0], d[2], d[0], d[4]);
										  } 
										  else 
										  {
											fftd.DrawLine(p, d[0], d[1], d[0], d[4]);
											fftd.DrawLine(p, d[0], d[2], d[0], d[3]);
										  }

										  double det;
										  if (fb)
											det = d[4];
										  else
											det = d[3];
										  RectangleD wnd = new RectangleD(d[0] - dx / 2, det, dx, Math.Abs(d[4] - d[3]));
				
										  Color c;
										  // A candle whose direction matches FillFalling is filled
										  // with the pen colour; otherwise it is transparent if
										  // FillTransparent is set, or else gets the point style
										  // or series symbol colour.
										  if (fb == HiLo.FillFalling)
											c = p != null ? p.Color : Color.Transparent;
										  else if (HiLo.FillTransparent)
											c = Color.Transparent;
										  else
											c = ps != null ? ps.SymbolStyle.Color : cds.SymbolStyle.Color;
				
										  // Open equals close gives zero height, so a horizontal
										  // line stands in for the body.
										  if (wnd.Height == 0)
											fftd.DrawLine(p, wnd.Left, wnd.Top, wnd.Right, wnd.Top);
										  else 
										  {
											Brush b = null;
											// The event's brush is used only in the pen-colour
											// case and is left to the event args; any brush
											// created here is disposed after the bar is drawn.
											if (ea.Brush != null && fb == HiLo.FillFalling)
											  b = ea.Brush;
											else
											  b = new SolidBrush(c);

											fftd.DrawBar(p, b, wnd);
											if (ea.Brush == null || fb != HiLo.FillFalling)
											  b.Dispose();
										  }
										}
									  } 
									  else 
									  {
										// The open tick runs dx to one side and the close tick dx
										// to the other. With FullWidth, sw extends each tick
										// across both sides: at X 10 with dx 2, both ticks span 8
										// to 12.
										fftd.DrawLine(p, d[0], d[1], d[0], d[2]);
										if (this.IsHiLoOpenClose) 
										{
										  // open tick
										  double sw = 0;
										  if (!cds.IsHole(d[3]) && ShowOpen) 
										  {
											if (FullWidth) 
											  sw = dx;
											fftd.DrawLine(p, d[0] + sw, d[3], d[0] - dx, d[3]);
										  }
										  // close tick
										  if (!cds.IsHole(d[4]) && ShowClose) 
										  {
											if (FullWidth) 
											  sw = -dx;
											fftd.DrawLine(p, d[0] + sw, d[4], d[0] + dx, d[4]);
										  }
										}
									  }
									}
									if (ps != null) 
									{
									  if (p != null)
										p.Dispose();
									  p = p1;
									}
								}
								if (p != null) 
								  p.Dispose();
							}
							// The event's brush is disposed only when the handler asked for it
							// through DisposeBrush.
							if (ea.Brush != null && ea.DisposeBrush)
								ea.Brush.Dispose();
						}
					}
					if (cds.HasPostDraw) 
					{
						cds.RaisePostDraw(new PostDrawSeriesEventArgs(cds, g));
					}
				}
				
				// Commits the shared transform once, after every series has been drawn.
				fftd.Flush();
			}
			else 
			{
				cache.SetTransform(IsHorizontal(), xAxis.ScaleFactor(), yAxis.ScaleFactor(), xAxis.ScreenOffset(), yAxis.ScreenOffset());
			}

			data.TrendsList.DrawFiltered(g, Group, true);
			data.FunctionsList.DrawFiltered(g, true);
			g.Restore(state);
		}
	}
	#endregion
}
