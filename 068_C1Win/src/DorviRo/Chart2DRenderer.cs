/*
 * Draws one chart group's series as lines, curves, symbols or bubbles, or collects them for a 3D
 * pass. Render is the entry point: it reads axis ranges, builds a point transform and a hit tester
 * stored in the group's plot cache, and then goes through the series list once. In 2D that pass
 * draws each series right away. In 3D it only collects point lists, which a second loop draws as
 * offset polygons. When noFill is set, drawing calls are collected into an effect collection and
 * painted in one step at the end. The helper methods draw polylines whose pen changes at points
 * that have a point style, and turn bubble data values into pixel sizes.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal partial class Chart2DRenderer : SeriesRenderer
	{
		public Chart2DRenderer(ChartLayer layer, ChartGroup group)
			: base(layer, group)
		{
		}
		
		internal Chart2DTypeEnum ChartType
		{
			get { return this.group.ChartType; }
		}
		
		internal bool IsXYPlot
		{
			get { return this.ChartType == Chart2DTypeEnum.XYPlot; }
		}
		
		internal bool IsBubble
		{
			get { return this.ChartType == Chart2DTypeEnum.Bubble; }
		}

		internal bool IsStep
		{
			get { return this.ChartType == Chart2DTypeEnum.Step; }
		}

		/// <summary>
		/// The group's bubble settings are read in _getBubbleSize as percentages of the chart's
		/// shorter side.
		/// </summary>
		internal double BubbleMaximumSize
		{
			get { return this.group.Bubble.MaximumSize; }
		}

		internal double BubbleMinimumSize
		{
			get { return this.group.Bubble.MinimumSize; }
		}

		internal double BubbleSizeDiff
		{
			get { return this.group.Bubble._bubSizeDiff; }
		}

		/// <summary>
		/// Largest third-row value over all non-hole bubble points, set by _calculateBubbleMinMax
		/// and reset to 0 at the start of each call.
		/// </summary>
		private double _maxBubbleSize = 0;

		private double _minBubbleSize = 0;

		/// <summary>
		/// Max minus min of the bubble data; _getBubbleSize divides by it to scale a value into the
		/// range 0 to 1.
		/// </summary>
		private double _bubbleSizeDiff = 0;

		/// <summary>
		/// Maps a bubble data value to a pixel size in four steps: normalise it against the data
		/// range, scale it into the group's size range, treat the result as a percent of the
		/// chart's shorter side, then round. Example: data 10..50, value 30 gives 0.5; a size span
		/// of 20 plus a minimum of 5 gives 15; on a 400x300 chart that is 15 * 3 = 45 pixels.
		/// </summary>
		private int _getBubbleSize(double value)
		{
			value -= _minBubbleSize;

			// When all bubble values are equal the range is zero, so every bubble gets the middle
			// of the size range instead of dividing by zero.
			if (_bubbleSizeDiff < 1e-323)
				value = 0.5;

			else
				value /= _bubbleSizeDiff;

			value *= this.BubbleSizeDiff;
			value += this.BubbleMinimumSize;
			
			Size size = chartCore.Size;
			double a;
			if (size.Width < size.Height)
				a = size.Width;

			else
				a = size.Height;

			value *= a / 100.0;

			return (int)Math.Round(value);
		}

		/// <summary>
		/// Convenience overload for callers that do not need the hole mapping; it passes a
		/// throwaway ref array.
		/// </summary>
		internal static DataPoint[] FilterPoints(DataPoint[] points, ChartDataSeries series)
		{
			int[] holes = null;
			return FilterPoints(points, series, ref holes);
		}

		/// <summary>
		/// Scans every series for the smallest and largest value in row 2 of its value matrix,
		/// ignoring any column in which any row holds a hole value. Returns true only for bubble
		/// charts with at least one complete column; Render then sets up the per-series hit map.
		/// </summary>
		private bool _calculateBubbleMinMax(ChartData chartData)
		{
			bool a = false;

			_maxBubbleSize = 0;
			_minBubbleSize = 0;

			if (!this.IsBubble)
				return a;

			double min = Double.MaxValue;
			double max = Double.MinValue;

			foreach (ChartDataSeries series in chartData.SeriesList)
			{
				double[,] Y = series.GetValueMatrix();

				// Columns are the data points and rows are the value dimensions; row 2 is read as
				// the bubble size, so it needs at least three rows.
				int k, dim0 = Y.GetLength(0), dim1 = Y.GetLength(1);
				for (int i = 0; i < dim1; ++i)
				{
					bool hole = false;
					for (k = 0; k < dim0; ++k)
					{
						if (chartData.IsHole(Y[k, i]))
						{
							hole = true;
							break;
						}
					}

					if (!hole)
					{
						if (Y[2, i] > max)
							max = Y[2, i];

						if (Y[2, i] < min)
							min = Y[2, i];
					}
				}
			}

			// If both sentinels are unchanged, no valid column was found, and the stored min and
			// max stay at 0.
			if (min < Double.MaxValue && max > Double.MinValue)
			{
				_maxBubbleSize = max;
				_minBubbleSize = min;
				_bubbleSizeDiff = _maxBubbleSize - _minBubbleSize;

				a = true;
			}

			return a;
		}

		/// <summary>
		/// Order matters here: the plot cache is cleared first, so a hidden or failed render leaves
		/// no stale hit tester. Functions and trends are drawn once before and once after the
		/// series, and the saved graphics state is restored last.
		/// </summary>
		public override void Render(Graphics g, Rectangle rect)
		{
			group._plotCache = null;

			if (!chartCore.Visible)
				return;

			// Bubble charts are always drawn in 2D, even when the 3D view is on.
			bool is3D = chartCore.view3D.Is3D && !this.IsBubble && group.Use3D;
			GraphicsState graphicsState = g.Save();
			RectangleF clip = (RectangleF)this.GetPlotArea().c(chartCore._rect);
			// The clip is widened by 1.1 pixels on the two sides across the value direction: left
			// and right for horizontal charts, top and bottom otherwise. Strokes lying on those
			// edges stay visible.
			if (this.IsHorizontal)
				clip.Inflate(1.1f, 0.0f);
			else
				clip.Inflate(0.0f, 1.1f);
			
			g.SetClip(clip);

			ChartData chartData = group.ChartData;

			ChartAxis xAxis = this.GetPlotArea().m();
			ChartAxis yAxis;
			// The y axis used for range checks and scaling depends on the group's drawing order.
			if (group.DrawingOrder == DrawingOrderEnum.SeriesOverGrids)
				yAxis = this.GetPlotArea().n();
			else
				yAxis = this.GetPlotArea().f();

			bool xLog = xAxis.Logarithmic;
			bool yLog = yAxis.Logarithmic;
			double minXValue, maxXValue;

			// For logarithmic axes the bounds are converted to log scale, so they can be compared
			// with points mapped to log scale later.
			if (xLog)
			{
				minXValue = xAxis.ToLogScale(xAxis.Minimum);
				maxXValue = xAxis.ToLogScale(xAxis.Maximum);
			}
			else
			{
				minXValue = xAxis.Minimum;
				maxXValue = xAxis.Maximum;
			}

			double minYValue, maxYValue;

			if (yLog)
			{
				minYValue = yAxis.ToLogScale(yAxis.Minimum);
				maxYValue = yAxis.ToLogScale(yAxis.Maximum);
			}
			else
			{
				minYValue = yAxis.Minimum;
				maxYValue = yAxis.Maximum;
			}

			// The hit tester is stored in the group before any drawing, so later hit tests see the
			// points and symbol extents that this pass records.
			PointHitTester hitTester = new PointHitTester(chartCore, group);
			group._plotCache = hitTester;

			double xScale = xAxis.ScaleFactor;
			double yScale = yAxis.ScaleFactor;
			double xOffset = xAxis.PixelOffset;
			double yOffset = yAxis.PixelOffset;
			hitTester.SetAxisTransform(this.IsHorizontal, xScale, yScale, xOffset, yOffset);

			chartData.FunctionsList.a(g, false);

			chartData.TrendsList.a(g, group, false);

			// Per-point styling paths are taken when any point style exists or highlighting is
			// enabled.
			bool hasPointStyles = chartData.PointStylesList.Count > 0 || chartData.HighLight.Enabled;

			// A non-null collection means that paths are collected and painted together at the end
			// instead of being drawn directly.
			EffectCollection visual = noFill ? new EffectCollection() : null;

			int count = chartData.SeriesList.Count;
			if (count > 0)
			{
				PointTransform transform = this.BuildTransform(xScale, yScale, xOffset, yOffset);

				int[][] Y1holes = null;
				// For bubble charts, one slot per series is handed to the hit tester now. The
				// bubble loop fills each slot later with the pixel extent of each symbol, and
				// since the tester holds the same array object it sees those entries.
				if (this._calculateBubbleMinMax(chartData))
				{
					Y1holes = new int[count][];
					Y1holes.Initialize();
					hitTester.SetHitMap(Y1holes);
				}

				PointFilterState stacked = null;
				// One filter state is shared by all series of a stacked group. It accumulates each
				// series' points on top of the previous ones.
				if (group.Stacked && !this.IsBubble)
				{
					stacked = new PointFilterState();
				}

				int gCount = chartData.SeriesList.Count;
				DataPointList[] xyPolyg = null;
				if (is3D)
					xyPolyg = new DataPointList[gCount];

				int cI = -1;
				int j = 0;
				int k = 0;

				// When this returns true, filtered series drop their cached points before
				// redrawing.
				bool allPoints = chartData.UpdateViewState(hitTester);

				foreach (ChartDataSeries series in chartData.SeriesList)
				{
					bool hasDrawSession = false;

					// In 2D a Draw handler that returns true replaces the built-in drawing of that
					// series and also suppresses its PostDraw event.
					if (!is3D && series.HasDraw)
						hasDrawSession = series.InvokeDraw(new DrawSeriesEventArgs(series, g));

					++cI;

					if (series.PointData.Length > 0 && (series.Display == SeriesDisplayEnum.Show || series.Display == SeriesDisplayEnum.ExcludeHoles))
					{
						FitTypeEnum ft = series.FitType;
						// In stacked groups, series with a Beziers fit are not drawn at all.
						if (stacked == null || ft != FitTypeEnum.Beziers)
						{
							Pen pen = null;
							bool pendispose = true;
							// When the series is oversized for the axes, lines are drawn segment
							// by segment with clipping instead of as one polyline.
							bool pointsFiltered = this.IsOversized(xAxis, yAxis, series);
							DrawDataSeriesEventArgs dea = null;
							if (!is3D)
							{
								// The event gets the series bounds, grown by the line thickness.
								// If the series has no bounds, the renderer's whole bounds are
								// used.
								RectangleF seriesBoundsF = this.GetBounds(series);
								if (seriesBoundsF.IsEmpty)
									seriesBoundsF = base.bounds;
								else
									seriesBoundsF.Inflate((float)series.LineStyle.Thickness, (float)series.LineStyle.Thickness);

								dea = new DrawDataSeriesEventArgs(base.groupIndex, cI, seriesBoundsF);

								this.GetChart().OnDrawDataSeries(series, dea);

								// Pen source, in priority order: a brush from the event (the
								// renderer creates and owns that pen); a pen from the event
								// (borrowed, so it is not disposed); the series' point style; the
								// series line style.
								if (dea.Brush != null)
									pen = new Pen(dea.Brush, (float)series.LineStyle.Thickness);
								else if (dea.Pen != null)
								{
									pen = dea.Pen;
									pendispose = false;
								}
								else
								{
									PointStyle ps = chartData.PointStylesList.a(cI);
									if (ps != null)
										pen = ps.LineStyle._createPen();
									else
										pen = series.LineStyle._createPen();
								}
							}

							C1.Win.DorviRoBase.SymbolRenderer sym = null;

							if ((int)series.SymbolStyle.Shape != (int)SymbolShapeEnum.None && !is3D)
							{
								sym = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)(int)series.SymbolStyle.Shape, series.SymbolStyle.Color, series.SymbolStyle.Size, null);
								Color oc1 = series.SymbolStyle.OutlineColor;
								if (!oc1.IsEmpty)
								{
									sym.BorderColor = series.SymbolStyle.OutlineColor;
									sym.BorderWidth = series.SymbolStyle.OutlineWidth;
								}
							}

							DataPoint[] actualPoints = null;

							// Plot filtering applies only to plain 2D XY plots that are not
							// stacked. The series then draws itself with the pen and returns the
							// points to use for symbols.
							if (series.PlotFilterMethod != PlotFilterMethodEnum.None && this.IsXYPlot && !is3D && !group.Stacked)
							{
								if (allPoints)
									series.ClearPointCache();
								actualPoints = series.DrawSeries(g, pen, hitTester);
							}
							else
								actualPoints = series.PointData.j();

							int[] plotMapping = null;

							// Step charts get expanded points plus a map from each expanded index
							// back to the source point, or -1. They are then drawn as straight
							// lines.
							if (this.IsStep)
							{
								actualPoints = FilterPoints(actualPoints, series, ref plotMapping);
								ft = FitTypeEnum.Line;
							}

							// Non-stacked points are mapped to the log axes now. Stacked points
							// are only cleaned of values that are not positive, and are mapped
							// after stacking below.
							if (xLog || yLog)
							{
								if (stacked == null)
									actualPoints = this.MapPointsToAxes(actualPoints, chartData.Hole, xAxis, yAxis);
								else
									actualPoints = this.ReplaceNonPositiveValues(actualPoints, chartData.Hole, xLog, yLog);
							}

							DataPointList xyp = new DataPointList(chartData.Hole, actualPoints);

							xyp.SetSplitOnGaps(series.Display == SeriesDisplayEnum.ExcludeHoles);

							// Index blocks are kept when later steps need each drawn point's
							// original index: bubbles, 3D polygons and point styles.
							xyp.HasIndexBlocks = this.IsBubble || is3D || hasPointStyles;

							// The first block of the series is added to the shared stack. If the
							// stack reports invalid points, a spline fit falls back to straight
							// lines, and the list is rebuilt from the stacked points.
							if (stacked != null)
							{
								bool hh = xyp.GetSplitOnGaps();
								xyp.SetKeepInvalid(!hh);
								xyp.HasFlagBlocks = true;
								xyp.CompactSegments();
								stacked.a(xyp.GetBlock(0), ft == FitTypeEnum.Spline, xyp.GetFlagsAt(0));
								if (stacked.GetHasInvalid())
									ft = FitTypeEnum.Line;

								if (xLog || yLog)
									actualPoints = this.MapPointsToAxes(stacked.GetPoints(), chartData.Hole, xAxis, yAxis);
								else
									actualPoints = stacked.GetPoints();

								xyp = new DataPointList(chartData.Hole, actualPoints);
								xyp.SetSplitOnGaps(hh);
								xyp.HasIndexBlocks = this.IsBubble || is3D || hasPointStyles;
							}

							xyp.CompactSegments();
							
							if (is3D)
								xyPolyg[cI] = xyp;

							// Each block is a run of drawable points. With gap splitting on, holes
							// break the series into several blocks.
							foreach (DataPoint[] points1 in xyp)
							{
								PointF[] screenPoints = null;

								// In 3D, and when a Draw handler has taken over, the 2D drawing is
								// skipped. Stacked points are still added to the hit tester
								// further down.
								if (!is3D && !hasDrawSession)
								{
									screenPoints = transform.b(points1);
									int slen = screenPoints.Length;

									if (slen > 1 && pen != null)
									{
										// A spline needs at least 3 points and a Bezier run at
										// least 4. Shorter runs are drawn as straight lines.
										bool is2 = ft == FitTypeEnum.Spline && slen < 3 ||
													ft == FitTypeEnum.Beziers && slen < 4;

										if (ft == FitTypeEnum.Line || is2 || pointsFiltered)
										{
											if (hasPointStyles)
											{
												int[] pointIndex = xyp.GetIndexesFor(points1);
												PointStyle[] pstyles = null;
												if (plotMapping != null)
													pstyles = chartData.PointStylesList.a(cI, plotMapping[pointIndex[0]], plotMapping[pointIndex[pointIndex.Length - 1]]);
												else
													pstyles = chartData.PointStylesList.a(cI, pointIndex[0], pointIndex[pointIndex.Length - 1]);
												// The plot element passed to the style search is
												// this series' index. It is -1 when the point styles
												// list's apq is zero, which skips the
												// custom-selection pass.
												int pId = chartData.PointStylesList.apq != 0 ? cI : -1;
												if (pointsFiltered)
													drawXY_VectorPF(g, pen, transform, pId, points1, pointIndex, pstyles, plotMapping);
												else if (pstyles != null)
													drawXY_VectorPS(g, pen, pId, screenPoints, pointIndex, pstyles, plotMapping);
												else if (visual != null)
													visual.Add(new CurvePathBuilder(pen.Color, screenPoints, symbolEffects.f((float)series.LineStyle.Thickness), ft, clip));	
												else
													this.DrawPolyline(g, pen, screenPoints);
											}
											else if (pointsFiltered)
												drawXY_VectorPF(g, pen, transform, points1);
											else if (visual != null)
												visual.Add(new CurvePathBuilder(pen.Color, screenPoints, symbolEffects.f((float)series.LineStyle.Thickness), ft, clip));
											else
												this.DrawPolyline(g, pen, screenPoints);
										}
										else if (ft == FitTypeEnum.Spline)
										{
											if (visual != null)
												visual.Add(new CurvePathBuilder(pen.Color, screenPoints, symbolEffects.f((float)series.LineStyle.Thickness), ft, clip));
											else
												this.DrawCurve(g, pen, screenPoints);
										}
										else if (ft == FitTypeEnum.Beziers)
										{

											int nPoints = screenPoints.Length;
											// GDI+ DrawBeziers needs 4 + 3k points, so nB is built
											// in that form. The nL leftover points are drawn as
											// straight lines.
											int nB = base.ToPixelSize(nPoints - 4, 3) * 3 + 4, nL = nPoints - nB;

											if (nB > 0)
											{
												PointF[] nPoint1 = new PointF[nB];
												j = 0;
												for (; j < nB; ++j)
													nPoint1[j] = screenPoints[j];

												if (visual != null)
													visual.Add(new CurvePathBuilder(pen.Color, nPoint1, symbolEffects.f((float)series.LineStyle.Thickness), ft, clip));
												else
													g.DrawBeziers(pen, nPoint1);

												if (nL > 0)
												{
													nPoint1 = new PointF[nL + 1];
													k = 0;
													// The line part starts at the last Bezier point,
													// index nB - 1, so the two parts join. This is why
													// the array has nL + 1 slots.
													for (j = nB - 1; j < nPoints; ++j)
													{
														nPoint1[k] = screenPoints[j];
														++k;
													}
													
													if (visual != null)
														visual.Add(new CurvePathBuilder(pen.Color, nPoint1, symbolEffects.f((float)series.LineStyle.Thickness), FitTypeEnum.Line, clip));
													else
														g.DrawLines(pen, nPoint1);
												}
											}
										}
									}

									j = 0;

									if (sym != null)
									{
										// Bubble symbols are sized one by one from the Y1 value of
										// the point, using the original point index rather than
										// the position in the block.
										if (this.IsBubble)
										{
											int[] pointIndex = xyp.GetIndexesFor(points1);

											double[] Y1 = null;
											if (series.Y1.Length > 0)
												Y1 = (double[])series.Y1.CopyDataOut(typeof(double));
											if (Y1 != null)
											{
												int[] ia1 = null;
												if (Y1holes != null && Y1holes[cI] != null)
												{
													ia1 = Y1holes[cI];
												}
												else
												{
													ia1 = new int[Y1.Length];
													ia1.Initialize();
												}

												k = 0;
												foreach (PointF pt in screenPoints)
												{
													j = pointIndex[k];
													++k;

													// Points whose index is beyond the Y1 data, or whose
													// Y1 value is a hole, get no bubble.
													if (j < Y1.Length && !series.IsHole(Y1[j]))
													{
														PointStyle ps = null;
														if (hasPointStyles)
															ps = chartData.PointStylesList.a(cI, j);
														if (ps != null && (int)ps.SymbolStyle.Shape != (int)SymbolShapeEnum.None)
														{
															C1.Win.DorviRoBase.SymbolRenderer sym1 = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)(int)ps.SymbolStyle.Shape, ps.SymbolStyle.Color, ps.SymbolStyle.Size, null);
															Color oc1 = ps.SymbolStyle.OutlineColor;
															if (!oc1.IsEmpty)
															{
																sym1.BorderColor = ps.SymbolStyle.OutlineColor;
																sym1.BorderWidth = ps.SymbolStyle.OutlineWidth;
															}
															sym1.Size = this._getBubbleSize(Y1[j]);
															if (visual != null)
																visual.Add(new SymbolPathBuilder(sym1.Color, pt, ps.SymbolStyle.Shape, sym1.Size));
															else
																sym1.Draw(g, pt);
															// The symbol's drawn extent is stored under the
															// point index for the hit map. A symbol created for
															// a point style is released right away.
															ia1[j] = sym1.Extent;
															sym1.ReleaseResources();
														}
														else
														{
															sym.Size = this._getBubbleSize(Y1[j]);
															if (visual != null)
																visual.Add(new SymbolPathBuilder(sym.Color, pt, series.SymbolStyle.Shape, sym.Size));
															else
																sym.Draw(g, pt);
															ia1[j] = sym.Extent;
														}
													}
												}

												if (Y1holes != null)
													Y1holes[cI] = ia1;
											}
										}
										else
										{
											int length1 = screenPoints.Length;
											bool[] points2 = null;
											bool step2 = this.IsStep;
											if (stacked != null)
												points2 = stacked.GetVisibilityFlags();
											int[] pointIndex = hasPointStyles ? xyp.GetIndexesFor(points1) : null;

											// Symbols are clipped to the exact plot rectangle, not
											// to the widened line clip. The widened clip is
											// restored after the loop.
											g.SetClip(((C1.Win.DorviRoBase.baseChartRect)this.GetPlotArea())._rect);
											j = 0;
											for (; j < length1; ++j)
											{
												bool draw = true;
												// In step charts only even expanded positions are
												// drawn, so corner points get no symbol. In stacked
												// groups, the stack's visibility flags override this
												// choice.
												if (step2 && ((j & 1) != 0))
													draw = false;
												if (points2 != null)
													draw = points2[j];

												// Symbols whose values fall outside the axis bounds
												// computed above are skipped.
												if (!(draw && points1[j].j() >= minXValue && points1[j].j() <= maxXValue && points1[j].i() >= minYValue && points1[j].i() <= maxYValue))
													continue;

												PointStyle ps = null;
												if (hasPointStyles)
												{
													if (step2)
													{
														// Without a step mapping, step position n uses the
														// style of source point n / 2. For example, position
														// 6 uses point 3. With a mapping, the mapped index
														// is used, and -1 means no style.
														int pIndex = pointIndex[j] >> 1;
														if (plotMapping != null)
															pIndex = plotMapping[pointIndex[j]];
														if (pIndex != -1)
															ps = chartData.PointStylesList.a(cI, pIndex);
													}

													else
														ps = chartData.PointStylesList.a(cI, pointIndex[j]);
												}

												if (ps != null)
												{
													if (visual != null)
														visual.Add(new SymbolPathBuilder(ps.SymbolStyle.Color, screenPoints[j], ps.SymbolStyle.Shape, symbolEffects.f((float)ps.SymbolStyle.Size)));
													else
														ps.Draw(g, screenPoints[j]);
												}
												else
												{
													if (visual != null)
														visual.Add(new SymbolPathBuilder(sym.Color, screenPoints[j], series.SymbolStyle.Shape, symbolEffects.f((float)sym.Size)));
													else
														sym.Draw(g, screenPoints[j]);
												}
											}
											g.SetClip(clip);
										}
									}
								}

								// Stacked points are added to the hit tester only where the
								// stack's visibility flag is set.
								if (stacked != null)
								{
									int yy = points1.Length;
									bool[] check = stacked.GetVisibilityFlags();
									j = 0;
									for (; j < yy; ++j)
									{
										if (check[j])
											hitTester.AddPendingPoint(cI, points1[j]);
									}
								}
							}

							if (sym != null)
							{
								sym.ReleaseResources();
								sym = null;
							}

							// A pen borrowed from the DrawDataSeries event is left to its owner.
							// Pens created here are disposed.
							if (pen != null && pendispose)
								pen.Dispose();

							if (dea != null)
								dea.DisposeOwned();
						}
					}

					if (!is3D && !hasDrawSession && series.HasPostDraw)
						series.InvokePostDraw(new PostDrawSeriesEventArgs(series, g));
				}

				// The second 3D pass draws the point lists kept from the first loop as polygons,
				// with each visible series pushed back by one depth step.
				if (is3D)
				{
					int order = chartCore.plot3DCount;
					int ngrps = chartCore.view3D.Num3DGroups;
					int ngrpSers = 0;
					float zstep = 0.0f;
					float xstep = 0.0f;
					float zlen = 0.0f;
					float xlen = 0.0f;
					Pen hlPen = null;
					SolidBrush hlBr = null;
					int ntotv = 0;

					this.SetBoundsFromPoints(minXValue, minYValue, maxXValue, maxYValue, transform);

					foreach (ChartDataSeries series in chartData.SeriesList)
					{
						if (series.Display != SeriesDisplayEnum.Exclude)
						{
							++ngrpSers;
							ntotv += series.Length;
						}
					}

					if (hitTester.aek == null)
						hitTester.aek = new ChartElementList(ntotv);

					// The 3D depth is shared out evenly over the series that are not excluded.
					// Example: DeltaXG 30, three series, four groups and order 3 give zstep 10 and
					// zlen 30, so the offsets are 30, 20 and 10.
					zstep = chartCore.view3D.DeltaXG / ngrpSers;
					xstep = chartCore.view3D.DeltaYG / ngrpSers;
					zlen = chartCore.view3D.DeltaXG * (ngrps - order);
					xlen = chartCore.view3D.DeltaYG * (ngrps - order);

					if (this.OutlineFollowsFill)
						hlPen = new Pen(this.ForeColor);
					else
						hlPen = new Pen(Color.Empty);

					hlBr = new SolidBrush(Color.Empty);

					// When the view lies beyond the origin, each series' blocks are reversed, and
					// DrawSeriesPolygons is told about it.
					bool desc = this.IsBeyondOrigin(-zstep, -xstep);

					int i3 = -1;
					for (int i = 0; i < gCount; ++i)
					{
						int ii = i;
						// Stacked groups draw the last series first.
						if (group.Stacked)
							ii = gCount - 1 - i;
						ChartDataSeries series = chartData.SeriesList[ii];
						// A Draw handler that returns true skips this series in the 3D pass,
						// including its PostDraw event.
						if (series.HasDraw && series.InvokeDraw(new DrawSeriesEventArgs(series, g)))
							continue;

						if (series.Display != SeriesDisplayEnum.Exclude)
							++i3;

						if (xyPolyg[ii] != null)
						{
							Brush baseBrush = null;
							hlBr.Color = series.LineStyle.Color;

							DrawDataSeriesEventArgs dea = new DrawDataSeriesEventArgs(base.groupIndex, ii, base.bounds);

							this.GetChart().OnDrawDataSeries(series, dea);

							if (dea.Brush != null)
								baseBrush = dea.Brush;
							else
							{
								PointStyle ps = chartData.PointStylesList.a(ii);
								if (ps != null)
									hlBr.Color = ps.LineStyle.Color;
								baseBrush = hlBr;
							}

							if (!this.OutlineFollowsFill)
								hlPen.Color = series.LineStyle.Color;

							if (desc)
								xyPolyg[ii].Reverse();

							foreach (DataPoint[] tt in xyPolyg[ii])
							{
								PointF[] currPoints = transform.b(tt);
								int[] indices = xyPolyg[ii].GetIndexesFor(tt);

								// Polygons and their series index and point indexes are added to
								// the hit tester's element list, which is used for hit testing and
								// for the collected fills below.
								this.DrawSeriesPolygons(g, baseBrush, hlPen, currPoints, zlen - zstep * i3, xlen - xstep * i3, -zstep, -xstep, desc, ii, indices, hitTester.aek, false);
							}
							dea.DisposeOwned();
						}

						if (series.HasPostDraw)
							series.InvokePostDraw(new PostDrawSeriesEventArgs(series, g));
					}

					// With collected painting, each polygon is filled again with the alpha color
					// of the series found through the element's anchorX.
					if (visual != null)
					{
						foreach (PolygonElement ss in hitTester.aek)
						{
							Color c = chartData.SeriesList[ss.anchorX].FillStyle.AlphaColor1;
							visual.Add(new ColoredPathEffect(c, ss.GetPath()));
						}
					}

					if (hlPen != null)
						hlPen.Dispose();
					if (hlBr != null)
						hlBr.Dispose();

					// The element list is reversed after drawing.
					hitTester.aek.Reverse();
				}
				transform.a();
			}
			
			// 3D collected paths are painted with extra settings and flags; 2D ones are painted
			// with the defaults.
			if (visual != null)
			{
				if (is3D)
					symbolEffects.a(g, visual, symbolEffects.w(), PaintFlags.b);
				else
					symbolEffects.a(g, visual);
				visual.Dispose();
			}

			chartData.TrendsList.a(g, group, true);
			chartData.FunctionsList.a(g, true);
			g.Restore(graphicsState);
		}

		/// <summary>
		/// Linear search for the first style whose PointIndex equals the index. Returns -1 if there
		/// is none.
		/// </summary>
		private int _findPointStyle(int index, PointStyle[] pstyle)
		{
			for (int k = 0; k < pstyle.Length; ++k)
			{
				if (pstyle[k].PointIndex == index)
					return k;
			}
			return -1;
		}

		/// <summary>
		/// Two passes. When PlotElement is not negative, the first wired custom style that has a
		/// visible line pattern and selects this element and index wins. Otherwise, the first style
		/// whose PointIndex matches wins. Returns -1 for null or empty arrays or when nothing
		/// matches.
		/// </summary>
		private int _findPointStyle(int PlotElement, int index, PointStyle[] pstyle)
		{
			int pI = 0;
			if (pstyle == null || pstyle.Length == 0)
				return -1;

			if (PlotElement >= 0)
			{
				pI = 0;
				for (; pI < pstyle.Length; ++pI)
				{
					if (pstyle[pI].Selection == PointStyleSelectionEnum.Custom &&
						pstyle[pI].LineStyle.Pattern != LinePatternEnum.None &&
						pstyle[pI]._iswired && pstyle[pI].SelectAt(PlotElement, index))
						return pI;
				}
			}

			pI = 0;
			for (; pI < pstyle.Length; ++pI)
			{
				if (pstyle[pI].PointIndex == index)
					return pI;
			}

			return -1;
		}

		/// <summary>
		/// Draws a polyline in runs. At each point that has a style, the run drawn so far is
		/// flushed, and the pen switches to that style's line settings for the points that follow.
		/// The pen is changed in place.
		/// </summary>
		private void drawXY_VectorPS(Graphics Ag, Pen pen, int ProposedPlotElement, PointF[] points, int[] pointIndex, PointStyle[] pstyle, int[] plotmapping)
		{
			if (null != pstyle) 
			{
				ArrayList dV = new ArrayList();

				for (int jV = 0; jV < points.Length; ++jV) 
				{
					dV.Add(points[jV]);

					int LPointStyleIndex = -1;

					// For step charts without a mapping, no style is looked up, so the whole block
					// keeps the current pen.
					if (this.IsStep)
					{
						if (null != plotmapping) 
						{
							int aS = plotmapping[pointIndex[jV]];
							if (-1 != aS)
								LPointStyleIndex = this._findPointStyle(ProposedPlotElement, aS, pstyle);
						}
					} 
					else
						LPointStyleIndex = this._findPointStyle(ProposedPlotElement, pointIndex[jV], pstyle);

					if (-1 != LPointStyleIndex) 
					{
						// A custom style whose line already matches the pen does not split the
						// run.
						if (pstyle[LPointStyleIndex].Selection == PointStyleSelectionEnum.Custom) 
						{
							PointStyle LPointStyle = pstyle[LPointStyleIndex];
							if (pen.Color == LPointStyle.LineStyle.Color 
								&& (pen.Width == LPointStyle.LineStyle.Thickness
								&& pen.DashStyle == (DashStyle)LPointStyle.LineStyle.Pattern)) 
								continue;
						}

						// The point stays in the new run as its first point, so the next run
						// starts where the last one ended.
						if (dV.Count > 1) 
						{
							PointF[] cB = (PointF[])dV.ToArray(typeof(PointF));
							this.DrawPolyline(Ag, pen, cB);
							dV.Clear();
							dV.Add(points[jV]);
						}

						pen.Color = pstyle[LPointStyleIndex].LineStyle.Color;
						pen.Width = (float)pstyle[LPointStyleIndex].LineStyle.Thickness;
						pen.DashStyle = (DashStyle)pstyle[LPointStyleIndex].LineStyle.Pattern;
					}
				}

				if (dV.Count > 1) 
				{
					PointF[] points1 = (PointF[])dV.ToArray(typeof(PointF));
					this.DrawPolyline(Ag, pen, points1);
				}
			} 
			else 
				this.DrawPolyline(Ag, pen, points);
		}

		/// <summary>
		/// Transforms the points, clips them to the chart rectangle, and draws the result as
		/// separate line segments.
		/// </summary>
		private void drawXY_VectorPF(Graphics Ag, Pen pen, PointTransform cache, DataPoint[] points)
		{
			DataPoint[] points1 = cache.a(points);
			PointF[] points2 = base.ClipDataPoints((RectangleF)chartCore._rect, points1);
			if (points2 != null) 
			{
				int i3 = points2.Length;
				int i = 0;
				// The clipped result holds segment end points in pairs, so it is read two at a
				// time.
				for (; i < i3; i += 2) 
					Ag.DrawLine(pen, points2[i], points2[i + 1]);
            }
		}

		/// <summary>
		/// Draws segment by segment. Each segment takes the style of its first point, if that point
		/// has one, and keeps the last style set otherwise. Each segment is passed to a
		/// ChartPainter call that can change its coordinates through ref; segments for which that
		/// call returns false are not drawn.
		/// </summary>
		private void drawXY_VectorPF(Graphics Ag, Pen pen, PointTransform cache, int ProposedPlotElement, DataPoint[] points, int[] pointIndex, PointStyle[] pstyle, int[] plotmapping)
		{
			// With fewer than two points there is no segment to draw.
			if (points.Length <= 1)
				return;
			
			if (null == pstyle) 
			{
				this.drawXY_VectorPF(Ag, pen, cache, points);
				return;
			}

			DataPoint[] points1 = cache.a(points);
			Rectangle rect = chartCore._rect;

			int i = 0;
			for (; i < points1.Length - 1; ++i) 
			{
				int LPointStyleIndex = -1;
				if (null != plotmapping) 
				{
					int aS = plotmapping[pointIndex[i]];
					if (-1 != aS)
						LPointStyleIndex = this._findPointStyle(ProposedPlotElement, aS, pstyle);
				} 
				else 
					LPointStyleIndex = this._findPointStyle(ProposedPlotElement, pointIndex[i], pstyle);
					
				if (-1 != LPointStyleIndex) 
				{
					pen.Color = pstyle[LPointStyleIndex].LineStyle.Color;
					pen.Width = (float)pstyle[LPointStyleIndex].LineStyle.Thickness;
					pen.DashStyle = (DashStyle)pstyle[LPointStyleIndex].LineStyle.Pattern;
				}

				DataPoint point1 = points1[i];
				DataPoint point2 = points1[i + 1];
				double x1 = point1.j();
				double y1 = point1.i();
				double x2 = point2.j();
				double y2 = point2.i();

				// Coordinates are passed by ref, so the drawn line uses any values the call writes
				// back.
				if (!C1.Win.DorviRoBase.ChartPainter.a((RectangleF)rect, ref x1, ref y1, ref x2, ref y2))
				{
					continue;
				}

				Ag.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
			}
		}
	}
}
