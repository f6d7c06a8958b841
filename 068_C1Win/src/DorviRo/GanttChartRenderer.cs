/*
 * Draws each series of a Gantt group as bars. Each point's two values (indexes 1 and 2) give the
 * bar's ends, and its category position gives where the bar sits. The render first resets the
 * group's hit-test cache and picks the second axis from DrawingOrder. It builds a LineHitTester
 * and a point transform from the same four axis values, so hit testing and drawing share one
 * mapping. Per series, points without holes are sorted with GanttPointComparer, turned into
 * clamped pixel rectangles, filled or queued as effects, recorded in pointBounds, and given end
 * symbols. When noFill is set, every shape goes into one EffectCollection that is painted after
 * the last series.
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
	/// A Class representing a 2D Gantt data drawer.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class GanttChartRenderer : SeriesRenderer
	{
		/// <summary>Create a Gantt drawer.</summary>
		/// <param name="chartInfo">The ChartInfo that contains this drawer.</param>
		/// <param name="chartgroup">The ChartGroup that contains this drawer.</param>
		public GanttChartRenderer(ChartLayer chartInfo, ChartGroup chartgroup) 
			: base(chartInfo, chartgroup)
		{
		}

		/// <summary>Gantt bar width.</summary>
		float Width3D
		{
			get
			{
				// Width is taken as a percentage of one category unit: a Gantt Width of 80 gives
				// 0.8, so a bar at x = 1 spans 0.6 to 1.4.
				return group.Gantt.Width / 100.0f;
			}
		}

		/// <summary>
		/// Draw the data corresponding to the ChartGroup.
		/// </summary>
		override public void Render(System.Drawing.Graphics g, Rectangle rect)
		{
			// Cleared before the visibility test, so a hidden chart leaves no stale hit-test data
			// behind.
			group._plotCache = null;
			if (chartCore.Visible)
			{
				// Get datasource.
				ChartData chartdata = this.group.ChartData;

				ChartAxis cax1, cax2;
				// XAxis, YAxis.
				cax1 = GetPlotArea().XAxisInfo; // with XAxis
				// With SeriesGroup ordering the bar values run along the Y axis; with any other
				// ordering they run along the Z axis.
				if (group.DrawingOrder == DrawingOrderEnum.SeriesGroup)
				{
					cax2 = GetPlotArea().YAxisInfo; // with YAxis
				}
				else
				{
					cax2 = GetPlotArea().ZAxisInfo; // with ZAxis
				}

				// The cache is attached to the group before any drawing, so it holds this render's
				// transform and bounds.
				LineHitTester cache = new LineHitTester(chartCore, group);
				cache.pointBounds = new PointBoundsList();
				group._plotCache = cache;

				// Draw series.
				int numsers = chartdata.SeriesList.Count;

				double modelxmin = cax1.ScaleFactor;
				double modelymax = cax2.ScaleFactor;
				double modelxmax = cax1.PixelOffset;
				double modelymin = cax2.PixelOffset;

				// Save current transformer as Main transformer.
				cache.SetAxisTransform(IsHorizontal, 
					modelxmin, modelymax, modelxmax, modelymin);

				// Called with false before the bars and with true at the end, so output from the
				// first pass is painted beneath the bars and output from the second is painted
				// over them.
				chartdata.FunctionsList.DrawData(g, false);

				if (numsers > 0)
				{
					// When labels come from XValues, each bar's position is the point's own X
					// value instead of the series slot number.
					bool userlblx = group.Gantt.AxisLabelsSource
						== AxisLabelsSourceEnum.XValues;

					// Get transformer.
					PointTransform it = BuildTransform(modelxmin, modelymax,
						modelxmax, modelymin);

					// This ForeColor pen is kept for every outline when OutlineFollowsFill is set;
					// otherwise it is replaced per bar. It is disposed once after the loop.
					Pen p = new Pen(ForeColor);
					Brush brush = null;

					double width3d = Width3D;

					// Is 3d?
					bool threeD = chartCore.view3D.Is3D && group.Use3D;
					bool xlog = cax1.Logarithmic;
					bool ylog = cax2.Logarithmic;

					// Both flags stay false in 2D, so series run in list order and points sort by
					// their larger end.
					bool reverse = false;
					bool reverseOrder = false;

					if (threeD)
					{
						// The 3D face list is reused across renders, so it is cleared rather than
						// reallocated.
						if (cache.boundaries3D == null)
							cache.boundaries3D = new ChartElementList();
						else
							cache.boundaries3D.Clear();

						reverseOrder = chartCore.view3D.IsReverseOrder;
						reverse = chartCore.view3D.IsReverse(cax2);
					}

					ChartDataSeries cds = null;

					// Sorter.
					System.Collections.ArrayList al = new ArrayList();
					System.Collections.IComparer ic = new GanttPointComparer(reverse);

					int count = chartdata.SeriesList.Count;
					int seq = 0;
					// count1 counts only non-excluded series, so reversed slot numbers run from
					// count1 - 1 down to 0.
					int count1 = chartdata.SeriesList.CountNonExcluded;

					// A non-null vx selects the effect path at every drawing step below; a null vx
					// means drawing straight to g.
					EffectCollection vx = noFill ? new EffectCollection() : null;

					for (int index = 0; index < count; index++)
					{
						// Example: with 3 non-excluded series and reverseOrder set, the last
						// series is handled first and gets slot x = 2.
						int i = reverseOrder ? count - 1 - index : index;
						double x = reverseOrder ? count1 - 1 - seq : seq;

						cds = chartdata.SeriesList[i];

						bool drawn = false;
						// A Draw handler that returns true replaces the built-in drawing, and the
						// loop moves on without advancing seq or raising PostDraw.
						if (cds.HasDraw)
						{
							drawn = cds.InvokeDraw(new DrawSeriesEventArgs(cds, g));
						}
						if (drawn)
						{
							continue;
						}

						if (cds.Display == SeriesDisplayEnum.Exclude)
						{
							continue;
						}
						// Hidden series draw nothing but still advance seq and raise PostDraw, so
						// later series keep their slots.
						if (cds.Display != SeriesDisplayEnum.Hide)
						{
							// Get the symbol.
							SymbolRenderer chmb = null;
							if (cds.SymbolStyle.Shape != SymbolShapeEnum.None)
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
							// The point list is reused for each series.
							al.Clear();

							int j;
							// Check for hole.
							for (j = 0; j < cds.seriesCalculator.PointCount; j++)
							{
								double[] pt = cds.seriesCalculator.GetPointValues(j);
								// A point is skipped if either end value is a hole; the X value is
								// not tested.
								if (chartdata.IsHole(pt[1])
									|| chartdata.IsHole(pt[2]))
									continue;
								al.Add(new SeriesPointData(j, pt));
							}

							// Later bars paint over earlier ones. Normally points are ordered by
							// their larger end, ascending; with reverse, by their smaller end,
							// descending.
							al.Sort(ic);

							foreach (SeriesPointData objs in al)
							{
								int pointindex = objs.Index;
								double[] pt = objs.Values;
								if (userlblx)
								{
									x = pt[0];
								}
								DoubleBounds r;
								// The rectangle starts at the lower value. Example: x = 1, width
								// 0.8, pt[1] = 5, pt[2] = 2 gives X 0.6, Y 2, width 0.8, height 3.
								if (pt[1] < pt[2])
								{
									r = new DoubleBounds(x - width3d / 2,
										pt[1], width3d, pt[2] - pt[1]);
								}
								else
								{
									r = new DoubleBounds(x - width3d / 2,
										pt[2], width3d, pt[1] - pt[2]);
								}

								int nn = 2;
								int xu = 1;

								PointD[] canverpts = new PointD[nn];
								canverpts[0] = new PointD(r.X, r.Y); // Lower Left
								canverpts[xu] = new PointD(r.X + r.Width, r.Y + r.Height); // Upper Right
								
								// Clamp to the axis ranges.
								canverpts[0].X = ChartPainter.Clamp(canverpts[0].X, cax1.Minimum, cax1.Maximum);
								canverpts[0].Y = ChartPainter.Clamp(canverpts[0].Y, cax2.Minimum, cax2.Maximum);
								canverpts[xu].X = ChartPainter.Clamp(canverpts[xu].X, cax1.Minimum, cax1.Maximum);
								canverpts[xu].Y = ChartPainter.Clamp(canverpts[xu].Y, cax2.Minimum, cax2.Maximum);

								// Log mapping runs only when either axis is logarithmic, and it
								// runs after clamping.
								if (xlog || ylog)
								{
									canverpts = MapPointsToAxes(canverpts, chartdata.Hole, 
										cax1, cax2);
								}

								canverpts = it.Transform(canverpts);
								// Get smaller-bigger.
								double tmp;
								// The transform can put the corners in either order, so they are
								// swapped into min/max order. This keeps the width and height
								// non-negative.
								if (canverpts[0].X > canverpts[xu].X)
								{
									tmp = canverpts[0].X;
									canverpts[0].X = canverpts[xu].X;
									canverpts[xu].X = tmp;
								}
								if (canverpts[0].Y > canverpts[xu].Y)
								{
									tmp = canverpts[0].Y;
									canverpts[0].Y = canverpts[xu].Y;
									canverpts[xu].Y = tmp;
								}
								DoubleBounds rb = new DoubleBounds(canverpts[0].X, canverpts[0].Y,
									canverpts[xu].X - canverpts[0].X, canverpts[xu].Y - canverpts[0].Y);
								RectangleF rcfp = rb.ToRectangleF();

								// Style.
								FillStyle fs = null;
								// A point style for this series and point overrides the series
								// fill.
								PointStyle psi = chartdata.PointStylesList.FindPointStyle(i, pointindex);
								if (psi != null)
								{
									fs = psi.FillStyle;
								}
								else
								{
									fs = cds.FillStyle;
								}

								DrawDataSeriesEventArgs data = new
									DrawDataSeriesEventArgs(groupIndex, i, rcfp);
								// A DrawDataSeries handler can supply the brush; otherwise the
								// fill style builds one sized to this bar.
								GetChart().OnDrawDataSeries(cds, data);
								if (data.Brush != null)
								{
									brush = data.Brush;
								}
								else
								{
									brush = fs.GetBrush(rcfp);
								}

								// Update pen.
								if (!OutlineFollowsFill)
								{
									// The pen from the previous bar (or the initial ForeColor pen)
									// is disposed before a pen is built from the current brush.
									if (p != null)
									{
										p.Dispose();
									}
									p = new Pen(brush);
								}

								// Empty rectangles get no 3D body but are still recorded in
								// pointBounds.
								if (threeD && rcfp.Width > 0 && rcfp.Height > 0)
								{
									PolygonElement[] faces;
									if (vx != null)
									{
										// In effect mode the 3D faces are computed without a pen
										// or brush, and each face is queued as a filled path in
										// the series color.
										faces = chartCore.view3D.DrawBar3D(g, null, null, rcfp, true, 1f);
										for (int k = 0; k < faces.Length; k++)
										{
											GraphicsPath fp = new GraphicsPath();
											fp.AddPolygon(faces[k].points);
											vx.Add(new ColoredPathEffect(fs.AlphaColor1, fp));
										}
									}
									else
									{
										SolidBrush sb = new SolidBrush(fs.AlphaColor1);
										int level = chartCore.plot3DCount;
										int groups = chartCore.view3D.Num3DGroups;
										// Groups are shifted by depth. Example: 3 groups with
										// plot3DCount 0 give shift 2, so the bar moves by 2 ×
										// DeltaXG and 2 × DeltaYG. Only this direct-draw branch
										// shifts.
										int shift = groups - level - 1;
										rcfp.Offset(shift * chartCore.view3D.DeltaXG, shift * chartCore.view3D.DeltaYG);
										faces = chartCore.view3D.DrawBar3D(g, p, sb, rcfp, true, 1f);
										sb.Dispose();
									}
									// The faces are tagged with the series and point index so 3D
									// hits map back to the data. A second face is tagged only when
									// exactly two are returned.
									faces[0].anchorX = i;
									faces[0].anchorY = pointindex;
									if (faces.Length == 2)
									{
										faces[1].anchorX = i;
										faces[1].anchorY = pointindex;
									}
									cache.boundaries3D.AddElements(faces);
								}

								// The flat front rectangle is filled and outlined in 3D mode as
								// well as in 2D.
								if (vx != null)
								{
									GraphicsPath gp2 = new GraphicsPath();
									gp2.AddRectangle(rcfp);
									vx.Add(new ColoredPathEffect(fs.AlphaColor1, gp2));
								}
								else
								{
									if (brush != null)
									{
										g.FillRectangle(brush, rcfp);
									}
									g.DrawRectangle(p, rcfp.X, rcfp.Y,
										rcfp.Width, rcfp.Height);
								}
							
								// The rounded pixel rectangle is what PointBoundsList.GetBounds
								// later returns for this series and point.
								cache.pointBounds.Add(new SeriesPointBounds(i, 
									pointindex, Rectangle.Round(rcfp)));

								// Clean state.
								data.DisposeOwned();

								// Draw symbol.
								if (group.Gantt.ShowSymbols
									&& (chmb != null || psi != null))
								{
									// Symbols use the unclamped values. The symbol at each end is
									// drawn only when X and that end's value both lie within their
									// axis ranges.
									if (x >= cax1.Minimum && x <= cax1.Maximum)
									{
										if (pt[1] >= cax2.Minimum && pt[1] <= cax2.Maximum)
										{
											// Draw symbol 1.
											PointD left2D = new PointD(x, pt[1]);
											if (xlog || ylog)
											{
												left2D = MapPointToAxes(left2D, chartdata.Hole,
													cax1, cax2);
											}
											PointF left = it.Transform(left2D);
											if (vx != null)
											{
												// Symbol order of precedence: the effect collection,
												// then the point style, then the series symbol.
												DrawSymbol(vx, chmb, psi, left);
											}
											else if (psi != null)
											{
												psi.Draw(g, left);
											}
											else
											{
												chmb.Draw(g, left);
											}
										}
										if (pt[2] >= cax2.Minimum && pt[2] <= cax2.Maximum)
										{
											// Draw symbol 2.
											PointD right2D = new PointD(x, pt[2]);
											if (xlog || ylog)
											{
												right2D = MapPointToAxes(right2D,
													chartdata.Hole,
													cax1, cax2);
											}
											PointF right = it.Transform(right2D);
											if (vx != null)
											{
												DrawSymbol(vx, chmb, psi, right);
											}
											else if (psi != null)
											{
												psi.Draw(g, right);
											}
											else
											{
												chmb.Draw(g, right);
											}
										}
									}
								}
							}
							if (chmb != null)
							{
								// The symbol renderer is created and released once per series.
								chmb.ReleaseResources();
							}
						}
						seq++;
						if (cds.HasPostDraw)
						{
							cds.InvokePostDraw(new DrawSeriesEventArgs(cds, g));
						}
					}

					if (threeD)
					{
						// Reversed after all series, so the faces drawn last come first in the
						// list.
						cache.boundaries3D.Reverse();
					}

					p.Dispose();

					it.Dispose();

					if (vx != null)
					{
						if (threeD)
						{
							// In 3D the queued effects are painted with the view transform and the
							// ThreeD flag.
							symbolEffects.PaintVisualEffect(g, vx, symbolEffects.GetViewTransform(), PaintFlags.ThreeD);
						}
						else
						{
							symbolEffects.PaintVisualEffect(g, vx);
						}
						vx.Dispose();
					}
				}
				else
				{
					// With no series, the cache still receives the axis transform.
					cache.SetAxisTransform(IsHorizontal, 
						cax1.ScaleFactor, cax2.ScaleFactor, 
						cax1.PixelOffset, cax2.PixelOffset);
				}

				chartdata.FunctionsList.DrawData(g, true);
			}
		}

		/// <summary>A point index with its values.</summary>
		private class SeriesPointData
		{
			/// <summary>
			/// Pairs a point's original index with its values, so sorting doesn't lose the index
			/// used for styles and bounds.
			/// </summary>
			public int Index = -1;
			public double[] Values = null;

			public SeriesPointData(int index, double[] values)
			{
				Index = index;
				Values = values;
			}
		}

		/// <summary>Orders Gantt points by their bar ends.</summary>
		private class GanttPointComparer : System.Collections.IComparer
		{
			private int direction = 1;

			public GanttPointComparer(bool reverse)
			{
				direction = reverse ? -1 : 1;
			}

			/// <summary>
			/// Non-SeriesPointData items, or value arrays shorter than 3, compare equal. Example: a
			/// = (_, 2, 7) and b = (_, 4, 5) compare by their maxima 7 vs 5 and return 1. With
			/// reverse, their minima 2 vs 4 give -direction = 1, so the smaller minimum sorts
			/// later.
			/// </summary>
			int System.Collections.IComparer.Compare(object x, object y)
			{
				if (!(x is SeriesPointData) || !(y is SeriesPointData))
				{
					return 0;
				}
				SeriesPointData px = (SeriesPointData)x;
				SeriesPointData py = (SeriesPointData)y;
				double[] vx = px.Values;
				double[] vy = py.Values;
				if (vx.Length < 3 || vy.Length < 3)
				{
					return 0;
				}
				double ex, ey;
				if (direction == 1)
				{
					ex = Math.Max(vx[1], vx[2]);
					ey = Math.Max(vy[1], vy[2]);
				}
				else
				{
					ex = Math.Min(vx[1], vx[2]);
					ey = Math.Min(vy[1], vy[2]);
				}
				if (ex < ey)
				{
					return -direction;
				}
				if (ex > ey)
				{
					return direction;
				}
				return 0;
			}
		}
	}
}
