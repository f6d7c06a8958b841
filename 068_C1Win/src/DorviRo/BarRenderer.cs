/*
 * Draws one group of bar series as flat rectangles, cones or pyramids, or, when the 3D view is on,
 * as boxes, cylinders or cones. PieSliceIndex sorts the data into groups of entries that share a
 * category position. Each entry becomes a bar rectangle in data units, is clamped to the axes,
 * mapped to pixels and drawn. Its shape and pixel bounds are recorded in a BarHitTester, which is
 * stored as the group's plot cache. When noFill is set, fills are gathered into an
 * EffectCollection and painted together at the end instead of directly. Functions and trends are
 * drawn once before the bars and once after them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[ TypeConverter(typeof(dorviRoTypeConverter)) ]
	internal partial class BarRenderer : SeriesRenderer
	{
		public BarRenderer(ChartLayer plot, ChartGroup rootChartGroup) : base(plot, rootChartGroup)
		{
		}
		/// <summary>
		/// ClusterOverlap is a percentage turned into a fraction, so 20 becomes 0.2, the share of
		/// each bar's width that overlaps its neighbour in a cluster.
		/// </summary>
		private float overlap
		{
			get { return group.Bar.ClusterOverlap / 100f; }
		}

		/// <summary>
		/// ClusterWidth is a percentage turned into a fraction, so 80 becomes 0.8 of the smallest
		/// gap between category positions.
		/// </summary>
		private float width
		{
			get { return group.Bar.ClusterWidth / 100f; }
		}

		public override void Render(Graphics graphics, Rectangle chartArea)
		{
			// reset the plot cache
			group._plotCache = null;

			bool stacked = group.Stacked;
			bool stacked100 = stacked && group.Is100Percent;

			if (chartCore.Visible)
			{
				GraphicsState state = graphics.Save();
				// The clip is grown by one pixel on each side so outlines of bars clamped to the
				// plot edge are not cut off.
				Rectangle clipRect = chartCore._rect;
				clipRect.Inflate(1, 1);
				graphics.SetClip(clipRect);

				ChartData data = group.ChartData;

				// A group with a non-zero DrawingOrder is plotted against the Y axis that
				// GetAxisYByDrawingOrder returns.
				ChartAxis axisX = this.GetPlotArea().GetAxisX();
				ChartAxis axisY;
				if(group.DrawingOrder == 0)
					axisY = this.GetPlotArea().GetAxisY();
				else axisY = this.GetPlotArea().GetAxisYByDrawingOrder();

				// A new hit tester replaces the cache on every render, so hit testing always
				// reflects the last drawn layout.
				BarHitTester itemCache = new BarHitTester(chartCore, group);
				group._plotCache = itemCache;

				int nSeries = data.SeriesList.Count;
				double minX = axisX.ScaleFactor;
				double minY = axisY.ScaleFactor;
				double maxX = axisX.PixelOffset;
				double maxY = axisY.PixelOffset;

				itemCache.SetAxisTransform(this.IsHorizontal, minX, minY, maxX, maxY);
				data.FunctionsList.Draw(graphics, false);
                
				bool multiRow = group.Bar.MultiRow;

				if (nSeries > 0)
				{
					data.TrendsList.Draw(graphics, group, false);
					PointTransform tf = this.BuildTransform(minX, minY, maxX, maxY);

					// pens & brushes
					Pen pen = new Pen(this.ForeColor);
					Brush brush = null;

					// 3d
					bool draw3D = chartCore.view3D.Is3D && group.Use3D;
					// Multi-row layout, one depth row per series, is only used for 3D charts that
					// are not stacked.
					multiRow = multiRow && draw3D && !stacked;

					// clustering
					PieSliceIndex clustering = new PieSliceIndex(data);

					// For stacked groups the entry values are used below as running totals, so the
					// group offsets are computed before any bar is positioned.
					if (stacked)
					{
						clustering.ComputeGroupOffsets();
					}
					itemCache.clusters = clustering;

					int groupsCount = clustering.GroupCount;
					double size = clustering.MinimumGap;
					// With a minimum gap of 1 and a width of 0.8, each cluster may span 0.8 data
					// units.
					double barSize = size * this.width;
					double bsize = barSize;
					
					float ovrlap = 0;
					if (!draw3D) 
						ovrlap = this.overlap;

					int rows = clustering.SliceCount;
					// Side-by-side bars share the cluster span. With 3 rows and an overlap of 0.2,
					// bsize = 0.8 / (3 × 0.8 + 0.2) ≈ 0.308, and three such bars with overlap fill
					// the full 0.8 again.
					if (rows > 1 && !stacked && !multiRow)
						bsize /= (rows * (1 - ovrlap) + ovrlap);

					bool logX = axisX.Logarithmic;
					bool logY = axisY.Logarithmic;
					bool reverseOrder = false;
					bool reverseOrderBC = false;
					bool cone = group.Bar.Appearance == BarAppearanceEnum.Cone || group.Bar.Appearance == BarAppearanceEnum.Pyramid;

					// Element lists are kept only for 3D and cone shapes, because those hit areas
					// are polygons rather than plain rectangles.
					if (draw3D || cone)
					{
						if (itemCache.elements == null)
							itemCache.elements = new ChartElementList();
						else itemCache.elements.Clear();
					}
					if (draw3D)
					{
						reverseOrder = chartCore.view3D.IsReverseOrder;
						reverseOrderBC = chartCore.view3D.IsReverseOrderBC(axisY);
					}
					
					int j;
				
					// process all series
					bool[] customDrawFlag = new bool[nSeries];
					// A series whose Draw handler returns true is painted by the user. The
					// renderer skips it and its post-draw, but it still keeps its slot in the
					// cluster.
					for(j = 0; j < nSeries; j++)
					{
						if(data[j].HasDraw)
							customDrawFlag[j] = data[j].InvokeDraw(new DrawSeriesEventArgs(data[j], graphics));
						else customDrawFlag[j] = false;
					}
					// the user paints the series in the OnDrawDataSeries event
					bool flagDrawDataSeries = this.GetChart().HasDrawDataSeries;

					EffectCollection vm = null;
					if (noFill)
						vm = new EffectCollection();

					// Pixel positions of the stack top and the axis minimum along the value axis,
					// passed to the cone drawing calls. They stay 0 unless the group is stacked.
					float bcOrigX = 0;
					float bcOrigY = 0;

					int gr;
					for(int i = 0; i < groupsCount; i++)
					{
						// In a reversed 3D view the groups are walked from last to first.
						if(reverseOrder)
							gr = groupsCount - 1 - i;
						else gr = i;
						PieSliceIndex.SliceGroup g = clustering.GetGroupAt(gr);
						PieSliceIndex.SliceEntry[] cls = g.ToArray();
						bool flg = true;
						ChartDataSeries series = null;

						// Counts the visible entries. An ExcludeHoles series with a hole gets no
						// slot at all, so cdsc drops. Hidden series and other holes keep a slot
						// but are counted in ie as empty.
						int cdsc = cls.Length;
						int ie = 0;
						int k = 0;
						for(k = 0; k < cdsc; k++)
						{
							series = data.SeriesList[cls[k].Index];
							flg = series.Display != SeriesDisplayEnum.Hide;
							if (flg && data.IsHole(cls[k].Value))
							{
								if (series.Display == SeriesDisplayEnum.ExcludeHoles)
								{
									cdsc--;
								}
								else ie++;
							}
							if (!flg)
								ie++;
						}

						// A group where no entry has a slot, or where every slot is empty, draws
						// nothing.
						if (cdsc < 1 || cdsc == ie)
							continue;
						double barGapSize;
						// The cluster is centred on the group position. With bsize 0.308 and 2
						// slots, the span is 0.308 × (2 × 0.8 + 0.2) ≈ 0.554, so bars start about
						// 0.277 left of g.Value.
						if (stacked || multiRow) 
							barGapSize = bsize;
						else barGapSize = bsize * (cdsc * (1 - ovrlap) + ovrlap);

						DoubleBounds cbar;
						// In reverse order the first bar drawn is the rightmost one, and each next
						// bar steps left.
						if(reverseOrder && !stacked && !multiRow)
							cbar = new DoubleBounds(g.Value + barGapSize / 2 - bsize, 0, bsize, cls[cls.Length - 1].Value);
						else cbar = new DoubleBounds(g.Value - barGapSize / 2, 0, bsize, cls[0].Value);

						int j2;
						for(j = 0; j < cls.Length; j++)
						{
							// Stacked groups in a reversed back-to-front view draw their segments
							// from the top of the stack down.
							if(reverseOrder && !stacked && !multiRow)
								j2 = cls.Length - 1 - j;
							else if (stacked && reverseOrderBC)
								j2 = cls.Length - 1 - j;
							else j2 = j;

							series = data.SeriesList[cls[j2].Index];

							flg = series.Display != SeriesDisplayEnum.Hide;
							if (flg)
								flg = !customDrawFlag[cls[j2].Index];

							if(flg)	
							{
								// Repeated entries are not drawn in side-by-side mode. An
								// ExcludeHoles hole skips the step below as well, so the next bar
								// does not advance into an unallocated slot.
								if (data.IsHole(cls[j2].Value) || cls[j2].IsRepeat && !stacked)
								{	
									if (series.Display == SeriesDisplayEnum.ExcludeHoles)
									{
										continue;
									}
									flg = false;
								}
							}

							// Each segment spans from the previous running total to its own.
							// Values 3, 7 and 12 give segments 0–3, 3–7 and 7–12.
							if(stacked)
							{
								if(stacked100)
								{
									double val = cls[cls.Length - 1].Value;
									// For 100% stacks every total is divided by the last one. With
									// 3, 7 and 12 this gives 0–0.25, 0.25–0.583 and 0.583–1. A
									// zero total leaves nothing to scale, so the bar is skipped.
									if (val == 0)
									{
										flg = false; // omit from processing
									}
									else
									{
										cbar.Height = cls[j2].Value / val;
										// When segments are drawn top-down, the first segment's
										// base must be reset to 0, because Y still holds the
										// previous segment's base.
										if(reverseOrderBC && j2 == 0)
											cbar.Y = 0;
										else if(j2 > 0)
										{
											cbar.Height = cbar.Height - cls[j2 - 1].Value / val;
											cbar.Y = cls[j2 - 1].Value / val;
										}
									}
								}
								else
								{
									cbar.Height = cls[j2].Value;
									if (reverseOrderBC && j2 == 0)
										cbar.Y = 0;
									else if(j2 > 0)
									{
										cbar.Height = cbar.Height - cls[j2 - 1].Value;
										cbar.Y = cls[j2 - 1].Value;
									}
								}
							}
							else if (j > 0)
							{
								// Each later bar moves by one width minus its overlap. This
								// happens even when the previous entry was hidden, so hidden
								// series leave a gap.
								if(!multiRow)
								{
									if(reverseOrder)
										cbar.X = cbar.X - cbar.Width * (1 - ovrlap);
									else cbar.X = cbar.X + cbar.Width * (1 - ovrlap);
								}
								cbar.Height = cls[j2].Value;
							}

							if(flg)
							{
								// draw bar
								PointD[] rect = new PointD[2];
								// Corners are clamped to the axis range so bars beyond the visible
								// scale are cut at the axis limits.
								rect[0] = new PointD(cbar.X, cbar.Y);
								rect[1] = new PointD(cbar.X + cbar.Width, cbar.Y + cbar.Height);
								
								// normalize the points
								rect[0].X = ChartPainter.Clamp(rect[0].X, axisX.Minimum, axisX.Maximum);
								rect[0].Y = ChartPainter.Clamp(rect[0].Y, axisY.Minimum, axisY.Maximum);
								rect[1].X = ChartPainter.Clamp(rect[1].X, axisX.Minimum, axisX.Maximum);
								rect[1].Y = ChartPainter.Clamp(rect[1].Y, axisY.Minimum, axisY.Maximum);

								// On logarithmic axes the corners are remapped onto the axes
								// before the pixel transform.
								if (logX || logY)
									rect = this.MapPointsToAxes(rect, data.Hole, axisX, axisY);

								// get pixel
								rect = tf.GetPixel(rect);

								// ordering
								double t = 0;
								// Reversed axes or negative values can invert the corners, so they
								// are swapped to give a rectangle with a non-negative width and
								// height.
								if (rect[0].X > rect[1].X)
								{
									t = rect[0].X;
									rect[0].X = rect[1].X;
									rect[1].X = t;
								}
								if (rect[0].Y > rect[1].Y)
								{
									t = rect[0].Y;
									rect[0].Y = rect[1].Y;
									rect[1].Y = t;
								}

								RectangleF rectangle = new DoubleBounds(rect[0].X, rect[0].Y, rect[1].X - rect[0].X, rect[1].Y - rect[0].Y).ToRectangleF();
								cls[j2].Bounds = rectangle;

								// select brush
								FillStyle fillStyle = series.FillStyle;
								DrawDataSeriesEventArgs e = null;
								// The brush comes from the DrawDataSeries handler if it supplies
								// one. Otherwise a point style for this point overrides the series
								// fill.
								if (flagDrawDataSeries)
								{
									e = new DrawDataSeriesEventArgs(this.groupIndex, cls[j2].Index, rectangle);
									this.GetChart().OnDrawDataSeries(series, e);
									if (e.Brush != null)
									{
										brush = e.Brush;
									}
									else
									{
										PointStyle pointStyle = data.PointStylesList.GetStyle(cls[j2].Index, cls[j2].SeriesIndex);
										if (pointStyle != null)
											fillStyle = pointStyle.FillStyle;
										brush = fillStyle.GetBrush(rectangle);
									}
								}
								else
								{
									PointStyle pointStyle = data.PointStylesList.GetStyle(cls[j2].Index, cls[j2].SeriesIndex);
									if (pointStyle != null)
										fillStyle = pointStyle.FillStyle;
									brush = fillStyle.GetBrush(rectangle);
								}

								// When OutlineFollowsFill is false, the outline pen takes the
								// fill's first color.
								if (! this.OutlineFollowsFill) 
								{
									pen.Color = fillStyle.Color1;
								}

								// Stacked cones share one apex at the stack total, or at the axis
								// maximum for 100% stacks. Their base lies at the axis minimum,
								// measured in X pixels for horizontal charts and Y pixels
								// otherwise.
								if(cone)
								{
									if(stacked)
									{
										PointD org = new PointD(0,
											stacked100 ? axisY.Maximum : cls[cls.Length - 1].Value);
										PointF porg = tf.GetPixel(org);

										PointD limit = new PointD(0, axisY.Minimum);
										PointF plimit = tf.GetPixel(limit);
										
										if (this.IsHorizontal)
										{
											bcOrigX = porg.X;
											bcOrigY = plimit.X;
										}
										else
										{
											bcOrigX = porg.Y;
											bcOrigY = plimit.Y;
										}
									}
								}

								// Bars with no pixel area get no 3D shape.
								if(draw3D && rectangle.Width > 0 && rectangle.Height > 0)
								{
									// adapt rectangles (matters for multirows)
									int gNo = chartCore.plot3DCount; 
									int g3DNum = chartCore.view3D.Num3DGroups; 
									float g3DGap = g3DNum - gNo - 1;
									// In multi-row mode each series takes its own depth row,
									// shifted by its position in the cluster plus a centring
									// margin. With width 0.8 and 2 visible series, bargs is 0.4
									// and the margin is 0.5 × 0.2 × 0.4 = 0.04.
									float bargs = multiRow ? this.width / (cdsc - ie) : 1f;
									if (multiRow)
									{
										if (chartCore.view3D.IsReverseOrder)
											g3DGap = gNo + (cls.Length - 1f - j) / (cdsc - ie) + 0.5f * (1 - this.width) * bargs;
										else g3DGap = g3DGap + (cls.Length - 1f - j) / (cdsc - ie) + 0.5f * (1 - this.width) * bargs;
									}
									// The group's bars are pushed back in depth by the number of
									// 3D groups after it, scaled by the view's per-group X and Y
									// deltas.
									rectangle.Offset(g3DGap * chartCore.view3D.DeltaXG, g3DGap * chartCore.view3D.DeltaYG);
									//
									PolygonElement[] cuboid = null;
									// In noFill mode the 3D shapes are only computed (no pen or
									// brush), and their outlines become colored path effects.
									if (vm != null)
									{
										if (group.Bar.Appearance == BarAppearanceEnum.Cylinder)
										{
											cuboid = chartCore.view3D.DrawCylinder(graphics, null, null, rectangle, bargs);

											GraphicsPath gpath = cuboid[0].GetPath();
											vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, gpath));
											gpath = cuboid[1].GetPath();
											vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, gpath));
										}
										else if (cone)
										{
											cuboid = chartCore.view3D.DrawCone(graphics, null, null, rectangle, bargs, bcOrigX, bcOrigY, group.Bar.Appearance == BarAppearanceEnum.Pyramid, axisY.IsReversed);
											
											if (cuboid != null)
											{
												foreach (PolygonElement body in cuboid)
												{
													GraphicsPath gpath = body.GetPath();
													vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, gpath));
												}
											}
										}
										else
										{
											cuboid = chartCore.view3D.DrawBox(graphics, null, null, rectangle, true, bargs);
											
											for (int ib = 0; ib < cuboid.Length; ib++)
											{
												GraphicsPath gpath = new GraphicsPath();
												gpath.AddPolygon(cuboid[ib].points);
												vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, gpath));
											}
										}
									}
									else
									{
										// Cylinders and cones are drawn directly, and their cached
										// paths are released while their elements stay in the hit
										// list.
										if (group.Bar.Appearance == BarAppearanceEnum.Cylinder)
										{
											cuboid = chartCore.view3D.DrawCylinder(graphics, pen, brush, rectangle, bargs);
											if (cuboid != null)
											{
												foreach(PathElement cb in cuboid)
													cb.ReleasePath();
											}
										}
										else if (cone)
										{
											cuboid = chartCore.view3D.DrawCone(graphics, pen, brush, rectangle, bargs, bcOrigX, bcOrigY, group.Bar.Appearance == BarAppearanceEnum.Pyramid, axisY.IsReversed);
											
											if (cuboid != null)
											{
												foreach(PathElement cp in cuboid)
													cp.ReleasePath();
											}
										}
										else
										{
											SolidBrush solidBrush = new SolidBrush(fillStyle.AlphaColor1);
											cuboid = chartCore.view3D.DrawBox(graphics, pen, solidBrush, rectangle, true, bargs);
											solidBrush.Dispose();
										}
									}
									// Each 3D face records its point index and series index for
									// hit testing. Multi-row faces also get a sort key that orders
									// them by depth.
									if (cuboid != null)
									{
										for (int ib = 0; ib < cuboid.Length; ib++)
										{
											cuboid[ib].anchorX = cls[j2].Index;
											cuboid[ib].anchorY = cls[j2].SeriesIndex;
											if(multiRow) 
												cuboid[ib].SortKey = -(cuboid[ib].anchorX * groupsCount + cuboid[ib].anchorY * (reverseOrder ? -1 : 1));
										}
										itemCache.elements.AddElements(cuboid);
										if(multiRow && group.Bar.Appearance == BarAppearanceEnum.Rectangle)
										{
											// lets draw an invisible rectangle for better hit detection
											int seri = cls[j2].Index;
											int itmi = cls[j2].SeriesIndex;
											PointF[] rctPnts = new PointF[5];
											rctPnts[0] = new PointF(rectangle.X, rectangle.Y);
											rctPnts[1] = new PointF(rectangle.Right, rectangle.Y);
											rctPnts[2] = new PointF(rectangle.Right, rectangle.Bottom);
											rctPnts[3] = new PointF(rectangle.Left, rectangle.Bottom);
											rctPnts[4] = new PointF(rectangle.X, rectangle.Y);

											PolygonElement body = new PolygonElement(seri, itmi, rctPnts);

											body.SortKey = -(cuboid[1].anchorX * groupsCount + cuboid[1].anchorY * (reverseOrder ? -1 : 1));
											itemCache.elements.Add(body);
										}
									}
									cls[j2].Bounds = rectangle;
								}

								// 2D cones return a polygon that is added to the hit list like the
								// 3D faces.
								PolygonElement cloneInstance = null;
								if (vm != null)
								{
									if (draw3D)
									{
										if (group.Bar.Appearance == BarAppearanceEnum.Rectangle)
										{
											GraphicsPath gpath = new GraphicsPath();
											gpath.AddRectangle(rectangle);
											vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, gpath));
										}
									}
									else if (cone)
									{
										cloneInstance = this.DrawCone(graphics, rectangle, null, null, stacked, axisY.IsReversed, bcOrigX, bcOrigY);
										vm.Add(new ColoredPathEffect(fillStyle.AlphaColor1, cloneInstance.GetPath()));
									}
									else
									{
										vm.Add(new FillEffect(fillStyle.AlphaColor1, rectangle));
									}
								}
								else if (!draw3D || group.Bar.Appearance == BarAppearanceEnum.Rectangle)
								{
									// For 3D rectangles the front face is filled here again with
									// the selected brush, over the solid-colored box drawn above.
									if (cone)
									{
										cloneInstance = DrawCone(graphics, rectangle, pen, brush, stacked, axisY.IsReversed, bcOrigX, bcOrigY);
									}
									else
									{
										if(brush != null)
											graphics.FillRectangle(brush, rectangle);
										graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
									}
								}
								if (cloneInstance != null)
								{
									cloneInstance.anchorX = cls[j2].Index;
									cloneInstance.anchorY = cls[j2].SeriesIndex;
									itemCache.elements.Add(cloneInstance);
								}

								if(e != null)
									e.DisposeOwned();
							}
						}
					}

					// Multi-row elements are sorted by their depth keys. Otherwise the list is
					// reversed, making it the opposite of drawing order.
					if (draw3D) 
					{
						if (multiRow)
							itemCache.elements.Sort();
						else itemCache.elements.Reverse();
					}

					pen.Dispose();
					tf.Dispose();

					// Effects collected in noFill mode are painted in one pass, with depth
					// layering in 3D.
					if (vm != null)
					{
						if (draw3D)
						{
							symbolEffects.Paint(graphics, vm, symbolEffects.GetDepthSettings(), PaintFlags.ZLayering);
						}
						else
						{
							symbolEffects.Paint(graphics, vm);
						}

						vm.Dispose();
					}

					// process the post-draw for each series
					for(j = 0; j < nSeries; j++)
					{
						// Post-draw runs only for series that the renderer painted itself.
						if(data[j].HasPostDraw && ! customDrawFlag[j])
							data[j].InvokePostDraw(new PostDrawSeriesEventArgs(data[j], graphics));
					}
				}
				else itemCache.SetAxisTransform(this.IsHorizontal, minX, minY, maxX, maxY);

				data.TrendsList.Draw(graphics, group, true);
				data.FunctionsList.Draw(graphics, true);

				// restore graphics state				
				graphics.Restore(state);
			}
		}
	}
}
