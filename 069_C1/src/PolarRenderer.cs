/// <summary>
/// Draws polar chart series and alarm zones inside the circular plot area. Draw clips to the
/// ellipse of the X axis plot rectangle and rebuilds the group's PolarPlotCache. It then converts
/// each run of (angle, value) points to Cartesian coordinates and to pixels through one affine
/// transform, strokes lines, splines or Beziers, and places symbols or point styles. DrawAlarmZones
/// turns each visible zone's angle and value range into an annular sector path around the plot
/// centre. Both methods take limits, direction and scale from the plot area's X and Y axes.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class PolarRenderer : SeriesRenderer
{
	public PolarRenderer(ChartPanel panel, C1.Win.DorviRo.ChartGroup group)
	: base(panel, group)
	{
	}

	/// <summary>
	/// Hides the base GetChartType and reports the chart type stored on this renderer's group.
	/// </summary>
	internal new C1.Win.DorviRo.Chart2DTypeEnum GetChartType()
	{
		return Group.ChartType;
	}

	public override void DrawAlarmZones(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
	{
		ChartAxis xAxis = this.GetPlotArea().GetAxisX();
		// Zones are drawn only when the X axis is polar and at least one zone exists; otherwise
		// the Graphics is left untouched.
		if (xAxis.IsPolar())
		{
			C1.Win.DorviRo.AlarmZonesCollection zones = View.GetAlarmZones();
			int zoneCount = zones.Count;
			if (zoneCount > 0)
			{
				ChartAxis yAxis = this.GetPlotArea().GetAxisY();
				double yMin = yAxis.Minimum();
				double yMax = yAxis.Maximum();
				double xMin = xAxis.Minimum();
				double xMax = xAxis.Maximum();
				// GDI+ arc angles run clockwise, so -1 makes a non-reversed axis sweep
				// counter-clockwise and 1 keeps a reversed axis clockwise; the same sign is
				// applied to the Y term of the edge point below.
				int direction;
				if (xAxis.IsReversed())
				{
					direction = 1;
				}
				else
				{
					direction = -1;
				}
				bool yReversed = yAxis.IsReversed();
				double yScale = yAxis.ScaleFactor();
				// Zones are clipped to the circular plot, and the previous clip is put back after
				// the loop.
				System.Drawing.Region oldClip = graphics.Clip;
				System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
				path.AddEllipse(xAxis.PlotRectangle());
				graphics.SetClip(path);
				path.Dispose();
				path = null;
				// Walking the collection backwards paints zone 0 last, on top of the others.
				for (int i = zoneCount - 1; i >= 0; i--)
				{
					C1.Win.DorviRo.AlarmZone zone = zones[i];
					if (zone.Visible)
					{
						// Both are disposed below after each visible zone, whether or not a sector
						// was drawn; if either is null the zone is skipped.
						System.Drawing.Brush brush = zone.c();
						System.Drawing.Pen pen = zone.b();
						if (brush != null && pen != null)
						{
							// X and Width hold the start and end angle, and Top and Height hold
							// the lower and upper value, not a width and height. Both zero means
							// the axis's full range, and a start above the end is swapped. For X
							// 90 and Width 30 the swap gives 30 and 90, and the subtraction below
							// leaves a sweep of 60.
							RectangleD extents = zone._extents;
							double temp = 0;
							if (extents.Left == 0 && extents.Width == 0)
							{
								extents.X = xMin;
								extents.Width = xMax;
							}
							else if (extents.Left > extents.Width)
							{
								temp = extents.Width;
								extents.Width = extents.X;
								extents.X = temp;
							}
							extents.Width = extents.Width - extents.X;
							if (extents.Top == 0 && extents.Height == 0)
							{
								extents.Y = yMin;
								extents.Height = yMax;
							}
							else if (extents.Top > extents.Height)
							{
								temp = extents.Height;
								extents.Height = extents.Y;
								extents.Y = temp;
							}
							// The axis start angle offsets every zone; radian axes are converted
							// because AddArc takes degrees.
							double startAngle = extents.X + xAxis.StartAngle();
							double sweepAngle = extents.Width;
							if (!xAxis.IsDegrees())
							{
								startAngle = xAxis.CircularChart().RadiansToDegrees(startAngle);
								sweepAngle = xAxis.CircularChart().RadiansToDegrees(sweepAngle);
							}
							// Radii are value distances from the centre value times the Y scale.
							// Normal axis with yMin 0, zone 2..5 and scale 10 gives inner 20 and
							// outer 50; inner stays 0 when the zone starts below yMin. Reversed
							// axis with yMax 10 gives inner (10-5)*10 = 50 and outer (10-2)*10 =
							// 80, capped at the full yMax-yMin span.
							double outerRadius = 0;
							double innerRadius = 0;
							if (yReversed)
							{
								innerRadius = (yMax - extents.Height) * yScale;
								outerRadius = yScale;
								if (extents.Y < yMin)
								{
									outerRadius *= yMax - yMin;
								}
								else
								{
									outerRadius *= yMax - extents.Y;
								}
							}
							else
							{
								outerRadius = (extents.Height - yAxis.Minimum()) * yScale;
								innerRadius = 0;
								if (extents.Y >= yMin)
								{
									innerRadius = (extents.Y - yMin) * yScale;
								}
							}
							// A zone without a positive outer radius is not drawn. The extents are
							// then reused as the square bounding the outer circle, centred on the
							// plot centre.
							if (outerRadius > 0)
							{
								extents.Width = outerRadius * 2;
								extents.Height = extents.Width;
								System.Drawing.Point centerForX = xAxis.PlotCenter();
								extents.X = centerForX.X - extents.Width / 2;
								System.Drawing.Point centerForY = xAxis.PlotCenter();
								extents.Y = centerForY.Y - extents.Width / 2;
								path = new System.Drawing.Drawing2D.GraphicsPath();
								path.StartFigure();
								path.AddArc(extents.ToRectangleF(), (float)(direction * startAngle), (float)(direction * sweepAngle));
								// The end angle locates the radial edge: a point at outerRadius
								// and the same point scaled down to innerRadius on that ray, both
								// shifted by the plot centre.
								startAngle = startAngle + sweepAngle;
								double radians = xAxis.CircularChart().DegreesToRadians(startAngle);
								double outerX = outerRadius * System.Math.Cos(radians);
								double outerY = direction * outerRadius * System.Math.Sin(radians);
								double innerX = outerX * innerRadius / outerRadius;
								double innerY = outerY * innerRadius / outerRadius;
								outerX = outerX + xAxis.PlotCenter().X;
								outerY = outerY + xAxis.PlotCenter().Y;
								innerX = innerX + xAxis.PlotCenter().X;
								innerY = innerY + xAxis.PlotCenter().Y;
								path.AddLine(new PointD(outerX, outerY).ToPointF(), new PointD(innerX, innerY).ToPointF());
								// For a ring, the square shrinks by outer minus inner on every
								// side and the inner arc runs back from the end angle to the
								// start; outer 50 and inner 20 shrink a 100-wide square by 30 per
								// side to 40. With no inner radius the edge ends at the centre and
								// CloseFigure makes a pie wedge.
								if (innerRadius > 0)
								{
									outerX = outerRadius - innerRadius;
									innerX = outerX * 2;
									extents.X = extents.X + outerX;
									extents.Y = extents.Y + outerX;
									extents.Width = extents.Width - innerX;
									extents.Height = extents.Height - innerX;
									path.AddArc(extents.ToRectangleF(), (float)(direction * startAngle), (float)(-direction * sweepAngle));
								}
								path.CloseFigure();
								graphics.FillPath(brush, path);
								graphics.DrawPath(pen, path);
								path.Dispose();
							}
						}
						if (brush != null)
						{
							brush.Dispose();
						}
						if (pen != null)
						{
							pen.Dispose();
						}
					}
				}
				graphics.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
			}
		}
	}

	public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
	{
		// Cleared first so that a hidden view or a missing circular chart leaves no stale cache
		// from an earlier pass.
		Group._plotCache = null;
		if (View.Visible)
		{
			ChartAxis xAxis = this.GetPlotArea().GetAxisX();
			ChartAxis yAxis = this.GetPlotArea().GetAxisY();
			if (xAxis.CircularChart() == null)
			{
				return;
			}
			// The saved state is restored at the end, which undoes the elliptical clip set next.
			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			C1.Win.DorviRo.ChartData data = Group.ChartData;
			bool hasPointStyles = data.PointStylesList.Count > 0;
			System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath();
			clipPath.AddEllipse(xAxis.PlotRectangle());
			graphics.SetClip(clipPath);
			clipPath.Dispose();
			clipPath = null;
			PolarPlotCache plotCache = new PolarPlotCache(View, Group);
			Group._plotCache = plotCache;
			int seriesCount = data.SeriesList.Count;
			if (seriesCount > 0)
			{
				double xScale = xAxis.ScaleFactor();
				double yScale = yAxis.ScaleFactor();
				double xOffset = xAxis.ScreenOffset();
				double yOffset = yAxis.ScreenOffset();
				AffineTransform transform = CreateTransform(xScale, yScale, xOffset, yOffset, false);
				// The aligner exists only for stacked groups; each series' first run is merged
				// into it, and it supplies the keep flags used below.
				SeriesAligner aligner = null;
				if (Group.Stacked)
				{
					aligner = new SeriesAligner();
				}
				// Starts at -1 and is bumped before use, so the first series that reaches drawing
				// gets index 0.
				int seriesIndex = -1;
				double yMax = yAxis.Maximum();
				double yMin = yAxis.Minimum();
				bool xReversed = xAxis.IsReversed();
				bool yReversed = yAxis.IsReversed();
				foreach (C1.Win.DorviRo.ChartDataSeries series in data.SeriesList)
				{
					bool cancelled = false;
					// If a Draw handler returns true, the series is skipped entirely: no drawing,
					// no PostDraw and no seriesIndex increment.
					if (!series.HasDraw || !series.RaiseDraw(new C1.Win.DorviRo.DrawSeriesEventArgs(series, graphics)))
					{
						seriesIndex++;
						if (series.PointData.Length > 0)
						{
							if (series.Display == C1.Win.DorviRo.SeriesDisplayEnum.Show || series.Display == C1.Win.DorviRo.SeriesDisplayEnum.ExcludeHoles)
							{
								System.Drawing.Pen pen = null;
								C1.Win.DorviRo.FitTypeEnum fitType = series.FitType;
								// A handler may supply a brush, which replaces the line style's
								// pen and is disposed at the end only when the handler sets
								// DisposeBrush.
								C1.Win.DorviRo.DrawDataSeriesEventArgs args = new C1.Win.DorviRo.DrawDataSeriesEventArgs(GroupIndex, seriesIndex, Bounds);
								GetChart().OnDrawDataSeries(series, args);
								if (args.Brush != null)
								{
									pen = new System.Drawing.Pen(args.Brush, (float)series.LineStyle.Thickness);
								}
								else
								{
									pen = series.LineStyle._createPen();
								}
								SymbolRenderer symbol = null;
								// A symbol renderer is built only for a shape other than None; an
								// empty outline colour keeps the default border.
								if (series.SymbolStyle.Shape != C1.Win.DorviRo.SymbolShapeEnum.None)
								{
									symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)series.SymbolStyle.Shape, series.SymbolStyle.Color, series.SymbolStyle.Size, null);
									System.Drawing.Color outlineColor = series.SymbolStyle.OutlineColor;
									if (!outlineColor.IsEmpty)
									{
										symbol.BorderColor(series.SymbolStyle.OutlineColor);
										symbol.BorderWidth(series.SymbolStyle.OutlineWidth);
									}
								}
								PointRunList runs = new PointRunList(data.Hole, series.PointData.GetPointArray());
								// ExcludeHoles turns on leading trimming, and index mapping is
								// needed only when point styles exist.
								runs.SetTrimLeading(series.Display == C1.Win.DorviRo.SeriesDisplayEnum.ExcludeHoles);
								runs.SetIndexMapped(hasPointStyles);
								// For stacked groups only the first run is merged into the
								// aligner, and the list is rebuilt from the merged points, keeping
								// the earlier trim-leading setting.
								if (aligner != null)
								{
									runs.SetTrimTrailing(true);
									runs.SetCellMapped(true);
									runs.CompactRuns();
									bool trimLeading = runs.IsTrimLeading();
									aligner.MergeWithKeep(runs.GetRun(0), false, runs.GetCellFlags(0));
									runs = new PointRunList(data.Hole, aligner.GetMergedPoints());
									runs.SetTrimLeading(trimLeading);
									runs.SetIndexMapped(hasPointStyles);
								}
								runs.CompactRuns();
								int i = 0;
								if (!cancelled)
								{
									foreach (PointD[] points in runs)
									{
										int count = points.Length;
										// Plot cache entries are added here only for stacked
										// groups and only for points whose keep flag is set, while
										// the points are still in data units.
										if (aligner != null)
										{
											bool[] keep = aligner.GetKeepFlags();
											i = 0;
											while (i < count)
											{
												if (keep[i])
												{
													plotCache.AddEntry(seriesIndex, points[i]);
												}
												i++;
											}
										}
										// One flag per point, computed before the conversion below
										// overwrites X and Y in place; it suppresses markers, not
										// line segments.
										bool[] outOfRange = new bool[count];
										outOfRange.Initialize();
										i = 0;
										while (i < count)
										{
											// X is an angle offset by the axis start angle, and Y
											// becomes a radius from the centre value, yMin
											// normally and yMax on a reversed axis. With yMin 2
											// and Y 7 the radius is 5.
											double angle = points[i].X + xAxis.StartAngle();
											double radius;
											if (yReversed)
											{
												radius = yMax - points[i].Y;
											}
											else
											{
												radius = points[i].Y - yMin;
											}
											angle = Group.Polar.ToRadiansIfDegrees(angle);
											// The range test uses signed values: with range
											// 0..10, a Y of -5 is flagged.
											outOfRange[i] = points[i].Y > yMax || points[i].Y < yMin;
											// Y is negated, and a reversed X axis negates it
											// again, mirroring the plot top to bottom.
											points[i].X = radius * System.Math.Cos(angle);
											points[i].Y = -(radius * System.Math.Sin(angle));
											if (xReversed)
											{
												points[i].Y = -points[i].Y;
											}
											i++;
										}
										System.Drawing.PointF[] pixels = transform.TransformToPointFs(points);
										if (points.Length > 1 && pen != null)
										{
											System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
											// A Line fit, or fewer than four pixels, always uses
											// straight segments.
											if (fitType == C1.Win.DorviRo.FitTypeEnum.Line || pixels.Length < 4)
											{
												path.AddLines(pixels);
											}
											else if (fitType == C1.Win.DorviRo.FitTypeEnum.Spline)
											{
												path.AddCurve(pixels);
											}
											else if (fitType == C1.Win.DorviRo.FitTypeEnum.Beziers)
											{
												int pixelCount = pixels.Length;
												// AddBeziers needs 3n+1 points, and ToPixel(...)*3+4
												// has that form. Leftover pixels are drawn as lines
												// starting at the last Bezier point: with 9 pixels
												// and ToPixel giving 1, 7 go to curves and pixels 6
												// to 8 form the tail.
												int bezierCount = this.ToPixel(pixelCount - 4, 3) * 3 + 4;
												int remaining = pixelCount - bezierCount;
												if (bezierCount > 0)
												{
													System.Drawing.PointF[] bezierPoints = new System.Drawing.PointF[bezierCount];
													i = 0;
													while (i < bezierCount)
													{
														bezierPoints[i] = pixels[i];
														i++;
													}
													path.AddBeziers(bezierPoints);
													if (remaining > 0)
													{
														// The curves are stroked now because the path is
														// replaced by the tail, which the DrawPath after
														// this branch strokes.
														graphics.DrawPath(pen, path);
														path.Dispose();
														path = new System.Drawing.Drawing2D.GraphicsPath();
														bezierPoints = new System.Drawing.PointF[remaining + 1];
														int j = 0;
														i = bezierCount - 1;
														while (i < pixelCount)
														{
															bezierPoints[j] = pixels[i];
															j++;
															i++;
														}
														path.AddLines(bezierPoints);
													}
												}
											}
											graphics.DrawPath(pen, path);
											path.Dispose();
										}
										if (symbol != null || hasPointStyles)
										{
											// Markers are clipped to the view rectangle instead of
											// the ellipse; the previous clip is then restored and
											// its Region disposed.
											System.Drawing.Region oldClip = graphics.Clip;
											graphics.SetClip(View._rect);
											bool[] keepFlags = null;
											if (aligner != null)
											{
												keepFlags = aligner.GetKeepFlags();
											}
											int[] styleIndices = null;
											if (hasPointStyles)
											{
												// Maps each position in the run back to its point
												// index so FindSelectedStyle can pick a per-point
												// style; a found style wins over the series symbol.
												styleIndices = runs.GetIndexMap(points);
											}
											i = 0;
											while (i < count)
											{
												if (keepFlags == null || keepFlags[i])
												{
													if (!outOfRange[i])
													{
														C1.Win.DorviRo.PointStyle style = null;
														if (styleIndices != null)
														{
															style = data.PointStylesList.FindSelectedStyle(data.SeriesList.IndexOf(series), styleIndices[i]);
														}
														if (style != null)
														{
															style.Draw(graphics, pixels[i]);
														}
														else if (symbol != null)
														{
															symbol.Render(graphics, pixels[i]);
														}
													}
												}
												i++;
											}
											graphics.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
											oldClip.Dispose();
										}
									}
								}
								// Per-series resources are released here; the handler's brush is
								// disposed only on request.
								if (symbol != null)
								{
									symbol.ReleaseResources();
									symbol = null;
								}
								if (pen != null)
								{
									pen.Dispose();
								}
								if (args.DisposeBrush && args.Brush != null)
								{
									args.Brush.Dispose();
								}
							}
						}
						if (series.HasPostDraw && !cancelled)
						{
							series.RaisePostDraw(new C1.Win.DorviRo.PostDrawSeriesEventArgs(series, graphics));
						}
					}
				}
				transform.Commit();
			}
			graphics.Restore(state);
		}
	}
}
