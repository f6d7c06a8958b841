/*
 * Draws XYPlot and Bubble series for one chart group, either flat or, when the view is 3D and the
 * group uses 3D, as extruded surfaces. Bubbles are always drawn flat. Draw clips to the adjusted
 * plot area, chooses Y or Y2, and stores a GroupPlotCache transform on the group. For each series
 * it splits points into hole-free runs with PointRunList, merging them through a SeriesAligner
 * when the group is stacked. In 2D each run is stroked as a polyline, spline or Bézier and then
 * marked with symbols, point styles or bubbles whose size comes from ComputeBubbleRange and
 * GetBubbleSize. In 3D the first pass only collects runs, and a second pass draws depth-offset
 * polygons per series.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.DorviRo;

/// <summary>
/// Handles drawing of XYPlot and Bubble charts.
/// </summary>
[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))] 
internal class XyRenderer : SeriesRenderer 
{
	/// <summary>
	/// Set by ComputeBubbleRange at the start of each 2D draw and read by GetBubbleSize;
	/// bubbleRange is assigned only when a complete point was found.
	/// </summary>
	double bubbleMax;
	double bubbleMin;
	double bubbleRange;

	public XyRenderer (ChartPanel owner,ChartGroup group) 
		: base(owner,group) 
	{
	}
	
		#region helpers

	internal Chart2DTypeEnum ChartType2D 
	{ 
		get { return Group.ChartType; }
	}
	internal bool IsXYPlot 
	{ 
		get { return ChartType2D == Chart2DTypeEnum.XYPlot; }
	}
	internal bool IsBubble 
	{ 
		get { return (ChartType2D == Chart2DTypeEnum.Bubble); }
	}
	internal double BubbleMaxSize 
	{ 
		get { return Group.Bubble.MaximumSize; }
	}
	internal double BubbleMinSize 
	{ 
		get { return Group.Bubble.MinimumSize; }
	}
	internal double BubbleSizeDiff 
	{ 
		get { return Group.Bubble._bubSizeDiff; }
	}

	/// <summary>
	/// Maps a value linearly from the bubble data range into MinimumSize to MinimumSize plus the
	/// size difference, taken as a percentage of the view's smaller side. For min 10, max 30 and
	/// value 20 the fraction is 0.5; with difference 20 and minimum 5 that becomes 15, and a 400 by
	/// 300 view yields 45 pixels. A near-zero range gives every bubble the midpoint.
	/// </summary>
	private int GetBubbleSize(double val) 
	{
		val -= this.bubbleMin;
		if (this.bubbleRange < 1E-323)
			val = 0.5;
		else
			val /= this.bubbleRange;
		val *= BubbleSizeDiff;
		val += BubbleMinSize;

		Size size = View.Size;
		double minSize;
		if (size.Width < size.Height)
			minSize = size.Width;
		else
			minSize = size.Height;
		val *= minSize / 100;

		return (int) Math.Round(val);
	}

	/// <summary>
	/// Returns false for non-bubble charts, leaving min and max at zero. Otherwise it scans each
	/// series' value matrix column by column, treating each column as one point. A column with a
	/// hole in any row is ignored, and row 2 supplies the size value.
	/// </summary>
	private bool ComputeBubbleRange(ChartData data) 
	{
		bool b = false;
		bubbleMax = 0;
		bubbleMin = 0;

		if (!IsBubble) 
			return b;

		double minVal = double.MaxValue;
		double maxVal = double.MinValue;

		foreach (ChartDataSeries cds in data.SeriesList) 
		{
			double[,] values = cds.GetValueMatrix();
			int l1 = values.GetLength(0);
			int l2 = values.GetLength(1);

			for (int i2 = 0; i2 < l2; i2++) 
			{
				bool b2 = false;
				for (int i1 = 0; i1 < l1; i1++) 
				{
					if (data.IsHole(values[i1, i2])) 
					{
						b2 = true;
						break;
					}
				}

				if (!b2) 
				{
					if (values[2, i2] > maxVal)
						maxVal = values[2, i2];
					if (values[2, i2] < minVal)
						minVal = values[2, i2];
				}
			}
		}

		// Both limits move off their starting extremes only if at least one complete point was
		// seen.
		if (minVal < double.MaxValue && maxVal > double.MinValue) 
		{
			bubbleMax = maxVal;
			bubbleMin = minVal;	
			bubbleRange = bubbleMax - bubbleMin;
			b = true;
		}

		return b;
	}

	#endregion

	#region Draw stuff
	public override void Draw(Graphics g, Rectangle rcBounds) 
	{
		Group._plotCache = null;

		if (!View.Visible) 
			return;

		bool bIs3D = (View.view3D.Is3D) && !IsBubble && Group.Use3D;

		GraphicsState state = g.Save();

		// Clip is the plot-adjusted view rectangle grown two pixels on each side; symbol drawing
		// narrows it for a while and then restores it.
		Rectangle rcClip = GetPlotArea().AdjustRect(View._rect);
		rcClip.Inflate(2,2);
	
		g.SetClip(rcClip);

		ChartData data = Group.ChartData;

		ChartAxis xAxis = GetPlotArea().GetAxisX();
		ChartAxis yAxis;
		if (Group.DrawingOrder == 1)
			yAxis = GetPlotArea().GetAxisY2();
		else
			yAxis = GetPlotArea().GetAxisY();

		bool xAxisIsLog = xAxis.IsLogScale();
		bool yAxisIsLog = yAxis.IsLogScale();

		// Limits are put in log space for log axes so that the later symbol range test can compare
		// them with log-scaled run coordinates.
		double xmin, xmax;
		if (xAxisIsLog) 
		{
			xmin = xAxis.LogTransform(xAxis.Minimum());
			xmax = xAxis.LogTransform(xAxis.Maximum());
		} 
		else 
		{
			xmin = xAxis.Minimum();
			xmax = xAxis.Maximum();
		}
		

		double ymin, ymax;
		if (yAxisIsLog) 
		{
			ymin = yAxis.LogTransform(yAxis.Minimum());
			ymax = yAxis.LogTransform(yAxis.Maximum());
		} 
		else 
		{
			ymin = yAxis.Minimum();
			ymax = yAxis.Maximum();
		}

		GroupPlotCache cache = new GroupPlotCache(View, Group);
		Group._plotCache = cache;
		double xScale = xAxis.ScaleFactor();
		double yScale = yAxis.ScaleFactor();
		double xOffset = xAxis.ScreenOffset();
		double yOffset = yAxis.ScreenOffset();
		cache.SetTransform(IsHorizontal(), xScale, yScale, xOffset, yOffset);

		data.FunctionsList.DrawFiltered(g, false);
		data.TrendsList.DrawFiltered(g, Group, false);

		// Any point styles force index mapping so each drawn point can be traced back to its raw
		// index.
		bool drawPointStyles = (data.PointStylesList.Count > 0);

		int nSeries = data.SeriesList.Count;
           if (nSeries > 0) 
		{
			AffineTransform sb = CreateTransform(xScale, yScale, xOffset, yOffset);

			int[][] rawIndices = null;
			// For bubbles, one slot per series is handed to the cache, and each slot later
			// receives the rendered extent of every bubble in that series.
			if (ComputeBubbleRange(data)) 
			{
				rawIndices = (int[][]) Array.CreateInstance(typeof(int[]),nSeries);
				rawIndices.Initialize();
				cache.SetPointSizes(rawIndices);
			}

			SeriesAligner aggregatedData = null;
			if (Group.Stacked && !IsBubble) 
			{
				aggregatedData = new SeriesAligner();
			}
			int nSeriesCount = data.SeriesList.Count;
			PointRunList[] drawingData = null;
			if (bIs3D)
				drawingData = (PointRunList[]) Array.CreateInstance(typeof(PointRunList), nSeriesCount);

			// Starts at -1 and advances for every series, including empty or hidden ones, so it
			// always matches the series' list index.
			int seriesCount = -1;
			int annotIndex = 0;
			int annotIndex2 = 0;

			foreach (ChartDataSeries cds in data.SeriesList) 
			{
				bool bHandled = false;
				// The Draw event is raised here only in 2D; the 3D pass raises it itself. A
				// handled series still feeds the stacked merge and the cache, and only its stroke
				// and symbols are suppressed.
				if (!bIs3D  &&  cds.HasDraw) 
				{
					bHandled = cds.RaiseDraw(new DrawSeriesEventArgs(cds, g));
				}

				seriesCount++;

				if (cds.PointData.Length > 0) 
				{
					if ((cds.Display == SeriesDisplayEnum.Show) || (cds.Display == SeriesDisplayEnum.ExcludeHoles)) 
					{
						FitTypeEnum myFitType = cds.FitType;
						// In stacked groups, Bézier-fit series are skipped entirely.
						if ((aggregatedData == null) || (myFitType != FitTypeEnum.Beziers)) 
						{
							Pen myPen = null;

							bool outOfRange = IsOutOfRange(xAxis, yAxis, cds);
							DrawDataSeriesEventArgs ea = null;

							if (!bIs3D) 
							{									
								// Call the OnDrawDataSeries event handler for this series.
								RectangleF r3 = this.GetSeriesBounds(cds);
								if (r3.IsEmpty)
									r3 = Bounds;
								else
									r3.Inflate(cds.LineStyle.Thickness, cds.LineStyle.Thickness);

								ea = new DrawDataSeriesEventArgs(GroupIndex, seriesCount, r3);
								GetChart().OnDrawDataSeries(cds, ea);

								if (ea.Brush != null)
									myPen = new Pen(ea.Brush, cds.LineStyle.Thickness);
								else
									myPen = cds.LineStyle._createPen();
							}

							SymbolRenderer mk = null;
							// Symbols exist only in 2D with a shape other than None; the outline
							// is applied only when an outline colour is set.
							if ((cds.SymbolStyle.Shape != C1.Win.DorviRo.SymbolShapeEnum.None) && !bIs3D) 
							{
								mk = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, cds.SymbolStyle.Size, null);
								Color color = cds.SymbolStyle.OutlineColor;
								if (!color.IsEmpty) 
								{
									mk.BorderColor(cds.SymbolStyle.OutlineColor);
									mk.BorderWidth(cds.SymbolStyle.OutlineWidth);
								}
							}

							PointD[] points = cds.PointData.GetPointArray();
							// Unstacked points are log-scaled at once; stacked ones only have
							// non-positive values replaced, and scaling waits until after the
							// merge.
							if ((xAxisIsLog) || (yAxisIsLog)) 
							{
								if (aggregatedData == null)
									points = this.ApplyAxisScale(points, data.Hole, xAxis, yAxis);
								else
									points = this.ReplaceNonPositive(points, data.Hole, xAxisIsLog, yAxisIsLog);
							}

							PointRunList ctd = new PointRunList(data.Hole, points);
							ctd.SetTrimLeading(cds.Display == SeriesDisplayEnum.ExcludeHoles);
							ctd.SetIndexMapped(IsBubble || bIs3D || drawPointStyles);

							// Stacked: the first compacted run merges with the earlier series,
							// receiving the spline flag and cell flags. If the merged data
							// overlap, the fit falls back to Line. The merged points then replace
							// ctd.
							if (aggregatedData != null) 
							{
								bool isExcludeHoles = ctd.IsTrimLeading();
								ctd.SetTrimTrailing(!isExcludeHoles);
								ctd.SetCellMapped(true);
								ctd.CompactRuns();
								aggregatedData.MergeWithKeep(ctd.GetRun(0), myFitType == FitTypeEnum.Spline, ctd.GetCellFlags(0));
								
								if (aggregatedData.IsOverlapping()) 
									myFitType = FitTypeEnum.Line;

								if ((xAxisIsLog) || (yAxisIsLog)) 
									points = this.ApplyAxisScale(aggregatedData.GetMergedPoints(), data.Hole, xAxis, yAxis);
								else
									points = aggregatedData.GetMergedPoints();

								ctd = new PointRunList(data.Hole, points);
								ctd.SetTrimLeading(isExcludeHoles);
								ctd.SetIndexMapped(IsBubble || bIs3D || drawPointStyles);
							}
							ctd.CompactRuns();
							if (bIs3D)
								drawingData[seriesCount] = ctd;

							foreach (PointD[] run in ctd) 
							{
								PointF[] fArray = null;

								if (!bIs3D && !bHandled) 
								{
									fArray = sb.TransformToPointFs(run);

									
									if (fArray.Length > 1 && myPen != null) 
									{
									  // Fewer than four points, Line fit, or data outside the axes
									  // all draw straight segments. Out-of-range data are clipped
									  // to the view and drawn as separate point pairs.
									  if ((myFitType == FitTypeEnum.Line)
											|| (fArray.Length < 4)
											|| outOfRange) 
									  {
										if (outOfRange) 
										{
											PointD[] ptArray = sb.Transform(run);
											PointF[] points2 = this.ClipPolyline(View._rect, ptArray);
											if (points2 != null) 
											{
												for (int i = 0; i < points2.Length; i += 2) 
												{
													g.DrawLine(myPen, points2[i], points2[i + 1]);
												}
											}
										} 
										else 
										  this.DrawPolyline(g, myPen, fArray);
									  } 
									  else if (myFitType == FitTypeEnum.Spline) 
										this.DrawSpline(g, myPen, fArray);
									  else if (myFitType == FitTypeEnum.Beziers) 
									  {
										// 3k + 4 is always one more than a multiple of three, as
										// DrawBeziers requires. Leftover points are drawn as lines
										// starting from the last Bézier point so the two parts
										// join; 7 covered points out of 9 leave lines through
										// indices 6 to 8.
										int nPointsCount = fArray.Length;
										int nBezierCoveredCount = 3 * base.ToPixel(nPointsCount-4, 3) + 4;
										int nLinesCount = nPointsCount - nBezierCoveredCount;

										if (nBezierCoveredCount > 0) 
										{
											PointF[] pointsLoc = new PointF[nBezierCoveredCount];
											for (annotIndex = 0; annotIndex < nBezierCoveredCount; annotIndex++) 
												pointsLoc[annotIndex] = fArray[annotIndex];
											g.DrawBeziers(myPen, pointsLoc);

											if (nLinesCount > 0) 
											{
												pointsLoc = new PointF[nLinesCount + 1];
												annotIndex2 = 0;
												for (annotIndex = (nBezierCoveredCount - 1); annotIndex < nPointsCount; annotIndex++) 
												{
													pointsLoc[annotIndex2] = fArray[annotIndex];
													annotIndex2++;
												}
												g.DrawLines(myPen, pointsLoc);
											}
										}
									}
								  }
								  annotIndex = 0;
								  if (mk != null) 
								  {
									if (this.IsBubble) 
									{
									  // Each drawn point maps back to its raw index, and its
									  // bubble is sized from the Y1 value at that index; indices
									  // past Y1 or holes are skipped. Extents are written into the
									  // per-series array stored in rawIndices, which the cache
									  // received earlier as the same reference.
									  int[] rawPointsIndices = ctd.GetIndexMap(run);
									  double[] n2Array = null;

									  if (cds.Y1.Length > 0) 
										n2Array = (double[]) cds.Y1.CopyDataOut(typeof(double));

									  if (n2Array != null) 
									  {
										int[] b2Array = null;
										if (rawIndices != null && rawIndices[seriesCount] != null) 
										{
										  b2Array = rawIndices[seriesCount];
										} 
										else 
										{
										  b2Array = (int[]) Array.CreateInstance(typeof(int), n2Array.Length);
										  b2Array.Initialize();
										}
										annotIndex2 = 0;
										foreach (PointF point in fArray) 
										{
										  annotIndex = rawPointsIndices[annotIndex2];
										  annotIndex2++;
										  if ((annotIndex < n2Array.Length) && !cds.IsHole(n2Array[annotIndex])) 
										  {
											mk.Size(this.GetBubbleSize(n2Array[annotIndex]));
											mk.Render(g, point);
											b2Array[annotIndex] = mk.Extent();
										  }
										}
										if (rawIndices != null)
										  rawIndices[seriesCount] = b2Array;
									  }
									}
									else 
									{
									  // Clip tightens to the plot area for symbols. A point is
									  // marked only if the aligner kept it and it lies within the
									  // axis limits, and a selected point style replaces the
									  // series symbol.
									  int max = fArray.Length;

									  bool[] keepFlags = null;
									  if (aggregatedData != null)
										keepFlags = aggregatedData.GetKeepFlags();

									  int[] ptStyleIndices = drawPointStyles ? ctd.GetIndexMap(run) : null;

									  g.SetClip(GetPlotArea()._rect);

									  for (annotIndex = 0; annotIndex < max; annotIndex++) 
									  {
										bool bDraw = true;
										if (keepFlags != null)
										  bDraw = keepFlags[annotIndex];
										if (bDraw &&
										  run[annotIndex].X >= xmin &&
										  run[annotIndex].X <= xmax &&
										  run[annotIndex].Y >= ymin &&
										  run[annotIndex].Y <= ymax) 
										{
										  PointStyle ps = null;
										  if (drawPointStyles)
											ps = data.PointStylesList.FindSelectedStyle(seriesCount, ptStyleIndices[annotIndex]);
										  if (ps != null) 
										  {
											ps.Draw(g, fArray[annotIndex]);
										  } 
										  else 
										  {
											mk.Render(g, fArray[annotIndex]);
										  }
										}
									  }

									  g.SetClip(rcClip);
									}
								  }
								}
								// Stacked: the kept points of this run are recorded in the cache
								// under the series index.
								if (aggregatedData != null) 
								{
								  int length = run.Length;
								  bool[] keptFlags = aggregatedData.GetKeepFlags();
								  for (annotIndex = 0; annotIndex < length; annotIndex++) 
								  {
									if (keptFlags[annotIndex])
									  ((PlotCacheBase)cache).AddEntry(seriesCount, run[annotIndex]);
								  }
								}
							}
							if (mk != null) 
							{
								mk.ReleaseResources();
								mk = null;
							}

							if (myPen != null)
							  myPen.Dispose();
							if (ea != null && ea.DisposeBrush && ea.Brush != null)
								ea.Brush.Dispose();
						} 
					}
				} 

				// PostDraw is raised here only in 2D and only when no Draw handler took the series
				// over.
				if (!bIs3D && !bHandled && cds.HasPostDraw) 
				{
					cds.RaisePostDraw(new PostDrawSeriesEventArgs(cds, g));
				}
			}

			if (bIs3D) 
			{
				// drawbleft, front, top surfaces
				int drawingOrder = View.depth3DCount;
				int max3DGroups = View.view3D.Num3DGroups;

				// visSeriesRank counts series not set to Exclude. The per-series depth step
				// divides the view's 3D delta by that count, and the group's base offset
				// multiplies the delta by the 3D group count minus this view's depth count. With
				// DeltaXG 20, 4 visible series, 3 groups and depth count 1, offsetX is 5 and
				// offsetZMultX is 40.
				int totalValues = 0;
				float offsetX = 0;
				float offsetY = 0;
				float offsetZMultX = 0;
				float offsetZMultY = 0;
				Pen surFacesPen = null;
				SolidBrush surFacesBrush = null;

				SetBounds(xmin, ymin, xmax, ymax, sb);

				int visSeriesRank = 0;
				foreach (ChartDataSeries cds2 in data.SeriesList) 
				{
					if (cds2.Display != SeriesDisplayEnum.Exclude) 
					{
						visSeriesRank++;
						totalValues += cds2.Length;
					}
				}

				if (cache.Rendered == null)
					cache.Rendered = new ElementList();

				offsetX = View.view3D.DeltaXG / visSeriesRank;
				offsetY = View.view3D.DeltaYG /	visSeriesRank;
				offsetZMultX = View.view3D.DeltaXG * (max3DGroups - drawingOrder);
				offsetZMultY = View.view3D.DeltaYG * (max3DGroups - drawingOrder);

				// Either every surface outline uses the fore colour, or the pen takes each series'
				// line colour in the loop.
				if (ShouldSyncPen())
					surFacesPen = new Pen(GetForeColor());
				else
					surFacesPen = new Pen(Color.Empty);


				surFacesBrush = new SolidBrush(Color.Empty);

				// When IsOutsideRange reports true for the negative step, each series' runs are
				// reversed and the flag goes to DrawSeriesPolygons.
				bool backwards3DDir = IsOutsideRange(-offsetX, -offsetY);
				int axisOrigin = -1;
				for (seriesCount = 0; seriesCount < nSeriesCount; seriesCount++) 
				{
					int myIndex = seriesCount;
					// Stacked 3D walks the series in reverse list order. axisOrigin gives each
					// visible, unhandled series its own depth slot, starting at 0.
					if (Group.Stacked) 
					{
						myIndex = (nSeriesCount - 1) - seriesCount;
					}
					ChartDataSeries cds3 = data.SeriesList[myIndex];
					if (!cds3.HasDraw || !cds3.RaiseDraw(new DrawSeriesEventArgs(cds3,g))) 
					{
						if (cds3.Display != SeriesDisplayEnum.Exclude)
							axisOrigin++;
						PointRunList myDrawingData = drawingData[myIndex];
						if (myDrawingData != null) 
						{
							Brush surFacesBrush1 = null;
							// One shared brush is recoloured per series unless the event supplies
							// its own brush.
							surFacesBrush.Color = cds3.LineStyle.Color;

							// Call the OnDrawDataSeries event handler for this series.
							DrawDataSeriesEventArgs ea2 = new DrawDataSeriesEventArgs(GroupIndex, myIndex, Bounds);
							GetChart().OnDrawDataSeries(cds3, ea2);

							if (ea2.Brush != null)
								surFacesBrush1 = ea2.Brush;
							else
								surFacesBrush1 = surFacesBrush;

							if (!ShouldSyncPen())
								surFacesPen.Color = cds3.LineStyle.Color;

							if (backwards3DDir)
								myDrawingData.Reverse();
							foreach (PointD[] data3 in myDrawingData) 
							{
								PointF[] fArray3 = sb.TransformToPointFs(data3);
								int[] indices2 = myDrawingData.GetIndexMap(data3);
								DrawSeriesPolygons(g, surFacesBrush1, surFacesPen, fArray3, (offsetZMultX - (offsetX * axisOrigin)), (offsetZMultY - (offsetY * axisOrigin)), -offsetX, -offsetY, backwards3DDir, myIndex, indices2, cache.Rendered, false);
							}

							if ((ea2.Brush != null) && ea2.DisposeBrush)
								ea2.Brush.Dispose();
						}

						if (cds3.HasPostDraw) 
						{
							cds3.RaisePostDraw(new PostDrawSeriesEventArgs(cds3, g));
						}
					}
				}
				
				if (surFacesPen != null)
					surFacesPen.Dispose();
				if (surFacesBrush != null)
					surFacesBrush.Dispose();

				cache.Rendered.Reverse();
			}
			// Commits the transform after both the 2D and the 3D passes.
			sb.Commit();
		}

		data.TrendsList.DrawFiltered(g, Group, true);
		data.FunctionsList.DrawFiltered(g, true);

		g.Restore(state);
	}
	#endregion
}
