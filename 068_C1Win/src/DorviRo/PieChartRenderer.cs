/*
 * Draws a pie chart with one pie per data point index, laid out in a grid, where each pie's slices
 * are the non-excluded series' Y values at that index scaled to 360 degrees. Render picks the grid
 * through GetPiesInfo, sizes each cell, shrinks it for the largest slice offset, and records
 * centers, radii and slice bounds in a PieSeries kept as the group's plot cache. In 2D each slice
 * is filled and outlined as soon as it is computed, using OffsetRectangle for pushed-out slices
 * and SetClippingOutsidePie for a hollow center. In 3D, slices are queued as PieSegments and drawn
 * after each pie, sides first and then tops. When noFill is set, shapes are gathered as visual
 * effects and painted in one pass at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class PieChartRenderer : SeriesRenderer
	{
		/// <summary>
		/// Margin passed to ApplyMargins when trimming the chart area before drawing.
		/// </summary>
		private const int _otherContVMargin = 5;

		public PieChartRenderer(ChartLayer parent, ChartGroup parentGroup)
			: base(parent, parentGroup)
		{
		}

		#region Pie constants

		/// <summary>
		/// Angle in degrees subtracted from every slice's running start angle, which rotates the
		/// whole pie.
		/// </summary>
		private int PieStart
		{
			get { return group.Pie.Start; }
		}

		/// <summary>
		/// Base offset that a series or point style offset must exceed before it enlarges the
		/// shrink applied to every pie.
		/// </summary>
		private int PieOtherOffset
		{
			get { return group.Pie.OtherOffset; }
		}

		/// <summary>
		/// Percent of the pie's size left empty in the middle; zero or less draws full pies.
		/// </summary>
		private int InnerRadius
		{
			get { return group.Pie.InnerRadius; }
		}

		#endregion

		#region Internals

		/// <summary>
		/// Tries every count of pies across, from 1 up to pies, and keeps the count giving the
		/// largest square cell. The count across goes out as pieRows and the count down as pieCols,
		/// and the return value is the cell side. It returns zero, leaving the outs at pies and 1,
		/// when there are no pies or the rectangle is empty.
		/// </summary>
		private int GetPiesInfo(int pies, Rectangle rect, out int pieCols, out int pieRows)
		{
			int minSize = 0;
			pieRows = pies;
			pieCols = 1;

			if (pies < 1)
				return 0;

			if (rect.Height <= 0 || rect.Width <= 0)
				return 0;

			// Find layout that results in the largest pie size
			int i;
			for (i = 1; i <= pies; i++)
			{
				// Number of lines of pies needed when i pies sit across, derived from pies + i - 1
				// and i.
				int traversalRows = this.ToPixelSize(pies + (i - 1), i);
				int columnWidth = this.ToPixelSize(rect.Width, i);
				int rowHeight = this.ToPixelSize(rect.Height, traversalRows);

				// Overall size is the smaller of horizontal and vertical
				if (rowHeight < columnWidth)
					columnWidth = rowHeight;

				// Strictly greater, so on a tie the smaller count across is kept.
				if (columnWidth > minSize)
				{
					minSize = columnWidth;
					pieRows = i;
					pieCols = traversalRows;
				}
			}

			// The returned side is recomputed from the chosen counts rather than taken from
			// minSize.
			Size pieSize = new Size(
				this.ToPixelSize(rect.Width, pieRows),
				this.ToPixelSize(rect.Height, pieCols));

			if (pieSize.Width < pieSize.Height)
				return pieSize.Width;

			return pieSize.Height;
		}

		/// <summary>
		/// Moves a slice rectangle along the slice's bisector, which lies at start plus half the
		/// sweep, in degrees; distance is offset times half a percent of the width. For offset 20
		/// and width 200 the distance is 20 pixels; with start 0 and sweep -90 the bisector is -45
		/// degrees, so the rectangle moves right and up.
		/// </summary>
		private Rectangle OffsetRectangle(Rectangle rect, int offset, double start, double pie)
		{
			double angle = ((start + pie / 2) * Math.PI / 180);

			double distance = offset * rect.Width * 0.005;
			rect.Offset(this.ToPixelDouble(distance * Math.Cos(angle)), this.ToPixelDouble(distance * Math.Sin(angle)));

			return rect;
		}

		/// <summary>
		/// Shrinks outer about its center to percent of its size and removes that ellipse from the
		/// clip, so later fills leave a ring. For percent 40 each side moves in by 0.3 of the size,
		/// leaving 40 percent. It returns the clip in force before, which the caller must put back;
		/// on percent zero or less it returns null and leaves outer and the clip unchanged.
		/// </summary>
		private Region SetClippingOutsidePie(Graphics g, ref RectangleF outer, int percent)
		{
			if (percent <= 0)
				return null;

			Region lastClip, outsideClip;

			lastClip = g.Clip;

			// Include only the outer area
			float wChange = -outer.Width * 0.005f * (100 - percent);
			float hChange = -outer.Height * 0.005f * (100 - percent);
			outer = RectangleF.Inflate(outer, wChange, hChange);

			// Clip outside the pie (within the outer area)
			GraphicsPath gp = new GraphicsPath();
			gp.AddEllipse(outer);
			outsideClip = g.Clip;
			outsideClip.Xor(gp);

			g.Clip = outsideClip;

			gp.Dispose();

			return lastClip;
		}

		#endregion

		#region Drawing methods

		public override void Render(Graphics g, Rectangle plotRect)
		{
			// Cleared first so a hidden or empty chart leaves no cache from an earlier paint.
			group._plotCache = null;

			if (!chartCore.Visible)
				return;

			// Save graphics state
			GraphicsState gs = g.Save();

			bool is3dBarOfPie = false;
			PieSegmentList list = null;
			// In 3D every slice is deferred to list; in 2D list stays null, and later steps treat
			// list != null as the 3D case.
			is3dBarOfPie = (chartCore.view3D.Is3D && group.Use3D);
			if (is3dBarOfPie)
			{
				list = new PieSegmentList();
				chartCore.view3D.InitTransformationParams();
			}
			Rectangle rect = chartCore._rect;
			// All drawing is clipped to the chart rectangle less the margin, and restoring gs puts
			// the old clip back.
			chartCore.ApplyMargins(ref rect, _otherContVMargin);
			g.SetClip(rect);

			ChartData data = group.ChartData;
			int seriesAmt = data.SeriesList.Count;
			int pointAmt = 0;

			// Check offsets
			int maxOffset = PieOtherOffset;
			int innerRadius = this.InnerRadius;
			// Validate all series/points and use them while we're here
			int pointAmt2 = 0;
			double pointAmt4 = .0;
			// This pass sets pointAmt to the length of the longest non-excluded series, which is
			// the number of pies.
			foreach (ChartDataSeries dataSeries in data.SeriesList)
			{
				if (dataSeries.Display != SeriesDisplayEnum.Exclude)
				{
					pointAmt2 = dataSeries.PointData.Length;
					if (pointAmt2 > 0)
					{
						if (pointAmt2 > pointAmt)
							pointAmt = pointAmt2;
						if (dataSeries.Offset > maxOffset)
							maxOffset = dataSeries.Offset;
					}
				}
			}

			int localMaxOffset = data.PointStylesList.GetMaxOffset();
			if (localMaxOffset > maxOffset)
			{
				maxOffset = localMaxOffset;
			}

			// Sizings
			int cols, rows;
			int largestPieSize = this.GetPiesInfo(pointAmt, rect, out cols, out rows);
			// With no points or no room, state is restored and nothing is drawn.
			if (largestPieSize <= 0)
			{
				g.Restore(gs);
				return;
			}

			// Leftover width and height are split into rows+1 and cols+1 gaps, one before each pie
			// and one after the last; here rows counts pies across and cols pies down.
			Size space = new Size(
				this.ToPixelSize(rect.Width - rows * largestPieSize, rows + 1),
				this.ToPixelSize(rect.Height - cols * largestPieSize, cols + 1));
			Rectangle outer = new Rectangle(rect.X, rect.Y, largestPieSize, largestPieSize);

			// pie gathers centers, radii and slice bounds for this group and becomes the plot
			// cache before any slice is drawn.
			PieSeries pie = new PieSeries(chartCore, group, this.ToRectangleF(rect), cols, rows, seriesAmt, pointAmt);
			group._plotCache = pie;

			bool isDrawEvents = this.GetChart().HasDrawDataSeries;
			// When noFill is set, shapes go into scene and are painted once at the end instead of
			// being drawn directly.
			EffectCollection scene = noFill ? new EffectCollection() : null;

			for (int pointIndex = 0; pointIndex < pointAmt; pointIndex++)
			{
				// total sums the positive, non-hole values across series for this point; a series
				// shorter than the index counts as a hole.
				double total = 0;
				int actualSeriesAmt = 0;

				foreach (ChartDataSeries dataSeries in data.SeriesList)
				{
					if (dataSeries.Display != SeriesDisplayEnum.Exclude)
					{
						pointAmt2 = dataSeries.PointData.Length;
						if (pointAmt2 > 0)
						{
							if (pointIndex < pointAmt2)
							{
								pointAmt4 = dataSeries.Y.GetDouble(pointIndex);
							}
							else
							{
								pointAmt4 = data.Hole;
							}
							if (!dataSeries.IsHole(pointAmt4) && pointAmt4 > 0)
								total += pointAmt4;
							actualSeriesAmt++;
						}
					}
				}

				double start = 0;
				Rectangle inner = outer;
				// The column is pointIndex mod rows and the line is derived from pointIndex and
				// rows, each cell preceded by one gap.
				inner.X += (pointIndex % rows) * (largestPieSize + space.Width) + space.Width;
				inner.Y += this.ToPixelSize(pointIndex, rows) * (largestPieSize + space.Height) + space.Height;
				// Each cell is inset by a margin derived from its size and 20.
				inner.Inflate(
					this.ToPixelSize(-largestPieSize, 20),
					this.ToPixelSize(-largestPieSize, 20));

				// Centers are recorded before the offset shrink, so they are the centers of the
				// cells.
				pie.Centers[pointIndex].X = inner.X + inner.Width / 2;
				pie.Centers[pointIndex].Y = inner.Y + inner.Height / 2;

				// For maxOffset 25 and width 200, each side moves in by 100 × 25/125 = 20, leaving
				// 160.
				if (maxOffset > 0)
				{
					int pieOffset = this.ToPixelDouble((inner.Width * 0.5) * (maxOffset / (maxOffset + 100.0)));
					inner.Inflate(-pieOffset, -pieOffset);
				}

				pie.SetRadiusScale((double)this.ToPixel(inner.Width));

				// Reset to serve as the series index: it grows for every series, excluded or not,
				// so it matches the position in SeriesList.
				actualSeriesAmt = 0;
				foreach (ChartDataSeries dataSeries in data.SeriesList)
				{
					if (dataSeries.Display != SeriesDisplayEnum.Exclude)
					{
						pointAmt2 = dataSeries.PointData.Length;
						if (pointAmt2 > 0)
						{
							if (pointIndex < pointAmt2)
							{
								pointAmt4 = dataSeries.Y.GetDouble(pointIndex);
							}
							else
							{
								pointAmt4 = data.Hole;
							}
							// Only positive, non-hole values with a nonzero total become slices;
							// the rest get hole bounds in the else branch.
							if (!data.IsHole(pointAmt4) && pointAmt4 > 0 && total != 0)
							{
								// Each sweep is the value's share of 360, except for the last
								// series, which takes 360 plus start, the rest of the circle. For
								// values 1, 1, 2 the sweeps are 90, 90 and 360 - 180 = 180.
								if (actualSeriesAmt < seriesAmt - 1)
								{
									pointAmt4 = (pointAmt4 * 360) / total;
								}
								else
								{
									pointAmt4 = (360) + start;
								}

								Brush brush = null;
								Pen pen = null;

								// start runs negative and sweeps are passed negated, so slices
								// follow each other counterclockwise from -PieStart.
								double mstart = start - this.PieStart;
								Rectangle prect = inner;
								PointStyle par = data.PointStylesList.FromSeriesPoint(actualSeriesAmt, pointIndex);
								// A point style offset takes the place of the series offset.
								int offset = ((par != null) ? par.Offset : dataSeries.Offset);
								if (offset > 0)
								{
									prect = this.OffsetRectangle(inner, offset, mstart, -pointAmt4);
									// In 3D, slice bounds are set later, after angle conversion,
									// so only the position is adjusted here.
									if (is3dBarOfPie)
									{
										// Scale the vertical offset by the elevation
										float deltaY = inner.Y - prect.Y;
										deltaY = (float)(Math.Sin(chartCore.view3D.Elevation * Math.PI / 180) * deltaY);
										prect.Y = (int)(inner.Y - deltaY);
									}
									else
									{
										// Update center
										pie.SetSliceBounds(actualSeriesAmt, pointIndex,
											prect.X + this.ToPixel(prect.Width), prect.Y + this.ToPixel(prect.Height),
											mstart, -pointAmt4);
									}
								}
								else if (!is3dBarOfPie)
								{
									// No push-out, so set intersecting point still
									pie.SetSliceBounds(actualSeriesAmt, pointIndex,
										inner.X + this.ToPixel(inner.Width), inner.Y + this.ToPixel(inner.Height),
										mstart, -pointAmt4);
								}
								RectangleF cprect = new RectangleF(prect.X, prect.Y, prect.Width, prect.Height);

								DrawDataSeriesEventArgs ev = null;
								if (isDrawEvents)
								{
									// Event arguments exist only when a handler is attached; in 3D
									// the event is raised later, while the tops are drawn.
									ev = new DrawDataSeriesEventArgs(groupIndex, actualSeriesAmt, cprect);
								}

								// A series with any other display setting still uses its angle but
								// gets no brush or pen, leaving a gap.
								if (dataSeries.Display == SeriesDisplayEnum.Show ||
									dataSeries.Display == SeriesDisplayEnum.ExcludeHoles)
								{
									if (!is3dBarOfPie)
									{
										if (isDrawEvents)
										{
											this.GetChart().OnDrawDataSeries(dataSeries, ev);
										}
									}

									// A brush from the event handler replaces the point style or
									// series fill.
									if (ev != null && ev.Brush != null)
									{
										brush = ev.Brush;
									}
									else
									{
										if (par != null)
										{
											brush = par.FillStyle.ToBrush(cprect);
										}
										else
										{
											brush = dataSeries.FillStyle.ToBrush(cprect);
										}
									}
									// When OutlineFollowsFill is true the outline uses ForeColor;
									// otherwise it uses the slice's own brush.
									if (this.OutlineFollowsFill())
									{
										pen = new Pen(this.ForeColor());
									}
									else
									{
										pen = new Pen(brush);
									}
								}

								if (is3dBarOfPie)
								{
									// This adds the object for processing at the end
									list.Add(new PieSegment(actualSeriesAmt, pointIndex, pen, brush, prect, (float)mstart, (float)(-pointAmt4), innerRadius));
								}
								else if (scene != null)
								{
									// Ring slices become sweep effects between the slice rectangle
									// and one shrunk to innerRadius percent, the same arithmetic
									// as SetClippingOutsidePie; effects take the series Color1,
									// not a point style or event brush.
									if (innerRadius > 0)
									{
										float wChange = -prect.Width * 0.005f * (100 - innerRadius);
										float hChange = -prect.Height * 0.005f * (100 - innerRadius);
										RectangleF inner2 = RectangleF.Inflate(prect, wChange, hChange);

										scene.Add(new SweepEffect(dataSeries.FillStyle.Color1, prect, inner2, (float)mstart, (float)(-pointAmt4)));
									}
									else
									{
										scene.Add(new ShapeEffect(dataSeries.FillStyle.Color1, prect, (float)mstart, (float)(-pointAmt4)));
									}
								}
								else
								{
									// Fill and outline run with the center clipped away; once the
									// clip is restored and the temporary region disposed, the
									// inner arc is drawn so the hole gets an edge.
									Region lastClip = null;
									RectangleF inRect = prect;
									if (innerRadius > 0)
									{
										lastClip = this.SetClippingOutsidePie(g, ref inRect, innerRadius);
									}

									if (brush != null)
									{
										g.FillPie(brush, prect, (float)mstart, (float)(-pointAmt4));
									}
									if (pen != null)
									{
										g.DrawPie(pen, prect, (float)mstart, (float)(-pointAmt4));
									}
									if (lastClip != null)
									{
										Region lc = g.Clip;
										g.Clip = lastClip;
										lc.Dispose();
										if (pen != null)
										{
											g.DrawArc(pen, inRect, (float)mstart, (float)(-pointAmt4));
										}
									}
								}

								start -= pointAmt4;

								// In 3D the pen and brush were handed to a PieSegment, so they are
								// not disposed here; in 2D the pen is disposed and an event-owned
								// brush is released through DisposeOwned.
								if (list == null)
								{
									if (pen != null)
										pen.Dispose();
									if ((brush != null) && (ev != null))
										ev.DisposeOwned();
								}
							}
							else
							{
								// Skipped values still get slice bounds, so the cache holds an
								// entry for every series and point.
								pie.SetSliceBounds(actualSeriesAmt, pointIndex, data.Hole, data.Hole, 0, 0);
							}
						}
					}
					actualSeriesAmt++;
				}
				if (list != null)
				{
					// depth is Depth percent of the width scaled by cos(elevation), and height is
					// the cell height times sin(elevation). For a 200 cell at elevation 30 with
					// Depth 20: depth 34.6, height 100, total 134.6, no scaling, vertical offset
					// 32.7.
					float depth = (float)(chartCore.view3D.Depth * inner.Width / 100 * Math.Cos(chartCore.view3D.Elevation * Math.PI / 180));
					float height = (float)(Math.Sin(chartCore.view3D.Elevation * Math.PI / 180) * inner.Height);
					float vpush = height + depth;
					float scale = 1;	// the scale divisor

					// If it's still too big, scale it
					if (vpush > inner.Height)
					{
						scale = inner.Height / vpush;
						depth *= scale;
						vpush *= scale;
					}

					float offset = (inner.Height - vpush) / 2;
					pie.SetRadii(inner.Width * scale / 2, height * scale / 2);
					pie.VerticalOffset = (int)offset;

					ElementList widthList = new ElementList();

					// Each queued slice is moved onto the flattened ellipse, centered horizontally
					// when scaled, and its angles go through ConvertAngle; the converted values
					// replace the slice's own and fill the cache.
					foreach (PieSegment slice in list)
					{
						RectangleF rect2 = new RectangleF(slice.bounds.X, slice.bounds.Y, slice.bounds.Width, height);
						rect2.Y = rect2.Y + offset;
						if (scale != 1)
						{
							rect2.X = rect2.X + (inner.Width * (1 - scale) / 2);
							rect2.Height *= scale;
							rect2.Width *= scale;
						}

						double start1 = pie.ConvertAngle(slice.startAngle * Math.PI / 180, true);
						double start2 = pie.ConvertAngle((slice.startAngle + slice.sweepAngle) * Math.PI / 180, true);

						// Keeps the converted sweep positive: an end before the start wraps by one
						// turn, and a 360 slice is forced to a full turn rather than collapsing to
						// zero.
						if (start2 < start1)
							start2 += 2 * Math.PI;
						if (Math.Abs(slice.sweepAngle) == 360)
							start2 = start1 + 2 * Math.PI;

						float logStart = (float)(start1 * (180) / (Math.PI)), logSize = (float)((start2 - start1) * (180) / (Math.PI));

						pie.SetSliceBounds(slice.seriesIndex, slice.groupIndex, rect2.X + rect2.Width / 2, rect2.Y + rect2.Height / 2, logStart, logSize);
						slice.startAngle = logStart;
						slice.sweepAngle = logSize;
						slice.boundsF = rect2;

						// The sides cloned below take the shaded color; the top gets its original
						// color back through RestoreColor before it is filled.
						if (!slice.originalColor.IsEmpty && scene == null)
						{
							Color pc = chartCore.view3D.ApplyShading(slice.originalColor, ShadeDirection.DiagonalDown);
							slice.SetColor(pc);
							if (!this.OutlineFollowsFill() && slice.borderPen != null)
								slice.borderPen.Color = pc;
						}

						// Clone adds the slice's side pieces at the computed depth; pieces from
						// all slices are sorted together so they paint in sorted order rather than
						// slice order.
						widthList.AddRange(slice.Clone(rect2, logStart, logSize, depth));
					}
					widthList.Sort();

					// In effect mode only solid-brush pieces become effects, with their bounds
					// extended downward by the scaled effect bottom.
					foreach (ChartElement2 item in widthList)
					{
						if (scene != null)
						{
							GraphicsPath path = item.GetPath();
							if (path != null)
							{
								SolidBrush sbrush = item.fillBrush as SolidBrush;
								if (sbrush != null)
								{
									ColoredPathEffect sc = new ColoredPathEffect(sbrush.Color, path);

									RectangleF fscRect = path.GetBounds();
									fscRect.Height += symbolEffects.Scale(symbolEffects.Bottom());
									sc.Bounds = fscRect;
									scene.Add(sc);
								}
							}
						}
						else
						{
							item.Draw(g);
						}
					}
					// After drawing, marked items are dropped and the order reversed before the
					// list is cached for this pie.
					widthList.RemoveMarked();
					widthList.Reverse();

					// put all the pie edges on to the cache
					pie.SetSeriesCache(pointIndex, widthList);

					// Tops are drawn after all sides so they cover them, with the same
					// clip-then-arc steps as in 2D for a hollow center.
					foreach (PieSegment slice in list)
					{
						if (scene != null)
						{
							SolidBrush sbrush = slice.fillBrush as SolidBrush;
							if (sbrush != null)
							{
								if (innerRadius > 0)
								{
									float wChange = -slice.boundsF.Width * 0.005f * (100 - innerRadius);
									float hChange = -slice.boundsF.Height * 0.005f * (100 - innerRadius);
									RectangleF inner2 = RectangleF.Inflate(slice.boundsF, wChange, hChange);

									scene.Add(new SweepEffect(sbrush.Color, slice.boundsF, inner2, slice.startAngle, slice.sweepAngle));
								}
								else
								{
									scene.Add(new ShapeEffect(sbrush.Color, slice.boundsF, slice.startAngle, slice.sweepAngle));
								}
							}
						}
						else
						{
							Region lastClip = null;
							RectangleF inRect = RectangleF.Empty;
							if (slice.fillBrush != null)
							{
								DrawDataSeriesEventArgs ev = null;
								if (isDrawEvents)
								{
									ev = new DrawDataSeriesEventArgs(groupIndex, slice.seriesIndex, slice.boundsF);
									// The handler receives the series at slice.seriesIndex, the
									// position in SeriesList.
									this.GetChart().OnDrawDataSeries(data.SeriesList[slice.seriesIndex], ev);
								}
								if (innerRadius > 0)
								{
									inRect = slice.boundsF;
									lastClip = this.SetClippingOutsidePie(g, ref inRect, innerRadius);
								}
								if (ev != null && ev.Brush != null)
								{
									g.FillPie(ev.Brush, slice.boundsF.X, slice.boundsF.Y, slice.boundsF.Width, slice.boundsF.Height, slice.startAngle, slice.sweepAngle);
								}
								else
								{
									slice.RestoreColor();
									g.FillPie(slice.fillBrush, slice.boundsF.X, slice.boundsF.Y, slice.boundsF.Width, slice.boundsF.Height, slice.startAngle, slice.sweepAngle);
								}
								if (ev != null)
									ev.DisposeOwned();
							}
							if (slice.borderPen != null)
							{
								// The shaded pen color set earlier is put back before the top
								// outline is drawn.
								if (!this.OutlineFollowsFill() && !slice.originalColor.IsEmpty)
									slice.borderPen.Color = slice.originalColor;
								g.DrawPie(slice.borderPen, slice.boundsF, slice.startAngle, slice.sweepAngle);
							}
							if (lastClip != null)
							{
								Region lc = g.Clip;
								g.Clip = lastClip;
								lc.Dispose();
								lastClip = null;
								if (slice.borderPen != null)
								{
									g.DrawArc(slice.borderPen, inRect, slice.startAngle, slice.sweepAngle);
								}
							}
						}
						// Each segment's pen is disposed once its top is handled, in both drawing
						// modes.
						if (slice.borderPen != null)
							slice.borderPen.Dispose();
					}

					// reset
					list.Clear();
				}
			}

			// Effects from all pies are painted in one call, projected in 3D, then disposed.
			if (scene != null)
			{
				if (is3dBarOfPie)
				{
					symbolEffects.DrawVisualEffects(g, scene, symbolEffects.GetPlotBounds(), PaintFlags.Projected);
				}
				else
				{
					symbolEffects.DrawVisualEffects(g, scene);
				}
				scene.Dispose();
			}

			// Restore graphics state
			g.Restore(gs);
		}

		/// <summary>
		/// Pies draw no alarm zones.
		/// </summary>
		public override void RenderAlarmZones(Graphics g, Rectangle plotRect)
		{
		}

		#endregion
	}
}
