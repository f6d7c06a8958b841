/// <summary>
/// Draws radar chart series as polygons or curves around the plot centre. Draw clears and rebuilds
/// the group's RadarPlotCache and indexes points by category group through SeriesPointIndex, adding
/// stacked offsets when the group is stacked. It places group k at k times a fixed angle step,
/// turns values into radii and Cartesian points, and strokes or fills each run through one affine
/// transform. For unfilled series it joins the first and last drawn points and renders markers
/// there. Series run from last to first inside a saved Graphics state with an elliptical clip.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class RadarRenderer : SeriesRenderer
{
	public RadarRenderer(ChartPanel panel, C1.Win.DorviRo.ChartGroup group)
	: base(panel, group)
	{
	}

	internal new C1.Win.DorviRo.Chart2DTypeEnum GetChartType()
	{
		return Group.ChartType;
	}

	public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
	{
		// Cleared first so that an early return leaves no stale cache.
		Group._plotCache = null;
		if (View.Visible)
		{
			ChartAxis xAxis = this.GetPlotArea().GetAxisX();
			ChartAxis yAxis = this.GetPlotArea().GetAxisY();
			if (xAxis.CircularChart() == null)
			{
				return;
			}
			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			C1.Win.DorviRo.ChartData data = Group.ChartData;
			bool hasPointStyles = data.PointStylesList.Count > 0;
			int i;
			System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath();
			clipPath.AddEllipse(xAxis.PlotRectangle());
			graphics.SetClip(clipPath);
			clipPath.Dispose();
			clipPath = null;
			RadarPlotCache plotCache = new RadarPlotCache(View, Group);
			Group._plotCache = plotCache;
			int seriesCount = data.SeriesList.Count;
			if (seriesCount > 0)
			{
				double xScale = xAxis.ScaleFactor();
				double yScale = yAxis.ScaleFactor();
				double xOffset = xAxis.ScreenOffset();
				double yOffset = yAxis.ScreenOffset();
				AffineTransform transform = CreateTransform(xScale, yScale, xOffset, yOffset, false);
				double yMax = yAxis.Maximum();
				double yMin = yAxis.Minimum();
				bool xReversed = xAxis.IsReversed();
				bool yReversed = yAxis.IsReversed();
				// Filled series get no symbols, use fill brushes and have their runs recorded in
				// plotCache.Items.
				bool filled = Group.Radar.Filled;
				SeriesPointIndex pointIndex = new SeriesPointIndex(data);
				// Stacking accumulates offsets across series in the index, and the cache is given
				// that index.
				if (Group.Stacked)
				{
					pointIndex.AccumulateOffsets();
					plotCache.SetCategoryIndex(pointIndex);
				}
				int groupCount = pointIndex.GroupCount();
				// Each group gets an equal slice of the circle: on a degree axis with CircularMax
				// 360 and 4 groups the step is 90 degrees, about 1.571 radians. The start adds a
				// quarter turn to the axis start radians.
				double angleStep = xAxis.CircularChart().ToRadiansIfDegrees(xAxis.CircularMax() / groupCount);
				double startAngle = xAxis.CircularChart().GetStartRadians() + System.Math.PI / 2;
				// Shared by every series with one slot per group; each series overwrites every
				// slot in the loop below.
				PointD[] values = new PointD[groupCount];
				if (filled)
				{
					plotCache.Items = new System.Collections.ArrayList();
				}
				bool hasDrawHandler = GetChart().HasDrawDataSeries;
				// Series run from last to first, so the first series is painted last and ends up
				// on top.
				for (int seriesIndex = data.SeriesList.Count - 1; seriesIndex >= 0; seriesIndex--)
				{
					C1.Win.DorviRo.ChartDataSeries series = data.SeriesList[seriesIndex];
					// A Draw handler returning true only skips the run drawing below; with no run
					// drawn the closing edge is skipped too, and PostDraw is still raised.
					bool cancelled = false;
					if (series.HasDraw)
					{
						cancelled = series.RaiseDraw(new C1.Win.DorviRo.DrawSeriesEventArgs(series, graphics));
					}
					if (series.PointData.Length > 0)
					{
						if (series.Display == C1.Win.DorviRo.SeriesDisplayEnum.Show || series.Display == C1.Win.DorviRo.SeriesDisplayEnum.ExcludeHoles)
						{
							C1.Win.DorviRo.FitTypeEnum fitType = series.FitType;
							C1.Win.DorviRo.DrawDataSeriesEventArgs args = null;
							// Event args exist only when the chart has a DrawDataSeries handler;
							// otherwise args stays null and the series styles are used.
							if (hasDrawHandler)
							{
								args = new C1.Win.DorviRo.DrawDataSeriesEventArgs(GroupIndex, seriesIndex, Bounds);
								GetChart().OnDrawDataSeries(series, args);
							}
							// Pen choice: a foreground-colour pen for filled series when
							// ShouldSyncPen is true, the handler's brush for unfilled series, else
							// the line style's pen.
							System.Drawing.Pen pen;
							if (filled && ShouldSyncPen())
							{
								pen = new System.Drawing.Pen(GetForeColor());
							}
							else if (!filled && args != null && args.Brush != null)
							{
								pen = new System.Drawing.Pen(args.Brush, (float)series.LineStyle.Thickness);
							}
							else
							{
								pen = series.LineStyle._createPen(true);
							}
							System.Drawing.Brush fillBrush = null;
							if (filled)
							{
								if (args != null && args.Brush != null)
								{
									fillBrush = args.Brush;
								}
								else
								{
									fillBrush = series.FillStyle.GetBrush(Bounds);
								}
							}
							SymbolRenderer symbol = null;
							if (series.SymbolStyle.Shape != C1.Win.DorviRo.SymbolShapeEnum.None && !filled)
							{
								symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)series.SymbolStyle.Shape, series.SymbolStyle.Color, series.SymbolStyle.Size, null);
								System.Drawing.Color outlineColor = series.SymbolStyle.OutlineColor;
								if (!outlineColor.IsEmpty)
								{
									symbol.BorderColor(series.SymbolStyle.OutlineColor);
									symbol.BorderWidth(series.SymbolStyle.OutlineWidth);
								}
							}
							int valueCount = 0;
							int groupIndex;
							// Groups without a point for this series are marked empty; the others
							// get angle groupIndex times angleStep and the group's value. In a
							// filled series without ExcludeHoles a hole value is pulled to the
							// centre value (yMin, or yMax when reversed), so the polygon dips to
							// radius zero.
							for (groupIndex = 0; groupIndex < groupCount; groupIndex++)
							{
								SeriesPointIndex.PointGroup group = pointIndex.GetGroupByIndex(groupIndex);
								SeriesPointIndex.SeriesPoint point = group.FindPointBySeries(seriesIndex);
								if (point == null)
								{
									values[groupIndex] = PointD.Empty;
								}
								else
								{
									values[groupIndex].X = groupIndex * angleStep;
									if (filled && series.Display != C1.Win.DorviRo.SeriesDisplayEnum.ExcludeHoles && series.IsHole(point.XValue))
									{
										if (yReversed)
										{
											values[groupIndex].Y = yMax;
										}
										else
										{
											values[groupIndex].Y = yMin;
										}
									}
									else
									{
										values[groupIndex].Y = point.XValue;
									}
									valueCount++;
								}
							}
							// Empty slots are dropped, which relies on PointD.Empty carrying a NaN
							// X; valueCount sizes the array exactly.
							PointD[] validValues = new PointD[valueCount];
							int validIndex = 0;
							for (groupIndex = 0; groupIndex < groupCount; groupIndex++)
							{
								if (!double.IsNaN(values[groupIndex].X))
								{
									validValues[validIndex].X = values[groupIndex].X;
									validValues[validIndex].Y = values[groupIndex].Y;
									validIndex++;
								}
							}
							// With a hole value of 0, an angle of exactly 0, the first group's, is
							// nudged to double.Epsilon so it does not equal the hole value given
							// to PointRunList.
							if (data.Hole == 0)
							{
								for (i = 0; i < validValues.Length; i++)
								{
									if (validValues[i].X == 0)
									{
										validValues[i].X = double.Epsilon;
									}
								}
							}
							PointRunList runs = new PointRunList(data.Hole, validValues, series.Display == C1.Win.DorviRo.SeriesDisplayEnum.ExcludeHoles, hasPointStyles);
							// First point of the first multi-point run and last point of the last
							// one, set only for unfilled series; firstPoint starts empty so the
							// first such run fills it in.
							bool firstHidden = false;
							bool lastHidden = false;
							PointD firstPoint = PointD.Empty;
							PointD lastPoint = firstPoint;
							int runIndex = 0;
							if (!cancelled)
							{
								foreach (PointD[] points in runs)
								{
									int count = points.Length;
									int[] styleIndices = null;
									if (hasPointStyles)
									{
										styleIndices = runs.GetIndexMap(points);
									}
									// Flags are computed before X and Y are overwritten; on a
									// reversed X axis the X coordinate is negated, mirroring left
									// to right.
									bool[] outOfRange = new bool[count];
									outOfRange.Initialize();
									for (i = 0; i < count; i++)
									{
										// With yMin 0 and value 4 the radius is 4; on a reversed
										// axis with yMax 10 it is 6.
										double angle = points[i].X + startAngle;
										double radius;
										if (yReversed)
										{
											radius = yMax - points[i].Y;
										}
										else
										{
											radius = points[i].Y - yMin;
										}
										outOfRange[i] = points[i].Y > yMax || points[i].Y < yMin;
										points[i].X = radius * System.Math.Cos(angle);
										if (xReversed)
										{
											points[i].X = -points[i].X;
										}
										points[i].Y = -(radius * System.Math.Sin(angle));
									}
									if (count > 1 && double.IsNaN(firstPoint.X) && !filled)
									{
										firstPoint.X = points[0].X;
										firstPoint.Y = points[0].Y;
										firstHidden = outOfRange[0];
									}
									if (count > 1 && !filled)
									{
										lastPoint.X = points[count - 1].X;
										lastPoint.Y = points[count - 1].Y;
										lastHidden = outOfRange[count - 1];
									}
									System.Drawing.PointF[] pixels = transform.TransformToPointFs(points);
									// Each run of a filled series is stored in pixels with its
									// series and run index.
									if (plotCache.Items != null)
									{
										plotCache.Items.Add(new AreaRenderer.ChartDataEntry(Group.ChartData.SeriesList.IndexOf(series), runIndex, pixels, false));
									}
									runIndex = runIndex + 1;
									if (pixels.Length > 1)
									{
										System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
										if (filled)
										{
											path.StartFigure();
										}
										// A Line fit or fewer than four pixels gives straight
										// segments. Beziers apply only to unfilled series:
										// AddBeziers takes 3n+1 points, which ToPixel(...)*3+4
										// supplies, and leftover pixels are stroked as lines from
										// the last curve point.
										if (fitType == C1.Win.DorviRo.FitTypeEnum.Line || pixels.Length < 4)
										{
											path.AddLines(pixels);
										}
										else if (fitType == C1.Win.DorviRo.FitTypeEnum.Beziers && !filled)
										{
											int pixelCount = pixels.Length;
											int bezierCount = ToPixel(pixelCount - 4, 3) * 3 + 4;
											int remaining = pixelCount - bezierCount;
											if (bezierCount > 0)
											{
												System.Drawing.PointF[] bezierPoints = new System.Drawing.PointF[bezierCount];
												for (i = 0; i < bezierCount; i++)
												{
													bezierPoints[i] = pixels[i];
												}
												path.AddBeziers(bezierPoints);
												if (remaining > 0)
												{
													graphics.DrawPath(pen, path);
													path.Dispose();
													path = new System.Drawing.Drawing2D.GraphicsPath();
													bezierPoints = new System.Drawing.PointF[remaining + 1];
													int j = 0;
													i = bezierCount - 1;
													for (; i < pixelCount; i++)
													{
														bezierPoints[j] = pixels[i];
														j++;
													}
													path.AddLines(bezierPoints);
												}
											}
										}
										else
										{
											// Any other case, Spline or Beziers on a filled
											// series, draws a cardinal curve with the first pixel
											// appended so the curve returns to its start.
											System.Drawing.PointF[] closed = new System.Drawing.PointF[pixels.Length + 1];
											System.Array.Copy(pixels, closed, pixels.Length);
											closed[closed.Length - 1] = closed[0];
											path.AddCurve(closed);
										}
										// Filled figures are closed, filled and then outlined with
										// the pen.
										if (filled)
										{
											path.CloseFigure();
											if (fillBrush != null)
											{
												graphics.FillPath(fillBrush, path);
											}
										}
										graphics.DrawPath(pen, path);
										path.Dispose();
									}
									if (symbol != null || hasPointStyles)
									{
										int styleIndex = 0;
										System.Drawing.Region oldClip = graphics.Clip;
										graphics.SetClip(View._rect);
										// styleIndex walks the pixels in step with outOfRange and
										// styleIndices.
										foreach (System.Drawing.PointF pixel in pixels)
										{
											if (!outOfRange[styleIndex])
											{
												C1.Win.DorviRo.PointStyle style = null;
												if (styleIndices != null)
												{
													style = data.PointStylesList.FindSelectedStyle(seriesIndex, styleIndices[styleIndex]);
												}
												if (style != null)
												{
													style.Draw(graphics, pixel);
												}
												else if (symbol != null)
												{
													symbol.Render(graphics, pixel);
												}
											}
											styleIndex++;
										}
										graphics.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
										oldClip.Dispose();
									}
								}
							}
							// For unfilled series the first and last drawn points are joined, with
							// a segment only for a Line fit; symbols are rendered at both ends
							// unless out of range, using style indices 0 and valueCount - 1.
							if (!filled && !double.IsNaN(firstPoint.X) && !firstPoint.IsSamePoint(lastPoint))
							{
								System.Drawing.PointF firstPixel = transform.TransformToPointF(firstPoint);
								System.Drawing.PointF lastPixel = transform.TransformToPointF(lastPoint);
								if (fitType == C1.Win.DorviRo.FitTypeEnum.Line)
								{
									System.Drawing.Drawing2D.GraphicsPath linePath = new System.Drawing.Drawing2D.GraphicsPath();
									linePath.AddLine(firstPixel, lastPixel);
									graphics.DrawPath(pen, linePath);
									linePath.Dispose();
								}
								if (symbol != null)
								{
									System.Drawing.Region oldClip = graphics.Clip;
									graphics.SetClip(View._rect);
									if (!firstHidden)
									{
										C1.Win.DorviRo.PointStyle firstStyle = null;
										if (hasPointStyles)
										{
											firstStyle = data.PointStylesList.FindSelectedStyle(seriesIndex, 0);
										}
										if (firstStyle != null)
										{
											firstStyle.Draw(graphics, firstPixel);
										}
										else if (symbol != null)
										{
											symbol.Render(graphics, firstPixel);
										}
									}
									if (!lastHidden)
									{
										C1.Win.DorviRo.PointStyle lastStyle = null;
										if (hasPointStyles)
										{
											lastStyle = data.PointStylesList.FindSelectedStyle(seriesIndex, valueCount - 1);
										}
										if (lastStyle != null)
										{
											lastStyle.Draw(graphics, lastPixel);
										}
										else if (symbol != null)
										{
											symbol.Render(graphics, lastPixel);
										}
									}
									graphics.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
									oldClip.Dispose();
								}
							}
							if (symbol != null)
							{
								symbol.ReleaseResources();
								symbol = null;
							}
							// The handler's brush is disposed only when DisposeBrush is set; the
							// pen, created for every shown series, is always disposed.
							if (args != null && args.Brush != null && args.DisposeBrush)
							{
								args.Brush.Dispose();
								args.Brush = null;
							}
							pen.Dispose();
						}
					}
					// PostDraw fires for every series, even when the Draw handler returned true or
					// the series is not shown.
					if (series.HasPostDraw)
					{
						series.RaisePostDraw(new C1.Win.DorviRo.PostDrawSeriesEventArgs(series, graphics));
					}
				}
				transform.Commit();
			}
			graphics.Restore(state);
		}
	}
}
