/*
 * Draws the filled series of a 2D chart group: area-style fills closed down to a baseline, step or
 * frequency histograms, 100%-stacked areas, and 3D ribbons with side and top faces. DrawContent is
 * the single entry point. It builds a SeriesHitTester, stores it on the chart group, and converts
 * each series into hole-split segments (SeriesPointSet). It then either paints them at once or
 * keeps them so a later pass can normalize (100% stacking) or extrude (3D) them. Every painted
 * path, marker and 3D polygon is also recorded in the hit tester for later hit testing. Shared
 * fields such as isClipEnabled, origin and lastPolygon link DrawContent to DrawSubColumn,
 * GetCrossingPoints and the inherited 3D helpers.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	#region Chart2DRenderer2
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class Chart2DRenderer2 : C1.Win.DorviRo.SeriesRenderer
	{
		/// <summary>
		/// Does no work of its own; the control and the chart group it renders are handed to the
		/// SeriesRenderer base, which provides chartGroup, chartItem, the clip edges and the
		/// drawing helpers used below.
		/// </summary>
		public Chart2DRenderer2(C1.Win.DorviRo.ChartControl instance, C1.Win.DorviRo.ChartGroup group)
			: base(instance, group)
		{
		}

		#region ペインタ実装
		/// <summary>
		/// Reads the chart type from the owning group on each call, so a change to the group's
		/// ChartType takes effect on the next DrawContent.
		/// </summary>
		internal Chart2DTypeEnum GetChartType()
		{
			return this.chartGroup.ChartType;
		}
		internal bool IsHistogram()
		{
			return (this.GetChartType() == Chart2DTypeEnum.Histogram);
		}

		/// <summary>
		/// Converts raw series points into the polyline a histogram needs. A frequency graph gets
		/// one point per bin at the bin's X midpoint. Every other display type gets a staircase.
		/// Example with (0,5),(1,3),(2,4): the frequency graph gives (0.5,5),(1.5,3), and the
		/// staircase gives (0,5),(1,5),(1,3),(2,3),(2,4).
		/// </summary>
		static internal DataPoint[] ToHistogramPoints(DataPoint[] pd, ChartDataSeries series)
		{
			// With fewer than two points there is no bin width, so the input, including a null
			// array, is returned as it is.
			if (pd == null || pd.Length < 2)
				return pd;
			DataPoint[] pdNew = null;
			int i = 0;
			int j = 0;
			if (series.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
			{
				// n points define n-1 bins, so the frequency graph has one point fewer than the
				// input.
				pdNew = new DataPoint[pd.Length - 1];
				i = 0;
				j = 0;
				while (i < pd.Length - 1)
				{
					double x = 0.5 * (pd[i].GetX() + pd[i + 1].GetX());
					// Each bin takes the Y of its left edge point, and the right edge's Y is not
					// used.
					pdNew[j] = new DataPoint(x, pd[i].GetY());
					++i;
					++j;
				}
			}
			else
			{
				// Each of the n-1 bins adds its left point plus a corner point at the next X, and
				// the final input point closes the staircase: 2(n-1)+1 = 2n-1.
				pdNew = new DataPoint[pd.Length * 2 - 1];
				i = 0;
				j = 0;
				for (; i < pd.Length - 1; ++i)
				{
					pdNew[j++] = pd[i];
					// The corner keeps the current Y but moves to the next X, which makes the
					// horizontal tread of the step. The next iteration then adds the vertical
					// riser.
					pdNew[j++] = new DataPoint(pd[i + 1].GetX(), pd[i].GetY());
				}
				// After the loop j equals 2n-2, the last free slot, so the last original point
				// ends the staircase.
				pdNew[j] = pd[pd.Length - 1];
			}
			return pdNew;
		}
		/// <summary>
		/// Adds one straight line per distinct position from each point of ptf down to the baseline
		/// value y. Each line is its own closed figure, so the lines show as separate bin
		/// separators when the path is drawn.
		/// </summary>
		private void AddBandLines(System.Drawing.Drawing2D.GraphicsPath path, C1.Win.DorviRo.AffineTransform cm, System.Drawing.PointF[] ptf, double y)
		{
			// Only one coordinate of this transformed (y, y) point is kept as the baseline. The
			// other is overwritten inside the loop with the current point's X or Y.
			System.Drawing.PointF p2 = cm.TransformPoint(new DataPoint(y, y));
			// Holds the position of the previous line. Consecutive points at the same X (or Y when
			// inverted), such as the riser pairs made by ToHistogramPoints, produce only one line.
			float dInstance = float.MinValue;
			foreach (System.Drawing.PointF p1 in ptf)
			{
				if (this.IsInverted())
				{
					if (p1.Y != dInstance)
					{
						dInstance = p1.Y;
						p2.Y = p1.Y;
						path.AddLine(p1, p2);
						path.CloseFigure();
					}
				}
				else
				{
					if (p1.X != dInstance)
					{
						dInstance = p1.X;						
						p2.X = p1.X;
						path.AddLine(p1, p2);
						path.CloseFigure();
					}
				}
			}
		}
		/// <summary>
		/// Draws the depth connectors of 3D histogram bins. For each distinct X (Y when inverted)
		/// it draws a line along the clip edge chosen by fr and fu, out to that edge shifted by
		/// (dx, dy). From there it draws to the data point shifted by (dx, dy).
		/// </summary>
		private void DrawVertexLines(System.Drawing.Graphics g, System.Drawing.Pen pen, System.Drawing.PointF[] p, bool fr, bool fu, float dx, float dy)
		{
			bool isHorizontal = false;
			// In inverted charts the two flags are swapped around: fr takes fu, fu takes
			// isReversedX, and the walk switches to distinct Y values.
			if (this.IsInverted())
			{
				isHorizontal = this.isReversedX;
				fr = fu;
				fu = isHorizontal;
				isHorizontal = true;
			}
			float dInstance = float.MinValue;
			// The corner of the clip rectangle used as the base: right or left by fr, top or
			// bottom by fu. Only its coordinate along the walk direction is replaced per point.
			System.Drawing.PointF pBase = new System.Drawing.PointF(
				(fr ? this.clipRight : this.clipLeft),
				(fu ? this.clipTop : this.clipBottom));
			System.Drawing.PointF pAdj = new PointF(pBase.X + dx, pBase.Y + dy);
			System.Drawing.PointF pCurBase = System.Drawing.PointF.Empty;
			foreach (System.Drawing.PointF pt in p)
			{
				if (isHorizontal)
				{
					if (pt.Y != dInstance)
					{
						dInstance = pt.Y;
						pCurBase = new PointF(
							pt.X + dx,
							pt.Y + dy);
						pBase.Y = pt.Y;
						pAdj.Y = pBase.Y + dy;
						g.DrawLine(pen, pBase, pAdj);
						g.DrawLine(pen, pAdj, pCurBase);
					}
				}
				else
				{
					if (pt.X != dInstance)
					{
						dInstance = pt.X;
						pCurBase = new PointF(
							pt.X + dx,
							pt.Y + dy);
						pBase.X = pt.X;
						pAdj.X = pBase.X + dx;
						g.DrawLine(pen, pBase, pAdj);
						g.DrawLine(pen, pAdj, pCurBase);
					}
				}
			}
		}
		/// <summary>
		/// Closes an area back to the baseline. It appends the last data point, that point's X at
		/// yCutValue, and the first point's X at yCutValue. The caller's CloseFigure then joins
		/// back to the first point. Nothing is added for fewer than two points.
		/// </summary>
		private void AddSeriesFill(System.Drawing.Drawing2D.GraphicsPath path, double yCutValue, C1.Win.DorviRo.DataPoint[] pd, C1.Win.DorviRo.AffineTransform cm)
		{
			if (pd.Length > 1)
			{
				// The two baseline entries start with Y = yCutValue. Only their X values are set
				// from the segment ends below.
				C1.Win.DorviRo.DataPoint[] tmp = new C1.Win.DorviRo.DataPoint[] {
					new C1.Win.DorviRo.DataPoint(0, 0),
					new C1.Win.DorviRo.DataPoint(0, yCutValue),
					new C1.Win.DorviRo.DataPoint(0, yCutValue) };
				tmp[0] = pd[pd.Length - 1];
				tmp[1].SetX(tmp[0].GetX());
				tmp[2].SetX(pd[0].GetX());
				// The points are transformed to pixels in place before being handed to the path as
				// PointF values.
				cm.TransformPoints(tmp);
				path.AddLines(C1.Win.DorviRo.DataPoint.ToPointFs(tmp));
			}
		}
		/// <summary>
		/// Stacked variant of the fill. Instead of dropping to the baseline, it closes the area
		/// along the outline kept in bezier from the series below. It falls back to the plain
		/// baseline fill when there is no stacked state or no stored curve.
		/// </summary>
		private void AddSeriesFill(System.Drawing.Drawing2D.GraphicsPath path, double yCutValue, C1.Win.DorviRo.DataPoint[] pd, StackedPoints bezier, C1.Win.DorviRo.AffineTransform cm)
		{
			if (bezier == null)
			{
				this.AddSeriesFill(path, yCutValue, pd, cm); // classic fill
				return;
			}
			else
			{
				DataPoint[] curve = bezier.GetCurve();
				if (curve == null)
				{
					this.AddSeriesFill(path, yCutValue, pd, cm);
				}
				else
				{
					// When the ends of the two outlines do not line up in X, short baseline pieces
					// bridge the gap, so the closed figure does not cut diagonally across the
					// plot.
					int ptCount = pd.Length;
					int beziersCount = curve.Length;

					// draw 'fill' path
					if (ptCount > 1 && pd[ptCount - 1].GetX() > curve[0].GetX())
					{
						// Runs from the baseline under the current segment's last X to the
						// baseline under the curve's first X, then up to the curve's first point.
						DataPoint[] tmp = new DataPoint[] { new DataPoint(pd[ptCount - 1].GetX(), yCutValue), new DataPoint(curve[0].GetX(), yCutValue), curve[0] };
						cm.TransformPoints(tmp);
						path.AddLines(DataPoint.ToPointFs(tmp));
					}
					// The lower outline is smoothed only when it was built as a spline and has
					// enough points for a curve. Otherwise it is joined with straight lines.
					if (bezier.IsSpline() && !bezier.HasTooFewPoints())
					{
						path.AddCurve(cm.TransformToPointFs(curve));
					}
					else
					{
						path.AddLines(cm.TransformToPointFs(curve));
					}
					// Mirrors the first bridge at the other end: down from the curve's last X to
					// the baseline, across to the first X of the current segment, and up to its
					// first point.
					if (beziersCount > 1 && pd[0].GetX() < curve[beziersCount - 1].GetX())
					{
						DataPoint[] tmp = new DataPoint[] { new DataPoint(curve[beziersCount - 1].GetX(), yCutValue), new DataPoint(pd[0].GetX(), yCutValue), pd[0] };
						cm.TransformPoints(tmp);
						path.AddLines(DataPoint.ToPointFs(tmp));
					}
				}
			}
			// Reached only when bezier is not null, since the null case returns early. The stored
			// curve is dropped and the stacked state moves to the next segment whether or not a
			// curve was used.
			bezier.ClearCurve();
			bezier.NextSegment();
		}
		/// <summary>
		/// Renders the whole group in up to three passes. The per-series loop prepares segments and
		/// paints plain 2D fills. An optional 100%-stacked pass normalizes and paints. An optional
		/// 3D pass extrudes. Functions and trends are drawn before and after the series, and the
		/// graphics state is restored at the end.
		/// </summary>
		public override void DrawContent(System.Drawing.Graphics g, System.Drawing.Rectangle pr)
		{
			// The hit cache is cleared first, so a hidden chart item leaves no stale hit
			// information from an earlier paint.
			this.chartGroup._plotCache = null;
			if (this.chartItem.Visible)
			{
				// 3D drawing needs both the chart's 3D view and the group's own 3D flag.
				bool is3d = this.chartItem.View3D.Is3D && this.chartGroup.Use3D;
				System.Drawing.Drawing2D.GraphicsState gs = g.Save();
				System.Drawing.Rectangle rect = this.GetPlotContext().GetPlotBounds(chartItem._rect);
				// The clip is one pixel larger on each side than the plot bounds, so outlines
				// lying on the plot edge are not cut off.
				rect.Inflate(1, 1);
				g.SetClip(rect);

				ChartData chartDataArray = this.chartGroup.ChartData;

				Axis2 horizAxis = this.GetPlotContext().GetAxisX();
				Axis2 vertAxis = this.GetPlotContext().GetAxisY();
				// With DrawingOrder set to X, the group is plotted against the secondary vertical
				// axis.
				if (chartGroup.DrawingOrder == AxisXY.X)
					vertAxis = this.GetPlotContext().GetAxisY2();

				double cutValue = 0;
				// The baseline is the axis minimum when Min and Max have the same sign, and 0
				// otherwise. Examples: axis 5..50 gives 5, axis -50..-5 gives -50, and axis
				// -10..20 or 0..10 gives 0, since Math.Sign(0) is 0.
				if (Math.Sign(vertAxis.Min) == Math.Sign(vertAxis.Max))
					cutValue = vertAxis.Min;

				bool logX = horizAxis.Logarithmic;
				bool logY = vertAxis.Logarithmic;
				// On a logarithmic axis the baseline moves into log space like the data does. A
				// baseline of 0 stays 0 because it has no logarithm.
				if (logY && cutValue > 0)
					cutValue = vertAxis.ToLog(cutValue);

				// A new hit tester is made on every paint and published on the group at once, so
				// hit tests run against what this call draws.
				SeriesHitTester _plotCache = new SeriesHitTester(this.chartItem, this.chartGroup);
				this.chartGroup._plotCache = _plotCache;

				double originY = horizAxis.GetPixelsPerUnit();
				double originX = vertAxis.GetPixelsPerUnit();
				double axisWidth = horizAxis.GetPixelOffset();
				double axisHeight = vertAxis.GetPixelOffset();
				// Pixel scale and offset of both axes. They go to the hit tester here and to the
				// offset transform cm below, so both map data the same way.
				_plotCache.SetTransform(this.IsInverted(), originY, originX, axisWidth, axisHeight);

				_plotCache.Hits = new System.Collections.ArrayList();

				// Functions and trends are drawn with false here and with true after the series,
				// so the same lists are visited on both sides of the series.
				chartDataArray.FunctionsList.Draw(g, false);

				if (this.chartGroup.ChartData.SeriesList.Count > 0)
				{
					chartDataArray.TrendsList.Draw(g, this.chartGroup, false);

					C1.Win.DorviRo.AffineTransform cm = CreateOffsetTransform(originY, originX, axisWidth, axisHeight);

					_plotCache.Markers = new System.Collections.ArrayList();

					// StackedPoints carries the outline of the series below from one series to the
					// next. It exists only for stacked, non-histogram groups, and its presence
					// switches on stacked filling in AddSeriesFill.
					StackedPoints bezier = null;
					if (this.chartGroup.Stacked && !this.IsHistogram())
					{
						bezier = new StackedPoints();
					}

					int dataSeriesCount = chartDataArray.SeriesList.Count;

					// if stacked 100%, we need to save originalY values to later normalize values:
					// (hi - position of high value on a vertival axis; lo - position of low value)
					SeriesPointSet[] saveArray = null;
					bool valueHiLo = this.chartGroup.Stacked && this.chartGroup.Is100Percent && !this.IsHistogram();
					// Processed point sets are kept per series only when a later pass needs them:
					// 3D extrusion or 100% normalization. Entries stay null for skipped series.
					if (is3d || valueHiLo)
					{
						saveArray = (SeriesPointSet[])System.Array.CreateInstance(typeof(SeriesPointSet), dataSeriesCount);
					}
					// j is incremented once per series before any check, so it always equals the
					// series' index in SeriesList. saveArray, point styles and event arguments
					// rely on this.
					int j = -1;
					int i = 0;
					bool isDraw = this.GetChart().HasDrawDataSeries;

					// smoothing (visual effects engine):
					Ui.Util.VisualEffects.EffectCollection rd = this.usesEngine ? new Ui.Util.VisualEffects.EffectCollection() : null;


					foreach (ChartDataSeries lu in chartDataArray.SeriesList)
					{
						// A DrawSeries handler that returns true takes over painting of this
						// series in the immediate 2D path.
						bool isPreDraw = false;
						if (lu.HasDraw)
						{
							isPreDraw = lu.RaiseDrawSeries(new DrawSeriesEventArgs(lu, g));
						}
						// Series are painted inside this loop only in plain 2D. For 3D and 100%
						// stacking the segments are just prepared and saved here.
						bool isDataDraw = !is3d && !valueHiLo && !isPreDraw;

						bool useSeriesAxes = this.IsOutOfRangeSeries(horizAxis, vertAxis, lu);

						double maxX = 0;
						double maxY = 0;
						double minX = 0;
						double minY = 0;

						j++;

						// Series without points, and series whose Display is neither Normal nor
						// ExcludeHoles, are skipped. Their saveArray slot stays null.
						if (lu.PointData.Length > 0)
						{
							if (lu.Display == SeriesDisplayEnum.Normal || lu.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								C1.Win.DorviRo.FitTypeEnum fittingType = lu.FitType;

								// In a stacked group, series with the Beziers fit type are skipped
								// by this check.
								if (bezier == null || fittingType != FitTypeEnum.Beziers)
								{
									C1.Win.DorviRo.DataPoint[] saveData = lu.PointData.ToDataPoints();
									// Histogram bins are turned into a staircase or frequency
									// polyline first. A staircase is forced to straight lines so
									// its steps are not smoothed.
									if (this.IsHistogram())
									{
										saveData = ToHistogramPoints(saveData, lu);
										if (!lu.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
											fittingType = FitTypeEnum.Line;
									}
									// Logarithmic axes need points with no log value handled.
									// Plain series are clipped against the axes, and stacked
									// series are clamped so the stacked outline keeps every point.
									if (logX | logY)
									{
										if (bezier == null)
										{
											saveData = this.ClipPointsAxes(saveData, chartDataArray.Hole, horizAxis, vertAxis);
										}
										else
										{
											saveData = this.ClampPoints(saveData, chartDataArray.Hole, logX, logY);
										}
									}

									// we should consider Excluded Holes =>
									SeriesPointSet ConsiderHoles = new SeriesPointSet(chartDataArray.Hole, saveData);
									// SeriesPointSet splits the points into segments at hole
									// values. ExcludeHoles selects how those holes are treated.
									ConsiderHoles.SetExcludeHoles(lu.Display == SeriesDisplayEnum.ExcludeHoles);
									if (bezier != null)
									{
										// Stacked series are built as cumulative outlines from the
										// first segment. The outline's points then replace the raw
										// data, and the exclude-holes setting is carried over to
										// the rebuilt point set.
										ConsiderHoles.SetBuildBeziers(true); // build beziers
										ConsiderHoles.Update();

										bool excludeHoles = ConsiderHoles.GetExcludeHoles();
										bezier.Build(ConsiderHoles.GetSegment(0), fittingType == FitTypeEnum.Spline);
										
										// When the stacked outline turned out straight, smoothing
										// is dropped.
										if (bezier.IsStraight())
										{
											fittingType = FitTypeEnum.Line;
										}

										if (logX | logY)
										{
											// logarithmic scale corrections:
											saveData = this.ClipPointsAxes(bezier.GetPoints(), cutValue, horizAxis, vertAxis);
										}
										else
										{
											saveData = bezier.GetPoints();
										}
										ConsiderHoles = new SeriesPointSet(chartDataArray.Hole, saveData);
										ConsiderHoles.SetExcludeHoles(excludeHoles);
									}

									// 2.1) update data base and calculate the upper / lower boundaries

									ConsiderHoles.Update();
									// Keeps the processed set for the 100% or 3D pass. Those
									// passes change the Y values or point order of these segments
									// in place.
									if (is3d || valueHiLo)
									{
										saveArray[j] = ConsiderHoles;
									}
									System.Drawing.Brush br = null;
									DrawDataSeriesEventArgs e = null;
									if (isDataDraw)
									{
										// The brush bounds cover the series down to the baseline.
										// An empty result falls back to the renderer bounds.
										// Curved fits get 2 extra pixels because a spline can
										// overshoot its points.
										System.Drawing.RectangleF bounds = this.GetSeriesBoundsWithBase(lu, cutValue);
										if (bounds.IsEmpty)
											bounds = this.bounds;
										else if (lu.FitType != FitTypeEnum.Line)
											bounds.Inflate(2, 2);

										// Brush priority: a brush supplied by the DrawDataSeries
										// handler, then the series-level point style (point index
										// -1), then the series' own fill style.
										if (isDraw)
										{
											e = new DrawDataSeriesEventArgs(this.groupIndex, j, bounds);
											this.GetChart().OnDrawDataSeries(lu, e);
											if (e.Brush != null)
											{
												br = e.Brush;
											}
										}
										if (br == null)
										{
											PointStyle pst = chartDataArray.PointStylesList.FindStyle(j, -1);
											if (pst != null)
											{
												br = pst.FillStyle.CreateFillBrush(bounds);
											}
										}
										if (br == null)
										{
											br = lu.FillStyle.CreateFillBrush(bounds);
										}
									}
									System.Drawing.Pen p = null;
									// Series outlines are drawn only when the group is enabled,
									// since the pen stays null otherwise.
									if (this.IsGroupEnabled())
									{
										this.ApplyFillStyle(ref p, lu.FillStyle);
									}

									int segmentIndex = 0;

									// 2.2) update data base and calculate the upper / lower boundaries
									// &
									// 2.3) draw 'fills'
									foreach (C1.Win.DorviRo.DataPoint[] segment in ConsiderHoles)
									{
										// For series outside the axis range, every point is
										// clamped to a band 10000 axis-spans beyond each side.
										// Example: X axis 0..10 gives corr = 100000, so X is held
										// within [-100000, 100010]. The limits are computed once
										// per series, while all four are still 0.
										if (useSeriesAxes)
										{
											if (maxX == minX && minY == maxY)
											{
												// maxX and minX are named the other way round: maxX
												// holds the lower limit and minX the upper one, and
												// the tests below follow that.
												maxX = horizAxis.Min;
												minX = horizAxis.Max;
												if (logX)
												{
													minX = horizAxis.ToLog(minX);
													maxX = horizAxis.ToLog(maxX);
												}
												double corr = (minX - maxX) * 10000;
												maxX -= corr;
												minX += corr;
												minY = vertAxis.Min;
												maxY = vertAxis.Max;
												if (logY)
												{
													maxY = vertAxis.ToLog(maxY);
													minY = vertAxis.ToLog(minY);
												}
												corr = (maxY - minY) * 10000;
												minY -= corr;
												maxY += corr;
											}
											for (int i1 = 0; i1 < segment.Length; i1++)
											{
												if (segment[i1].GetX() > minX)
												{
													segment[i1].SetX(minX);
												}
												else
												{
													if (segment[i1].GetX() < maxX)
													{
														segment[i1].SetX(maxX);
													}
												}
												// Y is not clamped for 100% stacking, because the
												// later normalization divides by these original
												// values.
												if (!valueHiLo)
												{
													if (segment[i1].GetY() > maxY)
													{
														segment[i1].SetY(maxY);
													}
													else if (segment[i1].GetY() < minY)
													{
														segment[i1].SetY(minY);
													}
												}
											}
										}
										// A marker entry is recorded per painted segment, with
										// segmentIndex counting only the segments of this series.
										if (isDataDraw)
										{
											// 2.2) update _plotCache
											_plotCache.Markers.Add(new PlotSeriesData(this.chartGroup.ChartData.SeriesList.IndexOf(lu), segmentIndex, segment));
											segmentIndex++;
										}

										System.Drawing.PointF[] pds = cm.TransformToPointFs(segment); // converted series in pixels
										int count = pds.Length;
										// A single point cannot form an area, so one-point
										// segments add nothing to the path or hits.
										if (count > 1) // series
										{
											// draw 'fills' if neccessary
											if (isDataDraw)
											{
												System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

												// A spline needs at least 3 pixel points and a
												// Bezier at least 4. Below that the segment falls
												// back to straight lines.
												bool smoothingNotPosible =
													(fittingType == FitTypeEnum.Spline && count < 3) ||
													(fittingType == FitTypeEnum.Beziers && count < 4);
												if (fittingType == FitTypeEnum.Line | smoothingNotPosible)
												{
													path.StartFigure();
													path.AddLines(pds);
													this.AddSeriesFill(path, cutValue, segment, bezier, cm);
													path.CloseFigure();
												}
												else if (fittingType == FitTypeEnum.Spline)
												{
													path.StartFigure();
													path.AddCurve(pds); // smoothing
													this.AddSeriesFill(path, cutValue, segment, bezier, cm);
													path.CloseFigure();
												}
												else if (fittingType == FitTypeEnum.Beziers)
												{
													int n = pds.Length;
													// GDI+ AddBeziers needs 3k+1 points: a start point
													// plus three per curve. start is always of that
													// form. The remaining finish points are joined with
													// straight lines.
													int start = this.ToPixelPair(n - 4, 3) * 3 + 4;
													int finish = n - start;
													if (start > 0)
													{
														path.StartFigure();
														System.Drawing.PointF[] points = (System.Drawing.PointF[])System.Array.CreateInstance(typeof(System.Drawing.PointF), start);
														i = 0;
														for (; i < start; ++i)
														{
															points[i] = pds[i];
														}
														path.AddBeziers(points);
														if (finish > 0)
														{
															// The tail starts at start-1, the last Bezier end
															// point, so it is one longer than finish and joins
															// the Bezier without a gap.
															points = (System.Drawing.PointF[])System.Array.CreateInstance(typeof(System.Drawing.PointF), finish + 1);
															int pi = 0;
															i = start - 1;
															for (; i < n; ++i)
															{
																points[pi] = pds[i];
																++pi;
															}
															path.AddLines(points);
														}
														// The Bezier branch closes against the plain
														// baseline and does not pass the stacked state.
														this.AddSeriesFill(path, cutValue, segment, cm);
														path.CloseFigure();
													}
												}
												// The path's flattened points are stored per series
												// index j for hit testing of the filled area.
												_plotCache.Hits.Add(new C1.Win.DorviRo.SeriesRenderBase.PointGroup(j, path.PathPoints));
												// Histogram separator lines are added to the same
												// path, so they are drawn by the same pen. This is
												// done only without the effects engine, with a pen,
												// and for the Histogram display type.
												if (rd == null && IsHistogram() && p != null)
												{
													if (lu.Histogram.DisplayType.Equals(DisplayTypeEnum.Histogram))
													{
														this.AddBandLines(path, cm, pds, cutValue);
													}
												}

												if (rd != null)
												{
													// Apply a visual style...
													Ui.Util.VisualEffects.EffectShape shading = new Ui.Util.VisualEffects.EffectShape(lu.FillStyle.AlphaColor1, path);
													// With the effects engine, the path is handed to an
													// effect together with the current clip and painted
													// later by the engine. It must not be disposed here.
													shading.ClipRegion = g.Clip; // Modify clip region of graphics-context
													rd.AddEffect(shading);
												}
												else
												{
													if (br != null)
													{
														g.FillPath(br, path);
													}
													// draw lines
													if (p != null)
													{
														g.DrawPath(p, path);
													}
													path.Dispose();
												}
											}
											// For stacked series, the points flagged as vertices
											// of the outline are added to the hit tester as extra
											// points, one flag per pixel point.
											if (bezier != null)
											{
												int n = pds.Length;
												bool[] plBezierVertices = bezier.GetVertexFlags();
												for (i = 0; i < n; ++i)
												{
													if (plBezierVertices[i])
													{
														((C1.Win.DorviRo.SeriesRenderBase)_plotCache).AddExtraPoint(j, segment[i]);
													}
												}
											}
										}
									}
									// The pen and the event arguments belong to one series and are
									// released after all of its segments.
									if (p != null)
									{
										p.Dispose();
									}
									if (e != null)
									{
										e.Release();
									}
								}
							}
						}
						// Post-draw is raised here only for series painted in this loop. The 100%
						// and 3D passes raise it themselves.
						if (isDataDraw && lu.HasPostDraw)
						{
							lu.RaisePostDrawSeries(new PostDrawSeriesEventArgs(lu, g));
						}
					}
					// 100% stacking: the stacked Y values are divided by the top series' values
					// point by point, so every column sums to 1.
					if (valueHiLo)
					{
						// HiLo (on a vertical axis) to Lo and Hi (on a [0..1] vertical axis =>
						// 1) Calculate totals,
						// 2) Calculate coordinates
						double[] totals = null;

						System.Drawing.Pen linePen = null;
						if (this.IsGroupEnabled())
						{
							this.ApplyFillStyle(ref linePen, null);
						}

						// Runs from the last series to the first. The first saved set reached is
						// the top of the stack, and its cumulative Y values become the totals.
						for (int s = dataSeriesCount - 1; s >= 0; s--)
						{
							if (saveArray[s] != null)
							{
								int index = 0;
								if (totals == null)
								{
									foreach (C1.Win.DorviRo.DataPoint[] segment in saveArray[s])
									{
										index += segment.Length;
									}
									// Totals are stored as one flat array across all segments.
									// Later series are matched to it by the same running index, so
									// they must split into segments of the same lengths.
									totals = new double[index];
									index = 0;
									// store totals
									foreach (C1.Win.DorviRo.DataPoint[] segment in saveArray[s])
									{
										i = 0;
										for (; i < segment.Length; i++)
										{
											totals[index++] = segment[i].GetY();
											// The top series becomes 1 at every point, the full
											// height of a 100% chart.
											segment[i].SetY(1);
										}
									}

								}
								else
								{
									foreach (C1.Win.DorviRo.DataPoint[] segment in saveArray[s])
									{
										i = 0;
										for (; i < segment.Length; i++)
										{
											if (index < totals.Length)
											{
												// Example: total 8 and cumulative value 2 give 0.25.
												// A zero total leaves the value unchanged, and
												// points beyond the totals array are not normalized.
												if (totals[index] != 0)
												{
													segment[i].SetY(segment[i].GetY() / totals[index]);
												}
												index++;
											}
										}
									}
								}
							}
						}
						if (!is3d)
						{
							int jj = 0;
							// Painted from top series to bottom, so each lower, smaller area is
							// drawn over the larger ones above it.
							for (int idx = dataSeriesCount - 1; idx >= 0; idx--)
							{
								if (saveArray[idx] != null)
								{
									ChartDataSeries cds = chartDataArray[idx];
									// A DrawSeries handler that returns true skips painting of
									// this series here.
									if (!cds.HasDraw || !cds.RaiseDrawSeries(new DrawSeriesEventArgs(cds, g)))
									{
										// draw 'fills'
										System.Drawing.Brush brush = null;
										DrawDataSeriesEventArgs e = null;
										if (isDraw)
										{
											e = new DrawDataSeriesEventArgs(this.groupIndex, idx, this.bounds);
											this.GetChart().OnDrawDataSeries(chartDataArray[idx], e);
											if (e.Brush != null)
											{
												brush = e.Brush;
											}
										}
										if (brush == null)
										{
											brush = chartDataArray[idx].FillStyle.CreateFillBrush(this.bounds);
										}
										FitTypeEnum ft = chartDataArray[idx].FitType;

										// update _plotCache
										foreach (C1.Win.DorviRo.DataPoint[] segment in saveArray[idx])
										{
											// jj is not reset per series, so marker indexes here
											// run across all series.
											_plotCache.Markers.Add(new PlotSeriesData(idx, jj, segment));
											jj++;
											System.Drawing.PointF[] pds = cm.TransformToPointFs(segment); // converted series
											if (pds.Length > 1)
											{
												System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

												// Fit types other than Line and Spline add no figure
												// here, leaving the path empty. Fewer than 4 points
												// always uses lines.
												if (ft == FitTypeEnum.Line || pds.Length < 4)
												{
													path.StartFigure();
													path.AddLines(pds);
													this.AddSeriesFill(path, cutValue, segment, null, cm);
													path.CloseFigure();
												}
												else if (ft == FitTypeEnum.Spline)
												{
													path.StartFigure();
													path.AddCurve(pds); // smoothing
													this.AddSeriesFill(path, cutValue, segment, null, cm);
													path.CloseFigure();
												}
												_plotCache.Hits.Add(new C1.Win.DorviRo.SeriesRenderBase.PointGroup(idx, path.PathPoints));
												// 2.3.1) draw 'fills'
												if (rd != null)
												{
													// Apply a visual style...
													Ui.Util.VisualEffects.EffectShape shading = new Ui.Util.VisualEffects.EffectShape(cds.FillStyle.AlphaColor1, path);
													shading.ClipRegion = g.Clip; // Modify clip region of graphics-context
													rd.AddEffect(shading);
												}
												else
												{
													if (brush != null)
													{
														g.FillPath(brush, path);
													}
													// One pen is shared by all series in this pass. It
													// is restyled per series and disposed once after the
													// loop.
													if (this.IsGroupEnabled())
													{
														this.ApplyFillStyle(ref linePen, cds.FillStyle);
													}
													if (linePen != null)
													{
														g.DrawPath(linePen, path);
													}
													path.Dispose();
												}
											}
										}
										// 2.5) OnDrawDataSeries event
										if (e != null)
										{
											e.Release();
										}
										if (cds.HasPostDraw)
										{
											cds.RaisePostDrawSeries(new PostDrawSeriesEventArgs(cds, g));
										}
									}
								}
							}
						}
						if (linePen != null)
						{
							linePen.Dispose();
						}
					}
					// 3D pass: each saved series becomes a ribbon placed at its own depth slot.
					// The pass draws the baseline and side faces, then the data face shifted to
					// the back of the slot, then a top face joined to the polygon left in
					// lastPolygon.
					if (is3d)
					{
						int groupIndex3D = this.chartItem.Group3DIndex;
						int num3DGroups = this.chartItem.View3D.Num3DGroups;
						int num3DSeries = 0;
						float shiftX = 0, shiftY = 0, extentX = 0, extentY = 0;
						System.Drawing.Pen pen = null;
						System.Drawing.SolidBrush sbTop = null;
						float coefDiamTop = 1.0f;

						// SeriesWidth is a percentage of the depth slot, clamped to 10..100%.
						// Example: 60 gives coefDiamTop 0.6 and coefDiamBottom 0.4, so the ribbon
						// is 60% deep and starts 40% back in its slot.
						if (chartDataArray.SeriesWidth != 100)
						{
							coefDiamTop = ((float)1.0 * chartDataArray.SeriesWidth) / 100;
							if (coefDiamTop < 0.1)
								coefDiamTop = (float)0.1;
							if (coefDiamTop > 1.0)
								coefDiamTop = (float)1.0;
						}

						float coefDiamBottom = 1.0f - coefDiamTop;

						C1.Win.DorviRo.PolylineShape _pcPolyGons = null;

						// The names run the other way round again: maxX and maxY hold the axis
						// minimums, and minX and minY the maximums, each in log space where
						// needed.
						double maxX, minX;
						if (logX)
						{
							maxX = horizAxis.ToLog(horizAxis.Min);
							minX = horizAxis.ToLog(horizAxis.Max);
						}
						else
						{
							maxX = horizAxis.Min;
							minX = horizAxis.Max;
						}
						double maxY, minY;
						if (logY)
						{
							maxY = vertAxis.ToLog(vertAxis.Min);
							minY = vertAxis.ToLog(vertAxis.Max);
						}
						else
						{
							maxY = vertAxis.Min;
							minY = vertAxis.Max;
						}
						this.SetEdgeFlags(maxX, maxY, minX, minY, cm);

						// True only when the baseline lies strictly inside the vertical range.
						// With the baseline rule above, this happens when the axis spans zero,
						// e.g. -10..20 with baseline 0. For 5..50 the baseline equals the minimum,
						// so it is false.
						isClipEnabled = (cutValue > maxY) && (cutValue < minY);

						foreach (object dtaCntr in chartDataArray.SeriesList)
						{
							if (((C1.Win.DorviRo.ChartDataSeries)dtaCntr).Display != SeriesDisplayEnum.Exclude)
							{
								num3DSeries++;
							}
						}
						if (_plotCache.Polygons3D == null)
						{
							_plotCache.Polygons3D = new Polygons3DList();
						}
						// The group's depth offset is shared equally among the non-excluded
						// series. The extent places this group behind the groups with a higher 3D
						// index.
						shiftX = chartItem.View3D.DeltaXG / num3DSeries;//three-dimensional offset (shift) of series on X-axis
						shiftY = chartItem.View3D.DeltaYG / num3DSeries;//three-dimensional offset (shift) of series on Y-axis
						extentX = chartItem.View3D.DeltaXG * (num3DGroups - groupIndex3D); // offset (shift) of whole chart
						extentY = chartItem.View3D.DeltaYG * (num3DGroups - groupIndex3D); // offset (shift) of whole chart
						if (this.IsGroupEnabled())
						{
							pen = new System.Drawing.Pen(this.GetForeColor());
						}
						else
						{
							pen = new System.Drawing.Pen(System.Drawing.Color.Empty);
						}

						sbTop = new System.Drawing.SolidBrush(System.Drawing.Color.Empty);

						// revers reverses each saved set's point order before it is extruded.
						bool revers = this.IsOutsideRange(-shiftX, -shiftY);

						System.Drawing.PointF[] pdByBand = (System.Drawing.PointF[])System.Array.CreateInstance(typeof(System.Drawing.PointF), 4);
						System.Drawing.PointF[] pdCoefDiamTB = (System.Drawing.PointF[])System.Array.CreateInstance(typeof(System.Drawing.PointF), 4);
						{
							// for each non-hidden series
							int historyGaps = -1;
							// In a stacked group, series are extruded from last to first.
							for (j = 0; j < dataSeriesCount; ++j)
							{
								int i1 = j;
								if (bezier != null)
									i1 = dataSeriesCount - 1 - j;

								ChartDataSeries cds = chartDataArray.SeriesList[i1];
								if (!cds.HasDraw || !cds.RaiseDrawSeries(new DrawSeriesEventArgs(cds, g)))
								{
									if (cds.Display != SeriesDisplayEnum.Exclude)
									{
										// historyGaps counts the non-excluded series handled so
										// far, starting at 0 for the first one. It sets how far
										// back the series' depth slot lies.
										historyGaps++;
									}
									if (saveArray[i1] != null)
									{
										sbTop.Color = cds.LineStyle.Color;
										if (!this.IsGroupEnabled())
										{
											pen.Color = cds.LineStyle.Color;
										}
										else
										{
											this.ApplyFillStyle(ref pen, cds.FillStyle);
										}
										System.Drawing.Brush br = null;
										DrawDataSeriesEventArgs e = null;
										if (isDraw)
										{
											e = new DrawDataSeriesEventArgs(this.groupIndex, i1, this.bounds);
											this.GetChart().OnDrawDataSeries(cds, e);
											if (e.Brush != null)
											{
												br = e.Brush;
											}
										}
										if (br == null)
										{
											br = cds.FillStyle.CreateFillBrush(this.bounds);
										}

										if (revers)
										{
											saveArray[i1].Reverse();
										}

										// Front offset of this series' slot. Subtracting shiftX
										// again later moves the data face to the back of the slot.
										float xNear = extentX - shiftX * historyGaps;
										float yNear = extentY - shiftY * historyGaps;
										int l = 0;
										// draw segment:
										foreach (C1.Win.DorviRo.DataPoint[] segment in saveArray[i1])
										{
											// update _plotCache
											PlotSeriesData coordinate = new PlotSeriesData(this.chartGroup.ChartData.SeriesList.IndexOf(cds), l, segment);
											// Overwrites the extra trailing slot that
											// PlotSeriesData adds with this series' 3D pixel
											// offset.
											coordinate.SetLastPoint(xNear - shiftX, yNear - shiftY);
											_plotCache.Markers.Add(coordinate);
											l++;

											System.Drawing.PointF[] pds = cm.TransformToPointFs(segment); // converted series
											int pdsCount = pds.Length;

											// 2.3.3) path
											System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

											// The data face is closed to the plain baseline.
											// Stacked outlines are not used in 3D.
											path.StartFigure();
											path.AddLines(pds);
											this.AddSeriesFill(path, cutValue, segment, cm);
											path.CloseFigure();

											bool bDrawBandLine = false;
											if (IsHistogram())
											{
												if (cds.Histogram.DisplayType.Equals(DisplayTypeEnum.Histogram))
												{
													bDrawBandLine = true;
												}
											}
											if (bDrawBandLine)
											{
												this.AddBandLines(path, cm, pds, cutValue);
											}

											// Chooses the baseline end where the side face stands:
											// the first point when reversed, otherwise the last.
											C1.Win.DorviRo.DataPoint pdPoint;

											pdPoint = new C1.Win.DorviRo.DataPoint();
											if (revers)
											{
												pdPoint.SetX(segment[0].GetX());
											}
											else
											{
												pdPoint.SetX(segment[pdsCount - 1].GetX());
											}
											pdPoint.SetY(cutValue);

											// Segment ends are clamped to the clip rectangle, so
											// faces built from them stay inside the plot.
											float pdShiftY = ChartGeometry.Clamp(pds[0].Y, this.clipTop, this.clipBottom);
											float pdShiftOpposY = ChartGeometry.Clamp(pds[pdsCount - 1].Y, this.clipTop, this.clipBottom);
											float pdShiftX = ChartGeometry.Clamp(pds[0].X, this.clipLeft, this.clipRight);
											float pdShiftOpposX = ChartGeometry.Clamp(pds[pdsCount - 1].X, this.clipLeft, this.clipRight);

											// 2.3.1) prepare coordinates for diagonal side bar
											if (revers)
											{
												// The end face: [0] is the data end shifted to the
												// front of the ribbon and [1] the same point pushed
												// back by the ribbon depth. [3] and [2] are the
												// matching baseline points.
												pdCoefDiamTB[0].X = pdShiftX + xNear - shiftX * coefDiamBottom;
												pdCoefDiamTB[0].Y = pdShiftY + yNear - shiftY * coefDiamBottom;
											}
											else
											{
												pdCoefDiamTB[0].X = pdShiftOpposX + xNear - shiftX * coefDiamBottom;
												pdCoefDiamTB[0].Y = pdShiftOpposY + yNear - shiftY * coefDiamBottom;
											}
											pdCoefDiamTB[1].X = pdCoefDiamTB[0].X - shiftX * coefDiamTop;
											pdCoefDiamTB[1].Y = pdCoefDiamTB[0].Y - shiftY * coefDiamTop;
											// - Far
											pdCoefDiamTB[3] = cm.TransformPoint(pdPoint);

											pdCoefDiamTB[3].X = ChartGeometry.Clamp(pdCoefDiamTB[3].X, this.clipLeft, this.clipRight);
											pdCoefDiamTB[3].Y = ChartGeometry.Clamp(pdCoefDiamTB[3].Y, this.clipTop, this.clipBottom);

											pdCoefDiamTB[3].X = pdCoefDiamTB[3].X + xNear - shiftX * coefDiamBottom;
											pdCoefDiamTB[3].Y = pdCoefDiamTB[3].Y + yNear - shiftY * coefDiamBottom;
											pdCoefDiamTB[2].X = pdCoefDiamTB[3].X - shiftX * coefDiamTop;
											pdCoefDiamTB[2].Y = pdCoefDiamTB[3].Y - shiftY * coefDiamTop;

											// - Near
											pdPoint.SetX(segment[0].GetX());
											pdPoint.SetY(cutValue);
											// Baseline face: [0] and [3] are the first and last X
											// at the baseline, shifted to the ribbon front. [1]
											// and [2] are the same points pushed back by the
											// depth.
											pdByBand[0] = cm.TransformPoint(pdPoint);

											pdByBand[0].X = ChartGeometry.Clamp(pdByBand[0].X, this.clipLeft, this.clipRight); // recalculate for track ball
											pdByBand[0].Y = ChartGeometry.Clamp(pdByBand[0].Y, this.clipTop, this.clipBottom);
											// Kept in the shared origin field: the clamped pixel
											// position of the near baseline point.
											this.origin = pdByBand[0]; // Save NearSide for FindingRow ...

											bool drawVertexLine;
											// Decides how the baseline face is drawn. It depends
											// on inversion, the sign of the depth extent and the
											// reversal of the axis being stacked. Example: not
											// inverted, extentY > 0 and Y not reversed gives true.
											if ((!this.IsInverted() && extentY > 0 && !this.isReversedY) ||
												(!this.IsInverted() && extentY < 0 && this.isReversedY) ||
												(this.IsInverted() && extentX < 0 && !this.isReversedX) ||
												(this.IsInverted() && extentX > 0 && this.isReversedX))
											{
												drawVertexLine = true;
											}
											else
											{
												drawVertexLine = false;
											}
											pdPoint.SetX(segment[pdsCount - 1].GetX());
											pdPoint.SetY(cutValue);
											pdByBand[3] = cm.TransformPoint(pdPoint);

											pdByBand[3].X = ChartGeometry.Clamp(pdByBand[3].X, this.clipLeft, this.clipRight); // recalculate for track ball
											pdByBand[3].Y = ChartGeometry.Clamp(pdByBand[3].Y, this.clipTop, this.clipBottom);

											pdByBand[0].X = pdByBand[0].X + xNear - shiftX * coefDiamBottom;
											pdByBand[0].Y = pdByBand[0].Y + yNear - shiftY * coefDiamBottom;

											pdByBand[1].X = pdByBand[0].X - shiftX * coefDiamTop;
											pdByBand[1].Y = pdByBand[0].Y - shiftY * coefDiamTop;

											pdByBand[3].X = pdByBand[3].X + xNear - shiftX * coefDiamBottom;
											pdByBand[3].Y = pdByBand[3].Y + yNear - shiftY * coefDiamBottom;

											pdByBand[2].X = pdByBand[3].X - shiftX * coefDiamTop;
											pdByBand[2].Y = pdByBand[3].Y - shiftY * coefDiamTop;

											// 2.3.2) draw 'image'
											if (!drawVertexLine || isClipEnabled)
											{
												// - Vertex Line
												if (!pdByBand[0].Equals(pdByBand[3]))
												{
													// The baseline edges are drawn only when the first
													// and last baseline points differ, so a zero-width
													// segment draws nothing.
													g.DrawLine(pen, pdByBand[0], pdByBand[3]);
													if (revers)
													{
														// line on the near side
														g.DrawLine(pen, pdByBand[2], pdByBand[3]);
													}
													else
													{
														// line on the far side
														g.DrawLine(pen, pdByBand[0], pdByBand[1]);
													}
												}
											}
											// side
											sbTop.Color = this.chartItem.View3D.GetShadedColor(cds.FillStyle.AlphaColor1, C1.Win.DorviRo.ShadingMode.Side);
											if (drawVertexLine)
											{
												if (bDrawBandLine && pen != null)
												{
													// 2.3.4) draw band lines for histograms
													this.DrawVertexLines(g, pen, pds, horizAxis.Reversed, vertAxis.Reversed, xNear, yNear);
												}
												// Is Column
												this.DrawSeriesLine(g, sbTop, pen, pds,
													xNear - shiftX * coefDiamBottom,
													yNear - shiftY * coefDiamBottom,
													-shiftX * coefDiamTop,
													-shiftY * coefDiamTop,
													revers, i1, null, _plotCache.Polygons3D, true);

												// draw shade bar
												if (!isClipEnabled)
												{
													// When the baseline lies at the edge of the range,
													// the floor under each span above the baseline is
													// filled as well. The baseline face polygon is also
													// kept for hit testing.
													this.DrawSubColumn(g, sbTop, pen, cm, segment, cutValue,
														(float)(xNear - shiftX * coefDiamBottom),
														(float)(yNear - shiftY * coefDiamBottom),
														(float)(shiftX * coefDiamTop),
														(float)(shiftY * coefDiamTop), drawVertexLine);

													_pcPolyGons = new C1.Win.DorviRo.PolylineShape(i1, -1, (System.Drawing.PointF[])pdByBand.Clone());
													_plotCache.Polygons3D.Add(_pcPolyGons);
												}
											}
											else
											{
												if (bDrawBandLine && pen != null)
												{
													// 2.3.4) draw band lines
													this.DrawVertexLines(g, pen, pds, horizAxis.Reversed, vertAxis.Reversed, xNear, yNear);
												}
												// Is Bar
												// it will be drawn, as bar
												this.DrawSeriesLine(g, sbTop, pen, pds,
													xNear - shiftX * coefDiamBottom,
													yNear - shiftY * coefDiamBottom,
													-shiftX * coefDiamTop,
													-shiftY * coefDiamTop,
													revers, i1, null, _plotCache.Polygons3D, true);
											}

											xNear -= shiftX;
											yNear -= shiftY;

											// 2.3.3) real data
											// - data offset
											if (xNear != 0f || yNear != 0f)
											{
												// The data face is moved to the back of the slot.
												// Hit points are recorded after the move, so they
												// match what is drawn.
												System.Drawing.Drawing2D.Matrix translate = new System.Drawing.Drawing2D.Matrix();
												translate.Translate(xNear, yNear);
												path.Transform(translate);
											}
											// - treace ball
											_plotCache.Hits.Add(new C1.Win.DorviRo.SeriesRenderBase.PointGroup(i1, path.PathPoints));

											// - clipping of rows (columns)
											System.Drawing.Region clip = g.Clip;
											// The data face is clipped to the plot rectangle
											// shifted by the same 3D offset, one pixel wider and
											// taller. The previous clip is restored right after.
											System.Drawing.Rectangle clipRect = new System.Drawing.Rectangle((int)System.Math.Round(clipLeft + xNear), (int)System.Math.Round(clipTop + yNear),
												(int)System.Math.Round((this.clipRight - this.clipLeft)) + 1, (int)System.Math.Round((this.clipBottom - this.clipTop)) + 1);
											g.SetClip(clipRect);
											{
												sbTop.Color = cds.FillStyle.AlphaColor1;
												if (rd == null)
												{
													// - fill (draw)
													if (br != null)
													{
														g.FillPath(br, path);
													}
													// - draw lines
													if (pen != null)
													{
														g.DrawPath(pen, path);
													}
												}
											}
											g.Clip = clip;


											// lastPolygon is left by the preceding drawing helper.
											// Two of its corners become the near edge of the top
											// face, and the other two corners are lined up with
											// them on the axis not being stacked.
											if (this.lastPolygon != null)
											{
												if (revers)
												{
													pdCoefDiamTB[0] = this.lastPolygon[0];
													pdCoefDiamTB[1] = this.lastPolygon[3];
												}
												else
												{
													pdCoefDiamTB[0] = this.lastPolygon[1];
													pdCoefDiamTB[1] = this.lastPolygon[2];
												}


												if (this.IsInverted())
												{
													pdCoefDiamTB[2].Y = pdCoefDiamTB[1].Y;
													pdCoefDiamTB[3].Y = pdCoefDiamTB[0].Y;
												}
												else
												{
													pdCoefDiamTB[2].X = pdCoefDiamTB[1].X;
													pdCoefDiamTB[3].X = pdCoefDiamTB[0].X;
												}

												sbTop.Color = this.chartItem.View3D.GetShadedColor(cds.FillStyle.AlphaColor1, C1.Win.DorviRo.ShadingMode.Top);
												g.FillPolygon(sbTop, pdCoefDiamTB);
												if (pen != null)
												{
													g.DrawPolygon(pen, pdCoefDiamTB);
												}
												_pcPolyGons = new C1.Win.DorviRo.PolylineShape(i1, -1, (System.Drawing.PointF[])pdCoefDiamTB.Clone());
												_plotCache.Polygons3D.Add(_pcPolyGons);
											}

											if (rd != null)
											{
												System.Drawing.Color baseColor = cds.FillStyle.AlphaColor1;
												Ui.Util.VisualEffects.EffectShape canaveral = null;

												// With the effects engine, every polygon already
												// recorded for this series is re-added as an effect:
												// kind -1 as a filled shape, kind -2 as an outlined
												// path. The data face follows, limited to the
												// shifted clip rectangle.
												foreach (C1.Win.DorviRo.PolylineShape covarage in _plotCache.Polygons3D)
												{
													if (covarage.SeriesIndex == i1)
													{
														if (covarage.ShapeKind == -1)
														{
															canaveral = new Ui.Util.VisualEffects.EffectShape(baseColor, covarage.ToPath());
														}
														else if (covarage.ShapeKind == -2)
														{
															canaveral = new Ui.Util.VisualEffects.PathEffect(baseColor, covarage.ToPath());
														}
														canaveral.ClipRegion = g.Clip;
														rd.AddEffect(canaveral);
													}
												}

												canaveral = new Ui.Util.VisualEffects.EffectShape(baseColor, path);
												canaveral.Bounds = clipRect;
												rd.AddEffect(canaveral);
											}
											else
											{
												// Without effects, the data face was already
												// painted, so its path is released here. With
												// effects, the engine keeps the path.
												path.Dispose();
											}
										}
										// 2.3.5) OnDrawDataSeries event
										if (e != null)
										{
											e.Release();
										}
									}
									if (cds.HasPostDraw)
									{
										cds.RaisePostDrawSeries(new PostDrawSeriesEventArgs(cds, g));
									}
								}
							}
							// - releasing resources
							if (pen != null)
							{
								pen.Dispose();
							}
							if (sbTop != null)
							{
								sbTop.Dispose();
							}
							// Reverses Polygons3D so the list runs in the opposite order to
							// drawing.
							_plotCache.Polygons3D.Reverse();
						}
					}

					if (rd != null)
					{
						if (is3d)
						{
							// 3D effects are rendered with the volume effect and mode, and 2D
							// effects with the defaults. The collection is disposed after
							// rendering.
							this.painterEngine.Render(g, rd, this.painterEngine.GetVolumeEffect(), Ui.Util.VisualEffects.RenderMode.Volume);
						}
						else
						{
							this.painterEngine.Render(g, rd);
						}
						rd.Dispose();
					}

					// cm was created for this paint and is finished only after every pass has used
					// it.
					cm.Finish();
				}
				else
				{
					// With no series, the hit tester still gets the axis mapping, taken straight
					// from the axes.
					_plotCache.SetTransform(this.IsInverted(), horizAxis.GetPixelsPerUnit(), vertAxis.GetPixelsPerUnit(), horizAxis.GetPixelOffset(), vertAxis.GetPixelOffset());
				}

				chartDataArray.TrendsList.Draw(g, this.chartGroup, true);
				chartDataArray.FunctionsList.Draw(g, true);
				g.Restore(gs);
			}
		}

		/// <summary>
		/// Returns X positions in pairs, each pair bounding a stretch of the segment at or above
		/// yAxisValue. Example with (0,2),(2,-2),(4,2) and value 0: the start adds 0, the two
		/// crossings add 1 and 3, and the odd count adds 4, giving the spans [0,1] and [3,4].
		/// </summary>
		private double[] GetCrossingPoints(DataPoint[] segment, double yAxisValue, bool revers)
		{
			System.Collections.ArrayList crossPoints = new System.Collections.ArrayList();
			double xPoint;

			int i;
			int segmentCount = segment.Length;

			// With isClipEnabled set, revers selects which side of the value opens the first span.
			// Without it, a span opens at the first point only if that point is at or above the
			// value.
			if (this.isClipEnabled)
			{
				if ((segment[0].GetY() < yAxisValue && !revers) || (segment[0].GetY() >= yAxisValue && revers))
				{
					xPoint = (double)segment[0].GetX();
					crossPoints.Add(xPoint);
				}
			}
			else
			{
				if (segment[0].GetY() >= yAxisValue)
				{
					xPoint = (double)segment[0].GetX();
					crossPoints.Add(xPoint);
				}
			}

			for (i = 0; i < segmentCount - 1; i++)
			{
				// A crossing is found by linear interpolation between neighbours. Each branch
				// requires one point below the value and the other not below it, so the divisor is
				// never zero.
				if (segment[i].GetY() >= yAxisValue && segment[i + 1].GetY() < yAxisValue)
				{
					// crossing point
					xPoint = segment[i].GetX() + (segment[i + 1].GetX() - segment[i].GetX()) * (yAxisValue - segment[i].GetY()) / (segment[i + 1].GetY() - segment[i].GetY());
					crossPoints.Add(xPoint);
				}
				if (segment[i].GetY() < yAxisValue && segment[i + 1].GetY() >= yAxisValue)
				{
					// crossing point
					xPoint = segment[i].GetX() + (segment[i + 1].GetX() - segment[i].GetX()) * (yAxisValue - segment[i].GetY()) / (segment[i + 1].GetY() - segment[i].GetY());
					crossPoints.Add(xPoint);
				}
			}
			// An odd count means the last span is still open, and it is closed at the segment's
			// last X.
			if (crossPoints.Count % 2 != 0)
			{
				xPoint = (double)segment[segmentCount - 1].GetX();
				crossPoints.Add(xPoint);
			}

			return (double[])crossPoints.ToArray(typeof(double));
		}
		/// <summary>
		/// For each span from GetCrossingPoints, fills a quad on the baseline. The quad runs from
		/// the span's start X to its end X and is shifted to the ribbon front by (pixelX, pixelY).
		/// It is then pushed back by (stackX, stackY) for its depth.
		/// </summary>
		private void DrawSubColumn(System.Drawing.Graphics g, System.Drawing.Brush brFill, System.Drawing.Pen pen, C1.Win.DorviRo.AffineTransform cm,
			C1.Win.DorviRo.DataPoint[] segment, double yCutValue,
			float pixelX, float pixelY, float stackX, float stackY, bool revers)
		{
			double[] points = this.GetCrossingPoints(segment, yCutValue, revers);

			int count = points.Length / 2;
			System.Drawing.PointF[] pts = (System.Drawing.PointF[])System.Array.CreateInstance(typeof(System.Drawing.PointF), 4);
			C1.Win.DorviRo.DataPoint pdPoint;
			pdPoint = new C1.Win.DorviRo.DataPoint();
			for (int j = 0; j < count; ++j)
			{
				pdPoint.SetX(points[j * 2]);
				pdPoint.SetY(yCutValue);
				// Both baseline ends are clamped to the clip rectangle before the 3D offset is
				// added.
				pts[0] = cm.TransformPoint(pdPoint);
				pts[0].X = ChartGeometry.Clamp(pts[0].X, this.clipLeft, this.clipRight);
				pts[0].Y = ChartGeometry.Clamp(pts[0].Y, this.clipTop, this.clipBottom);
				pdPoint.SetX(points[j * 2 + 1]);
				pdPoint.SetY(yCutValue);
				pts[3] = cm.TransformPoint(pdPoint);
				pts[3].X = ChartGeometry.Clamp(pts[3].X, this.clipLeft, this.clipRight);
				pts[3].Y = ChartGeometry.Clamp(pts[3].Y, this.clipTop, this.clipBottom);
				pts[0].X += pixelX;
				pts[0].Y += pixelY;
				pts[1].X = pts[0].X - stackX;
				pts[1].Y = pts[0].Y - stackY;
				pts[3].X += pixelX;
				pts[3].Y += pixelY;
				pts[2].X = pts[3].X - stackX;
				pts[2].Y = pts[3].Y - stackY;
				g.FillPolygon(brFill, pts);
				if (pen != null)
				{
					g.DrawPolygon(pen, pts);
				}
			}
		}
		#endregion

		/// <summary>
		/// A hit-testing record of one segment: copies of its X and Y values tagged with a series
		/// index and the index passed as pointIndex, which DrawContent fills with the segment's
		/// position.
		/// </summary>
		internal class PlotSeriesData
		{
			public double[] XValues;
			public double[] YValues;
			public int SeriesIndex;
			public int PointIndex;

			/// <summary>
			/// Copies the coordinates into new arrays. With addExtra set, one zeroed slot is
			/// appended for SetLastPoint to fill later.
			/// </summary>
			public void SetPoints(int seriesIndex, int pointIndex, DataPoint[] points, bool addExtra)
			{
				int count = points.Length;
				if (addExtra)
				{
					count++;
				}
				this.SeriesIndex = seriesIndex;
				this.PointIndex = pointIndex;
				XValues = new double[count];
				YValues = new double[count];
				for (int i = 0; i < points.Length; i++)
				{
					XValues[i] = points[i].GetX();
					YValues[i] = points[i].GetY();
				}
				if (addExtra)
				{
					XValues[points.Length] = 0;
					YValues[points.Length] = 0;
				}
			}
			public void SetPoints(int seriesIndex, int pointIndex, System.Drawing.PointF[] points, bool addExtra)
			{
				int count = points.Length;
				if (addExtra)
				{
					count++;
				}
				this.SeriesIndex = seriesIndex;
				this.PointIndex = pointIndex;
				XValues = new double[count];
				YValues = new double[count];
				for (int i = 0; i < points.Length; i++)
				{
					XValues[i] = points[i].X;
					YValues[i] = points[i].Y;
				}
				if (addExtra)
				{
					XValues[points.Length] = 0;
					YValues[points.Length] = 0;
				}
			}
			/// <summary>
			/// Constructors without the flag always add the extra slot.
			/// </summary>
			public PlotSeriesData(int seriesIndex, int pointIndex, DataPoint[] points)
			{
				this.SetPoints(seriesIndex, pointIndex, points, true);
			}
			public PlotSeriesData(int seriesIndex, int pointIndex, System.Drawing.PointF[] points)
			{
				this.SetPoints(seriesIndex, pointIndex, points, true);
			}
			public PlotSeriesData(int seriesIndex, int pointIndex, DataPoint[] points, bool addExtra)
			{
				this.SetPoints(seriesIndex, pointIndex, points, addExtra);
			}
			public PlotSeriesData(int seriesIndex, int pointIndex, System.Drawing.PointF[] points, bool addExtra)
			{
				this.SetPoints(seriesIndex, pointIndex, points, addExtra);
			}
			/// <summary>
			/// Writes over the final slot: the extra one when it was added, otherwise the last real
			/// point. Null or empty arrays are left alone.
			/// </summary>
			public void SetLastPoint(double x, double y)
			{
				if (XValues != null && XValues.Length != 0)
				{
					XValues[XValues.Length - 1] = x;
				}
				if (YValues != null && YValues.Length != 0)
				{
					YValues[YValues.Length - 1] = y;
				}
			}
		}
	}
	#endregion
}
