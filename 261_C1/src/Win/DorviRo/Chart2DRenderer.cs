/*
 * Renders one group of a 2D chart (lines, steps, splines, Beziers, symbols, bubbles, stacked
 * series and a 3D view) onto a Graphics inside the plot area. DrawContent drives everything: it
 * sets the clip, finds the axis ranges, builds a SeriesHitTester that it stores on the chart
 * group, then turns each series' points into pixel paths through InsertHoleGapsWithIndex, clipping
 * or stacking, and SeriesPointSet segments. The 3D pass runs after all series are collected. When
 * a painter engine is in use, drawing calls become effect items and are painted together at the
 * end. The bubble fields _min, _max and _range are filled by SetupMinMax before ComputeBubbleWidth
 * reads them.
 */
using System;
using System.Drawing; 
using System.Windows.Forms; 
using System.Drawing.Drawing2D;
using Ui.Util.VisualEffects;
using System.ComponentModel;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class Chart2DRenderer : SeriesRenderer
	{
		#region "membervariable"
		/// <summary>
		/// Largest non-hole bubble size value over all series, set by SetupMinMax and read by
		/// ComputeBubbleWidth.
		/// </summary>
		private double		_max = 0;
		private double		_min = 0;
		/// <summary>
		/// _max minus _min; when it is tiny, ComputeBubbleWidth uses a fixed middle size for every
		/// bubble.
		/// </summary>
		private double		_range= 0;
		#endregion

		#region constructor
		public Chart2DRenderer(ChartControl chart, ChartGroup cg):base(chart, cg)
		{
		}
		#endregion

		#region "public method"
		/// <summary>
		/// The chart type comes from the owning group, so every series this renderer draws shares
		/// one type.
		/// </summary>
		internal Chart2DTypeEnum GetChartType()
		{
			return chartGroup.ChartType;
		}

		internal bool IsXYPlot()
		{
			return (this.GetChartType() == Chart2DTypeEnum.XYPlot);
		}

		internal bool IsBubble()
		{
			return (this.GetChartType() == Chart2DTypeEnum.Bubble);
		}

		internal bool IsStep()
		{
			return (this.GetChartType() == Chart2DTypeEnum.Step);
		}

		internal double GetBubbleMaximumSize()
		{
			return chartGroup.Bubble.MaximumSize;
		}

		internal double GetBubbleMinimumSize()
		{
			return chartGroup.Bubble.MinimumSize;
		}

		/// <summary>
		/// Spread between the largest and smallest bubble size; ComputeBubbleWidth multiplies the
		/// normalized value by it.
		/// </summary>
		internal double GetBubbleSizeDiff()
		{
			return chartGroup.Bubble._bubSizeDiff;
		}

		/// <summary>
		/// Calculates the bubble width from value.
		/// </summary>
		/// <param name="val">Value from which to calculate width.</param>
		/// <returns></returns>
		private int ComputeBubbleWidth(double val)
		{
			// Normalizes val against the bubble range, scales it into the size spread, adds the
			// minimum size, and treats the result as a percent of the shorter side of the chart
			// item. Example: _min 10, _range 40, val 30 gives 0.5; a spread of 20 gives 10, plus a
			// minimum of 5 gives 15, and on a 400x300 item 15 * 300/100 = 45 pixels.
			val       -= this._min;
			// A near-zero range means every bubble value is equal, so each bubble takes the middle
			// of the size spread and no division by zero occurs.
			if(this._range   < 1e-323){
				val		= 0.5;
			}
			else{
				val       /= this._range;
			}
			val       *= this.GetBubbleSizeDiff();

			val       += this.GetBubbleMinimumSize();
			Size sz = chartItem.Size;
            // The shorter side is used so that bubbles scale the same way whether the item is wide
            // or tall.
            double size = (sz.Width < sz.Height) ? sz.Width : sz.Height;
			val       *= size /100;
			
			return(int)System.Math.Round(val); //returns the size of the bubbles that represents the volume.
		}

		/// <summary>
		/// Expands the points into horizontal steps: after each point a point
		/// at the next X value with the current Y value is inserted.
		/// </summary>
		/// <param name="values">Original points to process.</param>
		/// <returns>Returns the expanded set of points.</returns>
		internal static DataPoint[] InsertHoleGaps(DataPoint[] values, ChartDataSeries series)
		{
			// Wrapper for callers that do not need the mapping back to the original indices.
			int[] indices = null;
			return InsertHoleGapsWithIndex(values, series, ref indices);
		}
		/// <summary>
		/// Expands the points into horizontal steps: after each point a point
		/// at the next X value with the current Y value is inserted.
		/// Holes are removed first when the series excludes holes.
		/// </summary>
		/// <param name="values">Original points to process.</param>
		/// <param name="duplicateIndices">Returns mapped indices of data points array.</param>
		/// <returns>Returns the expanded set of points.</returns>
		internal static DataPoint[] InsertHoleGapsWithIndex(DataPoint[] values, 
			ChartDataSeries series, ref int[] duplicateIndices)
		{
			// With fewer than two points there is no step to add, so the input comes back
			// unchanged and duplicateIndices is left as the caller passed it.
			if (values == null || values.Length < 2) return values;

			int i = 0, j = 0;
			int[] displayIndices = null;
			// ExcludeHoles first counts points whose X or Y is a hole, then copies only the
			// complete points, so steps join the neighbors on each side of a gap.
			if (series.Display.Equals(SeriesDisplayEnum.ExcludeHoles)){
				for (i = 0; i < values.Length; i++){
					if (series.IsHole(values[i].GetX()) || series.IsHole(values[i].GetY()))
						j++;
				}
				if (j > 0){
					// If removing holes would leave fewer than two points, the unfiltered array is
					// returned as is, without step points.
					if (values.Length - j < 2)
						return values;

					DataPoint[] dcs = new DataPoint[values.Length - j];
					// displayIndices[k] holds the original position of the k-th kept point.
					// Example: four points with a hole at index 1 give [0, 2, 3].
					displayIndices = new int[values.Length - j];
					for (i = 0, j = 0; i < values.Length; i++){
						if (!series.IsHole(values[i].GetX()) && !series.IsHole(values[i].GetY())){
							displayIndices[j] = i;
							dcs[j++] = values[i];
						}
					}
					values = dcs;
				}
			}

			// Each point except the last is followed by one inserted corner point, so n points
			// become 2n - 1. Example: (1,5),(2,7),(3,4) becomes (1,5),(2,5),(2,7),(3,7),(3,4), and
			// duplicateIndices becomes [0,-1,1,-1,2].
			DataPoint[] destination = new DataPoint[values.Length * 2 - 1];
			duplicateIndices = new int[destination.Length];
			for (i = 0, j = 0; i < values.Length - 1; i++)
			{
				duplicateIndices[j]	= (displayIndices == null) ? i : displayIndices[i];
				destination[j++] = values[i];

				// -1 marks an inserted corner point with no data index of its own. The callers
				// check for -1 before they look up point styles.
				duplicateIndices[j] = -1;
				// When the current X is a hole, the corner point is given the hole value as Y, so
				// the step breaks there and no line is drawn across it.
				if (series.IsHole(values[i].GetX()))
					destination[j++] = new DataPoint(values[i + 1].GetX(), series._hole);
				else
					destination[j++] = new DataPoint(values[i + 1].GetX(), values[i].GetY());
			}

			// The last point has no following X, so it is appended alone with its original index.
			duplicateIndices[j] = (displayIndices == null) ? values.Length - 1 : displayIndices[values.Length - 1];
			destination[j] = values[values.Length - 1];
			return destination;
		}
		
		#region plot filter
		/// <summary>
		/// Finds the minimum and maximum of row 2 of each series' point matrix, which is the bubble
		/// size value, and skips every column where any row holds a hole. This reads arr[2, i], so
		/// the matrix must have at least three rows. The result is true only for bubble charts that
		/// have at least one complete point.
		/// </summary>
		private bool SetupMinMax(ChartData cd)
		{
			bool success = false;

			// _min and _max are reset on every call, even when the result is false.
			_max = 0;
			_min = 0;

			if (!this.IsBubble())
				return success;

			double localMin = Double.MaxValue;
			double localMax = Double.MinValue;

			foreach (ChartDataSeries cds in cd.SeriesList)
			{
				double[,] arr = cds.GetPointMatrix();
				int xRows = arr.GetLength(0);
				int xCols = arr.GetLength(1);

				for (int i = 0; i < xCols; ++i)
				{
					// If any coordinate of a point is a hole, the whole point is left out of the
					// size range.
					bool isHole = false;
					for (int j = 0; j < xRows; ++j)
					{
						if (cd.IsHole(arr[j, i]))
						{
							isHole = true;
							break;
						}
					}

					if (isHole)
						continue;

					if (arr[2, i] > localMax)
						localMax = arr[2, i];
					if (arr[2, i] < localMin)
						localMin = arr[2, i];
				}
			}

			// If the sentinels are unchanged, no valid point was seen and the previous _range is
			// kept.
			if (localMin < double.MaxValue && localMax > double.MinValue)
			{
				_max   = localMax;
				_min   = localMin;
				_range = _max - _min;
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Uses the cached series bounds: the result is false only when the series box lies
		/// entirely to one side of the visible axis range, so a partial overlap still counts as
		/// visible.
		/// </summary>
		private bool SeriesInRectangle(ChartDataSeries cds,
			Axis2 xAxis, Axis2 yAxis)
		{
			return (!(cds.cacheMinX > xAxis.Max()
				|| cds.cacheMaxX < xAxis.Min()
			    || cds.cacheMinY > yAxis.Max()
				|| cds.cacheMaxY < yAxis.Min())
				);
		}
		#endregion

		/// <summary>
        /// Draws a View.
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> .</param>
        /// <param name="where">A <see cref="Rectangle"/> that represents ChartAreaRect.</param>
        public override void DrawContent(Graphics g, Rectangle where)
        {
            // clearing resources
            chartGroup._plotCache = null;
            
			// A hidden chart item leaves _plotCache null, so it has no hit tester.
			if(chartItem.Visible) {
                // 3D is used only when the chart is 3D, the group allows it and the type is not
                // bubble.
                bool do3D = chartItem._chart3D.Is3D && !IsBubble() && chartGroup.Use3D;
				GraphicsState gs = g.Save();
				// The clip is widened by 1.1 pixels along the value direction only, which depends
				// on whether the chart is inverted, so lines lying on the top or bottom edge are
				// not cut in half.
				RectangleF originalClipRect = GetPlotContext().ToViewRect(chartItem._rect);

				if (this.IsInverted())
					originalClipRect.Inflate(1.1f, 0);
				else
					originalClipRect.Inflate(0, 1.1f);

				g.SetClip(originalClipRect);
				ChartData cd = chartGroup.ChartData;
				Axis2 rectx	= GetPlotContext().GetAxisX();			
				// The Y2 axis is used for every group but the first.
				Axis2 recty  = (groupIndex == 0) ? GetPlotContext().GetAxisY() : GetPlotContext().GetAxisY2();	

				bool isLogX	= rectx.Logarithmic();
				bool isLogY	= recty.Logarithmic();

				double minx, maxx, miny, maxy;
				// For logarithmic axes the limits are converted to log space so they can be
				// compared with point coordinates in the symbol visibility test below.
				if (isLogX)
				{
					minx = rectx.ToLog(rectx.Min());
					maxx = rectx.ToLog(rectx.Max());
				}
				else
				{
					minx = rectx.Min();
					maxx = rectx.Max();
				}

				if (isLogY)
				{
					miny = recty.ToLog(recty.Min());
					maxy = recty.ToLog(recty.Max());
				}
				else
				{
					miny = recty.Min();
					maxy = recty.Max();
				}

				SeriesHitTester ct = new SeriesHitTester(this.chartItem, this.chartGroup);
				// The hit tester is published before any drawing, and later code adds 3D polygons,
				// stacked points and bubble sizes to it while the series are drawn.
				chartGroup._plotCache = ct;
				double scaleX = rectx.GetPixelsPerUnit();
				double scaleY = recty.GetPixelsPerUnit();
				double offsetX = rectx.GetPixelOffset();
				double offsetY = recty.GetPixelOffset();
				ct.SetTransform(this.IsInverted(), scaleX, scaleY, offsetX, offsetY);

				// Draw Functions
				cd.FunctionsList.Draw(g, false);

				// Draw Trends, if any.
				cd.TrendsList.Draw(g, chartGroup, false);

				// Per-point styling is needed when any point style exists or highlighting is on.
				// It switches SeriesPointSet to plot mode and turns on style lookups.
				bool isPointStyle = (cd.PointStylesList.Count > 0 || cd.HighLight.Enabled);
				// When the painter engine is active, every line, marker and 3D shape is collected
				// here instead of drawn right away, and all of it is painted in one pass near the
				// end.
				EffectCollection ctrLine = (usesEngine) ? new EffectCollection() : null;
				int num = cd.SeriesList.Count;
				if (num > 0)
				{
					AffineTransform transform = CreateOffsetTransform(scaleX, scaleY, offsetX, offsetY);
					int [][] seriesToCommonDataIndices = null;
					// Only bubble charts get a per-series array of symbol widths. Each entry is
					// filled after its series' bubbles are drawn.
					if (SetupMinMax(cd))
					{
						seriesToCommonDataIndices = (int[][])Array.CreateInstance(typeof(int[]), num);
						seriesToCommonDataIndices.Initialize();
						ct.SetPointSizes(seriesToCommonDataIndices);
					}
					StackedPoints stack = null;
					// Stacking does not apply to bubbles. One StackedPoints instance accumulates
					// every series in order, so each series stacks on the ones before it.
					if (chartGroup.Stacked && !this.IsBubble()) 
					{
						stack = new StackedPoints();
					}

					int numSeries = cd.SeriesList.Count;
					SeriesPointSet[] vfx_3ds = null;
					if (do3D)
					{
						vfx_3ds = (SeriesPointSet[])Array.CreateInstance(typeof(SeriesPointSet), numSeries);
					}

					// draw each series in order
					int seriesIndex = -1;
					int pointIndex = 0;
					int arrayIndex = 0;
					// eidt_mode is true in design mode or when UpdateCache reports a change. It
					// decides whether plot-filter path caches are cleared and whether coordinates
					// are clipped for logarithmic axes.
					bool eidt_mode = (GetChart().IsDesign || cd.UpdateCache(ct));
					foreach (ChartDataSeries cds in cd.SeriesList)
					{
						bool blColor = false;
						// A DrawSeries handler that returns true takes over the 2D drawing: lines
						// and symbols for this series are skipped, and its post-draw event is not
						// raised.
						if (!do3D && cds.HasDraw)
							blColor = cds.RaiseDrawSeries(new DrawSeriesEventArgs(cds, g));

						// Draw Series
						seriesIndex++;

						FitTypeEnum fitType = cds.FitType;
						// A series is drawn only if it has data and is shown. Beziers are skipped
						// when stacked, and when not stacked the series must overlap the visible
						// axes.
						if (cds.PointData.Length > 0
							&& (cds.Display == SeriesDisplayEnum.Show
								|| cds.Display ==SeriesDisplayEnum.ExcludeHoles)
							&& (stack == null || fitType != FitTypeEnum.Beziers)
							&& (stack != null || this.SeriesInRectangle(cds, rectx, recty))
							)
						{
							Pen penLine = null;
							bool ShouldDispose = true;
							bool outOfRange = IsOutOfRangeSeries(rectx, recty, cds);
							DrawDataSeriesEventArgs args = null;
							if (!do3D)
							{
								// The series bounds, grown by the line thickness, give the region
								// passed to the DrawDataSeries event; an empty region falls back
								// to the whole bounds.
								RectangleF region = this.GetSeriesBounds(cds);
								if (region.IsEmpty)
									region = bounds;
								else
									region.Inflate(cds.LineStyle.Thickness, cds.LineStyle.Thickness);
								args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, region);
								GetChart().OnDrawDataSeries(cds, args);
								// Pen priority: a handler brush, then a handler pen, then the
								// series point style, then the series line style.
								if (args.Brush != null)
								{
									penLine = new Pen(args.Brush, cds.LineStyle.Thickness);
								}
								else if (args.Pen != null)
								{
									penLine = args.Pen;
									// A pen supplied by the handler belongs to the handler, so it
									// is not disposed after drawing.
									ShouldDispose = false;
								}
								else
								{
									PointStyle ps = cd.PointStylesList.GetStyle(seriesIndex);
									if (ps != null)
										penLine = ps.LineStyle._createPen();
									else
										penLine = cds.LineStyle._createPen();
								}
							}
							C1.Win.DorviRoBase.SymbolRenderer symbol = null;

							if (cds.SymbolStyle.Shape != SymbolShapeEnum.None && !do3D)
							{
								symbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShape)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, cds.SymbolStyle.Size, (Matrix)null);
								Color outlineColor = cds.SymbolStyle.OutlineColor;
								if (!outlineColor.IsEmpty)
								{
									symbol.SetOutlineColor(cds.SymbolStyle.OutlineColor);
									symbol.SetOutlineWidth(cds.SymbolStyle.OutlineWidth);
								}
							}
							DataPoint[] coords = null;
							// Plot filtering applies only to unstacked 2D XY plots. Those points
							// come from cds.RenderPoints instead of the raw coordinates.
							if (cds.PlotFilterMethod != PlotFilterMethodEnum.None 
								&& this.IsXYPlot() && !do3D && !chartGroup.Stacked)
							{
								// The path cache is rebuilt when data changed, in design mode, or
								// always for the Alternative filter method.
								if (eidt_mode || cds.PlotFilterMethod == PlotFilterMethodEnum.Alternative)
									cds.ClearPathCache();
								coords =  cds.RenderPoints(g, penLine, ct);
							}
							else
							{
								coords =  cds.PointData.GetCoordinates();
								// eidt_mode is overwritten here with the log-axis flag, and the
								// new value carries into later series in this loop.
								eidt_mode = isLogX | isLogY;
							}
							
							int[] duplicateIndices = null;
							if (this.IsStep())
							{
								// Step charts draw their corner points as straight segments, so
								// the fit is forced to Line after the corners are inserted.
								coords = InsertHoleGapsWithIndex(coords, cds, ref duplicateIndices);
								fitType = FitTypeEnum.Line;
							}
							// On logarithmic axes, unstacked points are clipped to the axes and
							// stacked points are clamped, which keeps the stacked sums aligned
							// point by point.
							if ((isLogX|isLogY) & eidt_mode)
							{
								if(stack == null)
									coords	= this.ClipPointsAxes(coords, cd.Hole, rectx, recty);
								else
									coords	= this.ClampPoints(coords, cd.Hole, isLogX, isLogY);
							}

							//overlapping stack
							SeriesPointSet de = new SeriesPointSet(cd.Hole, coords);
							// With ExcludeHoles the point set joins across holes instead of
							// splitting into separate segments.
							de.SetExcludeHoles(cds.Display == SeriesDisplayEnum.ExcludeHoles);
							de.SetPlotMode(this.IsBubble()|do3D|isPointStyle);
							if (stack != null)
							{
								bool ExcludeHoles = de.GetExcludeHoles();
								// While stacking, holes are kept and outside points are excluded,
								// so only the first segment is added to the stack.
								de.SetKeepHoles(!ExcludeHoles);
								de.SetExcludeOutside(true);
								de.Prepare();
								stack.AddSeries(de.GetSegment(0), fitType == FitTypeEnum.Spline, de.GetSegmentIndices(0));
								// Once stacking has changed the points, the fitted curve would no
								// longer pass through them, so a plain line is used instead.
								if (stack.HasChanged())
									fitType = FitTypeEnum.Line;
								if ((isLogX|isLogY) & eidt_mode)
								{
									coords = this.ClipPointsAxes(stack.GetPoints(), cd.Hole, rectx, recty);
								}
								else
								{
									coords = stack.GetPoints();
								}

								// The stacked coordinates are wrapped again so that the drawing
								// loop walks the summed values rather than the raw ones.
								de = new SeriesPointSet(cd.Hole, coords);
								de.SetExcludeHoles(ExcludeHoles);
								de.SetPlotMode(this.IsBubble()|do3D|isPointStyle);
							}
							de.Prepare();
							
							// In 3D the prepared set is only stored here and is drawn later by the
							// 3D pass, in stacking order.
							if (do3D)
								vfx_3ds[seriesIndex] = de;

							//draw the line, having data entities as a structure.
							foreach (DataPoint[] dcs in de)
							{
								PointF[] pf = null;
								if (!do3D  && !blColor)
								{
									// Each point set yields one segment without breaks, which is
									// converted to pixels with the shared transform.
									pf = transform.TransformToPointFs(dcs);
									int len = pf.Length;
									if (len > 1 && penLine != null)
									{
										// Splines need at least 3 points and Beziers at least 4.
										// Shorter segments fall back to straight lines.
										bool lenCondition = (fitType == FitTypeEnum.Spline && len < 3)
											|| (fitType == FitTypeEnum.Beziers && len < 4);
										// A non-short-circuit | is used, so every flag is
										// evaluated. outOfRange always forces the clipped segment
										// drawing path.
										if (fitType == FitTypeEnum.Line 
											| lenCondition 
											| outOfRange) //line fit
										{
											if (isPointStyle)
											{
												// indices map positions in dcs back to data indices.
												// Step charts map them again through
												// duplicateIndices, because their arrays contain
												// inserted corner points.
												int[] indices = de.GetIndices(dcs);
												PointStyle[] pss = null;
												if (duplicateIndices != null)
												{
													pss = cd.PointStylesList.GetStyles(seriesIndex, duplicateIndices[indices[0]], duplicateIndices[indices[indices.Length - 1]]);
												}
												else
												{
													pss = cd.PointStylesList.GetStyles(seriesIndex, indices[0], indices[indices.Length - 1]);
												}
												// styleMode 0 passes -1 as the series index, so
												// GetPointStyleIndexFromIndices skips the custom
												// TrySelect matching.
												int nSeriesIndex = (cd.PointStylesList.styleMode != 0) ? seriesIndex : -1;
												if (outOfRange)
												{
													DrawLinesLogarithm(g, penLine, transform, nSeriesIndex, dcs, indices, pss, duplicateIndices);
												}
												else
												{
													if (pss != null)
													{
														DrawLinesWithPointStyle(g, penLine, nSeriesIndex, pf, indices, pss, duplicateIndices);
													}
													else
													{
														if (ctrLine != null)
														{
															// The effect item gets the thickness scaled by the
															// painter engine and the widened clip rectangle as
															// its bounds.
															PathEffectItem le = new PathEffectItem(penLine.Color, pf, painterEngine.ScaleSize((float)cds.LineStyle.Thickness), fitType, originalClipRect);
                                                            le.Bounds = originalClipRect;
                                                            ctrLine.AddEffect(le);
														}
														else
														{
															DrawSmoothLine(g, penLine, pf);
														}
													}
												}
											}
											else
											{
												if (outOfRange)
												{
													DrawLinesLogarithm(g, penLine, transform, dcs);
												}
												else
												{
													if (ctrLine != null)
													{
														PathEffectItem le = new PathEffectItem(penLine.Color, pf, painterEngine.ScaleSize((float)cds.LineStyle.Thickness), fitType, originalClipRect);
                                                        le.Bounds = originalClipRect;
														ctrLine.AddEffect(le);
													}
													else
													{
														DrawSmoothLine(g, penLine, pf);
													}
												}
											}
										}
										else if (fitType == FitTypeEnum.Spline) //spline fit
										{
											if (ctrLine != null)
											{
												PathEffectItem le = new PathEffectItem(penLine.Color, pf, painterEngine.ScaleSize((float)cds.LineStyle.Thickness), fitType, originalClipRect);
                                                le.Bounds = originalClipRect;
												ctrLine.AddEffect(le);
											}
											else
											{
												DrawStraightLine(g, penLine, pf);
											}
										}
										else if (fitType == FitTypeEnum.Beziers) //Beziers fit
										{
											int	total = pf.Length;
											// DrawBeziers needs 3k + 1 points, and this count
											// always has the form 3k + 4. Example: 9 points give a
											// count of 7 when ToPixelPair returns 1, leaving 2
											// points for the tail.
											int newTotal = ToPixelPair(total-4, 3) * 3 + 4;
											int restTotal = total - newTotal;

											if (newTotal > 0)
											{
												PointF[] newPoints = (PointF[])Array.CreateInstance(typeof(PointF), newTotal);
												pointIndex = 0;
												for (; pointIndex < newTotal; pointIndex++)
												{
													newPoints[pointIndex] = pf[pointIndex];
												}
												if (ctrLine != null)
												{
													PathEffectItem le = new PathEffectItem(penLine.Color, newPoints, painterEngine.ScaleSize((float)cds.LineStyle.Thickness), fitType, originalClipRect);
                                                    le.Bounds = originalClipRect;
													ctrLine.AddEffect(le);
												}
												else
												{
													try
													{
														g.DrawBeziers(penLine, newPoints);
													}
													catch 
													{
														g.DrawLines(penLine, newPoints);
													}
												}

												if (restTotal > 0)
												{
													newPoints = (PointF[])Array.CreateInstance(typeof(PointF), restTotal + 1);
													arrayIndex = 0;
													// The tail starts at the last Bezier end point, so
													// the straight tail joins the curve without a gap.
													pointIndex = newTotal - 1;
													for (; pointIndex < total; pointIndex++, arrayIndex++)
													{
														newPoints[arrayIndex] = pf[pointIndex];
													}
													if (ctrLine != null)
													{
														PathEffectItem le = new PathEffectItem(penLine.Color, newPoints, painterEngine.ScaleSize((float)cds.LineStyle.Thickness), FitTypeEnum.Line, originalClipRect);
                                                        le.Bounds = originalClipRect;
														ctrLine.AddEffect(le);
													}
													else
													{
														g.DrawLines(penLine, newPoints);
													}
												}
											}
										}//if (fitType
									}//if (len

									// pre set
									pointIndex = 0;

									// Draw Symbol
									if (symbol != null)
									{
										if (this.IsBubble()) // bubble type
										{
											// The bubble size for each pixel point comes from Y1
											// at its data index. Points past the end of Y1, or
											// with a hole there, get no bubble.
											int[] indices = de.GetIndices(dcs);
											double[] dblY2Multiply = null;
											if(cds.Y1.Length > 0)  
												dblY2Multiply = (double[])cds.Y1.CopyDataOut(typeof(double));
											if (dblY2Multiply != null)
											{
												int[] pss = null;
												if(seriesToCommonDataIndices != null && seriesToCommonDataIndices[seriesIndex] != null)
													pss = seriesToCommonDataIndices[seriesIndex];
												else
												{
													// When the group has no shared size array, a local
													// array holds the widths and is thrown away after
													// the series.
													pss = (int[])Array.CreateInstance(typeof(int), dblY2Multiply.Length);
													pss.Initialize();
												}
												
												arrayIndex = 0;
												foreach(PointF ptf in pf)
												{
													pointIndex = indices[arrayIndex];
													++arrayIndex;
													if (pointIndex >= dblY2Multiply.Length || cds.IsHole(dblY2Multiply[pointIndex])) continue;

													PointStyle ps = null;
													if (isPointStyle)
														ps = cd.PointStylesList.GetStyle(seriesIndex, pointIndex);
													if (ps != null && ps.SymbolStyle.Shape != SymbolShapeEnum.None)
													{
														C1.Win.DorviRoBase.SymbolRenderer psSymbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShape)ps.SymbolStyle.Shape, ps.SymbolStyle.Color, ps.SymbolStyle.Size, (Matrix)null);
														Color outlineColor = ps.SymbolStyle.OutlineColor;
														if (!outlineColor.IsEmpty)
														{
															psSymbol.SetOutlineColor(ps.SymbolStyle.OutlineColor);
															psSymbol.SetOutlineWidth(ps.SymbolStyle.OutlineWidth);
														}
														psSymbol.SetSize(this.ComputeBubbleWidth(dblY2Multiply[pointIndex]));
														if (ctrLine != null)
														{
															// In engine mode a marker is added only if its
															// center lies within the bounds grown by half the
															// symbol size, so bubbles hanging over the edge are
															// kept.
															RectangleF inner = RectangleF.Inflate(bounds, psSymbol.GetSize() / 2, psSymbol.GetSize() / 2);
															if (inner.Contains(ptf))
															{
																MarkerEffectItem me = new MarkerEffectItem(psSymbol.GetColor(), ptf, ps.SymbolStyle.Shape, 
																	psSymbol.GetSize());
                                                                me.Bounds = bounds;
																ctrLine.AddEffect(me);
															}
														}
														else
															psSymbol.Draw(g, ptf);

														// The width drawn for each data point is recorded,
														// and the array is stored per series afterwards.
														pss[pointIndex] = psSymbol.GetWidth();
														psSymbol.Dispose();
													}
													else
													{

														symbol.SetSize(this.ComputeBubbleWidth(dblY2Multiply[pointIndex]));
														if (ctrLine != null)
														{
															RectangleF inner = RectangleF.Inflate(bounds, symbol.GetSize() / 2, symbol.GetSize() / 2);
															if (inner.Contains(ptf))
															{
																MarkerEffectItem me = new MarkerEffectItem(symbol.GetColor(), ptf, cds.SymbolStyle.Shape,
																	symbol.GetSize());
                                                                me.Bounds = bounds;
																ctrLine.AddEffect(me);
															}
														}
														else
															symbol.Draw(g, ptf);

														pss[pointIndex] = symbol.GetWidth();
													}
												}
												if (seriesToCommonDataIndices != null)
													seriesToCommonDataIndices[seriesIndex] = pss;
											}
										}
										else
										{
											int el = pf.Length;
											bool[] plot = null; //if a point is drawn
											bool drawStep = this.IsStep();
											double[] dd = null;
											int ptStyleCount = -1;
											if (stack != null)
											{
												plot = stack.GetVisibility();
											}
											int[] dibiao = isPointStyle ? de.GetIndices(dcs) : null; //A series contains some subseries
											// Symbols are clipped to the plot rectangle, which is
											// wider than the line clip. The line clip is restored
											// after the loop.
											g.SetClip(GetPlotContext()._rect);
											
											pointIndex	= 0;
											for (; pointIndex < el; pointIndex++)
											{
												bool successPlot = true;
												// Odd positions in a stepped array are inserted
												// corner points, so they get no symbol.
												if (drawStep && (pointIndex & 1) != 0) 
													successPlot = false;

												// The stack's visibility flags replace the step test
												// when the series is stacked.
												if (plot != null) 
													successPlot = plot[pointIndex];

												// The visibility test uses data-space coordinates
												// against axis limits, which are already in log
												// space for logarithmic axes.
												if (successPlot
													&& dcs[pointIndex].GetX() >= minx && dcs[pointIndex].GetX() <= maxx
													&& dcs[pointIndex].GetY() >= miny && dcs[pointIndex].GetY() <= maxy)
												{
													PointStyle ps = null;
													if (isPointStyle)
													{
														if(drawStep)
														{
															// Halving maps a stepped position back to its data
															// index (even positions are original points).
															// duplicateIndices, when present, holds the exact
															// mapping and also marks corner points with -1.
															int idx = dibiao[pointIndex] >> 1;
															
															if (duplicateIndices != null)
																idx = duplicateIndices[dibiao[pointIndex]];
															if (idx != -1)
																ps = cd.PointStylesList.GetStyle(seriesIndex, idx);
														}
														else
														{
															// dd and ptStyleCount carry sorted X values and a
															// forward cursor across calls, so the points must be
															// visited in order of increasing X.
															int styleIndex = this.GetStyleIndexFromDataIndices(
																seriesIndex, dibiao[pointIndex], dcs, ref dd, ref ptStyleCount);

															ps = cd.PointStylesList.GetStyle(seriesIndex, styleIndex);
														}
													}
													
													if (ps != null)
													{
														if (ctrLine != null)
														{
															MarkerEffectItem me = new MarkerEffectItem(ps.SymbolStyle.Color, pf[pointIndex], ps.SymbolStyle.Shape,
																painterEngine.ScaleSize((float)ps.SymbolStyle.Size));
                                                            me.Bounds = bounds;
															ctrLine.AddEffect(me);
														}
														else
															ps.DrawSymbol(g, pf[pointIndex]);
													}
													else
													{
														if (ctrLine != null)
														{
															MarkerEffectItem me = new MarkerEffectItem(symbol.GetColor(), pf[pointIndex], cds.SymbolStyle.Shape,						
																painterEngine.ScaleSize((float)symbol.GetSize()));
                                                            me.Bounds = bounds;
															ctrLine.AddEffect(me);
														}
													    else
															symbol.Draw(g, pf[pointIndex]);
													}
												}
											}
											g.SetClip(originalClipRect);
										}//if (this.IsBubble)
									}
								}
								
								// overlapping stack
								if (stack != null)
								{
									int xLength = dcs.Length;
									// Visible stacked points are registered with the hit tester,
									// so hit tests find the stacked positions rather than the raw
									// ones.
									bool[] stacks = stack.GetVisibility();
									for (pointIndex = 0; pointIndex < xLength; pointIndex++)
									{
										if (stacks[pointIndex]) // if visible
											ct.AddExtraPoint(seriesIndex, dcs[pointIndex]);
									}
								}
							}

							if (symbol != null)
							{
								symbol.Dispose();
								symbol = null;
							}
							// A non-short-circuit & is used here, but it gives the same result,
							// since both operands are plain bool values.
							if (penLine != null & ShouldDispose)
								penLine.Dispose();
							if (args != null)
								args.ReleaseResources();
						}

						//This code is for Custom Draw a series.
						if (!do3D 
							&& !blColor
							&& cds.HasPostDraw)
							cds.RaisePostDrawSeries(new PostDrawSeriesEventArgs(cds, g));
					}//foreach

					if (do3D)
					{
						int depth = chartItem._depth;
						int groupNumber = chartItem._chart3D.Num3DGroups;
                        int displayedSeries = 0;
                        int totalSeries = 0;
                        float deltaXG = 0;
                        float deltaYG = 0;
                        float areaShiftX = 0;
                        float areaShiftY = 0;
                        Pen pen3D = null;
                        SolidBrush brush3D = null;
                        int totalPt = 0;
						float fr = 1;
						// The series width percent is clamped to a fraction between 0.1 and 1.
						// Example: 50 gives fr 0.5, so each ribbon fills half its depth slot and
						// deltaFr is 0.5.
						if(cd.SeriesWidth != 100)
						{
							fr = 0.01F * cd.SeriesWidth;
							if(fr < .1f)
								fr = .1f;
							if(fr > 1)
								fr =1f;
						}
						float deltaFr = 1.0F - fr;
						this.SetEdgeFlags(minx, miny, maxx, maxy, transform);
						bool left_shifting;
						// Series that are not Excluded set the number of depth slots and the size
						// of the 3D polygon list.
						foreach (ChartDataSeries cds in cd.SeriesList)
						{
							if (cds.Display != SeriesDisplayEnum.Exclude)
							{
								totalSeries++;
								totalPt += cds.Length;
							}
						}
						if (ct.Polygons3D == null) 
							ct.Polygons3D = new Polygons3DList(totalPt);

						// Each shown series gets an equal share of the group depth. areaShift
						// moves the whole group back by its depth position among the 3D groups.
						deltaXG = chartItem._chart3D.DeltaXG / totalSeries;
						deltaYG = chartItem._chart3D.DeltaYG / totalSeries;
						areaShiftX = chartItem._chart3D.DeltaXG * (groupNumber - depth);
						areaShiftY = chartItem._chart3D.DeltaYG * (groupNumber - depth);

						// A pen in the fore color is used for enabled groups. Otherwise the pen
						// gets each series' line color below.
						if(this.IsGroupEnabled())
							pen3D = new Pen(this.GetForeColor());
						else
							pen3D = new Pen(Color.Empty);
						brush3D = new SolidBrush(Color.Empty);

						{
							// When the view is shifted the other way, every point set is reversed,
							// so drawing order and orientation match the view.
							left_shifting = this.IsOutsideRange(-deltaXG, -deltaYG);
							{
								displayedSeries = -1;

								for (seriesIndex = 0; seriesIndex < numSeries; seriesIndex++) 
								{
									// when stacking, the series are drawn in reverse order
									int realSeriesIndex = seriesIndex;
									// Stacked series are drawn last to first, so the lower series,
									// which sit in front, are painted over the ones behind them.
									if (chartGroup.Stacked)
										realSeriesIndex = numSeries - 1 - seriesIndex;
									ChartDataSeries cds = cd.SeriesList[realSeriesIndex];
									if (!cds.HasDraw||!cds.RaiseDrawSeries(new DrawSeriesEventArgs(cds, g)))
                            		{
										if (cds.Display != SeriesDisplayEnum.Exclude)
											displayedSeries++;

										// The slot index displayedSeries grows for every
										// non-Excluded series, even one with no stored point set,
										// so depth positions stay fixed.
										if (vfx_3ds[realSeriesIndex] != null)
										{
											Brush series_brush = null;
											brush3D.Color = cds.LineStyle.Color;
											DrawDataSeriesEventArgs args = new DrawDataSeriesEventArgs(groupIndex, realSeriesIndex, bounds);
											GetChart().OnDrawDataSeries(cds, args);
											if (args.Brush != null)
											{
												series_brush = args.Brush;
											}
											else
											{
												// Point style -1 stands for the whole series. Its
												// fill brush is used when no handler brush was
												// given.
												PointStyle ps = cd.PointStylesList.GetStyle(realSeriesIndex, -1);
												if (ps != null)
												{
													brush3D.Color = ps.LineStyle.Color;
													series_brush = ps.FillStyle.CreateFillBrush(bounds);
												}
												else
												{
													series_brush = brush3D;
												}
											}
											
											if (!IsGroupEnabled())
												pen3D.Color = cds.LineStyle.Color;

											if (left_shifting)
												vfx_3ds[realSeriesIndex].Reverse();

											foreach (DataPoint[] seriesPoints in vfx_3ds[realSeriesIndex])
											{
												PointF[] pf = transform.TransformToPointFs(seriesPoints);
												int[] indices = vfx_3ds[realSeriesIndex].GetIndices(seriesPoints);
												// The x and y offsets place this series in its depth
												// slot, and the extrusion depth is the slot size
												// times the width fraction.
												this.DrawSeriesLine(g, series_brush, pen3D, pf,
													(areaShiftX - deltaXG * displayedSeries - deltaXG * deltaFr),
													(areaShiftY - deltaYG * displayedSeries - deltaYG * deltaFr),
													-deltaXG * fr,
													-deltaYG * fr,
													left_shifting,
													realSeriesIndex, indices,
													ct.Polygons3D, false);				
											}
											
											args.ReleaseResources();
										}
										//This code is for Custom Draw a series.
										if (cds.HasPostDraw)
											cds.RaisePostDrawSeries(new PostDrawSeriesEventArgs(cds, g));
									}
								}
								
								if (ctrLine != null)
								{
                                    // In engine mode each stored 3D polygon becomes a filled
                                    // effect shape in its series' fill color.
                                    foreach(PolylineShape re in ct.Polygons3D)
                                    {
										EffectShape re1 = new EffectShape(cd.SeriesList[re.SeriesIndex].FillStyle.AlphaColor1,
											re.ToPath());
                                        re1.Bounds = bounds;
										ctrLine.AddEffect(re1);
									}
								}

								if (pen3D != null)
									pen3D.Dispose();
								if (brush3D != null)
									brush3D.Dispose();
								// The polygon list is reversed after drawing, so the hit tester
								// checks the front shapes first.
								ct.Polygons3D.Reverse();
							}
						}
					}
					// Finish is called on the transform once all series and the 3D pass are done.
					transform.Finish();
				}//if (num > 0)

				if (ctrLine != null)
				{
					// 3D effects are painted with the engine shadow color and mitered joins; 2D
					// effects use the defaults.
					if (do3D)
						painterEngine.DrawEffects(g, ctrLine, painterEngine.GetShadowColor(), EffectJoinStyle.Miter);
					else
						painterEngine.DrawEffects(g, ctrLine);
					ctrLine.Dispose();
				}

				// The line clip is restored before the foreground trends and functions are drawn,
				// and the saved state is restored last.
				g.SetClip(originalClipRect);
				//Draw Animation Trends on foreground.
				cd.TrendsList.Draw(g, this.chartGroup, true);

				// Draw Function on foreground, if any.
				cd.FunctionsList.Draw(g, true);

				g.Restore(gs);
			}
		}

		/// <summary>
		/// Linear search for the style whose PointIndex equals pointIndex; the result is -1 when
		/// there is none.
		/// </summary>
		private int GetPointStyleIndex(int pointIndex, PointStyle[] pss)
		{
			for (int i = 0; i < pss.Length; i++)
			{
				if (pss[i].PointIndex == pointIndex)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Two passes: first a custom style that has a line pattern, is wired and accepts the
		/// series and point through TrySelect, then any style whose PointIndex matches. Returns -1
		/// for a null or empty array or when nothing matches.
		/// </summary>
		private int GetPointStyleIndexFromIndices(int seriesIndex, int indice, PointStyle[] pss)
		{
			if (pss == null || pss.Length == 0)
				return -1;

			if(seriesIndex >= 0)
			{
				for (int i = 0; i < pss.Length; i++)
				{
					if (pss[i].Selection == PointStyleSelectionEnum.Custom
						&& pss[i].LineStyle.Pattern != LinePatternEnum.None
						&& (pss[i]._iswired && pss[i].TrySelect(seriesIndex, indice)))
						return i;
				}
			}
			for (int i = 0; i < pss.Length; i++)
			{
				if (pss[i].PointIndex == indice)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Maps a pixel point to the index of the sorted X interval that holds its data X, for
		/// plot-filtered series whose drawn points no longer match data indices one to one. range
		/// caches the sorted X values, and start is a cursor that only moves forward. int.MinValue
		/// in start means no filtering, so the index is returned unchanged.
		/// </summary>
		private int GetStyleIndexFromDataIndices(int seriesIndex, int indice, PointF[] dataCoords, ref double[] range, ref int start)
		{
			if (start == int.MinValue) // no filtering
				return indice;

			int result = indice;
			bool plotFilterNeedClip = false;
			if(seriesIndex >= 0 && indice >= 0 && this.IsXYPlot()
				&& dataCoords != null && dataCoords.Length > indice)
			{
				ChartDataSeriesCollection cds = chartGroup.ChartData.SeriesList;
				if(seriesIndex < cds.Count)
				{
					ChartDataSeries s = cds[seriesIndex];
					if (s.PlotFilterMethod != PlotFilterMethodEnum.None)
					{
						plotFilterNeedClip = true;
						// The pixel X is rounded and converted back to a data X at the chart
						// item's vertical center, since only X matters here.
						float plotFilterPreciselyCalculatedDataValue = dataCoords[indice].X;

						double plotFilterXInvertValue = 0;
						double plotFilterYInvertValue = 0;

						// retrieve the x value asssociated with a pixel.
						if (chartGroup.CoordToDataCoord(
							(int)Math.Round(plotFilterPreciselyCalculatedDataValue),
							this.chartItem._centerY,
							ref plotFilterXInvertValue, ref plotFilterYInvertValue))
						{
							if (range == null)
							{
								// The sorted X values are built once and reused through the ref
								// parameter for every later point.
								range = s.X.CopyDataOut(typeof(double)) as double[];
								if (range != null)
									Array.Sort(range);
							}
							double[] plotFilterArray = range;
							if (plotFilterArray != null && plotFilterArray.Length != 0)
							{							
								// Advance to the BEGINNING of the first interval occurs before or at the xInvertValue.
								// This ensures that all of the intervals coming after this will be visible
								// and we don't miss any stuff that's supposed to be plotted.
								while (start < plotFilterArray.Length -1)
								{
									// With the cursor before the first value, an X below the
									// smallest value keeps the result at -1.
									if(start <0)
									{
										if(plotFilterXInvertValue < plotFilterArray[0]) 
											break;
									}
									else
									{
										// Example: sorted X [0,10,20,30], X = 15 and start -1. The
										// cursor moves to 0, fails [0,10), moves to 1, fits
										// [10,20), and the result is 1. An X past 30 stops the
										// cursor at 3.
										if (plotFilterXInvertValue >= plotFilterArray[start] 
										&& plotFilterXInvertValue < plotFilterArray[start + 1]) 
											break; // in region
									}
									start++;
								}
								result = start;
							}
						}
					}
				}
			}

			// When the series is not plot-filtered, the sentinel is set so later calls return
			// their index at once.
			if(!plotFilterNeedClip)
				start = int.MinValue;
			return result;
		}

		/// <summary>
		/// Same interval search as the PointF overload, but the data X is read straight from the
		/// DataPoint, so no pixel conversion is needed.
		/// </summary>
		private int GetStyleIndexFromDataIndices(int seriesIndex, int indice, DataPoint[] dataCoords, ref double[] range, ref int start)
		{
			DataPoint dataCoord;
			if (start == int.MinValue) // no filtering
				return indice;

			int result = indice;
			bool plotFilterNeedClip = false;
			if(seriesIndex >= 0 && indice >= 0 && this.IsXYPlot()
				&& dataCoords != null && dataCoords.Length > indice)
			{
				ChartDataSeriesCollection cds = chartGroup.ChartData.SeriesList;
				if(seriesIndex < cds.Count)
				{
					ChartDataSeries s = cds[seriesIndex];
					if (s.PlotFilterMethod != PlotFilterMethodEnum.None)
					{
						plotFilterNeedClip = true;
						dataCoord = dataCoords[indice];
						double plotFilterPreciselyCalculatedDataValue = dataCoord.GetX();
						// For a hole X the cursor does not move and the original index is
						// returned.
						if (!chartGroup.ChartData.IsHole(plotFilterPreciselyCalculatedDataValue)) // hole data 
						{
							if (range == null)
							{
								range = s.X.CopyDataOut(typeof(double)) as double[];
								if (range != null)
									Array.Sort(range);
							}
							double[] plotFilterArray = range;
							if(plotFilterArray != null && plotFilterArray.Length != 0)
							{
								// Advance to the BEGINNING of the first interval occurs before or at the xInvertValue.
								// This ensures that all of the intervals coming after this will be visible
								// and we don't miss any stuff that's supposed to be plotted.
								while (start < plotFilterArray.Length -1)
								{
									if(start <0)
									{
										if(plotFilterPreciselyCalculatedDataValue < plotFilterArray[0]) 
											break;
									}
									else
									{
										if (plotFilterPreciselyCalculatedDataValue >= plotFilterArray[start] 
										&& plotFilterPreciselyCalculatedDataValue < plotFilterArray[start + 1]) 
											break; // in region
									}
									start++;
								}
								result = start;
							}
						}
					}
				}
			}

			if(!plotFilterNeedClip)
				start = int.MinValue;
			return result;
		}


		/// <summary>
		/// Draws the lines of a series, switching the pen where a point style applies.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pen"></param>
		/// <param name="seriesIndex"></param>
		/// <param name="pf"></param>
		/// <param name="indices"></param>
		/// <param name="pss"></param>
		/// <param name="duplicateIndices"></param>
		private void DrawLinesWithPointStyle(Graphics g, Pen pen, int seriesIndex,
			PointF[] pf,int[] indices, PointStyle[] pss, int[] duplicateIndices)
		{
			// The pen is changed in place, so after this returns the caller's pen carries the last
			// style applied.
			if (pss != null)
			{
				System.Collections.ArrayList pfcur = new System.Collections.ArrayList();
				double[] range = null;
				// The cursor starts at -1 and moves forward only, so the points must be in
				// increasing X order.
				int start = -1;
				// Points gather into a run. At each point with a style, the run so far is drawn
				// with the current pen and a new run starts at that point.
				for (int i = 0; i < pf.Length; i++)
				{
					pfcur.Add(pf[i]);
					int styleIndex = -1;
					if (this.IsStep())
					{
						// For step charts only original points have a style. Corner points, marked
						// -1 in duplicateIndices, leave the pen unchanged.
						if (duplicateIndices != null)
						{
							int v = duplicateIndices[indices[i]];
							if (v != -1)
								styleIndex = this.GetPointStyleIndexFromIndices(seriesIndex, v, pss);
						}
					}
					else
					{
						int _styleIndex = this.GetStyleIndexFromDataIndices(seriesIndex, indices[i], pf, ref range, ref start);
						styleIndex = this.GetPointStyleIndexFromIndices(seriesIndex, _styleIndex, pss);
					}
					if (styleIndex != -1) 
					{
						// A custom style that matches the pen on every property causes no break,
						// which avoids drawing extra joins.
						if (pss[styleIndex].Selection == PointStyleSelectionEnum.Custom)
						{
							PointStyle ps = pss[styleIndex];
							if (pen.Color == ps.LineStyle.Color
								&& pen.Width == ps.LineStyle.Thickness
								&& pen.DashStyle == (DashStyle)ps.LineStyle.Pattern
								&& pen.MiterLimit == ps.LineStyle.MiterLimit
								&& pen.LineJoin == ps.LineStyle.LineJoin) 
								continue;
						}
						if (pfcur.Count > 1)
						{
							PointF[] newpf = (PointF[])pfcur.ToArray(typeof(PointF));
							DrawSmoothLine(g, pen, newpf);
							pfcur.Clear();
							pfcur.Add(pf[i]);
						}

						pen.Color = pss[styleIndex].LineStyle.Color;
						pen.Width = (float)pss[styleIndex].LineStyle.Thickness;
						pen.DashStyle = (DashStyle)pss[styleIndex].LineStyle.Pattern;
						pen.MiterLimit = pss[styleIndex].LineStyle.MiterLimit;
						pen.LineJoin = pss[styleIndex].LineStyle.LineJoin;
					}
				}
				if (pfcur.Count > 1)
				{
					PointF[] newpf = (PointF[])pfcur.ToArray(typeof(PointF));
					DrawSmoothLine(g, pen, newpf);
				}
			}
			else
			{
				DrawSmoothLine(g, pen, pf);
			}
		}
		
		private void DrawLinesLogarithm(Graphics g, Pen pen, AffineTransform transform,
			DataPoint[] dcs)
		{
			// The pixel copy is clipped to the chart item rectangle. The result is read as start
			// and end pairs, so it must have an even length.
			DataPoint[] points = transform.TransformCopy(dcs);
			PointF[] pf = ClipDataPolyline(chartItem._rect, points);
			if (pf != null)
			{
				for (int i = 0; i < pf.Length; i += 2)
				{
					g.DrawLine(pen, pf[i], pf[i + 1]);
				}
			}
		}

		private void DrawLinesLogarithm(Graphics g, Pen pen, AffineTransform transform, int seriesIndex,
			DataPoint[] dcs, int[] indices, PointStyle[] pds, int[] duplicateIndices)
		{
			// A single point has no segment to draw.
			if (dcs.Length <= 1)
				return;

			if (pds == null)
			{
				DrawLinesLogarithm(g, pen, transform, dcs);
				return;
			}

			DataPoint[] points = transform.TransformCopy(dcs);
			PointStyle ps = null;
			int len = points.Length;
			Rectangle clip_r = chartItem._rect;
			double[] range = null;
			int start = -1;
			// Each segment is styled by its start point and clipped on its own. A segment wholly
			// outside the rectangle is skipped, but its style still updates the pen.
			for (int i = 0; i < len - 1; i++)
			{
				int styleIndex = -1;
				// duplicateIndices present means stepped data, so corner points (-1) keep the
				// current pen.
				if (duplicateIndices != null)
				{
					int v = duplicateIndices[indices[i]];
					if (v != -1)
						styleIndex = this.GetPointStyleIndexFromIndices(seriesIndex, v, pds);
				}
				else
				{
					int _styleIndex = this.GetStyleIndexFromDataIndices(seriesIndex, indices[i], dcs, ref range, ref start);
					styleIndex = this.GetPointStyleIndexFromIndices(seriesIndex, _styleIndex, pds);
				}
				
				if (styleIndex != -1) 
				{
					ps = pds[styleIndex];
					pen.Color = ps.LineStyle.Color;
					pen.Width = (float)ps.LineStyle.Thickness;
					pen.DashStyle = (DashStyle)ps.LineStyle.Pattern;
					pen.MiterLimit = ps.LineStyle.MiterLimit;
					pen.LineJoin = ps.LineStyle.LineJoin;
				}


				DataPoint dc1 = points[i];
				DataPoint dc2 = points[i + 1];
				double x, y, x1, y1;
				x  = dc1.GetX();  y  = dc1.GetY();
				x1 = dc2.GetX(); y1 = dc2.GetY();

				// ClipSegment trims the end points to the rectangle in place and returns false
				// when nothing of the segment is left.
				if (C1.Win.DorviRoBase.ChartGeometry.ClipSegment(clip_r, ref x, ref y, ref x1, ref y1))
				{
					g.DrawLine(pen, (float)x, (float)y, (float)x1, (float)y1);
				}
			}
		}
		#endregion
	}
}
