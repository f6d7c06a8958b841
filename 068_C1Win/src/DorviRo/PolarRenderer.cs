/*
 * Draws polar and radar-style series and the alarm zones of a circular axis. Render clips to the
 * circular bounds of the angular axis. It turns each series' (angle, radius) points into X/Y
 * coordinates and then into pixels, and draws them as lines, splines or Bézier curves with
 * optional symbols. When the group is stacked, a PointFilterState carries heights from each series
 * to the next, so series order matters. Points kept for hit testing go into a PolarSeries stored
 * as the group's plot cache. RenderAlarmZones fills each visible zone as an annular sector between
 * two radii and two angles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[ TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter)) ]
	internal class PolarRenderer : SeriesRenderer
	{
		public PolarRenderer(ChartLayer plot, ChartGroup rootChartGroup) : base(plot, rootChartGroup)
		{
		}
		/// <summary>
		/// Exposes the chart type of the rendered group.
		/// </summary>
		internal Chart2DTypeEnum ChartType
		{
			get { return this.group.ChartType; }
		}

		///////////////////////////////////////////////////////////////////////////
		public override void RenderAlarmZones(Graphics graphics, Rectangle clip)
		{
			// alarms 
			ChartAxis axisY = this.GetPlotArea().GetAxisX();
			// The angle comes from the axis returned by GetAxisX and the radius from the one
			// returned by GetAxisY. Zones are drawn only when the angular axis is polar.
			if (!axisY.IsPolar)
				return;

			AlarmZonesCollection al = chartCore.GetAlarmZones();
			int al_count = al.Count;
			if(al_count <= 0)
				return;

			ChartAxis axisX = this.GetPlotArea().GetAxisY();
			double minB = axisX.Minimum;
			double maxB = axisX.Maximum;
			double minAng = axisY.Minimum;
			double maxAng = axisY.Maximum;
			int dir;
			// GDI+ arcs run clockwise, so for an axis that is not reversed the angles are negated
			// to run counter-clockwise.
			if(axisY.IsReversed)
				dir = 1; 
			else dir = -1;

			bool flippedX = axisX.IsReversed;
			double pixFactorY = axisX.ScaleFactor;

			// Zones are clipped to the axis circle, and the prior clip is put back at the end.
			Region oldRegion = graphics.Clip;
			GraphicsPath clipPath = new GraphicsPath();

			clipPath.AddEllipse(axisY.CircularBounds);
			graphics.SetClip(clipPath);		

			clipPath.Dispose();
			clipPath = null;

			// Zones are painted from last to first, so earlier zones end up on top.
			for(int i = al_count - 1; i >= 0; i--)
			{
				AlarmZone az = al[i];
				if(!az.Visible)
					continue;

				Brush brush = az.CreateBrush();
				Pen pen = az.CreatePen();
				// A zone needs both a brush and a pen. Either one that was created is still
				// disposed below.
				if(brush != null && pen != null)
				{
					// basic unpacking of the zone
					DoubleBounds zoneRect = az._extents;
					double temp = 0;
					// The extents hold ranges: X to Width is the angle range and Y to Height the
					// radius range. Zero for both means the full range. Reversed bounds are
					// swapped, so X=90 and Width=30 becomes an angle range from 30 with a sweep of
					// 60.
					if(zoneRect.Left == 0 && zoneRect.Width == 0)
					{
						// use the full angular range
						zoneRect.X = minAng;
						zoneRect.Width = maxAng;
					}
					else if (zoneRect.Left > zoneRect.Width)
					{
						temp = zoneRect.Width;
						zoneRect.Width = zoneRect.X;
						zoneRect.X = temp;
					}
					zoneRect.Width = zoneRect.Width - zoneRect.X;

					if (zoneRect.Top == 0 
						&& zoneRect.Height == 0)
					{
						zoneRect.Y = minB;
						zoneRect.Height = maxB;
					}
					else if (zoneRect.Top > zoneRect.Height)
					{
						temp = zoneRect.Height;
						zoneRect.Height = zoneRect.Y;
						zoneRect.Y = temp;
					}

					// The angle is offset by the axis start angle, then converted to degrees
					// because AddArc expects degrees.
					double start = zoneRect.X + axisY.StartAngle;
					double sweep = zoneRect.Width;

					if (!axisY.UsesDegrees)
					{
						start = axisY.CircularSettings.ToDegrees(start);
						sweep = axisY.CircularSettings.ToDegrees(sweep);
					}
					//
					double firstR = 0;
					// The outer radius firstR and inner radius secondR in pixels. With minimum 0,
					// scale 2 and a zone from 10 to 20, the outer radius is 40 and the inner 20.
					// On a reversed radial axis both are measured down from the maximum.
					double secondR = 0;

					// compensating the inverted axis
					if(flippedX)
					{
						secondR = (maxB - zoneRect.Height) * pixFactorY;
						firstR = pixFactorY;
						if(zoneRect.Y < minB)
							firstR *= maxB - minB;
						else firstR *= maxB - zoneRect.Y;
					}
					else
					{
						firstR = (zoneRect.Height - axisX.Minimum) * pixFactorY;
						secondR = 0;
						if(zoneRect.Y >= minB)
							secondR = (zoneRect.Y - minB) * pixFactorY;
					}
					//

					if(firstR > 0)
					{
						// The outer arc's bounding square is centred on the axis centre with side
						// 2 × firstR.
						zoneRect.Width = firstR * 2.0;
						zoneRect.Height = zoneRect.Width;
						zoneRect.X = axisY.Center.X - zoneRect.Width / 2;
						zoneRect.Y = axisY.Center.Y - zoneRect.Width / 2;

						clipPath = new GraphicsPath();
						clipPath.StartFigure();

						clipPath.AddArc(zoneRect.ToRectangleF(), (float)(dir * start), (float)(dir * sweep));
						// adding lines
						start += sweep;

						// first slice line rim
						double ang = axisY.CircularSettings.ToRadians(start);

						// The end point of the outer arc, scaled by secondR / firstR, gives the
						// matching point on the inner radius. When secondR is 0 that point is the
						// centre, and the zone becomes a pie wedge.
						double x = firstR * Math.Cos(ang);
						double y = dir * firstR * Math.Sin(ang);
						double xs = x * secondR / firstR;
						double ys = y * secondR / firstR;

						x += axisY.Center.X;
						y += axisY.Center.Y;
						xs += axisY.Center.X;
						ys += axisY.Center.Y;

						clipPath.AddLine(new PointD(x, y).ToPointF(), new PointD(xs, ys).ToPointF());

						// The inner arc is the outer square shrunk by the radius difference on
						// each side, traced backwards with the opposite sweep so the outline stays
						// continuous.
						if(secondR > 0)
						{
							x = firstR - secondR;
							xs = x * 2.0;
							zoneRect.X = zoneRect.X + x;
							zoneRect.Y = zoneRect.Y + x;
							zoneRect.Width = zoneRect.Width - xs;
							zoneRect.Height = zoneRect.Height - xs;

							clipPath.AddArc(zoneRect.ToRectangleF(), (float)(dir * start), (float)(-dir * sweep));
						}

						// close it with the axis line
						clipPath.CloseFigure();

						// drawing the zone
						graphics.FillPath(brush, clipPath);
						graphics.DrawPath(pen, clipPath);

						clipPath.Dispose();
					}
				}

				if (brush != null)
					brush.Dispose();
				if (pen != null)
					pen.Dispose();
			}

			// Puts back the clip saved before the zones were drawn.
			graphics.SetClip(
				oldRegion, 
				System.Drawing.Drawing2D.CombineMode.Replace);
		}

		///////////////////////////////////////////////////////////////////////////
		public override void Render(Graphics graphics, Rectangle chartArea)
		{
			// reset the plot cache
			group._plotCache = null;

			// The old cache is cleared even when nothing is drawn, so hit tests never see stale
			// points.
			if (chartCore.Visible)
			{
				ChartAxis axisX = this.GetPlotArea().GetAxisX();
				ChartAxis axisY = this.GetPlotArea().GetAxisY();
				// Without circular settings the axis is not polar, so rendering stops before the
				// graphics state is saved.
				if (axisX.CircularSettings == null)
					return;
				
				GraphicsState state = graphics.Save();

				ChartData data = group.ChartData;
				// Per-point styles or highlighting need each drawn point traced back to its data
				// index, which the index blocks provide.
				bool flagIsHighLight = data.PointStylesList.Count > 0 || data.HighLight.Enabled;

				// clip to axis
				GraphicsPath clipPath = new GraphicsPath();
				clipPath.AddEllipse(axisX.CircularBounds);
				graphics.SetClip(clipPath);		

				clipPath.Dispose();
				clipPath = null;

				PolarSeries itemCache = new PolarSeries(chartCore, group);
				group._plotCache = itemCache;

				int seriesCount = data.SeriesList.Count;
				if (seriesCount > 0)
				{
					double minX = axisX.ScaleFactor;
					double minY = axisY.ScaleFactor;
					double maxX = axisX.PixelOffset;
					double maxY = axisY.PixelOffset;

					// The transform is built with its last flag false, because the points it
					// receives are already X/Y coordinates relative to the axis centre.
					PointTransform tf = this.BuildTransform(minX, minY, maxX, maxY, false);
					
					// stacking
					PointFilterState stacking = null;
					if (group.Stacked)
						stacking = new PointFilterState();
					
					int seriesIndex = -1;

					double radiusMax = axisY.Maximum;
					double radiusMin = axisY.Minimum;

					bool reversed = axisX.IsReversed;
					bool revered = axisY.IsReversed;

					EffectCollection vm = null;
					if (noFill)
						vm = new EffectCollection();

					foreach(ChartDataSeries series in data.SeriesList)
					{
						seriesIndex++;
						// A Draw handler returning true replaces this series completely, and its
						// post-draw is skipped too.
						if (series.HasDraw && series.InvokeDraw(new DrawSeriesEventArgs(series, graphics)))
							continue;

						if(series.PointData.Length > 0)
						{
							if(series.Display == SeriesDisplayEnum.Show || series.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								Pen pen = null;
								bool freeBrush = true;
								FitTypeEnum fitType = series.FitType;

								// the user says if the point is drawn
								DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(this.groupIndex, seriesIndex, this.bounds);
								// The handler may supply a brush, which is used to build a pen at
								// the series' line thickness, or a pen of its own, which is used
								// as is and not disposed here. Otherwise the line style comes from
								// the point style or the series.
								this.GetChart().OnDrawDataSeries(series, e);
								if (e.Brush != null)
								{
									pen = new Pen(e.Brush, series.LineStyle.Thickness);
								}
								else if (e.Pen != null)
								{
									pen = e.Pen;
									freeBrush = false;
								}
								else
								{
									PointStyle pointStyle = data.PointStylesList.GetStyle(seriesIndex);
									if (pointStyle != null)
									{
										pen = pointStyle.LineStyle._createPen();
									}
									else
									{
										pen = series.LineStyle._createPen();
									}
								}

								// symbol
								SymbolRenderer symbol = null;
								if(series.SymbolStyle.Shape != SymbolShapeEnum.None)
								{
									symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)series.SymbolStyle.Shape, series.SymbolStyle.Color, series.SymbolStyle.Size, null);
									Color outlineColor = series.SymbolStyle.OutlineColor;
									if(!outlineColor.IsEmpty)
									{
										symbol.BorderColor = series.SymbolStyle.OutlineColor;
										symbol.BorderWidth = series.SymbolStyle.OutlineWidth;
									}
								}
								//

								DataPointList hmap = new DataPointList(data.Hole, series.PointData.GetPoints());
								// ExcludeHoles splits the line at holes instead of bridging them.
								hmap.SetSplitOnGaps(series.Display == SeriesDisplayEnum.ExcludeHoles);
								hmap.HasIndexBlocks = flagIsHighLight;
								// When stacked, invalid points are kept so positions stay aligned
								// across series. The first block is added to the shared stacking
								// state, and the list is rebuilt from the points that state
								// returns.
								if (stacking != null)
								{
									hmap.SetKeepInvalid(true);
									hmap.HasFlagBlocks = true;
									hmap.CompactSegments();

									bool stackableHoles = hmap.GetSplitOnGaps();

									// get the current height values
									stacking.Append(hmap.GetBlock(0), false, hmap.GetFlagsAt(0));
									
									hmap = new DataPointList(data.Hole, stacking.GetPoints());
									hmap.SetSplitOnGaps(stackableHoles);
									hmap.HasIndexBlocks = flagIsHighLight;
								}
								//
								hmap.CompactSegments();

								foreach(PointD[] pdata in hmap)
								{
									int count = pdata.Length;
									if (stacking != null)
									{
										// Only points that the stacking state marks visible are
										// queued in the hit cache.
										bool[] bool_mark = stacking.GetVisibilityFlags();
										for(int j = 0; j < count; j++)
										{
											if (bool_mark[j])
												itemCache.AddPendingPoint(seriesIndex, pdata[j]);
										}
									}
									//

									// normalize all angle coords and convert them to XY
									bool[] flagPointOutsideAxis = (bool[])Array.CreateInstance(typeof(bool), count);
									flagPointOutsideAxis.Initialize();
									// Each point is shifted by the start angle. Its radius is
									// measured from the minimum, or down from the maximum on a
									// reversed radial axis.
									for (int k = 0; k < count; k++)
									{
										// normalize the x
										double x = pdata[k].X + axisX.StartAngle;
										// normalize the y
										double y;
										
										//compensating the inverted y
										if(revered)
											y = radiusMax - pdata[k].Y;
										else y = pdata[k].Y - radiusMin;

										// compensating the rotation
										x = group.Polar.ToRadians(x);
										//

										flagPointOutsideAxis[k] = Math.Abs(pdata[k].Y) > radiusMax || Math.Abs(pdata[k].Y) < radiusMin;

										// The outside-axis flag reads the original radius, so it
										// must be set before X and Y are overwritten here. Y is
										// negated, and negated back on a reversed angle axis.
										// Angle 90° at radius 5 gives (0, -5), or (0, 5) when
										// reversed.
										pdata[k].X = y * Math.Cos(x);
										pdata[k].Y = -(y * Math.Sin(x));
										if (reversed)
											pdata[k].Y = -pdata[k].Y;
									}
									// transforming to pixels...
									PointF[] points = tf.GetPixelF(pdata);
									//
									
									// drawing of the polygons
									int cnt = pdata.Length;
									// A single point forms no line, so only its symbol is drawn.
									if(cnt > 1 && pen != null)
									{
										// unclosed polyline
										GraphicsPath path = new GraphicsPath();
										
										// draw the polygons without vertex markers
										bool flagDrawLine = fitType == FitTypeEnum.Spline && cnt < 3 
											|| fitType == FitTypeEnum.Beziers && cnt < 4;
										
										// Splines with fewer than 3 points and Béziers with fewer
										// than 4 fall back to straight lines.
										if (fitType == FitTypeEnum.Linear || flagDrawLine)
										{
											path.AddLines(points);
										}
										else if (fitType == FitTypeEnum.Spline)
										{
											path.AddCurve(points);
										}
										else if (fitType == FitTypeEnum.Beziers)
										{
											int idx_max = points.Length;

											// The Bézier count has the form 3m + 4, which
											// AddBeziers accepts. Any leftover points are joined
											// by lines, starting from the last Bézier point so the
											// curve stays connected.
											int n = this.ToPixelSize(idx_max - 4, 3) * 3 + 4;
											int n2 = idx_max - n;
											if (n > 0)
											{
												PointF[] fitPoints = (PointF[])Array.CreateInstance(typeof(PointF), n);
												for(int m = 0; m < n; m++)
													fitPoints[m] = points[m];
												path.AddBeziers(fitPoints);

												if (n2 > 0)
												{
													graphics.DrawPath(pen, path);
													path.Dispose();
													path = new GraphicsPath();
													
													fitPoints = (PointF[])Array.CreateInstance(typeof(PointF), n2 + 1);
													int id = 0;
													for(int m = n - 1; m < idx_max; m++)
													{
														fitPoints[id] = points[m];
														id++;
													}
													path.AddLines(fitPoints);
												}
											}
										}

										// In noFill mode the path is handed to a curve effect and
										// is not disposed here.
										if (vm != null)
										{
											CurvePathBuilder vpath = new CurvePathBuilder(pen.Color, path, symbolEffects.ToDeviceUnits(pen.Width), graphics.Clip);
											vpath.isLinear = fitType == FitTypeEnum.Linear || points.Length < 4;
											vm.Add(vpath);
										}
										else
										{
											graphics.DrawPath(pen, path);
											path.Dispose();
										}
									}
									
									// draw the vertex points
									if (symbol != null || flagIsHighLight)
									{
										// Symbols are clipped to the chart rectangle, not to the
										// circle, so markers on the rim are not cut. The circular
										// clip is restored afterwards.
										Region clipRegion = graphics.Clip;
										graphics.SetClip(chartCore._rect);

										bool[] estimated = null;
										if(stacking != null)
											estimated = stacking.GetVisibilityFlags();

										// extracting the information classes
										int[] hints = flagIsHighLight ? hmap.GetIndexesFor(pdata) : null;
										
										// Points hidden by stacking or outside the radius range
										// get no marker. A point style found for a point overrides
										// the series symbol.
										for (int m = 0; m < count; m++)
										{
											// check if the point is estimated good
											if(estimated == null || estimated[m])
											{
												// check for zones alarms
												if(!flagPointOutsideAxis[m])
												{
													// resolve the highlight marker
													PointStyle ps = hints != null ? data.PointStylesList.GetStyle(data.SeriesList.IndexOf(series), hints[m]) : null;
													if(ps != null)
													{
														if (vm != null)
														{
															vm.Add(new SymbolPathBuilder(ps.SymbolStyle.Color, points[m], ps.SymbolStyle.Shape, symbolEffects.ToDeviceUnits(ps.SymbolStyle.Size)));
														}
														else ps.Draw(graphics, points[m]);
													}
													else if(symbol != null) // draw the symbol 
													{
														if (vm != null)
														{
															vm.Add(new SymbolPathBuilder(symbol.Color, points[m], series.SymbolStyle.Shape, symbolEffects.ToDeviceUnits(symbol.Size)));
														}
														else symbol.Draw(graphics, points[m]);
													}
												}
											}
										}
										
										graphics.SetClip(clipRegion, CombineMode.Replace);
										clipRegion.Dispose();
									}
								}

								// The symbol renderer and the pen are created per series and
								// released here. A pen supplied by the handler is left to its
								// owner.
								if(symbol != null)
								{
									symbol.ReleaseResources();
									symbol = null;
								}
								
								if(pen != null)
								{
									if (freeBrush)
									{
										pen.Dispose();
									}
								}

								e.DisposeOwned();
							}
						}

						if (series.HasPostDraw)
							series.InvokePostDraw(new PostDrawSeriesEventArgs(series, graphics));
					}

					// Lines and markers collected in noFill mode are painted together after all
					// series.
					if (vm != null)
					{
						symbolEffects.Paint(graphics, vm);
						vm.Dispose();
					}

					//
					tf.Dispose();
				}

				// restore graphics state				
				graphics.Restore(state);
			}
		}
	}
}
