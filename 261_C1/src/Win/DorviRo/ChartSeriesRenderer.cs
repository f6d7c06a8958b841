/*
 * Renders the series of a circular (polar) chart group, where each point's X is an angle and its Y
 * is a radius. Points are converted to Cartesian units, mapped to pixels by a bar transform, and
 * drawn inside an elliptical clip as lines, splines or Beziers plus symbols. A PolarChartHitTester
 * is stored on the group as its plot cache during drawing. In stacked groups, one accumulator is
 * shared across the series. When usesEngine is set, paths and markers are collected and painted
 * together after the last series.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.DorviRoBase;
using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[System.ComponentModel.TypeConverter(typeof(dorviRoTypeConverter))]
	internal class ChartSeriesRenderer : SeriesRenderer
	{
		
		public ChartSeriesRenderer( ChartControl chart, ChartGroup cg ) : base(chart, cg) {}

		/// <summary>
		/// Chart type of the owning group, read from chartGroup on each access.
		/// </summary>
		internal Chart2DTypeEnum ChartKind
		{
			get
			{
				return chartGroup.ChartType;
			}
		}

		/// <summary>
		/// Alarm zones use the base class's radar variant, matching the circular plot drawn here.
		/// </summary>
		public override void DrawAlarmZones( Graphics g, System.Drawing.Rectangle rect )
		{
			base.DrawRadarAlarmZones( g, rect );
		}

		public override void DrawContent( Graphics g, System.Drawing.Rectangle rect ) 
		{
			// Cleared first so that a hidden item, or an X axis without a circular group, leaves
			// no hit tester from an earlier paint.
			this.chartGroup._plotCache = null;

			if(this.chartItem.Visible)
			{
				Axis2 _axis1 = this.GetPlotContext().GetAxisX();
				Axis2 _axis2 = this.GetPlotContext().GetAxisY();

				// Without a circular group there is no polar plot; this return comes before the
				// graphics state is saved, so nothing needs restoring.
				if(_axis1.GetCircularGroup() == null)
				{
					return;
				}

				GraphicsState saveG = g.Save();

				ChartData _chartData = chartGroup.ChartData;
				// Per-point styles or highlighting require point indices to be tracked, and they
				// also turn on symbol drawing for every series.
				bool showPoints = _chartData.PointStylesList.Count > 0 || _chartData.HighLight.Enabled;

				// do clip
				GraphicsPath gp = new GraphicsPath();
				gp.AddEllipse(_axis1.GetPlotRect());
				g.SetClip(gp);
				gp.Dispose();
				gp = null;

				// The hit tester is set on the group before any series is drawn; stacked groups
				// add their visible stacked points to it below.
				PolarChartHitTester hitTester = new PolarChartHitTester(chartItem, chartGroup);
				this.chartGroup._plotCache = hitTester;

				if(_chartData.SeriesList.Count > 0 )
				{
					double xScale = _axis1.GetPixelsPerUnit();
					double yScale = _axis2.GetPixelsPerUnit();
					double xOffset = _axis1.GetPixelOffset();
					double yOffset = _axis2.GetPixelOffset();

					BarTransform transform = CreateTransform(xScale, 
						yScale, xOffset, yOffset, false );

					// Shared by the whole series loop, so each series' segment goes into the same
					// accumulator and is redrawn from its stacked result.
					StackedPoints stacked = null;
					if(chartGroup.Stacked)
					{
						stacked = new StackedPoints();
					}

					// Starts at -1 and is incremented only for series not consumed by an OnDraw
					// handler, so handled series do not take a style or event index.
					int seriesIndex = -1;
					double yMax = _axis2.Max;
					double yMin = _axis2.Min;
					bool xReversed = _axis1.Reversed;
					bool yReversed = _axis2.Reversed;
					// Non-null only when usesEngine is set; it then collects paths and markers for
					// one painterEngine.Draw call after the loop instead of drawing them at once.
					VisualEffectList showPutOnCircleVisualEffect = usesEngine ? new VisualEffectList() : null;

					foreach(ChartDataSeries series in _chartData.SeriesList)
					{
						//*EventHander: DrawEventArgs
						if (!(series.HasDraw && series.OnDraw(new DrawSeriesEventArgs(series,g))))
						{
							seriesIndex++;
							//plot points
							if(series.PointData.Length > 0)
							{
								// Series with other Display values draw nothing here but still
								// raise their post-draw event.
								if(series.Display == SeriesDisplayEnum.Normal || 
									series.Display == SeriesDisplayEnum.ExcludeHoles)
								{
									//Line cached stuff

									Pen pen = null;
									// True when this method created the pen and must dispose it; a
									// pen supplied by an event handler is left undisposed.
									bool isDownPen = true;

									FitTypeEnum fit = series.FitType;

									//*EventHander: new DrawDataSeriesEventArgs per each series
									DrawDataSeriesEventArgs args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, this.bounds);
									this.GetChart().OnDrawDataSeries(series, args);

									// Choice order: a handler-supplied brush, then a
									// handler-supplied pen, then the series' point style line,
									// then the series' own line style.
									if(args.Brush != null)
										pen = new Pen(args.Brush, (float)series.LineStyle.Thickness);
									else if(args.Pen != null)
									{
										pen = args.Pen;
										isDownPen = false;
									}
									else
									{
										// get pen from point style
										PointStyle ptStyle = _chartData.PointStylesList.GetStyle(seriesIndex);
										// if point style is not null, set pen of the point style
										// other wise, pen of the series.
										if(ptStyle != null)
											pen = ptStyle.LineStyle._createPen();
										else
											pen = series.LineStyle._createPen();
									}

									//Symbol cached stuff
									SymbolRenderer symbol = null;
									if(series.SymbolStyle.Shape != SymbolEnum.None)
									{
										symbol = new SymbolRenderer(
											(SymbolShape)series.SymbolStyle.Shape,
											series.SymbolStyle.Color,
											series.SymbolStyle.Size,
											null);
										// An empty outline color leaves the renderer's default
										// outline unchanged.
										Color outlineColor = series.SymbolStyle.OutlineColor;
										if(!outlineColor.IsEmpty)
										{
											symbol.SetOutlineColor( series.SymbolStyle.OutlineColor );
											symbol.SetOutlineWidth( series.SymbolStyle.OutlineWidth );
										}
									}

									// Built from a copy of the point data, with the chart's hole
									// value and the series' ExcludeHoles display setting.
									SeriesPointSet pointSet = new SeriesPointSet(_chartData.Hole, series.PointData.ToArray());
									pointSet.SetExcludeHoles(series.Display == SeriesDisplayEnum.ExcludeHoles);
									pointSet.SetTrackIndices(showPoints);
									// In stacked mode, the raw points are first prepared as a
									// single segment with holes kept and added to the accumulator.
									// A new point set is then built from the stacked points,
									// reusing the first set's exclude-holes setting.
									if(stacked != null)
									{
										pointSet.SetKeepHoles(true);
										pointSet.SetSingleSegment(true);
										pointSet.Prepare();
										bool excludeHoles = pointSet.GetExcludeHoles();
										stacked.Add(pointSet.GetSegment(0), false, pointSet.GetSegmentIndices(0));
										pointSet = new SeriesPointSet(_chartData.Hole, stacked.GetPoints());
										pointSet.SetExcludeHoles(excludeHoles);
										pointSet.SetTrackIndices(showPoints);
									}
									pointSet.Prepare();

									// Each iteration handles one segment produced by the prepared
									// point set.
									foreach(PlotPoint[] points in pointSet)
									{
										int np = points.Length;
										if(stacked != null)
										{
											bool[] stackVisible = stacked.GetVisibility();
											for(int i = 0; i < np; i++)
											{
												if(stackVisible[i])
												{
													hitTester.AddExtraPoint(seriesIndex, points[i]);
												}
											}
										}
										bool[] clipped = (bool[])
											Array.CreateInstance(typeof(bool), np);
										clipped.Initialize();
										// Points are converted in place: the angle is X plus the
										// axis start angle, and the radius is measured from Min,
										// or from Max when Y is reversed. With Min 0, Max 10 and Y
										// 4, the radius is 4, or 6 if reversed.
										for(int i = 0; i < np; i++)
										{
											// Transform.
											double tx = points[i].X + _axis1.GetStartAngle();
											double ty;
											if(yReversed)
											{
												ty = yMax - points[i].Y;
											}
											else
											{
												ty = points[i].Y - yMin;
											}
											tx = this.chartGroup.Polar.AngleToCartesian(tx);

											// A point outside Min..Max is clipped; with Min 0,
											// a point of -5 is.
											clipped[i] = points[i].Y > yMax 
												|| points[i].Y < yMin;

											// The sine is negated because screen Y grows downward;
											// a reversed X axis flips it back, which mirrors the
											// direction the angle runs.
											points[i].X = ty * Math.Cos(tx);
											points[i].Y = -(ty * Math.Sin(tx));
											if(xReversed)
											{
												points[i].Y = -points[i].Y;
											}
										}

										// Maps Cartesian units to pixel positions. Clipped points
										// keep their positions and are skipped only for symbols,
										// so lines still reach them and rely on the ellipse clip.
										PointF[] lpoints = transform.ApplyInverse( points );
										int plens = points.Length;

										// plot line
										if(plens > 1  && pen != null)
										{
											GraphicsPath gpath = new GraphicsPath() ;
											// Splines need at least 3 points and Beziers at least
											// 4; shorter segments fall back to straight lines.
											bool passToLine = (fit == FitTypeEnum.Spline && plens < 3) ||
												(fit == FitTypeEnum.Beziers && plens < 4);

											if(fit == FitTypeEnum.Line || passToLine)
											{
												gpath.AddLines(lpoints);
											}
											else if (fit == FitTypeEnum.Spline)
											{
												gpath.AddCurve(lpoints);
											}
											else if (fit == FitTypeEnum.Beziers)
											{
												int	xPtsLength = lpoints.Length;
												// AddBeziers needs a point count of the form 4 + 3k,
												// so only that many leading points form the curve,
												// and any points after them are a loose end.
												int plumpClosePoints = CyclesOfN(xPtsLength - 4, 3) * 3 + 4;
												int looseEndPoints = xPtsLength - plumpClosePoints;

												// at lease 1 plump cycle (4XPoints needed)
												if(plumpClosePoints > 0)
												{
													PointF[] mhpf = new PointF[plumpClosePoints];
													for(int ppc=0; ppc<plumpClosePoints; ppc++)
													{
														mhpf[ppc] = lpoints[ppc];
													}
													gpath.AddBeziers( mhpf );

													// 1 loose end (2 points for line) needed to complete
													// the beziers fit
													if(looseEndPoints > 0)
													{
														// The Bezier part is drawn immediately, and a fresh
														// path is started for the loose end.
														g.DrawPath( pen, gpath );
														gpath.Dispose();
														gpath = new GraphicsPath();
														// The loose end starts at the last Bezier point so
														// its lines join the curve; with 6 points and 4
														// used, it takes indices 3 to 5, three points.
														mhpf = new PointF[looseEndPoints + 1];
														int sub = 0;
														for(int ppl=plumpClosePoints - 1; 
															ppl<xPtsLength; ppl++)
														{
															mhpf[sub] = lpoints[ppl];
															sub++;
														}
														gpath.AddLines( mhpf );
													}
												}
											}

											if(showPutOnCircleVisualEffect != null)
											{
												// The path is handed to the effect item and not
												// disposed here; the pen width is scaled for the
												// painter engine, and the current clip is passed
												// along.
												PathEffectItem gb = new PathEffectItem(pen.Color, gpath, painterEngine.ScaleWidth(pen.Width), g.Clip);
												gb.IsStraight = fit == FitTypeEnum.Line || lpoints.Length < 4;
												showPutOnCircleVisualEffect.Add(gb);
											}
											else   // if no effect assigned, originally drawn
											{
												g.DrawPath( pen, gpath );
												gpath.Dispose();
											}
										}

										// plot symbol or point style
										if(symbol != null || showPoints)
										{
											// Symbols are clipped to the chart item's rectangle
											// instead of the ellipse, so markers at the rim are
											// not cut off; the previous clip is restored and
											// disposed afterward.
											Region oldClip = g.Clip;

											g.SetClip(this.chartItem._rect);
											bool[] ps = null;
											if(stacked != null)
												ps = stacked.GetVisibility();
											int[] visiblePoints = showPoints ? 
												pointSet.GetIndices(points) : null;

											for(int i = 0; i < np; i++)
											{
												// Stacked groups skip points the accumulator marks
												// invisible, and points outside Min..Max are skipped
												// too.
												if(ps == null || ps[i])
												{
													if(!clipped[i])
													{
														// The style is looked up by the series' position in
														// SeriesList and the point's original index, which
														// can differ from seriesIndex when OnDraw handlers
														// consume series.
														PointStyle pptstyle = visiblePoints == null?null:
															_chartData.PointStylesList.GetStyle(
															_chartData.SeriesList.IndexOf(series), 
															visiblePoints[i]);

														if(pptstyle != null)
														{
															if(showPutOnCircleVisualEffect != null)
															{
																showPutOnCircleVisualEffect.Add(new MarkerEffectItem(pptstyle.SymbolStyle.Color, lpoints[i], pptstyle.SymbolStyle.Shape, painterEngine.ScaleWidth(pptstyle.SymbolStyle.Size)));
															}
															else
															{
																pptstyle.DrawSymbol(g, lpoints[i]);
															}
														}
														else if(symbol != null)
														{
															if(showPutOnCircleVisualEffect != null)
															{
																showPutOnCircleVisualEffect.Add(new MarkerEffectItem(symbol.Color, lpoints[i], series.SymbolStyle.Shape, painterEngine.ScaleWidth((float)symbol.Diameter)));
															}
															else
															{
																symbol.Render(g, lpoints[i]);
															}
														}
													}
												}

											}
											g.SetClip(oldClip, CombineMode.Replace);
											oldClip.Dispose();
										}
									}

									if(symbol != null)
									{
										symbol.Dispose();
										symbol = null;
									}
									// Only pens created by this method are disposed.
									if(pen != null && isDownPen)
									{
										pen.Dispose();
									}
									args.Clear();
								}
							}
							// Raised for every series not consumed by OnDraw, even one with no
							// points or a Display value that draws nothing.
							if(series.HasPostDraw)
								series.OnPostDraw(new PostDrawSeriesEventArgs(series,g));
						}
					}

					// if have show put on circle visual effect
					// need finish the visual effect
					if(showPutOnCircleVisualEffect != null)
					{
						// All collected effect items are painted in one pass after every series,
						// then released.
						painterEngine.Draw(g, showPutOnCircleVisualEffect);
						showPutOnCircleVisualEffect.Dispose();
					}
					transform.Dispose();
				}
				// Restores the clip and other state saved before the ellipse clip was set.
				g.Restore(saveG);
			}
		}		
    }
}
