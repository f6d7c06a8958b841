/*
 * Draws each shown series of a radar group around the circular X axis, as lines, curves or filled
 * polygons, with drawing clipped to the axis ellipse. Points are grouped by a PieSliceIndex. A
 * group's position gives the angle, and the value's distance from the Y minimum (or maximum, when
 * reversed) gives the radius. Series are drawn from last to first. In filled mode each run's pixel
 * polygon is stored in the RadarSeries cache. In unfilled mode the last point is joined back to
 * the first. Graphics state is saved after the circular-axis check and restored at the end. When
 * noFill is set, paths and symbols are queued as effects and painted once.
 */
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
	using C1.Win.DorviRoBase;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// A Class representing a 2D Radar data drawer.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class RadarChartRenderer : SeriesRenderer
	{
		/// <summary>
		/// Create a radar drawer.
		/// </summary>
		/// <param name="chartInfo">The ChartInfo that contains this drawer.</param>
		/// <param name="chartgroup">The ChartGroup that contains this drawer.</param>
		public RadarChartRenderer(ChartLayer chartInfo, ChartGroup chartgroup) : 
				base(chartInfo, chartgroup)
		{

		}

		/// <summary>Chart type of the drawer.</summary>
		internal Chart2DTypeEnum GetChartType()
		{
			return group.ChartType;
		}

		/// <summary>
		/// Draw the data corresponding to the ChartGroup.
		/// </summary>
		override public void Render(Graphics g, Rectangle rect)
		{
			// Reset first, so an early return or a hidden chart leaves no stale hit-test cache.
			group._plotCache = null;
			if (chartCore.Visible)
			{
				ChartAxis cax1 = GetPlotArea().XAxisInfo;  // with XAxis
				ChartAxis cax2 = GetPlotArea().YAxisInfo; // with YAxis
				if (cax1.CircularSettings == null) // Circular axis not defined
				{
					// This return happens before g.Save, so there is no state to restore.
					return;
				}
				GraphicsState state = g.Save();

				ChartData chartdata = this.group.ChartData;
				// Highlighting is on when any point style exists or highlighting is enabled. It
				// turns on per-point index tracking and the symbol pass.
				bool highlight = chartdata.PointStylesList.Count > 0
					|| chartdata.HighLight.Enabled;

				GraphicsPath gp = new GraphicsPath();
				// Clipping to the axis ellipse hides any line or fill drawn beyond the radar
				// circle.
				gp.AddEllipse(cax1.CircularBounds);
				g.SetClip(gp);
				gp.Dispose();
				gp = null;

				RadarSeries cache = new RadarSeries(chartCore, group);
				group._plotCache = cache;

				// Draw a series.
				int numsers = chartdata.SeriesList.Count;
				if (numsers > 0)
				{
					double modelxmin = cax1.ScaleFactor;
					double modelymax = cax2.ScaleFactor;
					double modelxmax = cax1.PixelOffset;
					double modelymin = cax2.PixelOffset;

					// Get transformer.
					PointTransform it = this.BuildTransform(modelxmin, modelymax,
						modelxmax, modelymin, false);

					double ymax = cax2.Maximum;
					double ymin = cax2.Minimum;

					bool radarRevX = cax1.IsReversed;
					bool radarRevY = cax2.IsReversed;

					bool radarFilled = group.Radar.Filled;

					// Get orders
					PieSliceIndex orders = new PieSliceIndex(chartdata);
					// Stacked groups get offsets computed, and the cache reads its points from the
					// same orders.
					if (group.Stacked)
					{
						orders.ComputeGroupOffsets();
						cache.SetPointSource(orders);
					}

					int numxValues = orders.GroupCount;
					// The angular step per group is the circular maximum divided by the group
					// count, passed through Step. dvang adds a quarter turn (π/2) to the start
					// angle.
					double dvalx = cax1.CircularSettings.Step(cax1.CircularMaximum / numxValues);
					double dvang = cax1.CircularSettings.GetStartRadians() + Math.PI / 2d;

					PointD[] dsx = (PointD[])Array.CreateInstance(typeof(PointD), numxValues);

					// seriesPoints is allocated only in filled mode, so the store at the non-null
					// test below happens only for filled radars.
					if (radarFilled) cache.seriesPoints = new System.Collections.ArrayList();

					bool func = GetChart().HasDrawDataSeries;

					EffectCollection vx = noFill ? new EffectCollection() : null;

					// Series 0 is drawn last, so it paints over the others.
					for (int i = chartdata.SeriesList.Count - 1; i >= 0; i--)  // Draw series
					{
						ChartDataSeries cds = chartdata.SeriesList[i];

						bool gotoPostDraw = false;

						if (cds.HasDraw)
						{
							// A true result skips the path and symbol pass below, but the pen and
							// symbol setup still run and PostDraw still fires.
							gotoPostDraw = cds.InvokeDraw(new DrawSeriesEventArgs(cds, g));
						}

						if (cds.PointData.Length > 0)
						{
							// Series with any other display setting are not drawn, though PostDraw
							// still runs for them.
							if (cds.Display == SeriesDisplayEnum.Show
								|| cds.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								FitTypeEnum ftx = cds.FitType;

								DrawDataSeriesEventArgs data = null;
								if (func)
								{
									data = new DrawDataSeriesEventArgs(groupIndex, i, bounds);
									GetChart().OnDrawDataSeries(cds, data);
								}

								// Get pen.
								Pen p;
								bool disposePen = true;
								PointStyle pstyle;
								// Filled radars that follow the fill use a ForeColor outline.
								// Otherwise, for unfilled radars, the event's brush (at the series
								// line thickness) or the event's pen wins. After that comes the
								// series point style, then the series line style.
								if (radarFilled && OutlineFollowsFill)
								{
									p = new Pen(ForeColor);
								}
								else if (!radarFilled && data != null)
								{
									if (data.Brush != null || data.Pen != null)
									{
										if (data.Brush != null)
										{
											p = new Pen(data.Brush, (float)cds.LineStyle.Thickness);
										}
										else
										{
											p = data.Pen;
											// The event's pen is used as is and is not disposed
											// here.
											disposePen = false;
										}
									}
									else
									{
										pstyle = chartdata.PointStylesList.FindPointStyle(i);
										if (pstyle != null)
										{
											p = pstyle.LineStyle._createPen();
										}
										else
										{
											p = cds.LineStyle._createPen(true);
										}
									}
								}
								else
								{
									pstyle = chartdata.PointStylesList.FindPointStyle(i);
									if (pstyle != null)
									{
										p = pstyle.LineStyle._createPen();
									}
									else
									{
										p = cds.LineStyle._createPen(true);
									}
								}

								// Get brush
								Brush brush = null;
								if (radarFilled)
								{
									if (data != null && data.Brush != null)
									{
										brush = data.Brush;
									}
									else
									{
										brush = cds.FillStyle.GetBrush(bounds);
									}
								}

								// Get the symbol.
								SymbolRenderer chmb = null;
								// Symbols are drawn only for unfilled radars.
								if (cds.SymbolStyle.Shape != SymbolShapeEnum.None
									&& !radarFilled)
								{
									chmb = new SymbolRenderer(
										(C1.Win.DorviRoBase.SymbolShapeEnum)cds.SymbolStyle.Shape,
										cds.SymbolStyle.Color,
										cds.SymbolStyle.Size, null);
									if (!cds.SymbolStyle.OutlineColor.IsEmpty)
									{
										chmb.BorderColor = cds.SymbolStyle.OutlineColor;
										chmb.BorderWidth = cds.SymbolStyle.OutlineWidth;
									}
								}

								int j;
								// Check for hole.
								int cnt = 0;
								// Builds one point per group that holds an entry for this series:
								// X is j × step, Y is the value. Groups without an entry are
								// marked PointD.Empty and are not counted in cnt.
								for (j = 0; j < numxValues; j++)
								{
									PieSliceIndex.SliceGroup om = orders.GetGroupAt(j);

									PieSliceIndex.SliceEntry lpt = om.FindEntry(i);
									if (lpt == null)
									{
										dsx[j] = PointD.Empty;
										continue;
									}

									dsx[j].X = j * dvalx;

									// In a filled radar, a hole becomes the axis end that maps to
									// radius 0, so the polygon dips to the centre rather than
									// breaking.
									if (radarFilled && cds.Display != SeriesDisplayEnum.ExcludeHoles && cds.IsHole(lpt.Value))
									{
										if (radarRevY)
										{
											dsx[j].Y = ymax;
										}
										else
										{
											dsx[j].Y = ymin;
										}
									}
									else
									{
										dsx[j].Y = lpt.Value;
									}

									cnt++;
								}

								PointD[] tmpx = (PointD[])Array.CreateInstance(typeof(PointD), cnt);
								int cntx = 0;
								// Copies the entries whose X is a number into cnt compact slots;
								// this NaN test is what skips the entries marked PointD.Empty.
								for (j = 0; j < numxValues; j++)
								{
									if (!Double.IsNaN(dsx[j].X))
									{
										tmpx[cntx].X = dsx[j].X;
										tmpx[cntx].Y = dsx[j].Y;
										cntx++;
									}
								}

								if (chartdata.Hole == 0)
								{
									for (j = 0; j < tmpx.Length; j++)
									{
										// Keeps the first group's X of 0 from equalling the hole
										// value 0 passed to DataPointList.
										if (tmpx[j].X == 0)
											tmpx[j].X = Double.Epsilon;
									}
								}

								DataPointList dpr = new DataPointList(
									chartdata.Hole, tmpx,
									cds.Display == SeriesDisplayEnum.ExcludeHoles,
									highlight);

								bool gotYminClipped = false;
								bool gotYmaxClipped = false;
								PointD lpty = PointD.Empty;
								PointD fpty = lpty;
								int xnum = 0;
								if (!gotoPostDraw)
								{
									// DataPointList yields arrays of points, and each array
									// becomes one path and symbol set.
									foreach (PointD[] pts in dpr)
									{
										int pn = pts.Length;

										int[] idxes = highlight ? dpr.GetIndexesFor(pts) : null;

										bool[] fltered = (bool[])Array.CreateInstance(typeof(Boolean), pn);
										fltered.Initialize();

										for (j = 0; j < pn; j++)
										{
											// Polar conversion. Example: ymin 0, Y 5, angle π/2
											// give yd 5, X = 5·cos = 0, Y = -5·sin = -5. radarRevX
											// then mirrors X.
											double angle = pts[j].X + dvang;
											double yd;
											if (radarRevY)
											{
												yd = ymax - pts[j].Y;
											}
											else
											{
												yd = pts[j].Y - ymin;
											}
											// Points outside the Y range are flagged so their
											// symbols are skipped; their lines are still drawn.
											fltered[j] = pts[j].Y > ymax
												|| pts[j].Y < ymin;
											pts[j].X = yd * Math.Cos(angle);
											if (radarRevX) pts[j].X = -pts[j].X;
											pts[j].Y = -yd * Math.Sin(angle);
										}

										// fpty takes the first point of the first run with more
										// than one point, because it is set only while its X is
										// NaN. lpty follows the last point of each such run.
										// Together they form the closing segment.
										if (pn > 1 && Double.IsNaN(fpty.X) && !radarFilled)
										{
											fpty.X = pts[0].X;
											fpty.Y = pts[0].Y;
											gotYminClipped = fltered[0];
										}
										if (pn > 1 && !radarFilled)
										{
											lpty.X = pts[pn - 1].X;
											lpty.Y = pts[pn - 1].Y;
											gotYmaxClipped = fltered[pn - 1];
										}

										PointF[] pfs = it.TransformActual(pts);

										if (cache.seriesPoints != null)
										{	
											// Each filled run is stored as a pixel polygon with
											// its run number xnum.
											cache.seriesPoints.Add(new Chart2DRenderer2.SeriesPointData(group.ChartData.SeriesList.IndexOf(cds), xnum,
												pfs, false));
										}
										xnum++;

										int pln = pfs.Length;
										if (pln > 1)
										{
											GraphicsPath path = new GraphicsPath();
											if (radarFilled)
											{
												path.StartFigure();
											}

											// A spline needs 3 points and Béziers need 4, so with
											// fewer points the run falls back to straight lines.
											bool havingNotEnoughPoints = ftx == FitTypeEnum.Spline && pln < 3
												|| ftx == FitTypeEnum.Beziers && pln < 4;
											if (ftx == FitTypeEnum.None
												|| havingNotEnoughPoints)
											{
												path.AddLines(pfs);
											}
											else if (ftx == FitTypeEnum.Beziers
												&& !radarFilled)
											{
												int num = pfs.Length;
												// m has the form 3k + 4, which matches AddBeziers'
												// 3n + 1 point count. For instance, if m comes out
												// as 7 for 9 points, rem is 2 and the leftover array
												// holds pfs[6] to pfs[8].
												int m = ToPixelSize(num - 4, 3) * 3 + 4;
												int rem = num - m;

												if (m > 0)
												{
													PointF[] pfsx;

													// Draw Beziers.
													pfsx = (PointF[])Array.CreateInstance(typeof(PointF), m);
													for (j = 0; j < m; j++)
														pfsx[j] = pfs[j];

													path.AddBeziers(pfsx);

													// Draw leftovers.
													if (rem > 0)
													{
														// The Bézier part is drawn at once, so the path can
														// be reused for the leftover lines; the leftovers
														// start at the last Bézier point so the two parts
														// join.
														g.DrawPath(p, path);
														path.Dispose();
														path = new GraphicsPath();

														pfsx = (PointF[])Array.CreateInstance(typeof(PointF), rem + 1);
														int cc = 0;
														for (j = m - 1; j < num; j++)
														{
															pfsx[cc] = pfs[j];
															cc++;
														}

														path.AddLines(pfsx);
													}
												}
											}
											else
											{
												// Spline fits, and Bézier fits on filled radars,
												// become a cardinal curve closed by repeating the
												// first point.
												PointF[] ptfa = (PointF[])Array.CreateInstance(typeof(PointF), pfs.Length + 1);
												Array.Copy(pfs, ptfa, pfs.Length);
												ptfa[ptfa.Length - 1] = ptfa[0];
												path.AddCurve(ptfa);
											}

											if (vx != null)
											{
												// In effect mode a fill is queued in the brush's
												// solid color, or in the series AlphaColor1 if the
												// brush isn't solid. Outlines are queued as curve
												// paths, closed when there is no fit or fewer than 4
												// points.
												if (radarFilled)
												{
													path.CloseFigure();
													if (brush != null)
													{
														SolidBrush sb = brush as SolidBrush;
														Color fillcr = sb != null ? sb.Color 
															: cds.FillStyle.AlphaColor1;
														vx.Add(new ColoredPathEffect(
														fillcr, path));
													}
												}
												else
												{
													CurvePathBuilder ves = new CurvePathBuilder(
														p.Color, path, symbolEffects.FixWidth(p.Width), g.Clip);
													ves._closeFigure = ftx == FitTypeEnum.None
														|| pfs.Length < 4;
													vx.Add(ves);
												}
											}
											else
											{
												// Closefigure.
												if (radarFilled)
												{
													path.CloseFigure();

													// Fill path.
													if (brush != null)
													{
														g.FillPath(brush, path);
													}
												}
												g.DrawPath(p, path);
												path.Dispose();
											}
										}

										// Draw symbols.
										if (chmb != null || highlight)
										{
											int idx = 0;
											Region svregionx = g.Clip;
											// Symbols are clipped to the chart rectangle rather
											// than the ellipse, so markers at the rim stay whole.
											// The ellipse clip is restored afterwards.
											g.SetClip(chartCore._rect);

											int cidx = 0;
											foreach (PointF pfp in pfs)
											{
												if (!fltered[cidx])
												{
													// idxes maps a point's position in the run back to
													// its original point index for style lookup.
													PointStyle ps = idxes != null ? chartdata.PointStylesList.FindPointStyle(i, idxes[idx]) : null;
													if (vx != null)
													{
														DrawSymbol(vx, chmb, ps, pfp);
													}
													else if (ps != null)
													{
														ps.Draw(g, pfp);
													}
													else if (chmb != null)
													{
														chmb.Draw(g, pfp);
													}
												}
												cidx++;
												idx++;
											}
											g.SetClip(svregionx, CombineMode.Replace);
											svregionx.Dispose();
										}
									}
								}

								if (!radarFilled)
								{
									// Y Min - Max val lines.
									if (!Double.IsNaN(fpty.X) && !fpty.Equals(lpty))
									{
										PointF p1x = it.Transform(fpty);
										PointF p2x = it.Transform(lpty);
										// The straight closing segment is drawn only without a
										// fit; the end symbols are handled for every fit type.
										if (ftx == FitTypeEnum.None)
										{
											GraphicsPath gpx = new GraphicsPath();
											gpx.AddLine(p1x, p2x);
											if (vx != null)
											{
												vx.Add(new CurvePathBuilder(
													p.Color, gpx, symbolEffects.FixWidth(p.Width), g.Clip));
											}
											else
											{
												g.DrawPath(p, gpx);
												gpx.Dispose();
											}
										}

										// Symbols.	
										if (chmb != null)
										{
											Region svregionx = g.Clip;
											g.SetClip(chartCore._rect);
											if (!gotYminClipped)
											{
												// End symbols look up point styles 0 and cnt - 1,
												// and are skipped when that end lay outside the Y
												// range.
												PointStyle sy1 = highlight ? chartdata.PointStylesList.
													FindPointStyle(i, 0) : null;
												if (vx != null)
												{
													DrawSymbol(vx, chmb, sy1, p1x);
												}
												else if (sy1 != null)
												{
													sy1.Draw(g, p1x);
												}
												else if (chmb != null)
												{
													chmb.Draw(g, p1x);
												}
											}
											if (!gotYmaxClipped)
											{
												PointStyle sy2 = highlight ? chartdata.PointStylesList.
													FindPointStyle(i, cnt - 1) : null;
												if (vx != null)
												{
													DrawSymbol(vx, chmb, sy2, p2x);
												}
												else if (sy2 != null)
												{
													sy2.Draw(g, p2x);
												}
												else if (chmb != null)
												{
													chmb.Draw(g, p2x);
												}
											}

											g.SetClip(svregionx, CombineMode.Replace);
											svregionx.Dispose();
										}
									}
								}

								if (chmb != null)
								{
									chmb.ReleaseResources();
									chmb = null;
								}

								if (data != null)
								{
									data.DisposeOwned();
								}
								// Only pens created in this method are disposed; an event-supplied
								// pen is left to its owner.
								if (disposePen)
								{
                                    p.Dispose();
								}
							}
						}

						if (cds.HasPostDraw)
						{
							// PostDraw fires for every series, including ones with no points,
							// hidden ones and ones drawn by a handler.
							cds.InvokePostDraw(new PostDrawSeriesEventArgs(cds, g));
						}
					}

					if (vx != null)
					{ 
						// All queued effects are painted once, after the last series.
						symbolEffects.PaintVisualEffect(g, vx);
						vx.Dispose();
					}

					it.Dispose();
				}

				// Restores the clip and any other state that was saved before the ellipse clip was
				// set.
				g.Restore(state);
			}
		}
	}
}
