/*
 * Draws one pie per point index in a grid, or a single set of nested rings when the group is
 * stacked. Series values at the same point share that pie's 360 degrees. pieLayout picks the grid
 * and the pie size before anything is drawn. Slices are then drawn straight to the Graphics in 2D,
 * collected into a shadow-effect collection painted once at the end, or, in 3D, turned into
 * depth-sorted polygons plus top faces. A pieCache stored on m_group._plotCache records centers,
 * radii and slice angles per series and point for later point lookup.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// 饼型图
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class PiePlot : c1DataDraw
	{
		/// <summary>
		/// Margin passed to ApplyMargins to shrink the plot rectangle before layout and clipping.
		/// </summary>
		const int m_rectMargin = 5;
		/// <summary>
		/// PiePlot 构造函数
		/// </summary>
		/// <param name="plotarea">包含 PiePlot 的ChartPlot</param>
		/// <param name="group">包含PiePlot的ChartGroup</param>
		public PiePlot(ChartPlot plotarea, ChartGroup group) : base(plotarea, group) { }

		/// <summary>
		/// Group-wide pie settings, read fresh on each access; _start is subtracted from every
		/// accumulated slice angle.
		/// </summary>
		private int _start { get { return m_group.Pie.Start; } }
		private int _otherOffset { get { return m_group.Pie.OtherOffset; } }
		private int _innerRadius { get { return m_group.Pie.InnerRadius; } }
		// Compute the best layout for multiple (small) pie.
		// Information returns: rectangle (space) for Value Labels, Number of rows, Number of columns, Gap(space) between pie.
		private int pieLayout(Graphics g, int nPies, Rectangle r, int labPadding,
			out Rectangle labRect, out int nRows, out int nCols, out Size gap) {
			labRect = Rectangle.Empty;
			gap = Size.Empty;
			// Default values that no layout
			nCols = nPies;
			nRows = 1;
			// A zero return tells DrawData there is nothing to draw, so it restores the Graphics
			// state and leaves.
			if (nPies < 1) return 0;
			if (r.Height <= 0 || r.Width <= 0) return 0;
			bool isVertical = _chartarea.AxisX.isVertical;
			bool stacked = m_group._isStacked;
			int size = 0;
			// Tries every column count from 1 to nPies and keeps the one that gives the largest
			// square pie side.
			for (int i = 1; i <= nPies; i++) {
				// Ceiling division: with 5 pies and i = 2 columns, (5 + 2 - 1) / 2 = 3 rows.
				int nr = intDiv(nPies + i - 1, i);	// Serie per col
				int w = intDiv(r.Width, i);
				int h = intDiv(r.Height, nr);
				// A stacked group draws a single pie, so no per-pie value labels are measured.
				Size rect = stacked ? Size.Empty : getPieValueLabelMaxRect(g, new Size(w, h));
				if (!rect.IsEmpty) {
					// A vertical X axis places labels beside each pie, which costs width;
					// otherwise labels sit above or below and cost height.
					if (isVertical) w -= rect.Width + labPadding;
					else h -= rect.Height + labPadding;
				}
				// Pies are square, so the usable side is the smaller of the cell width and height.
				if (h < w) w = h;
				// The strict comparison keeps the smaller column count when two layouts give the
				// same size.
				if (w > size) {
					size = w;
					nCols = i;
					nRows = nr;
					labRect.Size = rect;
				}
			}
			// Compute the gap intervals
			Size p = new Size(intDiv(r.Width, nCols), intDiv(r.Height, nRows));
			// Recomputes the side from the chosen grid before labels, then turns whatever the pies
			// leave over into gap space.
			size = p.Width < p.Height ? p.Width : p.Height;
			gap = r.Size;
			gap.Width -= nCols * size;
			gap.Height -= nRows * size;
			if (!labRect.Size.IsEmpty) {
				if (isVertical) {
					gap.Width -= nCols * (labRect.Width + labPadding);
					// When labels do not fit, the per-column shortfall (negative n) shrinks the
					// pie; e.g. gap.Width = -30 with 3 columns gives n = -10, so size drops by 10
					// and the height gap grows by 10 per row.
					if (gap.Width < 0) {
						int n = gap.Width / nCols;
						size += n;
						gap.Height -= n * nRows;
						gap.Width = 0;
					}
				} else {
					gap.Height -= nRows * (labRect.Height + labPadding);
					if (gap.Height < 0) {
						int n = gap.Height / nRows;
						size += n;
						gap.Width -= n * nCols;
						gap.Height = 0;
					}
				}
				// Adjust the label rect.
				switch (_chartarea.AxisX.Compass) {
					case CompassEnum.North:
						labRect.Y = -labRect.Height - labPadding / 2;
						break;
					case CompassEnum.South:
						labRect.Y = size + labPadding / 2;
						break;
					case CompassEnum.East:
						labRect.X = size + labPadding / 2;
						break;
					case CompassEnum.West:
						labRect.X = -labRect.Width - labPadding / 2;
						break;
				}
			}
			// Splits the leftover into nCols + 1 equal gaps, before, between and after pies; 40
			// spare pixels over 3 columns gives 10 each.
			gap.Width /= nCols + 1;
			gap.Height /= nRows + 1;
			return size;
		}
		// Return the maximun value label size
		Size getPieValueLabelMaxRect(Graphics g, Size maxSize) {
			// Measures every non-empty value label with the axis style and keeps the largest width
			// and the largest height separately, so they may come from different labels. Returns
			// empty when the axis is hidden, not annotated by value labels, has none, or measuring
			// throws.
			Size rect = Size.Empty;
			ChartAxis axis = _chartarea.AxisX;
			if (axis.Visible && axis.AnnoMethod == AnnotationMethodEnum.ValueLabels && axis.ValueLabels.Count > 0) {
				Graphics gp = null;
				try {
					// A Graphics is created from the chart only when the caller passed none, and
					// only that one is disposed; the caller's Graphics is never disposed here.
					gp = g == null ? _chart.CreateGraphics() : g;
					foreach (ValueLabel lab in axis.ValueLabels) {
						string s = lab.Text;
						if (s != null && s.Length > 0) {
							Size rt = axis.m_ChartStyle.GetContentSize(gp, maxSize, s, (Image)null);
							if (rt.Width > rect.Width) rect.Width = rt.Width;
							if (rt.Height > rect.Height) rect.Height = rt.Height;
						}
					}
					// A zero width or height is treated as no labels at all.
					if (rect.Width <= 0 || rect.Height <= 0) rect = Size.Empty;
					if (g == null && gp != null) { gp.Dispose(); gp = null; }
				} catch {
					if (g == null && gp != null) { gp.Dispose(); gp = null; }
					rect = Size.Empty;
				}
			}
			return rect;
		}
		/// <summary>
		/// Slice sweeps are passed in as -yval, so counterclockwise pies get negative GDI+ sweeps
		/// and clockwise pies positive ones.
		/// </summary>
		private double dirFactor(double yval) {
			if (m_group.Pie.Clockwise) return -yval;
			return yval;
		}

		private Rectangle getOffsetRect(Rectangle pdr, int offset, double start, double yval) {
			// Moves the rectangle along the bisector of the slice. Distance is offset percent of
			// the radius: width 200 and offset 10 give 10 pixels.
			double midangle = (start + yval / 2) * Math.PI / 180.0;
			double dd = offset * pdr.Width * 0.005;

			pdr.Offset(asInt(dd * Math.Cos(midangle)), asInt(dd * Math.Sin(midangle)));
			return pdr;
		}
		/// <summary>
		/// Shrinks pd to the hole and XORs that ellipse into the current clip so the hole is left
		/// unpainted. Width 200 with innerRadius 40 inflates by -60 per side, giving an 80 pixel
		/// hole, 40 percent. pd is returned through ref as the hole rectangle for the inner outline
		/// arc. Returns the previous clip for the caller to restore, or null when there is no hole.
		/// </summary>
		private Region DonutClip(Graphics g, ref RectangleF pd, int innerRadius) {
			if (innerRadius <= 0)
				return null;

			Region old = g.Clip;
			float dx = -pd.Width * 0.005f * (100 - innerRadius);
			float dy = -pd.Height * 0.005f * (100 - innerRadius);

			pd = RectangleF.Inflate(pd, dx, dy);

			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(pd);
			Region clip = g.Clip;
			clip.Xor(path);
			g.Clip = clip;
			path.Dispose();
			return old;
		}

		/// <summary>
		/// Draw the data using the settings of each subplots.
		/// </summary>
		/// <param name="g">Device to draw to.</param>
		/// <param name="r">Rectangle to draw to.</param>
		public override void DrawData(Graphics g, Rectangle r) {
			// Cleared first so a hidden plot or an aborted layout leaves no stale geometry for
			// point lookup.
			m_group._plotCache = null;
			if (m_plotarea.Visible) {
				// Every exit path, including the early return, restores this saved state.
				GraphicsState gs = g.Save();
				bool use3D = false;
				bool stacked = m_group.Stacked;
				IndexedPieList p3dlist = null;
				// 3D needs both the view and the group to allow it; in 3D, slices are collected
				// into p3dlist and drawn after each pie's pass.
				use3D = m_plotarea.m_view3d.Is3D && m_group.Use3D;
				if (use3D) {
					p3dlist = new IndexedPieList();
					// clean up the values in .effects
					m_plotarea.m_view3d.adjustElevation();
				}
				Rectangle pieRect = m_plotarea._rect;
				m_plotarea.ApplyMargins(ref pieRect, m_rectMargin);
				g.SetClip(pieRect);
				ChartData cd = m_group.ChartData;
				// Counts all series, excluded ones too; the series at the last list position
				// (nPies - 1) receives the remaining angle.
				int nPies = cd.SeriesList.Count;
				int nPointsInSeries = 0;
				int otherOffset = _otherOffset;
				int innerRadius = _innerRadius;
				Rectangle pdr = Rectangle.Empty;
				int len = 0;
				double yval = 0;
				// First pass finds the longest series, which sets how many pies are drawn, and the
				// largest series explode offset.
				foreach (ChartDataSeries cds in cd.SeriesList) {
					if (cds.Display == SeriesDisplayEnum.Exclude)
						continue;
					len = cds.PointData.Length;
					if (len > 0) {
						if (len > nPointsInSeries)
							nPointsInSeries = len;
						if (cds.Offset > otherOffset)
							otherOffset = cds.Offset;
					}
				}
				// May be PointStyleList created.
				int offset = cd.PointStylesList.GetMaxOffset();
				// Point styles can explode single slices, so their largest offset also counts.
				if (offset > otherOffset) otherOffset = offset;
				Rectangle rectLabel = Rectangle.Empty;
				Size gap = Size.Empty;				// Number of row(s) and/or column(s) of pies
				int labPadding = 10;
				int nCols = 1;
				int nRows = 1;
				// A stacked group lays out one cell, holding every point as a ring; otherwise each
				// point index gets its own cell.
				int nPointsToDraw = stacked ? 1 : nPointsInSeries;
				int dia = pieLayout(g, nPointsToDraw, pieRect, labPadding, out rectLabel, out nRows, out nCols, out gap);
				if (dia <= 0) {	// Paranoid.
					g.Restore(gs);
					return;
				}
				bool isLabelRectVisible = !rectLabel.Size.IsEmpty;
				// Every pie is positioned by offsetting this square anchored at the plot's
				// top-left corner.
				Rectangle firstPie = new Rectangle(pieRect.X, pieRect.Y, dia, dia);

				float lastY = 0;

				// Sized for every series and point so slices, centers and radii can be stored by
				// index during drawing.
				pieCache pr = new pieCache(m_plotarea, m_group,
						asRectF(pieRect),
						nRows, nCols,
						nPies, nPointsInSeries);
				m_group._plotCache = pr;
				bool invokePlotDataSeriesEvent = _chart.HasDrawDataSeries;
				SpObjectCollection spCollection = m_spEnabled ? new SpObjectCollection() : null;
				// One iteration per point index, drawing one pie, or one ring when stacked.
				for (int nPoint = 0; nPoint < nPointsInSeries; nPoint++) {
					// Only positive, non-hole values of included series are summed; a series
					// shorter than the point index contributes Hole.
					double pieTotal = 0;
					int nPieSeries = 0;
					foreach (ChartDataSeries cds in cd.SeriesList) {
						if (cds.Display == SeriesDisplayEnum.Exclude)
							continue;
						len = cds.PointData.Length;
						if (len > 0) {
							if (nPoint < len)
								yval = cds.Y.GetElementAsDouble(nPoint);
							else yval = cd.Hole;
							if (!cds.IsHole(yval) && yval > 0)
								pieTotal += yval;
							nPieSeries++;
						}
					}
					pr.addToSumAtPointValue(nPoint, pieTotal);

					double start = 0.0d;
					int serIndex = 0;
					{
						Rectangle pieRectInner = firstPie;
						if (stacked) {
							// Descrement the radius of the pie so to allow to see the external plot
							int dRatio = use3D ? 0 : innerRadius;
							// Each ring is inset by nPoint * dia * (1 - inner/100) / (2n). With
							// dia 200, n = 4 and no hole, the rings shrink to 150, 100 and 50
							// pixels across, with point 0 outermost.
							double rd = (double)nPoint * (double)dia * (1.0 - 0.01 * dRatio) / (2.0 * nPointsInSeries);
							pieRectInner.Inflate(-(int)rd, -(int)rd);

							pieRectInner.X += gap.Width;
							pieRectInner.Y += gap.Height;

							// The outermost ring's rectangle is kept so every ring clips against
							// the same donut hole.
							if (nPoint == 0) pdr = pieRectInner;
						} else {
							// A grid cell holds the pie, one gap and, on the side the labels use,
							// the label size plus padding.
							Size grid = new Size(
								dia + gap.Width + ((rectLabel.X != 0) ? rectLabel.Width + labPadding : 0),
								dia + gap.Height + ((rectLabel.Y != 0) ? rectLabel.Height + labPadding : 0)
							);

							// Labels on the left or top push the pie right or down by the label's
							// size plus padding, since rectLabel.X - labPadding is negative there.
							pieRectInner.X += (nPoint % nCols) * grid.Width + gap.Width - ((rectLabel.X < 0) ? (rectLabel.X - labPadding) : 0);
							pieRectInner.Y += intDiv(nPoint, nCols) * grid.Height + gap.Height - ((rectLabel.Y < 0) ? (rectLabel.Y - labPadding) : 0);
							// Each pie is shrunk by dia/20 on every side, leaving breathing room
							// inside its cell.
							pieRectInner.Inflate(intDiv(-dia, 20), intDiv(-dia, 20));
						}
						// Save the center.
						pr.m_centers[nPoint].X = pieRectInner.X + (pieRectInner.Width / 2);
						pr.m_centers[nPoint].Y = pieRectInner.Y + (pieRectInner.Height / 2);
						// Draw pie Label
						if (!stacked && isLabelRectVisible) {
							Rectangle lr = pieRectInner;
							// Adjust the label position inside the gap.
							if (rectLabel.X == 0) {
								lr.Y += (rectLabel.Y > 0) ? pieRectInner.Height + labPadding / 2 : rectLabel.Y - labPadding / 2;
								lr.Height = rectLabel.Height;
							} else if (rectLabel.Y == 0) {
								lr.X += (rectLabel.X > 0) ? pieRectInner.Width + labPadding / 2 : rectLabel.X - labPadding / 2;
								lr.Width = rectLabel.Width;
							}
							ChartAxis axis = _chartarea.AxisX;
							// Value labels are matched to pies by point index; extra points get no
							// label.
							if (axis.ValueLabels.Count > nPoint) {
								ValueLabel lb = axis.ValueLabels[nPoint];
								if (lb != null && !String.IsNullOrEmpty(lb.Text))
									axis.Style.DrawContent(g, lr, lb.Text, null);
							}
						}
						//Apply the additional otherOffset to pieRectInner only if otherOffset > 0
						if (otherOffset > 0 && !stacked) {
							// Shrinks non-stacked pies so exploded slices stay inside the cell.
							// Width 200 with offset 25 insets 20 per side to 160, and an offset of
							// 25 then moves a slice 160 * 25 * 0.005 = 20 pixels, exactly the
							// margin.
							int oft = asInt(pieRectInner.Width * 0.5 * (otherOffset / (otherOffset + 100.0)));
							pieRectInner.Inflate(-oft, -oft);
						}
						// Stacked rings each have their own radius; separate pies share one
						// radius.
						if (stacked) {
							pr.setPointRadius(nPoint, half(pieRectInner.Width));
						} else {
							pr.setRadius(half(pieRectInner.Width));
						}

						serIndex = 0;
						foreach (ChartDataSeries cds in cd.SeriesList) {
							// Excluded series still advance serIndex so indices keep matching
							// SeriesList positions and point styles.
							if (cds.Display == SeriesDisplayEnum.Exclude) {
								serIndex++;
								continue;
							}
							len = cds.PointData.Length;
							if (len > 0) {
								if (nPoint < len)
									yval = cds.Y.GetElementAsDouble(nPoint);
								else yval = cd.Hole;
								// The sweep is the value's share of 360; the series at the final
								// list position instead takes 360 minus the angle already used, so
								// the circle closes.
								if (!cd.IsHole(yval) && yval > 0 && pieTotal != 0) {
									if (serIndex < nPies - 1)
										yval = yval * 360.0 / pieTotal;
									else yval = 360.0 + dirFactor(start);
								} else {	// Hole
									// Holes, zero and negative values get Hole coordinates and
									// zero angles and do not advance start.
									pr.setSlice(serIndex, nPoint, (double)cd.Hole, (double)cd.Hole, 0, 0);
									serIndex++;
									continue;
								}
								Brush brush = null;
								Pen pen2 = null;
								double startAngle = start - _start;
								Rectangle spr = pieRectInner;
								//get the point style
								PointStyle ps = cd.PointStylesList.GetStyle(serIndex, nPoint);
								// A point style's offset overrides the series offset.
								int dx = ps == null ? cds.Offset : ps.Offset;
								if (dx > 0 && !stacked) {
									spr = getOffsetRect(pieRectInner, dx,
										startAngle, dirFactor(-yval));
									if (use3D) {
										float _dy = pieRectInner.Y - spr.Y;	// Center for a depth > 0
										// In 3D the vertical part of the explode shift is scaled
										// by the sine of the elevation to match the tilted
										// ellipse; 3D slice geometry is stored later.
										_dy = (float)(Math.Sin(m_plotarea.m_view3d.Elevation * Math.PI / 180.0) * _dy);
										spr.Y = (int)(pieRectInner.Y - _dy);
									} else {
										// Compute a polygon to locate the mouse position
										pr.setSlice(serIndex, nPoint,
											spr.X + half(spr.Width),
											spr.Y + half(spr.Height),
											startAngle, dirFactor(-yval));
									}
								} else if (!use3D) {
									// Save the center and radius of the pie (used to identify the point).
									pr.setSlice(serIndex, nPoint,
										pieRectInner.X + half(pieRectInner.Width),
										pieRectInner.Y + half(pieRectInner.Height),
										startAngle, dirFactor(-yval));
								}
								RectangleF drectf = new RectangleF(spr.X, spr.Y, spr.Width, spr.Height);
								DrawDataSeriesEventArgs e = null;
								if (invokePlotDataSeriesEvent)
									e = new DrawDataSeriesEventArgs(m_groupIndex, serIndex, drectf);
								// Only Normal and ExcludeHoles series get a brush and pen; other
								// display modes still use up their angle but paint nothing.
								if (cds.Display == SeriesDisplayEnum.Normal
									|| cds.Display == SeriesDisplayEnum.ExcludeHoles) {
									if (!use3D && invokePlotDataSeriesEvent)
										_chart.OnDrawDataSeries(cds, e);
									if (e != null && e.Brush != null) {
										//this brush used by PieSlicesCollection,
										// do not dispose
										brush = e.Brush;
									} else {
										if (ps != null) {
											brush = ps.FillStyle.GetBrush(drectf);
										} else {
											brush = cds.FillStyle.GetBrush(drectf);
										}
									}
									// When outlining is off the pen is made from the fill brush,
									// so edges match the fill.
									if (_outline)
										setOutlinePen(ref pen2, cds.FillStyle);
									else pen2 = new Pen(brush);
								}
								// Using Sp.
								if (use3D) {
									// In 3D the pen and brush pass to the IndexedPie and are
									// disposed after the pie is drawn.
									p3dlist.Add(new IndexedPie(serIndex, nPoint, pen2, brush, spr,
										(float)startAngle, (float)dirFactor(-yval), innerRadius));
								} else if (spCollection != null) {
									// 2D shadow
									Color clr = getBrushColor(brush);
									if (innerRadius > 0 && !stacked) {
										float dx2 = -spr.Width * 0.005f * (100 - innerRadius);
										float dy2 = -spr.Height * 0.005f * (100 - innerRadius);
										RectangleF inr = RectangleF.Inflate(spr, dx2, dy2);
										spCollection.Add(new SpDoughnut(clr, (RectangleF)spr, inr, (float)startAngle, (float)dirFactor(-yval)));
									} else {
										spCollection.Add(new SpPie(clr, (RectangleF)spr, (float)startAngle, (float)dirFactor(-yval)));
									}    
								} else {
									Region oldclip = null;
									RectangleF clipRect = (RectangleF)spr;
									// Clip to donut
									if (innerRadius > 0) {
										// Stacked rings all clip against the outermost rectangle,
										// so the hole is the same for every ring.
										if (stacked) clipRect = pdr;
										oldclip = DonutClip(g, ref clipRect, innerRadius);
									}
									if (brush != null)
										g.FillPie(brush, spr, (float)startAngle, (float)dirFactor(-yval));
									if (pen2 != null) {
										g.DrawPie(pen2,
											spr,
											(float)startAngle, (float)dirFactor(-yval));
									}
									// Restore base on rectange: no transparency is drawned.
									if (oldclip != null) {
										Region clip = g.Clip;
										g.Clip = oldclip;
										clip.Dispose();
										// Outlined donut.
										if (pen2 != null) {
											g.DrawArc(pen2, clipRect,
												(float)startAngle, (float)dirFactor(-yval));
										}
									}
								}
								// Advances by the signed sweep, so start's sign follows the
								// drawing direction.
								start += dirFactor(-yval);

								// Do not dispose p3dlist items.
								if (p3dlist == null) {
									if (pen2 != null) pen2.Dispose();
									if (brush != null && e != null)
										e.Dispose();
								}
							}
							serIndex++;
						}	// foreach ChartDataSeries.
						// Draw the 3D pie.
						if (p3dlist != null) {
							// Maximize the depth effect using all available space.
							float vdepth = (float)(m_plotarea.m_view3d.Depth * pieRectInner.Width / 100 *
								Math.Cos(m_plotarea.m_view3d.Elevation * Math.PI / 180.0));
							// Compensate the rotating axis.
							float vheight = (float)(Math.Sin(m_plotarea.m_view3d.Elevation * Math.PI / 180.0)
								* pieRectInner.Height);
							float sumOfHeights = vheight + vdepth;
							float factor = 1;
							if (sumOfHeights > pieRectInner.Height) {
								factor = pieRectInner.Height / sumOfHeights;
								vdepth *= factor;
								sumOfHeights *= factor;
							}

							// Center the height.
							float dy = (pieRectInner.Height - sumOfHeights) / 2;
							if (stacked) {
								pr.setPointRadiusXY(nPoint, pieRectInner.Width * factor / 2,
									vheight * factor / 2);
							} else {
								pr.setRadiusXY(pieRectInner.Width * factor / 2,
									vheight * factor / 2);
							}

							pr.m_dy = (int)dy;

							SortablePolyList spl = new SortablePolyList();
							foreach (IndexedPie ip in p3dlist) {
								//Eliminate the depth.
								RectangleF rect2D = new RectangleF(ip.rect.X, ip.rect.Y, ip.rect.Width, vheight);
								// The rectangle is reduced to the top ellipse, without depth,
								// before scaling.
								rect2D.Y += dy;
								// Apply factor
								if (factor != 1) {
									// Shrinking keeps the face horizontally centered in the
									// original width.
									rect2D.X += pieRectInner.Width * (1 - factor) / 2;
									rect2D.Height *= factor;
									rect2D.Width *= factor;
								}								
								if (stacked) {
									// lastY lives outside the point loop, so later rings reuse
									// ring 0's vertical center.
									if (nPoint == 0) lastY = rect2D.Y + rect2D.Height / 2;
									else rect2D.Y = lastY - rect2D.Height / 2;
								}
								// Save the center and radius of the pie (used to identify the point).
								double sa = pr.convertPointAngle(nPoint, ip.start * Math.PI / 180, true);
								// Converted start and end are wrapped so end is never before
								// start, and a full-circle slice is forced to 2π; the converted
								// angles replace the slice's own for drawing and lookup.
								double ea = pr.convertPointAngle(nPoint, (ip.start + ip.sweep) * Math.PI / 180, true);
								if (ea < sa) ea += 2 * Math.PI;
								if (ip.sweep == 360) ea = sa + 2 * Math.PI;
								float st = (float)(sa * 180 / Math.PI);
								float e = (float)((ea - sa) * 180 / Math.PI);
								pr.setSlice(ip.series, ip.point,
									rect2D.X + rect2D.Width / 2,
									rect2D.Y + rect2D.Height / 2, st, e);
								ip.start = st;
								ip.sweep = e;
								ip.rectf = rect2D;
								// For stacked pies only ring 0 produces polygons, and only its
								// cylinder sides are kept.
								if (!stacked || nPoint <= 0) {
									if (!ip.clr.IsEmpty || ip.clrs != null) {
										// Colors are shaded only when no shadow effect is in use;
										// without outlining, the pen is made transparent or
										// matched to the shaded fill.
										if (spCollection == null) {
											// Shade the color (colors aren't shaded if Sp.)
											if (ip.clrs != null) {
												Color[] clrs = ip.GetBrushColors();
												for (int i = 0; i < clrs.Length; i++) {
													clrs[i] = m_plotarea.m_view3d.ShadeColor(clrs[i], PlaneEnum.Vertical);
												}
												ip.ChangeBrushColor(clrs);
												if (!_outline && ip.pen != null)
													ip.pen.Color = Color.Transparent;
											} else {
												Color clr = m_plotarea.m_view3d.ShadeColor(ip.clr, PlaneEnum.Vertical);
												ip.ChangeBrushColor(clr);
												if (!_outline && ip.pen != null)
													ip.pen.Color = clr;
											}
										}
									}
									spl.AddRange(ip.createPolygons(rect2D,
										st, e, vdepth));
								}
							}

							// Remove others polygons since stacked pie
							// has just the cylinders.
							if (stacked) {
								for (int i = spl.Count - 1; i >= 0; i--) {
									if (!(spl[i] is PieCylindricSide))
										spl.RemoveAt(i);
								}
							}

							// Sort by distances to camera.
							spl.Sort();

							foreach (SortablePoly sp in spl) {
								if (spCollection != null) {
									// Shadow-effect.
									GraphicsPath gpath = sp.GetPath();
									if (gpath != null) {
										Color clr = getBrushColor(sp.brush);
										if (!clr.IsEmpty) {
											SpPath o = new SpPath(clr, gpath);
											RectangleF cr = gpath.GetBounds();
											cr.Height += _sp.ToAbsoluteValue(_sp.EdgeSize);
											o.ClipRect = cr;
											spCollection.Add(o);
										}
									}
								} else {
									sp.Draw(g);
								}
							}


							// The fake objects helps to identify the point
							// but may intersect with removed objects risking to
							// confuse the user. Remove/mark those pie
							spl.RemoveHiddenPolygons();
							spl.Reverse();
							pr.setSlice3d(nPoint, spl);

							// Top and donut, unlike other objects are not sortable.
							foreach (IndexedPie ip in p3dlist) {
								if (spCollection != null) {
									Color clr = getBrushColor(ip.brush);
									if (!clr.IsEmpty) {
										if (innerRadius > 0 && !stacked) {
											float dx = -ip.rectf.Width * 0.005f * (100 - innerRadius);
											float dy2 = -ip.rectf.Height * 0.005f * (100 - innerRadius);
											RectangleF inr = RectangleF.Inflate(ip.rectf, dx, dy2);
											spCollection.Add(new SpDoughnut(clr, ip.rectf, inr, ip.start, ip.sweep));
										} else {
											spCollection.Add(new SpPie(clr, ip.rectf, ip.start, ip.sweep));
										}
									}
								} else {
									Region oldclip = null;
									RectangleF clipRect = RectangleF.Empty;
									if (ip.brush != null) {
										DrawDataSeriesEventArgs e = null;
										if (invokePlotDataSeriesEvent) {
											e = new DrawDataSeriesEventArgs(m_groupIndex, ip.series, ip.rectf);
											_chart.OnDrawDataSeries(m_group.ChartData.SeriesList[ip.series], e);
										}
										// Clip to donut
										if (innerRadius > 0 && !stacked) {
											clipRect = ip.rectf;
											oldclip = DonutClip(g, ref clipRect, innerRadius);
										}
										Brush b = null;
										if (e != null && e.Brush != null) {
											b = e.Brush;
										} else {
											// Without a handler brush, RestoreBrushColor is called
											// on the slice before its own brush fills the top
											// face.
											ip.RestoreBrushColor();
											b = ip.brush;
										}
										g.FillPie(b, 
											ip.rectf.X, ip.rectf.Y, ip.rectf.Width, ip.rectf.Height,
											ip.start, ip.sweep);
										if (e != null)
											e.Dispose();
									}
									// Draw the pen over the brush (the pen may be transparent).
									if (ip.pen != null) {
										// Without outlining, the pen takes the slice color so the
										// top edge blends with the fill.
										if (!_outline && !ip.clr.IsEmpty)
											ip.pen.Color = ip.clr;
										g.DrawPie(ip.pen, ip.rectf, ip.start, ip.sweep);
									}
									// Restore base on rectangle: no transparency is drawned.
									if (oldclip != null) {
										Region clip = g.Clip;
										g.Clip = oldclip;
										clip.Dispose();
										oldclip = null;
										// Outlined donut.
										if (ip.pen != null)
											g.DrawArc(ip.pen, clipRect, ip.start, ip.sweep);
									}
								}
								// These pens came from the slice collection and are disposed here,
								// once per slice.
								if (ip.pen != null)
									ip.pen.Dispose();
							}
							// Emptied so the next point's pie starts with no slices.
							p3dlist.Clear();
						}
					}
				}	// foreach nPoint
				// The shadow collection holds every pie's shapes and is painted once here; in 3D
				// its own shadow is disabled.
				if (spCollection != null) {
					if (use3D)
						_sp.DrawCollection(g, spCollection, _sp.World,
							DrawOptions.DisableShadow);
					else
						_sp.DrawCollection(g, spCollection);
					spCollection.Dispose();
				}
				g.Restore(gs);
			}
			return;
		}

		public override void DrawAlarmZones(Graphics g, Rectangle r) {
			// Pie doesn't requires alarm zone.
		}
	}
}
