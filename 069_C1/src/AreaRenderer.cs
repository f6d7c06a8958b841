/*
 * Draws a chart group's series as filled areas onto a Graphics, in one of three modes: flat filled
 * paths per series, stacked 100-percent areas scaled against one stored series, or 3D areas with
 * offset fronts, base faces and side caps. Draw sets up the clip, the base line, the axis
 * transform and a fresh GroupPlotCache. It then splits each series into runs with PointRunList on
 * the hole value. Stacked groups also merge each series into one shared SeriesAligner, so an area
 * can close back along the series drawn before it. FillFitPoints closes each run's outline,
 * GetHoleIntervals and DrawPolygon build 3D base faces, and ChartDataEntry records every drawn run
 * in the cache.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;

/// <summary>
/// Renderer for area charts; all drawing goes through Draw, and the private helpers only build or
/// close paths for it.
/// </summary>
[System.ComponentModel.TypeConverter(typeof(dorviRoTypeConverter))]
internal class AreaRenderer : SeriesRenderer
{
	///<overwrite />
	public AreaRenderer(ChartPanel aPanel, ChartGroup aGroup) : base(aPanel, aGroup)
	{
	}

	/// <summary>
	/// Closes a run's outline down to the base line. It adds the last point, the base point under
	/// it, and the base point under the first point, all in data units, then maps them to pixels.
	/// Example: run (1,5)..(4,7) with base 0 adds (4,7),(4,0),(1,0), and CloseFigure in the caller
	/// joins back to (1,5). A run of one point adds nothing.
	/// </summary>
	private void FillFitPoints(GraphicsPath aPath, double aZeroY, PointD[] fitPts, AffineTransform aTrans)
	{
		if (fitPts.Length > 1)
		{
			PointD[] fitTmp = new PointD[3];
			fitTmp[0] = new PointD(0, 0);
			fitTmp[1] = new PointD(0.0, aZeroY);
			fitTmp[2] = new PointD(0.0, aZeroY);
			// Only the Y values of entries 1 and 2 survive from the setup above; entry 0 and both
			// X values are replaced here.
			fitTmp[0] = fitPts[fitPts.Length - 1];
			fitTmp[1].X = fitTmp[0].X;
			fitTmp[2].X = fitPts[0].X;
			aTrans.TransformInPlace(fitTmp);
			aPath.AddLines(PointD.ToPointFArray(fitTmp));
		}
	}
	/// <summary>
	/// Stacked version. When the aligner holds a snapshot, the path returns along that snapshot
	/// instead of dropping to the base, so the fill covers only the band between the two outlines.
	/// With a null aligner, or no snapshot yet as for the first stacked series, it falls back to
	/// the base line. Each call also reverses the aligner's merged points and takes a new snapshot,
	/// which changes shared state: Draw calls it once per drawn run, right after the merge.
	/// </summary>
	private void FillFitPoints(GraphicsPath aPath, double aZeroY, PointD[] fitPts, SeriesAligner fitHoles, AffineTransform aTrans)
	{
		if (fitHoles == null)
		{
			FillFitPoints(aPath, aZeroY, fitPts, aTrans);
			return;
		}
		PointD[] fitAdd = fitHoles.GetSnapshotPoints();
		if (fitAdd == null)
		{
			FillFitPoints(aPath, aZeroY, fitPts, aTrans);
		}
		else
		{
			int fitNum = fitPts.Length;
			int fitAddNum = fitAdd.Length;

			PointD[] fitTmp;
			// The current run ends to the right of where the snapshot starts. It bridges the gap
			// down to the base, across to the snapshot's first X and up to that point. Example:
			// run ends at x=10 and snapshot starts at x=8, which adds (10,base),(8,base),(8,y).
			if (fitNum > 1 && fitPts[fitNum - 1].X > fitAdd[0].X)
			{
				fitTmp = new PointD[3];
				fitTmp[0] = new PointD(fitPts[fitNum - 1].X, aZeroY);
				fitTmp[1] = new PointD(fitAdd[0].X, aZeroY);
				fitTmp[2] = fitAdd[0];
				aTrans.TransformInPlace(fitTmp);
				aPath.AddLines(PointD.ToPointFArray(fitTmp));
			}

			// The snapshot is drawn as a smooth curve only when it is sorted and not overlapping;
			// otherwise it is drawn as straight segments.
			if (fitHoles.GetSnapshotSorted() && !fitHoles.GetSnapshotOverlapping())
			{
				aPath.AddCurve(aTrans.TransformToPointFs(fitAdd));
			}
			else
			{
				aPath.AddLines(aTrans.TransformToPointFs(fitAdd));
			}

			// Same bridge at the other end: from the snapshot's last X down to the base, across to
			// the run's first X, then up to the run's first point.
			if (fitAddNum > 1 && fitPts[0].X < fitAdd[fitAddNum - 1].X)
			{
				fitTmp = new PointD[3];
				fitTmp[0] = new PointD(fitAdd[fitAddNum - 1].X, aZeroY);
				fitTmp[1] = new PointD(fitPts[0].X, aZeroY);
				fitTmp[2] = fitPts[0];
				aTrans.TransformInPlace(fitTmp);
				aPath.AddLines(PointD.ToPointFArray(fitTmp));
			}
		}

		// Runs on the fallback paths too, whenever an aligner is given, so the next series always
		// finds this series' outline reversed.
		fitHoles.ReverseMergedPoints();
		fitHoles.TakeSnapshot();
	}

	///<overwrite />
	public override void Draw(Graphics aGR, Rectangle aRect)
	{
		// The cache is cleared before the visibility test, so a hidden view leaves
		// Group._plotCache null.
		Group._plotCache = null;
		if (View.Visible == true)
		{
			bool do3DSeries = (View.view3D.Is3D && Group.Use3D);

			GraphicsState gs = aGR.Save();
			// The clip is the plot area grown by one pixel on each side, so edge strokes on the
			// border are not cut off.
			Rectangle r = GetPlotArea().AdjustRect(View._rect);
			r.Inflate(1, 1);
			aGR.SetClip(r);

			ChartData cd = Group.ChartData;

			ChartAxis xAxis = GetPlotArea().GetAxisX();
			ChartAxis baseAxis;
			// A DrawingOrder of 1 measures values on the second Y axis; any other value uses the
			// primary Y axis.
			if (Group.DrawingOrder == 1)
			{
				baseAxis = GetPlotArea().GetAxisY2();
			}
			else
			{
				baseAxis = GetPlotArea().GetAxisY();
			}
			// The base line is zero unless the whole axis range lies on one side of zero, in which
			// case it is the axis minimum. Example: range 20..80 gives base 20, and range -10..50
			// gives base 0.
			double yBase = 0.0;
			if (Math.Sign(baseAxis.Minimum()) == Math.Sign(baseAxis.Maximum()))
			{
				yBase = baseAxis.Minimum();
			}

			bool xLogScale = xAxis.IsLogScale();
			bool baseLogScale = baseAxis.IsLogScale();

			// On a log axis a positive base is moved into log space, so it matches the transformed
			// data.
			if (baseLogScale && yBase > 0)
			{
				yBase = baseAxis.LogTransform(yBase);
			}

			GroupPlotCache newCache = new GroupPlotCache(View, Group);
			Group._plotCache = newCache;
			// These four values hold the axes' scale factors and screen offsets. They feed both
			// the cache transform and CreateTransform.
			double xMin = xAxis.ScaleFactor();
			double yMin = baseAxis.ScaleFactor();
			double xMax = xAxis.ScreenOffset();
			double yMax = baseAxis.ScreenOffset();
			newCache.SetTransform(IsHorizontal(), xMin, yMin, xMax, yMax);

			// Functions and trends are drawn twice: once with false before the series here, and
			// once with true after them at the end of the method.
			cd.FunctionsList.DrawFiltered(aGR, false);

			int numSeries = cd.SeriesList.Count;

			if (numSeries > 0)
			{
				cd.TrendsList.DrawFiltered(aGR, Group, false);

				AffineTransform trans = CreateTransform(xMin, yMin, xMax, yMax);

				newCache.Items = new ArrayList();
				SeriesAligner holeArray = null;
				// Stacked groups share one SeriesAligner across all series. Non-stacked groups
				// keep it null, which makes FillFitPoints close every run to the base line.
				if (Group.Stacked == true)
				{
					holeArray = new SeriesAligner();
				}

				int numAllSeries = cd.SeriesList.Count;
				PointRunList[] storeArray = null;
				// In 100-percent stacked mode and in 3D mode, the main loop draws nothing. It only
				// stores each series' runs in storeArray, indexed by list position, for the later
				// passes.
				bool doPolyGons = (Group.Stacked == true && Group.Is100Percent == true);

				if (do3DSeries == true || doPolyGons == true)
				{
					storeArray = new PointRunList[numAllSeries];
				}

				// ctr advances for every series, including skipped ones, so storeArray and the
				// cache indexes match SeriesList positions. k is reused as a loop counter further
				// down.
				int ctr = -1;
				int k = 0;

				bool hasSeriesEvent = GetChart().HasDrawDataSeries;
				foreach (ChartDataSeries cds in cd.SeriesList)
				{
					bool cancel = false;
					if (cds.HasDraw == true)
					{
						cancel = cds.RaiseDraw(new DrawSeriesEventArgs(cds, aGR));
					}
					// A cancelled Draw event only suppresses flat drawing here; the runs are still
					// built and stored for the 3D and 100-percent passes.
					bool drawPoints = (do3DSeries == false && doPolyGons == false && cancel == false);

					ctr++;
					if (cds.PointData.Length > 0)
					{
						if (cds.Display == SeriesDisplayEnum.Show || cds.Display == SeriesDisplayEnum.ExcludeHoles)
						{
							FitTypeEnum fitType = cds.FitType;

							// Stacked series with Bezier fit are skipped completely: no runs are
							// stored and nothing is drawn.
							if (holeArray == null || fitType != FitTypeEnum.Beziers)
							{
								PointD[] theData = cds.PointData.GetPointArray();

								// On log axes, unstacked data is scaled at once. Stacked data only
								// has non-positive values replaced here, and the merged points are
								// scaled after the merge.
								if (xLogScale || baseLogScale)
								{
									if (holeArray == null)
									{
										theData = ApplyAxisScale(theData, cd.Hole, xAxis, baseAxis);
									}
									else
									{
										theData = ReplaceNonPositive(theData, cd.Hole, xLogScale, baseLogScale);
									}
								}
								PointRunList currentHoles = new PointRunList(cd.Hole, theData);
								currentHoles.SetTrimLeading(cds.Display == SeriesDisplayEnum.ExcludeHoles);

								// Stacked: only the first run of this series, after trailing trim
								// and compaction, is merged into the aligner. The aligner's merged
								// points then replace the data, and the leading-trim flag read
								// before the merge is carried over to the rebuilt run list.
								if (holeArray != null)
								{
									currentHoles.SetTrimTrailing(true);
									currentHoles.CompactRuns();
									bool btmp = currentHoles.IsTrimLeading();

									holeArray.Merge(currentHoles.GetRun(0), (fitType == FitTypeEnum.Spline));

									// An overlapping merge forces straight lines for this series,
									// whatever its fit type.
									if (holeArray.IsOverlapping())
									{
										fitType = FitTypeEnum.Line;
									}
									if (xLogScale || baseLogScale)
									{
										theData = ApplyAxisScale(holeArray.GetMergedPoints(), cd.Hole, xAxis, baseAxis);
									}
									else
									{
										theData = holeArray.GetMergedPoints();
									}
									currentHoles = new PointRunList(cd.Hole, theData);
									currentHoles.SetTrimLeading(btmp);
								}

								currentHoles.CompactRuns();
								if (do3DSeries == true || doPolyGons == true)
								{
									storeArray[ctr] = currentHoles;
								}

								RectangleF renderRect = new RectangleF();
								if (drawPoints == true)
								{
									// These bounds size the fill brush. Empty bounds fall back to
									// the renderer Bounds, and curved fits get a 2-pixel margin.
									renderRect = GetSeriesBounds(cds, yBase);

									if (renderRect.IsEmpty == true)
									{
										renderRect = Bounds;
									}
									else
									{
										if (cds.FitType != FitTypeEnum.Line)
										{
											renderRect.Inflate(2, 2);
										}
									}
								}

								DrawDataSeriesEventArgs e = null;
								Brush elementBrush = null;
								if (drawPoints == true)
								{
									// A DrawDataSeries handler may supply its own brush; if it
									// sets DisposeBrush, the brush is disposed after the series is
									// drawn.
									if (hasSeriesEvent == true)
									{
										e = new DrawDataSeriesEventArgs(GroupIndex, ctr, renderRect);
										GetChart().OnDrawDataSeries(cds, e);
										if (e.Brush != null)
										{
											elementBrush = e.Brush;
										}
									}
									if (elementBrush == null)
									{
										elementBrush = cds.FillStyle.GetBrush(renderRect);
									}
								}

								Pen penLine = null;
								// Outlines are drawn only when ShouldSyncPen is true, using the
								// fore color; otherwise areas are filled without an outline.
								if (ShouldSyncPen() == true)
								{
									penLine = new Pen(GetForeColor());
								}

								int z = 0;
								// Each run is added to the cache with its run index z, but only in
								// flat mode.
								foreach (PointD[] isegment in currentHoles)
								{
									if (drawPoints == true)
									{
										newCache.Items.Add(new ChartDataEntry(Group.ChartData.SeriesList.IndexOf(cds), z, isegment));
										z++;
									}

									PointF[] oSegment = trans.TransformToPointFs(isegment);
									int oNum = oSegment.Length;

									if (oNum > 1)
									{
										if (drawPoints == true)
										{
											GraphicsPath filler = new GraphicsPath();
											// Runs with fewer than 4 pixel points are drawn with
											// straight lines whatever the fit type.
											if ((fitType == FitTypeEnum.Line) || (oSegment.Length < 4))
											{
												filler.StartFigure();
												filler.AddLines(oSegment);
												FillFitPoints(filler, yBase, isegment, holeArray, trans);
												filler.CloseFigure();
											}
											else if (fitType == FitTypeEnum.Spline)
											{
												filler.StartFigure();
												filler.AddCurve(oSegment);
												FillFitPoints(filler, yBase, isegment, holeArray, trans);
												filler.CloseFigure();
											}
											else if (fitType == FitTypeEnum.Beziers)
											{
												int numPts = oSegment.Length;
												// GDI+ AddBeziers needs 3n+1 points, and bezNum
												// always has that form (3m+4 = 3(m+1)+1). Any points
												// left over are joined by straight lines, starting
												// from the last Bezier point. Example: with 9 points
												// and bezNum 7, the line array holds indices 6, 7
												// and 8.
												int bezNum = ToPixel(numPts - 4, 3) * 3 + 4;
												int extraPts = numPts - bezNum;
												if (bezNum > 0)
												{
													filler.StartFigure();
													PointF[] bezPts = new PointF[bezNum];
													for (k = 0; k < bezNum; k++)
													{
														bezPts[k] = oSegment[k];
													}
													filler.AddBeziers(bezPts);
													if (extraPts > 0)
													{
														bezPts = new PointF[extraPts + 1];
														int ctr2 = 0;
														for (k = (bezNum - 1); k < numPts; k++)
														{
															bezPts[ctr2] = oSegment[k];
															ctr2++;
														}
														filler.AddLines(bezPts);
													}
													FillFitPoints(filler, yBase, isegment, trans);
													filler.CloseFigure();
												}
											}
											if (elementBrush != null)
											{
												aGR.FillPath(elementBrush, filler);
											}
											if (penLine != null)
											{
												aGR.DrawPath(penLine, filler);
											}
											filler.Dispose();
										}
										// Stacked: only merged points whose aligner keep-flag is
										// set are recorded as cache entries for series ctr.
										if (holeArray != null)
										{
											int fullNum = oSegment.Length;
											bool[] numChecks = holeArray.GetKeepFlags();
											k = 0;
											for (; k < fullNum; k++)
											{
												if (numChecks[k] == true)
												{
													newCache.AddEntry(ctr, isegment[k]);
												}
											}
										}
									}
								}

								if (penLine != null)
								{
									penLine.Dispose();
								}

								if (e != null)
								{
									if (e.DisposeBrush == true)
									{
										e.Brush.Dispose();
									}
								}
							}
						}
					}
					// PostDraw is raised here only for series drawn in flat mode; the other modes
					// raise it in their own passes.
					if ((drawPoints == true) && (cds.HasPostDraw == true))
					{
						cds.RaisePostDraw(new PostDrawSeriesEventArgs(cds, aGR));
					}
				}

				// The series are walked from last to first. The first stored run list met supplies
				// a total for each point position, counted across its segments in order, and its
				// own Y values become 1.0. Every later series met has each Y divided by the total
				// at the same position. Example: total 40 and value 10 gives 0.25. Zero totals
				// leave the value unchanged, and points beyond the totals array are not scaled.
				if (doPolyGons == true)
				{
					double[] totals = null;
					Pen edgePen = null;
					if (ShouldSyncPen() == true)
					{
						edgePen = new Pen(GetForeColor());
					}
					for (int i = numAllSeries - 1; i >= 0; i--)
					{
						if (storeArray[i] != null)
						{
							int pos = 0;
							if (totals == null)
							{
								foreach (PointD[] segment in storeArray[i])
								{
									pos += segment.Length;
								}
								totals = new double[pos];
								pos = 0;
								foreach (PointD[] segment in storeArray[i])
								{
									for (k = 0; k < segment.Length; k++)
									{
										totals[pos++] = segment[k].Y;
										segment[k].Y = 1.0;
									}
								}
							}
							else
							{
								foreach (PointD[] segment in storeArray[i])
								{
									for (k = 0; k < segment.Length; k++)
									{
										if (pos < totals.Length)
										{
											if (totals[pos] != 0.0)
											{
												segment[k].Y = segment[k].Y / totals[pos];
											}
											pos++;
										}
									}
								}
							}
						}
					}

					// The normalized runs are drawn from the last series to the first. segCtr
					// keeps counting across series, so run indexes in the cache are unique within
					// the group.
					if (do3DSeries == false)
					{
						int segCtr = 0;
						for (int i = numAllSeries - 1; i >= 0; i--)
						{
							if (storeArray[i] != null)
							{
								ChartDataSeries series = cd[i];
								if (!series.HasDraw || !series.RaiseDraw(new DrawSeriesEventArgs(series, aGR)))
								{
									Brush seriesBrush = null;
									DrawDataSeriesEventArgs seriesArgs = null;
									if (hasSeriesEvent == true)
									{
										seriesArgs = new DrawDataSeriesEventArgs(GroupIndex, i, Bounds);
										GetChart().OnDrawDataSeries(series, seriesArgs);
										if (seriesArgs.Brush != null)
										{
											seriesBrush = seriesArgs.Brush;
										}
									}
									if (seriesBrush == null)
									{
										seriesBrush = series.FillStyle.GetBrush(Bounds);
									}
									FitTypeEnum seriesFit = series.FitType;
									foreach (PointD[] segment in storeArray[i])
									{
										newCache.Items.Add(new ChartDataEntry(i, segCtr, segment));
										segCtr++;
										PointF[] points = trans.TransformToPointFs(segment);
										if (points.Length > 1)
										{
											GraphicsPath filler = new GraphicsPath();
											if ((seriesFit == FitTypeEnum.Line) || (points.Length < 4))
											{
												filler.StartFigure();
												filler.AddLines(points);
												FillFitPoints(filler, yBase, segment, null, trans);
												filler.CloseFigure();
											}
											else if (seriesFit == FitTypeEnum.Spline)
											{
												filler.StartFigure();
												filler.AddCurve(points);
												FillFitPoints(filler, yBase, segment, null, trans);
												filler.CloseFigure();
											}
											if (seriesBrush != null)
											{
												aGR.FillPath(seriesBrush, filler);
											}
											if (edgePen != null)
											{
												aGR.DrawPath(edgePen, filler);
											}
											filler.Dispose();
										}
									}
									if (seriesArgs != null && seriesArgs.Brush != null && seriesArgs.DisposeBrush == true)
									{
										seriesArgs.Brush.Dispose();
									}
									if (series.HasPostDraw == true)
									{
										series.RaisePostDraw(new PostDrawSeriesEventArgs(series, aGR));
									}
								}
							}
						}
					}
					if (edgePen != null)
					{
						edgePen.Dispose();
					}
				}

				#region _3D_
				// 3D: rX and rY are the depth step of one series, the group depth divided by the
				// count of non-excluded series. uX and uY are this group's offset. Example:
				// DeltaXG 20 with 4 shown series gives rX 5; with 3 groups and depth count 1, uX
				// is 40.
				if (do3DSeries == true)
				{
					int xd = View.depth3DCount;
					int numGroupSeries = View.view3D.Num3DGroups;
					int gd = 0;
					float uX = 0;
					float uY = 0;
					float rX = 0;
					float rY = 0;
					Pen linePen = null;
					SolidBrush fillBrush = null;
					PolygonElement storage = null;

					double minX;
					double maxX;
					double minY;
					double maxY;

					// The axis range is taken in the same log or linear space as the data before
					// it is passed to SetBounds.
					if (xLogScale)
					{
						minX = xAxis.LogTransform(xAxis.Minimum());
						maxX = xAxis.LogTransform(xAxis.Maximum());
					}
					else
					{
						minX = xAxis.Minimum();
						maxX = xAxis.Maximum();
					}
					if (baseLogScale)
					{
						minY = baseAxis.LogTransform(baseAxis.Minimum());
						maxY = baseAxis.LogTransform(baseAxis.Maximum());
					}
					else
					{
						minY = baseAxis.Minimum();
						maxY = baseAxis.Maximum();
					}
					SetBounds(minX, minY, maxX, maxY, trans);
					// KeepOverflow is true only when the base line lies strictly inside the value
					// range.
					KeepOverflow = yBase > minY && yBase < maxY;

					foreach (ChartDataSeries cds in cd.SeriesList)
					{
						if (cds.Display != SeriesDisplayEnum.Exclude)
						{
							gd++;
						}
					}

					if (newCache.AreasShiftedArray == null)
					{
						newCache.AreasShiftedArray = new ElementList();
					}

					rX = View.view3D.DeltaXG / gd;
					rY = View.view3D.DeltaYG / gd;
					uX = View.view3D.DeltaXG * (numGroupSeries - xd);
					uY = View.view3D.DeltaYG * (numGroupSeries - xd);

					if (ShouldSyncPen() == true)
					{
						linePen = new Pen(GetForeColor());
					}
					else
					{
						linePen = new Pen(Color.Empty);
					}
					fillBrush = new SolidBrush(Color.Empty);

					// lessSides selects which end of each run gets the side cap. It also reverses
					// the run order before drawing.
					bool lessSides = IsOutsideRange(-rX, -rY);
					PointF[] srcPoint = new PointF[4];
					PointF[] svPoint = new PointF[4];
					int dataArraySubScript = -1;

					for (int j = 0; j < numAllSeries; j++)
					{
						int dataIndex = j;
						// Stacked groups walk the series from last to first.
						if (holeArray != null)
						{
							dataIndex = (numAllSeries - 1 - j);
						}
						ChartDataSeries cds = cd.SeriesList[dataIndex];
						if (!cds.HasDraw || !cds.RaiseDraw(new DrawSeriesEventArgs(cds, aGR)))
						{
							// dataArraySubScript gives each non-excluded series its depth slot, so
							// tuX = uX - rX*slot. Example: uX 40, rX 5, slot 2 gives 30. A series
							// cancelled by its Draw event does not take a slot.
							if (cds.Display != SeriesDisplayEnum.Exclude)
							{
								dataArraySubScript++;
							}

							if (storeArray[dataIndex] != null)
							{
								fillBrush.Color = cds.LineStyle.Color;
								if (ShouldSyncPen() == false)
								{
									linePen.Color = cds.LineStyle.Color;
								}
								Brush elementBrush = null;
								DrawDataSeriesEventArgs e = null;
								if (hasSeriesEvent == true)
								{
									e = new DrawDataSeriesEventArgs(GroupIndex, dataIndex, Bounds);
									GetChart().OnDrawDataSeries(cds, e);
									if (e.Brush != null)
									{
										elementBrush = e.Brush;
									}
								}
								if (elementBrush == null)
								{
									elementBrush = cds.FillStyle.GetBrush(Bounds);
								}

								if (lessSides == true)
								{
									storeArray[dataIndex].Reverse();
								}

								#region Filling Polygon
								float tuX = uX - (float)(rX * dataArraySubScript);
								float tuY = uY - (float)(rY * dataArraySubScript);

								int holeCtr = 0;
								// The extra trailing slot that ChartDataEntry reserves is filled
								// with this run's back offset.
								foreach (PointD[] element in storeArray[dataIndex])
								{
									ChartDataEntry storageSegment = new ChartDataEntry(Group.ChartData.SeriesList.IndexOf(cds), holeCtr, element);
									storageSegment.SetLastValues(tuX - rX, tuY - rY);
									newCache.Items.Add(storageSegment);
									holeCtr++;

									PointF[] pSeuds = trans.TransformToPointFs(element);
									int nPointsCount = pSeuds.Length;
									GraphicsPath pathBody = new GraphicsPath();
									pathBody.StartFigure();
									pathBody.AddLines(pSeuds);
									FillFitPoints(pathBody, yBase, element, trans);
									pathBody.CloseFigure();

									// srcPoint is the side cap at the chosen end of the run: the
									// edge point and the base point below it, each shifted by the
									// slot offset, plus their copies moved back one depth step.
									PointD pseudoPoint = new PointD();
									if (lessSides == true)
									{
										pseudoPoint.X = element[0].X;
									}
									else
									{
										pseudoPoint.X = element[nPointsCount - 1].X;
									}
									pseudoPoint.Y = yBase;
									float yTmp0 = ScaleUtil.Map(pSeuds[0].Y, ClipTop, ClipBottom);
									float yTmp1 = ScaleUtil.Map(pSeuds[nPointsCount - 1].Y, ClipTop, ClipBottom);
									float xTmp0 = ScaleUtil.Map(pSeuds[0].X, ClipLeft, ClipRight);
									float xTmp1 = ScaleUtil.Map(pSeuds[nPointsCount - 1].X, ClipLeft, ClipRight);

									if (lessSides == true)
									{
										srcPoint[0].X = xTmp0 + tuX;
										srcPoint[0].Y = yTmp0 + tuY;
									}
									else
									{
										srcPoint[0].X = xTmp1 + tuX;
										srcPoint[0].Y = yTmp1 + tuY;
									}

									srcPoint[1].X = srcPoint[0].X - rX;
									srcPoint[1].Y = srcPoint[0].Y - rY;
									srcPoint[3] = trans.TransformToPointF(pseudoPoint);
									srcPoint[3].X = ScaleUtil.Map(srcPoint[3].X, ClipLeft, ClipRight);
									srcPoint[3].Y = ScaleUtil.Map(srcPoint[3].Y, ClipTop, ClipBottom);
									srcPoint[3].X += tuX;
									srcPoint[3].Y += tuY;
									srcPoint[2].X = srcPoint[3].X - rX;
									srcPoint[2].Y = srcPoint[3].Y - rY;

									// svPoint is the base face under the whole run, from the first
									// X to the last X at yBase. The front edge is shifted by the
									// slot offset and the back edge one depth step further. Origin
									// keeps the unshifted front-left base point.
									pseudoPoint.X = element[0].X;
									pseudoPoint.Y = yBase;
									svPoint[0] = trans.TransformToPointF(pseudoPoint);
									svPoint[0].X = ScaleUtil.Map(svPoint[0].X, ClipLeft, ClipRight);
									svPoint[0].Y = ScaleUtil.Map(svPoint[0].Y, ClipTop, ClipBottom);
									Origin = svPoint[0];

									// promise is true for vertical charts when uY is positive and
									// Y is not reversed, or uY is negative and Y is reversed. It
									// is also true for horizontal charts when uX is negative and X
									// is not reversed. For horizontal charts with positive uX it
									// takes IsReversedX.
									bool horizontal = IsHorizontal();
									bool promise;
									if ((!horizontal && uY > 0 && !IsReversedY)
										|| (!horizontal && uY < 0 && IsReversedY)
										|| (horizontal && uX < 0 && !IsReversedX))
									{
										promise = true;
									}
									else if (horizontal && uX > 0)
									{
										promise = IsReversedX;
									}
									else
									{
										promise = false;
									}

									pseudoPoint.X = element[nPointsCount - 1].X;
									pseudoPoint.Y = yBase;
									svPoint[3] = trans.TransformToPointF(pseudoPoint);
									svPoint[3].X = ScaleUtil.Map(svPoint[3].X, ClipLeft, ClipRight);
									svPoint[3].Y = ScaleUtil.Map(svPoint[3].Y, ClipTop, ClipBottom);

									svPoint[0].X += tuX;
									svPoint[0].Y += tuY;
									svPoint[1].X = svPoint[0].X - rX;
									svPoint[1].Y = svPoint[0].Y - rY;

									svPoint[3].X += tuX;
									svPoint[3].Y += tuY;
									svPoint[2].X = svPoint[3].X - rX;
									svPoint[2].Y = svPoint[3].Y - rY;

									// Base edge lines are skipped only when promise is true
									// without overflow, or when the base face has zero length.
									if (promise == false || KeepOverflow == true)
									{
										if (svPoint[0] != svPoint[3])
										{
											if (linePen != null)
											{
												aGR.DrawLine(linePen, svPoint[0], svPoint[3]);

												if (lessSides == false)
												{
													aGR.DrawLine(linePen, svPoint[0], svPoint[1]);
												}
												else
												{
													aGR.DrawLine(linePen, svPoint[2], svPoint[3]);
												}
											}
										}
									}

									fillBrush.Color = View.view3D.ShadeColor(cds.FillStyle.AlphaColor1, C1.Win.DorviRo.ShadeDirection.Y);

									// With promise and no overflow, the base-line segments from
									// GetHoleIntervals are filled as well, and the base face is
									// stored in the cache.
									if (promise == true)
									{
										DrawSeriesPolygons(aGR, fillBrush, linePen, pSeuds, tuX, tuY, -rX, -rY, lessSides, dataIndex, null, newCache.AreasShiftedArray, true);

										if (KeepOverflow == false)
										{
											DrawPolygon(aGR, fillBrush, linePen, trans, element, yBase, tuX, tuY, rX, rY, promise);

											storage = new PolygonElement(dataIndex, -1, (PointF[])svPoint.Clone());
											newCache.AreasShiftedArray.Add(storage);
										}
									}
									else
									{
										DrawSeriesPolygons(aGR, fillBrush, linePen, pSeuds, tuX, tuY, -rX, -rY, lessSides, dataIndex, null, newCache.AreasShiftedArray, true);
									}

									// The front path is moved to its final depth and filled under
									// a clip rectangle moved by the same amount. The previous clip
									// is then restored.
									tuX -= rX;
									tuY -= rY;
									if (tuX != 0 || tuY != 0)
									{
										Matrix shifter = new Matrix();
										shifter.Translate(tuX, tuY);
										pathBody.Transform(shifter);
									}

									Region rgn = aGR.Clip;
									Rectangle clipRect = new Rectangle((int)Math.Round((double)(ClipLeft + tuX)),
										(int)Math.Round((double)(ClipTop + tuY)),
										(int)Math.Round((double)(ClipRight - ClipLeft)) + 1,
										(int)Math.Round((double)(ClipBottom - ClipTop)) + 1);
									aGR.SetClip(clipRect);

									fillBrush.Color = cds.FillStyle.AlphaColor1;

									if (elementBrush != null)
									{
										aGR.FillPath(elementBrush, pathBody);
									}
									if (linePen != null)
									{
										aGR.DrawPath(linePen, pathBody);
									}
									aGR.Clip = rgn;

									// The end cap reuses two corners of LastPolygon and lines the
									// other two up with them along the value axis. It is shaded in
									// the X direction and stored in the cache.
									if (LastPolygon != null)
									{
										if (lessSides == true)
										{
											srcPoint[0] = LastPolygon[0];
											srcPoint[1] = LastPolygon[3];
										}
										else
										{
											srcPoint[0] = LastPolygon[1];
											srcPoint[1] = LastPolygon[2];
										}
										if (IsHorizontal() == true)
										{
											srcPoint[2].Y = srcPoint[1].Y;
											srcPoint[3].Y = srcPoint[0].Y;
										}
										else
										{
											srcPoint[2].X = srcPoint[1].X;
											srcPoint[3].X = srcPoint[0].X;
										}

										fillBrush.Color = View.view3D.ShadeColor(cds.FillStyle.AlphaColor1, C1.Win.DorviRo.ShadeDirection.X);
										aGR.FillPolygon(fillBrush, srcPoint);
										if (linePen != null)
										{
											aGR.DrawPolygon(linePen, srcPoint);
										}
										storage = new PolygonElement(dataIndex, -1, (PointF[])srcPoint.Clone());
										newCache.AreasShiftedArray.Add(storage);
									}
									pathBody.Dispose();
								}
								#endregion

								if (e != null && e.Brush != null && e.DisposeBrush == true)
								{
									e.Brush.Dispose();
								}
							}

							if (cds.HasPostDraw == true)
							{
								cds.RaisePostDraw(new PostDrawSeriesEventArgs(cds, aGR));
							}
						}
					}

					if (linePen != null)
					{
						linePen.Dispose();
					}
					if (fillBrush != null)
					{
						fillBrush.Dispose();
					}

					// The stored 3D polygons are reversed, so the list runs opposite to the order
					// in which they were drawn.
					newCache.AreasShiftedArray.Reverse();
				}
				#endregion
				trans.Commit();
			}
			else
			{
				// With no series, the cache transform is set again from the same axis values.
				newCache.SetTransform(IsHorizontal(),
					xAxis.ScaleFactor(), baseAxis.ScaleFactor(),
					xAxis.ScreenOffset(), baseAxis.ScreenOffset());
			}

			cd.TrendsList.DrawFiltered(aGR, Group, true);
			cd.FunctionsList.DrawFiltered(aGR, true);
			aGR.Restore(gs);
		}
	}

	/// <summary>
	/// Returns X values in pairs that mark where the run lies on the filled side of aMin. The first
	/// X counts as a start when the first point is already on that side; with KeepOverflow, that
	/// side is below aMin, or at or above it when aReverse is set. aPoint[0] is read, so the run
	/// must not be empty.
	/// </summary>
	private double[] GetHoleIntervals(PointD[] aPoint, double aMin, bool aReverse)
	{
		ArrayList numList = new ArrayList();
		double aXValue;
		int numPoints = aPoint.Length;
		if (KeepOverflow)
		{
			if ((aPoint[0].Y < aMin) && (!aReverse)
				|| ((aPoint[0].Y >= aMin) && (aReverse == true)))
			{
				aXValue = aPoint[0].X;
				numList.Add(aXValue);
			}
		}
		else
		{
			if (aPoint[0].Y >= aMin)
			{
				aXValue = aPoint[0].X;
				numList.Add(aXValue);
			}
		}
		// Every crossing of aMin between neighbours adds a linearly interpolated X. Example: (0,2)
		// to (2,-2) with aMin 0 gives 0+2*(0-2)/(-4) = 1.
		for (int i = 0; i < (numPoints - 1); i++)
		{
			if ((aPoint[i].Y >= aMin) && (aPoint[i + 1].Y < aMin))
			{
				double xInt = aPoint[i].X + (aPoint[i + 1].X - aPoint[i].X) * (aMin - aPoint[i].Y) / (aPoint[i + 1].Y - aPoint[i].Y);
				numList.Add(xInt);
			}

			if ((aPoint[i].Y < aMin) && (aPoint[i + 1].Y >= aMin))
			{
				double xInt = aPoint[i].X + (aPoint[i + 1].X - aPoint[i].X) * (aMin - aPoint[i].Y) / (aPoint[i + 1].Y - aPoint[i].Y);
				numList.Add(xInt);
			}
		}
		// An odd count means the run ends on the filled side, so the last X closes the final pair.
		if ((numList.Count % 2) != 0)
		{
			aXValue = aPoint[numPoints - 1].X;
			numList.Add(aXValue);
		}
		return (double[])numList.ToArray(typeof(double));
	}

	/// <summary>
	/// Fills one base-line parallelogram for each X pair from GetHoleIntervals. The front edge lies
	/// at aMin shifted by aDeltaX and aDeltaY, and the back edge is moved a further -aDX and -aDY.
	/// aReverse only selects the intervals.
	/// </summary>
	private void DrawPolygon(Graphics aGR, Brush aFill, Pen aEdge, AffineTransform aTrans, PointD[] aPoint, double aMin, float aDeltaX, float aDeltaY, float aDX, float aDY, bool aReverse)
	{
		double[] XCoords = GetHoleIntervals(aPoint, aMin, aReverse);
		int numPolys = XCoords.Length / 2;

		PointF[] seqForPolygon = new PointF[4];
		PointD seqTmp;
		seqTmp = new PointD();

		for (int i = 0; i < numPolys; i++)
		{
			seqTmp.X = XCoords[i * 2];
			seqTmp.Y = aMin;
			seqForPolygon[0] = aTrans.TransformToPointF(seqTmp);
			seqForPolygon[0].X = ScaleUtil.Map(seqForPolygon[0].X, ClipLeft, ClipRight);
			seqForPolygon[0].Y = ScaleUtil.Map(seqForPolygon[0].Y, ClipTop, ClipBottom);

			seqTmp.X = XCoords[i * 2 + 1];
			seqTmp.Y = aMin;
			seqForPolygon[3] = aTrans.TransformToPointF(seqTmp);
			seqForPolygon[3].X = ScaleUtil.Map(seqForPolygon[3].X, ClipLeft, ClipRight);
			seqForPolygon[3].Y = ScaleUtil.Map(seqForPolygon[3].Y, ClipTop, ClipBottom);

			seqForPolygon[0].X += aDeltaX;
			seqForPolygon[0].Y += aDeltaY;
			seqForPolygon[1].X = seqForPolygon[0].X - aDX;
			seqForPolygon[1].Y = seqForPolygon[0].Y - aDY;

			seqForPolygon[3].X += aDeltaX;
			seqForPolygon[3].Y += aDeltaY;
			seqForPolygon[2].X = seqForPolygon[3].X - aDX;
			seqForPolygon[2].Y = seqForPolygon[3].Y - aDY;

			aGR.FillPolygon(aFill, seqForPolygon);
			if (aEdge != null)
			{
				aGR.DrawPolygon(aEdge, seqForPolygon);
			}
		}
	}

	/// <summary>
	/// Cache record of one run's values, converted to double, with its series index and run index.
	/// </summary>
	internal class ChartDataEntry
	{
		public double[] XValues;
		public double[] YValues;
		public int SeriesIndex;
		public int MathHelper;

		/// <summary>
		/// When reverseDim is true, the arrays get one extra trailing slot set to 0, for
		/// SetLastValues to fill. Example: 5 points give arrays of length 6, with index 5 holding
		/// 0.
		/// </summary>
		public void Load(int aSeries, int aIndex, PointD[] aPoints, bool reverseDim)
		{
			int theSize = aPoints.Length;
			if (reverseDim == true)
			{
				theSize += 1;
			}

			SeriesIndex = aSeries;
			MathHelper = aIndex;
			XValues = new double[theSize];
			YValues = new double[theSize];
			for (int i = 0; i < aPoints.Length; i++)
			{
				XValues[i] = aPoints[i].X;
				YValues[i] = aPoints[i].Y;
			}

			if (reverseDim == true)
			{
				XValues[aPoints.Length] = 0;
				YValues[aPoints.Length] = 0;
			}
		}

		/// <summary>
		/// Same as the PointD overload, with float coordinates widened to double.
		/// </summary>
		public void Load(int aSeries, int aIndex, PointF[] aPoints, bool reverseDim)
		{
			int theSize = aPoints.Length;
			if (reverseDim == true)
			{
				theSize += 1;
			}

			SeriesIndex = aSeries;
			MathHelper = aIndex;
			XValues = new double[theSize];
			YValues = new double[theSize];
			for (int i = 0; i < aPoints.Length; i++)
			{
				XValues[i] = aPoints[i].X;
				YValues[i] = aPoints[i].Y;
			}

			if (reverseDim == true)
			{
				XValues[aPoints.Length] = 0;
				YValues[aPoints.Length] = 0;
			}
		}

		/// <summary>
		/// The constructors without a flag always reserve the extra slot.
		/// </summary>
		public ChartDataEntry(int aSeries, int aIndex, PointD[] aPoints)
		{
			Load(aSeries, aIndex, aPoints, true);
		}

		public ChartDataEntry(int aSeries, int aIndex, PointF[] aPoints)
		{
			Load(aSeries, aIndex, aPoints, true);
		}

		public ChartDataEntry(int aSeries, int aIndex, PointD[] aPoints, bool alpha)
		{
			Load(aSeries, aIndex, aPoints, alpha);
		}

		public ChartDataEntry(int aSeries, int aIndex, PointF[] aPoints, bool alpha)
		{
			Load(aSeries, aIndex, aPoints, alpha);
		}

		/// <summary>
		/// Writes the last array element. If it was loaded with reverseDim false, this overwrites
		/// the last real point.
		/// </summary>
		public void SetLastValues(double aX, double aY)
		{
			if (this.XValues != null)
			{
				if (this.XValues.Length > 0)
				{
					this.XValues[this.XValues.Length - 1] = aX;
				}
			}
			if (this.YValues != null)
			{
				if (this.YValues.Length > 0)
				{
					this.YValues[this.YValues.Length - 1] = aY;
				}
			}
		}
	}
}
