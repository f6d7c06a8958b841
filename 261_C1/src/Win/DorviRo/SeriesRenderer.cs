/*
 * Holds the drawing state one chart group needs inside a chart control, and draws that group's
 * alarm zones and its 3D-extruded series lines with GDI+. The constructor captures the control,
 * the group and its index, and for groups 0 and 1 may swap in a named effect set on the painter
 * engine; Dispose hands the kept value back, so each instance should be disposed once drawing is
 * done. SetEdgeFlags fills the shared clip edges and reversal flags that the clipping and
 * face-building helpers read, so it has to run before DrawSeriesLine. DrawSeriesLine walks the
 * point pairs, clips them, builds front, side and base faces, and records every face into a
 * Polygons3DList through AddPolygon. The remaining members convert coordinates, build transforms,
 * clip polylines and draw plain or curved lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Win.DorviRoBase;
using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Per-group renderer that derived renderers build on; the protected fields below are the state
	/// shared between SetEdgeFlags, the clipping helpers and DrawSeriesLine.
	/// </summary>
	internal class SeriesRenderer : System.IDisposable
	{
        /// <summary>
        /// Passes the value taken from the engine in the constructor back to the engine's c. The
        /// field is cleared before the call, so a second Dispose does nothing.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            // savedEffects is only set by the constructor for group index 0 or 1 when the effect
            // group's c() is true; in every other case Dispose has nothing to do.
            if (savedEffects != null)
            {
                float[] effects = savedEffects;
                savedEffects = null;
                GetChart().SmartPainterEngine.c(effects);
            }
        }

        /// <summary>
        /// The group's position in the chart's group collection picks the effect set: index 0 reads
        /// "Group0" and index 1 reads "Group1", while later groups leave the engine as it is.
        /// </summary>
        internal SeriesRenderer(ChartControl item, ChartGroup group) 
		{
			chartItem = item;
			chartGroup = group;
			groupIndex = GetChart().ChartGroups.ChartGroupsCollection.a(chartGroup);
			// The cached bounds copy the control's location and size when the renderer is built
			// and are not refreshed if the control moves later.
			bounds = new System.Drawing.RectangleF(chartItem.Location.X,chartItem.Location.Y,
				chartItem.Size.Width,chartItem.Size.Height);

			EffectGroup effectGroup = null;
			if (groupIndex == 0)
			{
				effectGroup = GetChart().SmartPainterEngine.c("Group0");
				if (effectGroup.c())
				{
					// The engine's current value from i() must be read before c(effectGroup.e())
					// replaces it, otherwise Dispose would have nothing to hand back.
					savedEffects = GetChart().SmartPainterEngine.i();
					GetChart().SmartPainterEngine.c(effectGroup.e());
				}
			}
			else if (groupIndex == 1)
			{
				effectGroup = GetChart().SmartPainterEngine.c("Group1");
				if (effectGroup.c())
				{
					savedEffects = GetChart().SmartPainterEngine.i();
					GetChart().SmartPainterEngine.c(effectGroup.e());
				}
			}

			// painterEngine is assigned only when t() is true and stays null otherwise;
			// DrawPointSymbol reads it without a check.
			usesEngine = GetChart().SmartPainterEngine.t();
			if (usesEngine == true)
				painterEngine = GetChart().SmartPainterEngine;
		}
		internal System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
		/// <summary>
		/// Value taken from the painter engine before a group effect set was applied; non-null
		/// means Dispose still has to return it.
		/// </summary>
		private float[] savedEffects;
		/// <summary>
		/// When true, DrawSeriesLine drops its brush and pen so nothing is drawn through GDI+, but
		/// faces are still added to the polygon list.
		/// </summary>
		protected bool usesEngine;
		protected ColorHelper painterEngine;
		/// <summary>
		/// Screen-space clip band written by SetEdgeFlags as the min and max of two transformed
		/// corners, so clipLeft &lt;= clipRight and clipTop &lt;= clipBottom.
		/// </summary>
		protected float clipLeft, clipRight, clipTop, clipBottom;
		/// <summary>
		/// Both start as true until SetEdgeFlags compares the transformed corners; the clipping
		/// branches in DrawSeriesLine read them.
		/// </summary>
		protected bool isReversedX = true, isReversedY = true;
		/// <summary>
		/// isClipEnabled makes DrawSeriesLine build base faces; isLinePending is set at the start
		/// of a histogram run and cleared by DrawBaseLine, so the base line is drawn once per call.
		/// </summary>
		protected bool isClipEnabled, isLinePending;
		/// <summary>
		/// Copy of the last side face or histogram segment drawn; DrawSeriesLine resets it to null
		/// before it starts.
		/// </summary>
		protected System.Drawing.PointF[] lastPolygon;
		/// <summary>
		/// Screen point of the baseline; GetBaseFace measures crossings against it and DrawBaseLine
		/// draws down to it.
		/// </summary>
		protected System.Drawing.PointF origin = System.Drawing.PointF.Empty;
		internal ChartGroup chartGroup;
		internal int groupIndex;
		internal ChartControl chartItem;
		internal AxisContainer GetPlotContext()
		{
			return chartItem.g();
		}
		internal DorviRo GetChart()
		{
			return chartItem.b();
		}
        internal bool IsGroupEnabled()
        {
            return chartGroup.r;
        }
        /// <summary>
        /// The group's own colour wins; the control style's fore colour is used only when the group
        /// colour is Color.Empty.
        /// </summary>
        internal System.Drawing.Color GetForeColor()
        {
            Color color = chartGroup.t;
            if (color.IsEmpty)
                color = chartItem.Style.ForeColor;
            return color;
        }
		/// <summary>
		/// Picks one colour to stand for a brush: solid colour, hatch background, first gradient
		/// stop or path centre. Any other brush type returns Color.Empty and breaks into an
		/// attached debugger.
		/// </summary>
		internal System.Drawing.Color GetBrushColor(System.Drawing.Brush brush)
		{
			System.Drawing.Color color = System.Drawing.Color.Empty;
			if(brush is System.Drawing.SolidBrush)
			{
				color = ((System.Drawing.SolidBrush)brush).Color;
			}
			else if (brush is System.Drawing.Drawing2D.HatchBrush)
			{
				color = ((System.Drawing.Drawing2D.HatchBrush)brush).BackgroundColor;
			}
			else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				color = ((System.Drawing.Drawing2D.LinearGradientBrush)brush).LinearColors[0];
			}
			else if(brush is System.Drawing.Drawing2D.PathGradientBrush)
			{
				color = ((System.Drawing.Drawing2D.PathGradientBrush)brush).CenterColor;
			}
			else 
			{
				if (System.Diagnostics.Debugger.IsAttached)
					System.Diagnostics.Debugger.Break();
			}

			return color;
		}

		/// <summary>
		/// Uses the group fore colour as the fallback when the fill style gives no outline colour.
		/// </summary>
		internal void ApplyFillStyle(ref System.Drawing.Pen pen, FillStyle fillStyle)
		{
			ApplyFillStyleColor(ref pen, fillStyle, GetForeColor());
		}

		/// <summary>
		/// The pen is passed by ref because the method may dispose it and put a new one in its
		/// place; the caller keeps ownership of whichever pen comes back.
		/// </summary>
		static internal void ApplyFillStyleColor(ref System.Drawing.Pen pen, FillStyle fillStyle, System.Drawing.Color defaultColor)
		{
			System.Drawing.Color color = defaultColor;
			int thickness = 1;
			if(fillStyle != null)
			{
				if(!fillStyle.OutlineColor.IsEmpty)
				{
					color = fillStyle.OutlineColor;
				}
				// Thickness starts at 1, so a fill style with OutlineThickness 3 yields 3, and a
				// null fill style keeps 1.
				if(fillStyle.OutlineThickness != thickness)
				{
					thickness = fillStyle.OutlineThickness;
				}
			}

			// With no usable colour the pen is left exactly as passed in, which may still be null.
			if(!color.IsEmpty)
			{
				// A new pen is made only when there is none or its colour or width differs, so
				// repeated calls with the same style reuse the existing pen.
				if(pen == null || color != pen.Color || pen.Width != thickness)
				{
					if(pen != null)
					{
						pen.Dispose();
					}

					// Thickness 1 or less goes through the colour-only constructor, which gives a
					// width of 1.
					if(thickness > 1)
					{
						pen = new System.Drawing.Pen(color, thickness);
					}
					else
					{
						pen = new System.Drawing.Pen(color);
					}
				}
			}
		}

		internal bool IsInverted()
		{
			return GetPlotContext().o();
		}
		/// <summary>
		/// Empty virtual; draws nothing unless a derived renderer overrides it.
		/// </summary>
		public virtual void DrawContent(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
		{
			;
		}
		internal int ToPixelPair(int value, int scale)
		{
			return ChartGeometry.c(value, scale);
		}
		internal int ToPixelInt(int value)
		{
			return ChartGeometry.a(value);
		}
		internal int ToPixelFloat(float value)
		{
			return ChartGeometry.c(value);
		}
		internal int ToPixelDouble(double value)
		{
			return ChartGeometry.e((double)value);
		}

		internal System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle rect)
		{
			return new System.Drawing.RectangleF(
				(float)rect.X, (float)rect.Y,
				(float)rect.Width, (float)rect.Height);
		}

		internal System.Drawing.PointF ToPointF(System.Drawing.Point point)
		{
			return new System.Drawing.PointF(
				(float)point.X, (float)point.Y);
		}
		/// <summary>
		/// Builds an affine matrix from axis scale and offset. Example: scale (2,3), offset (10,20)
		/// and data point (1,1) give (12,23) normally; with inverted set the point maps to (3*1+20,
		/// 2*1+10) = (23,12), so data x lands on screen y.
		/// </summary>
		internal System.Drawing.Drawing2D.Matrix CreateMatrix(double scaleX, double scaleY, double offsetX, double offsetY, bool inverted)
		{
			System.Drawing.Drawing2D.Matrix matrix = null;
			if (inverted == true)
			{
				matrix = new System.Drawing.Drawing2D.Matrix(
					(float)0, (float)scaleX,  (float)scaleY, 0, 
					(float)offsetY, (float)offsetX);
			}
			else
			{
				matrix = new System.Drawing.Drawing2D.Matrix(
					(float)scaleX, 0, 0, (float)scaleY,
					(float)offsetX, (float)offsetY);
			}

			return matrix;
		}
		/// <summary>
		/// Same as CreateMatrix, with the orientation read from the plot context.
		/// </summary>
		internal System.Drawing.Drawing2D.Matrix CreateMatrixForOrientation(double scaleX, double scaleY, double offsetX, double offsetY)
		{
			return CreateMatrix(scaleX, scaleY, offsetX, offsetY, IsInverted());
		}
		/// <summary>
		/// Same six coefficients in the same layout as CreateMatrix, held at double precision in a
		/// BarTransform.
		/// </summary>
		internal BarTransform CreateTransform(double scaleX, double scaleY, double offsetX, double offsetY, bool inverted)
		{
			BarTransform transform = null;
			if (inverted == true)
			{
				transform = new BarTransform(
					(double)0, (double)scaleX,  (double)scaleY, 0, 
					(double)offsetY, (double)offsetX);
			}
			else
			{
				transform = new BarTransform(
					(double)scaleX, 0, 0, (double)scaleY,
					(double)offsetX, (double)offsetY);
			}

			return transform;
		}
		/// <summary>
		/// For a 2D group that is not the first one in a 3D view, the offsets are moved by the view
		/// depth so later groups sit behind the first.
		/// </summary>
		internal BarTransform CreateOffsetTransform(double scaleX, double scaleY, double offsetX, double offsetY)
		{
            // The group index is looked up again here instead of reading the groupIndex field;
            // both come from the same collection call.
            if (chartGroup.Is3DPlot == false &&
                chartItem.alx.Is3D && GetChart().ChartGroups.ChartGroupsCollection.a(chartGroup) != 0)
            {
                float xPos = chartItem.alx.DeltaX;
                float yPos = chartItem.alx.DeltaY;
                // The deltas are swapped when inverted because CreateTransform also swaps where
                // the offsets land. With DeltaX 5 and DeltaY -3, the screen shift comes out as
                // (5,-3) in both orientations.
                if (IsInverted()) { xPos = yPos; yPos = chartItem.alx.DeltaX; }
                return CreateTransform(scaleX, scaleY, offsetX + xPos, offsetY + yPos, IsInverted());
            }

			return CreateTransform(scaleX, scaleY, offsetX, offsetY, IsInverted());
		}
		/// <summary>
		/// Draws the rectangle, ellipse and polygon alarm zones of a cartesian plot. Zones run from
		/// last to first and are clipped to the plot area; the brush and pen each zone hands out
		/// are disposed after that zone.
		/// </summary>
		public virtual void DrawAlarmZones(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
		{
			Axis2 xAxis = GetPlotContext().g();
			// Radar and polar plots are handled by DrawRadarAlarmZones instead.
			if (xAxis.IsCartesian() == true)
			{
				AlarmZonesCollection zones = chartItem.a();
				int count = zones.Count;
				if (count > 0)
				{
					Axis2 yAxis;
					// The default drawing order measures zones against the axis from f(); any
					// other order uses the one from j().
					if (chartGroup.DrawingOrder == default(DrawingOrderEnum))
					{
						yAxis = GetPlotContext().f();
					}
					else
					{
						yAxis = GetPlotContext().j();
					}

					BarTransform transform = CreateOffsetTransform(xAxis.GetPixelsPerUnit(),yAxis.GetPixelsPerUnit(),
						xAxis.GetPixelOffset(), yAxis.GetPixelOffset());

					// The current clip is kept so it can be put back with Replace after all zones
					// are drawn.
					Region oldClip = graphics.Clip;

					// Two pixels of slack around the plot area keep zone outlines that lie on the
					// border from being cut in half.
					Rectangle clipRect = GetPlotContext().c(chartItem._rect);
					clipRect.Inflate(2, 2);
					graphics.SetClip(clipRect);

					for (int index = count-1; index >= 0; index--)
					{
						AlarmZone zone = zones[index];

						bool bWidthChanged=false;
						bool bHeightChanged=false;

                        // zone.a(null) runs for every zone, visible or not, before the visibility
                        // test.
                        zone.a((object)null);
						// Only zones that belong to this renderer's group are drawn here.
						if (zone.Visible == true &&
                            zone.GroupIndex == groupIndex)
						{
							System.Drawing.Brush brush = zone.c();
							System.Drawing.Pen pen = zone.b();
							double temp = 0;

							if (brush != null && pen != null)
							{
								BarRect extents = zone._extents;

								// When both f() and n() read zero, the x pair is filled from the
								// axis min and max; when f() is above n(), the two values are
								// exchanged through temp.
								if (extents.f() == 0.0 && extents.n() == 0.0)
								{
									extents.d(xAxis.Min());
									extents.b(xAxis.Max());
								}
								else if (extents.f() > extents.n())
								{
									temp = extents.n();
									extents.b(extents.d());
									extents.d(temp);
								}
							
								// After normalising, the x pair is collapsed with b(n() - d());
								// the y pair below goes through the same steps with k/h and c/a.
								extents.b(extents.n() - extents.d());

								if (extents.k() == 0.0 && extents.h() == 0.0)
								{
									extents.c(yAxis.Min());
									extents.a(yAxis.Max());
								}
								else if (extents.k() > extents.h())
								{
									temp = extents.h();
									extents.a(extents.c());
									extents.c(temp);
								}
							
								extents.a(extents.h() - extents.c());

								// ClipExtents returns an all-zero BarRect when the zone lies
								// wholly outside the axes, so the flags below then read false.
								extents = this.ClipExtents(extents, xAxis, yAxis);
								
								// A dimension counts as changed only while it is non-zero after
								// clipping; further down the flag is narrowed to mean "one pixel
								// or less".
								bWidthChanged = !(extents.n() == 0.0);
								bHeightChanged = !(extents.h() == 0.0);

								// The rest of the drawing runs only when extents.j() is false.
								if (extents.j() == false)
								{
									// Log axes take both values through ToLog before the pair is
									// collapsed again, so the later transform works in log space.
									if (xAxis.Logarithmic() == true)
									{
										extents.b(xAxis.ToLog(extents.e()));
										extents.d(xAxis.ToLog(extents.d()));
										extents.b(extents.n() - extents.d());
									}

									if (yAxis.Logarithmic() == true)
									{
										extents.a(yAxis.ToLog(extents.o()));
										extents.c(yAxis.ToLog(extents.c()));
										extents.a(extents.h() - extents.c());
									}
									extents = transform.a(extents);

									// When chartItem.c() is true, the view depth is added in whole
									// pixels after the transform has mapped the extents.
									if (chartItem.c())
									{
										View3D view = chartItem.alx;
										int xPos = ToPixelFloat(view.DeltaX);
										int yPos = ToPixelFloat(view.DeltaY);
										extents.d(extents.d() + xPos);
										extents.c(extents.c() + yPos);
									}

									bool bWidthExpanded = false, bHeightExpanded= false;
									// Polygon zones skip the minimum-size step because their
									// outline comes from data points, not from the extents.
									if (zone.Shape != AlarmZoneShapeEnum.Polygon)
									{
										// A zone smaller than MinWidth is rebuilt around the
										// midpoint of its current span with MinWidth as its size,
										// rounded to a whole pixel and then moved back by half
										// MinWidth.
										if (zone.MinWidth > extents.n())
										{
											extents.d(extents.d() + 0.5 * extents.n());
											extents.b(zone.MinWidth);
											extents.d(System.Math.Round(extents.d() + 0.5));
											extents.d(extents.d() - zone.MinWidth / 2); 
											bWidthChanged = bWidthExpanded = true;
										}

										if (zone.MinHeight > extents.h())
										{
											extents.c(extents.c() + 0.5 * extents.h());
											extents.a(zone.MinHeight);
											extents.c(System.Math.Round(extents.c() + 0.5));
											extents.c(extents.c() - zone.MinHeight / 2); 
											bHeightChanged = bHeightExpanded = true;
										}

										// Dimensions that were not expanded are still rounded to
										// whole pixels so the edges line up with pixels.
										if (bWidthChanged == true && bWidthExpanded == false) extents.d(System.Math.Round(extents.d()));
										if (bHeightChanged == true && bHeightExpanded == false) extents.c(System.Math.Round(extents.c()));

										// From here on, the flags mark zones at most one pixel
										// wide or high; such zones are drawn as an outline only.
										bWidthChanged = (bWidthChanged == true && extents.n() <= 1.0);
										bHeightChanged = (bHeightChanged  == true && extents.h() <= 1.0);
									}

									switch (zone.Shape)
									{
									case AlarmZoneShapeEnum.Polygon:
										// Polygon vertices come from the group's chart data; with
										// a log axis they go through ClipPointsAxes so that holes
										// and non-positive values become the hole value.
										aj[] zonePoints = zone.a(chartGroup.ChartData);
										if (zonePoints != null)
										{
                                            if (xAxis.Logarithmic() == true || yAxis.Logarithmic() == true)
											{
												zonePoints = this.ClipPointsAxes(zonePoints, chartGroup.ChartData.Hole, xAxis, yAxis);
											}

                                            System.Drawing.PointF[] polygon = transform.b(zonePoints);
                                            // The transformed polygon is cut to the zone's
                                            // rectangle and kept on the zone before the size
                                            // check, so the zone records the clipped outline even
                                            // when it is too small to fill.
                                            polygon = PolygonClipper.a(polygon, extents.b());
                                            zone.a(polygon);

                                            // Fewer than three vertices cannot form an area, so
                                            // nothing is filled or drawn.
                                            if (polygon != null && polygon.Length > 2)
											{
												graphics.FillPolygon(brush, polygon);
												graphics.DrawPolygon(pen, polygon);
											}
										}
										break;

									case AlarmZoneShapeEnum.Rectangle:
									default:
										System.Drawing.RectangleF zoneRect = extents.b();

										// A thin rectangle is drawn as an outline only, shrunk by
										// half a pixel and never below 0.5, because a fill would
										// disappear or overflow at that size.
										if (bHeightChanged == true || bWidthChanged == true)
										{
											zoneRect.Width -= 0.5f;
											zoneRect.Height -= 0.5f;
											if (bWidthChanged == true && zoneRect.Width < 0.5f) zoneRect.Width = 0.5f;
											if (bHeightChanged == true && zoneRect.Height < 0.5f) zoneRect.Height = 0.5f;
											graphics.DrawRectangle(pen, zoneRect.X, zoneRect.Y, zoneRect.Width, zoneRect.Height); 
										}
										else // Fill & draw inside rectangle.. 
										{
											// Only dimensions enlarged to the minimum size lose
											// half a pixel, so the outline stays inside the
											// enlarged area.
											if (bWidthExpanded) 
											{
												zoneRect.Width -= 0.5f; 
												if (zoneRect.Width < 0.5) zoneRect.Width = 0.5f;
											}
												
											if (bHeightExpanded) 
											{
												zoneRect.Height -= 0.5f; 
												if (zoneRect.Height < 0.5) zoneRect.Height = 0.5f;
											}
												
											graphics.FillRectangle(brush, zoneRect.X, zoneRect.Y, zoneRect.Width, zoneRect.Height);
											graphics.DrawRectangle(pen, zoneRect.X, zoneRect.Y, zoneRect.Width, zoneRect.Height); 
										}
										// The rectangle actually drawn is stored on the zone.
										zone.a(zoneRect);
										break;

									case AlarmZoneShapeEnum.Ellipse:
										System.Drawing.RectangleF ellipseRect = extents.b();

										// A thin ellipse falls back to the same half-pixel
										// rectangle outline as a thin rectangle.
										if (bHeightChanged == true || bWidthChanged == true)
										{
											ellipseRect.Width -= 0.5f;
											ellipseRect.Height -= 0.5f;
											if (bWidthChanged == true && ellipseRect.Width < 0.5f) ellipseRect.Width = 0.5f;
											if (bHeightChanged == true && ellipseRect.Height < 0.5f) ellipseRect.Height = 0.5f;
											graphics.DrawRectangle(pen, ellipseRect.X, ellipseRect.Y, ellipseRect.Width, ellipseRect.Height);
										}
										else
										{
											graphics.FillEllipse(brush, ellipseRect.X, ellipseRect.Y, ellipseRect.Width, ellipseRect.Height);
											graphics.DrawEllipse(pen, ellipseRect.X, ellipseRect.Y, ellipseRect.Width, ellipseRect.Height);
										}

										zone.a(ellipseRect);
										break;
									}
								}
							}

							// The zone hands out a new brush and pen for each draw, so they are
							// disposed here whether or not anything was painted.
							if (brush != null) brush.Dispose();
							if (pen != null) pen.Dispose();
						}
					}

					// The transform's c() is called once after every zone is done; the clip is
					// restored after that.
					if (transform != null) transform.c();
					graphics.SetClip(oldClip, CombineMode.Replace);
				}
			}
		}
		/// <summary>
		/// Draws alarm zones on radar and polar plots as ring sectors between an inner and outer
		/// radius, clipped to the circular plot area. Unlike DrawAlarmZones, this method does not
		/// filter zones by GroupIndex and always measures against the axis from f().
		/// </summary>
		public virtual void DrawRadarAlarmZones(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
		{
			Axis2 xAxis = GetPlotContext().g(); 
			if (xAxis.IsRadar() == true || xAxis.IsPolar() == true) 
			{ 
				AlarmZonesCollection zones = chartItem.a();
				int count = zones.Count;
				if(count > 0)
				{
					Axis2 yAxis = GetPlotContext().f();
					double yMin = yAxis.Min();
					double yMax = yAxis.Max();
					double angleMin=0, angleMax=0;
					bool flatGrid = false;
					double centerX = xAxis.GetCenter().X;
					double centerY = xAxis.GetCenter().Y;
					double angleStep = 0;
					int tickCount = 0;

					// Polar plots take the angle range from the x axis; radar plots cover a full
					// turn of 360 or 2π, depending on IsDegrees.
					if (xAxis.IsPolar() == true)
					{
						angleMin = xAxis.Min();
						angleMax = xAxis.Max();
					}
					else
					{
						angleMin = 0;
						angleMax = xAxis.IsDegrees() ? 360 : Math.PI * 2;
						flatGrid = chartGroup.Radar.FlatGridLines;
						// With flat grid lines the sector edges follow polygon chords; six major
						// ticks give a step of 2π/6, that is 60 degrees for each chord.
						if (flatGrid == true)
						{
							tickCount = xAxis.GetMajorTicks().Length;
							if (tickCount > 0) angleStep = (Math.PI * 2) /(double)tickCount;
						}
					}
					// The direction factor multiplies every sine and arc angle, so reversing the x
					// axis mirrors the sweep on screen.
					int direction = (xAxis.Reversed() == true) ? 1:-1; 
					bool yReversed = yAxis.Reversed();
					double pixelsPerUnit = yAxis.GetPixelsPerUnit();
					// The clip is narrowed to the ellipse of the plot rectangle and the path is
					// disposed right away, since SetClip does not need it afterwards.
					Region oldClip = graphics.Clip;
					System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath();
					path.AddEllipse(xAxis.GetPlotRect());
					graphics.SetClip(path);
					path.Dispose(); path = null;

					for (int index = count-1; index >= 0; index--) 
					{
						AlarmZone zone = zones[index]; 
						// The x and y pairs are normalised with the same zero-fill and swap rules
						// as in DrawAlarmZones, but the y pair is not collapsed before the radii
						// are computed.
						if(zone.Visible == true) 
						{
							System.Drawing.Brush brush = zone.c(); 
							System.Drawing.Pen pen = zone.b(); 
							if(brush != null && pen != null) 
							{
								BarRect extents = zone._extents; 
								double temp = 0; 
								if (extents.f() == 0.0 && extents.n() == 0.0) 
								{ 
									extents.d(angleMin); 
									extents.b(angleMax); 
								} 
								else if (extents.f() > extents.n()) 
								{ 
									temp = extents.n(); 
									extents.b(extents.d()); 
									extents.d(temp); 
								} 
								
								extents.b(extents.n() - extents.d());
								if (extents.k() == 0.0 && extents.h() == 0.0) 
								{ 
									extents.c(yMin); 
									extents.a(yMax);
								} 
								else if (extents.k() > extents.h()) 
								{ 
									temp = extents.h(); 
									extents.a(extents.c()); 
									extents.c(temp); 
								} 
								   
								// Radar plots add a quarter of the circular maximum to the start
								// angle.
								double startAngle = extents.d() + xAxis.GetStartAngle(); 
								if (xAxis.IsRadar()) 
									startAngle += xAxis.GetCircularMax() /4;

								double sweep = extents.n(); 
								// For radian axes the start angle and sweep go through
								// GetCircularGroup().b before they are used in the arc angles.
								if (xAxis.IsDegrees() != true)
								{
									startAngle = xAxis.GetCircularGroup().b(startAngle);
									sweep = xAxis.GetCircularGroup().b(sweep);
								} 
								   
								double outerRadius = 0, innerRadius = 0;
								
								// With a reversed y axis the radius grows as the value falls:
								// inner comes from yMax - h(), and outer comes from yMax - c()
								// unless c() is below yMin, where the full yMax - yMin range is
								// used.
								if (yReversed == true)
								{
									innerRadius = (yMax -extents.h()) * pixelsPerUnit;
									outerRadius = pixelsPerUnit;
									if (extents.c() < yMin) outerRadius *= (yMax - yMin);
									else outerRadius *= (yMax -extents.c()) ;
								}
								else
								{
									// Normal y axis: with yMin 0, 2 pixels per unit, h() 50 and
									// c() 10, the outer radius is 100 and the inner radius 20; if
									// c() is below yMin, inner stays 0 and the sector becomes a
									// pie slice.
									outerRadius = (extents.h() - yAxis.Min()) * pixelsPerUnit	;
									innerRadius = 0;
									if (extents.c() >= yMin) 
										innerRadius = (extents.c() - yMin) * pixelsPerUnit;
								}

								// A zero or negative outer radius leaves nothing to fill, so the
								// zone is skipped.
								if (outerRadius > 0)
								{
									path = new GraphicsPath();
									path.StartFigure(); 
									double x1, y1, x2, y2;
									double angle = 0;

									// The flat-grid outer edge draws tickCount chords, which is a
									// full ring regardless of the sweep.
									if(flatGrid == true)
									{ 
										double radius = outerRadius; 
										angle = xAxis.GetCircularGroup().e(startAngle);
										
										for(int k = 0; k < tickCount; k++) 
										{ 
											x1 = radius * System.Math.Cos(angle) + centerX; 
											y1 = direction * radius * System.Math.Sin(angle) + centerY;
											angle += angleStep;
											x2 = radius * System.Math.Cos(angle) + centerX; 
											y2 = direction * radius * System.Math.Sin(angle) + centerY; 
											path.AddLine(new aj(x1,y1).g(),new aj(x2,y2).g()); 
										} 
									}
									else
									{
										// The arc branch reuses extents as a square of side 2 *
										// outerRadius around the axis centre to bound the outer
										// arc.
										extents.b(outerRadius * 2); 
										extents.a(extents.n()); 
										extents.d(xAxis.GetCenter().X - extents.n()/2);
										extents.c(xAxis.GetCenter().Y - extents.n()/2);

										path.AddArc(extents.b(), (float)(direction *startAngle), (float)(direction * sweep));
									}
									   
									// The closing radial edge runs at the end angle, from the
									// outer radius in to the inner radius scaled along the same
									// ray.
									startAngle += sweep;
									angle = xAxis.GetCircularGroup().e(startAngle);

									x1 = outerRadius * System.Math.Cos(angle);
									y1 = direction * outerRadius * System.Math.Sin(angle);
									x2 = x1 *innerRadius/outerRadius; 
									y2 = y1 * innerRadius/outerRadius; 
									x1 += xAxis.GetCenter().X; 
									y1 += xAxis.GetCenter().Y; 
									x2 += xAxis.GetCenter().X; 
									y2 += xAxis.GetCenter().Y; 
									   
									path.AddLine(new aj(x1,y1).g(),new aj(x2,y2).g());

									// Without an inner radius the path closes at the centre, which
									// gives a pie slice.
									if (innerRadius > 0)
									{
										if(flatGrid == true)
										{ 
											double radius = innerRadius; 
											angle = xAxis.GetCircularGroup().e(startAngle);
											for(int k = 0; k <tickCount; k++) 
											{ 
												x1 = radius * System.Math.Cos(angle) + centerX; 
												y1 = direction * radius * System.Math.Sin(angle) + centerY;  
												angle += angleStep;
												x2 = radius * System.Math.Cos(angle) + centerX; 
												y2 = direction * radius * System.Math.Sin(angle) + centerY; 
												path.AddLine(new aj(x1,y1).g(),new aj(x2,y2).g()); 
											} 
										}
										else
										{ 
											// The outer square is inset by outer - inner on every
											// side. With outer 100 and inner 20, a 200-pixel box
											// loses 80 on each side and becomes 40, which is twice
											// the inner radius.
											x1 = outerRadius - innerRadius;
											x2 = x1 * 2;
											extents.d(extents.d() + x1); 
											extents.c(extents.c() + x1);
											extents.b(extents.n() - x2); 
											extents.a(extents.h() - x2);
											// The inner arc uses the negated sweep so the path
											// runs back toward the start angle and the figure
											// closes as one band.
											path.AddArc(extents.b(),  (float)(direction * startAngle), (float)(-direction * sweep));
										}
									}
									   
									// A fresh path is built and disposed for each zone; the shared
									// path variable was already released after clipping.
									path.CloseFigure();
									graphics.FillPath(brush, path);
									graphics.DrawPath(pen, path);
									path.Dispose();  
								}
							}

							if (brush != null) brush.Dispose();
							if (pen != null) pen.Dispose();
						} 
					}
					graphics.SetClip(oldClip, CombineMode.Replace);					
				}
			} 
		}

		/// <summary>
		/// Trims each axis pair to the axis range. With Min 0, d() -5 and n() 20, b gets 20 - 5 =
		/// 15 and d gets 0. If a pair lies wholly beyond either end, the result is an all-zero
		/// BarRect.
		/// </summary>
		private BarRect ClipExtents(BarRect extents, Axis2 xAxis, Axis2 yAxis)
		{
			bool visible = true;

			// The zone is dropped only when e() is below the minimum too; otherwise the part below
			// the minimum is removed.
			if (extents.f() < xAxis.Min()) 
			{
				if (extents.e() < xAxis.Min()) visible = false;
				else
				{
					extents.b(extents.n() - (xAxis.Min() - extents.d())); 
					extents.d(xAxis.Min());
				}
			}

			if (extents.e() > xAxis.Max()) 
			{
				if (extents.f() > xAxis.Max()) visible = false;
				else extents.b(extents.n() - (extents.e() - xAxis.Max()));
			}

			
			// The y pair uses the same rules through k/o for the tests and c/a for the updates.
			if (extents.k() < yAxis.Min()) 
			{
				if (extents.o() < yAxis.Min()) visible = false;
				else
				{
					extents.a(extents.h() - (yAxis.Min() - extents.k())); 
					extents.c(yAxis.Min());
				}
			}

			if (extents.o() > yAxis.Max()) 
			{
				if (extents.k() > yAxis.Max()) visible = false;
				else extents.a(extents.h() - (extents.o() - yAxis.Max()));
			}

			if (visible == true) return extents;
			else return new BarRect(0.0, 0.0, 0.0, 0.0);
		}

		/// <summary>
		/// Turns coordinates on log axes into log space in place and returns the same array. Values
		/// that are holes, zero or negative cannot be logged and take the hole value instead.
		/// </summary>
		protected aj[] ClipPointsAxes(aj[] points, double hole, Axis2 xAxis, Axis2 yAxis)
		{
            for (int i = 0; i < points.Length; i++)
            {
                if (xAxis.Logarithmic() == true)
                {
                    if (chartGroup.ChartData.IsHole(points[i].k()) == false && points[i].k() > 0)
                        points[i].b(xAxis.ToLog(points[i].k()));
                    else
                        points[i].b(hole);
                }

                if (yAxis.Logarithmic() == true)
                {
                    if (chartGroup.ChartData.IsHole(points[i].j()) == false && points[i].j() > 0)
                        points[i].a(yAxis.ToLog(points[i].j()));
                    else
                        points[i].a(hole);
                }
            }
			return points;
		}
		/// <summary>
		/// Single-point form of ClipPointsAxes with the same rules.
		/// </summary>
		protected aj ClipPointAxes(aj point, double hole, Axis2 xAxis, Axis2 yAxis)
		{
			if (xAxis.Logarithmic() == true)
			{
				if (chartGroup.ChartData.IsHole(point.k()) == false && point.k() > 0)
					point.b(xAxis.ToLog(point.k()));
				else
					point.b(hole);
			}

			if (yAxis.Logarithmic() == true)
			{
				if (chartGroup.ChartData.IsHole(point.j()) == false && point.j() > 0)
					point.a(yAxis.ToLog(point.j()));
				else
					point.a(hole);
			}
			return point;
		}
		/// <summary>
		/// Replaces non-hole values of zero or below with the hole value on the chosen axes,
		/// without converting anything to log space.
		/// </summary>
		protected aj[] ClampPoints(aj[] points, double hole, bool clampX, bool clampY)
		{
            for (int i = 0; i < points.Length; i++)
            {
                if (clampX == true && chartGroup.ChartData.IsHole(points[i].k()) == false &&
                    points[i].k() <= 0)
                    points[i].b(hole);

                if (clampY == true && chartGroup.ChartData.IsHole(points[i].j()) == false &&
                    points[i].j() <= 0)
                    points[i].a(hole);
            }
			return points;
		}

		/// <summary>
		/// Tells whether a step of (dx, dy) points past the far end of the category axis: dy on
		/// inverted plots, dx otherwise, with the sign flipped when that axis is reversed. A zero
		/// step is never outside.
		/// </summary>
		protected bool IsOutsideRange(float dx, float dy)
		{
			bool r = GetPlotContext().g().Reversed();

			if (GetPlotContext().o())
			{
				if ((dy < 0 && ! r)|| (dy > 0 & r))
					return true;
			}
			else
			{
				if ((dx > 0 && ! r)|| (dx < 0 & r))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Must run before DrawSeriesLine: it maps two data corners to the screen and stores the
		/// clip band and reversal flags that the clipping and face helpers read.
		/// </summary>
		protected void SetEdgeFlags(double x0, double y0, double x1, double y1, BarTransform transform)
		{
			aj start = new aj(x0, y0);
			System.Drawing.PointF startPoint = transform.a(start);
			aj end = new aj(x1, y1);
			System.Drawing.PointF endPoint = transform.a(end);

			// isReversedY is true when the end corner sits lower on screen; since GDI+ y grows
			// downward, a normal upward value axis leaves it false.
			isReversedX = (startPoint.X > endPoint.X);
			isReversedY = (startPoint.Y < endPoint.Y);
			clipLeft = System.Math.Min(startPoint.X, endPoint.X);
			clipRight = System.Math.Max(startPoint.X, endPoint.X);
			clipTop = System.Math.Min(startPoint.Y, endPoint.Y) ;
			clipBottom = System.Math.Max(startPoint.Y, endPoint.Y);
		}
        
		/// <summary>
		/// Completes a 4-point face by pushing points 1 and 0 back by the depth into points 2 and
		/// 3, shades it and outlines it; only points 0 and 1 have to be set by the caller.
		/// </summary>
		private void DrawSideFace(System.Drawing.Graphics graphics, System.Drawing.Brush bb, System.Drawing.SolidBrush solidBrush, System.Drawing.Pen pen, System.Drawing.Color baseColor, 
			System.Drawing.PointF[] face, float dx, float dy, int edge)
		{
			// The caller's array is changed in place, so endFace and startFace keep their depth
			// corners between segments.
			face[2].X = face[1].X + dx;
			face[2].Y = face[1].Y + dy;
			face[3].X = face[0].X + dx;
			face[3].Y = face[0].Y + dy;

			if (bb != null)
			{
				if(solidBrush != null)
				{
					// Side faces always use the ShadingMode.b shade of the base colour; a disabled
					// group also gives the pen that colour.
					solidBrush.Color = chartItem.alx.GetShadedColor(baseColor, ShadingMode.b); 
					if(! this.IsGroupEnabled())
					{
						pen.Color = solidBrush.Color; 
					}
				}	
            
				graphics.FillPolygon(bb, face);
            
				// The outline is drawn in the face colour and the pen colour is restored
				// afterwards, so the next face starts from the same pen.
				System.Drawing.Color oldColor = pen.Color; 
				if(solidBrush != null) pen.Color = solidBrush.Color;
				graphics.DrawPolygon(pen, face); 
				pen.Color = oldColor;
			}

			// edge 1 adds the edge from point 0 to point 3 and edge 2 the edge from point 1 to
			// point 2; 0 adds no edge.
			if (pen != null)
			{
				if (edge == 1)
				{
					graphics.DrawLine(pen, face[0], face[3]);
				}
				else if (edge == 2)
				{
					graphics.DrawLine(pen, face[1], face[2]);
				}
			}
			// A clone is kept because the face array is overwritten by later segments.
			lastPolygon = (System.Drawing.PointF[])face.Clone();
		}

		/// <summary>
		/// Moves whichever endpoint crosses clipLeft or clipRight onto that edge by linear
		/// interpolation; a segment wholly on one side is left unchanged for the caller to detect.
		/// </summary>
		private void ClipToHorizontalRange(System.Drawing.PointF[] segment)
		{
			if (segment[0].X < clipLeft && segment[1].X > clipLeft) 
			{
				// Example: segment (0,0)-(10,20) with clipLeft 5 has slope 2, so point 0 becomes
				// (5, 0 + 2*5) = (5,10). The strict crossing tests mean a vertical segment never
				// reaches the division.
				segment[0].Y = segment[0].Y + ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X)) * (clipLeft - segment[0].X);
				segment[0].X = clipLeft;
			}
			else if (segment[0].X > clipLeft && segment[1].X < clipLeft)
			{
				segment[1].Y = segment[1].Y + ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X)) * (clipLeft - segment[1].X);
				segment[1].X = clipLeft;
			}

			if (segment[0].X < clipRight && segment[1].X > clipRight) 
			{
				segment[1].Y = segment[1].Y + ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X)) * (clipRight - segment[1].X);
				segment[1].X = clipRight;
			}
			else if (segment[0].X > clipRight && segment[1].X < clipRight)
			{
				segment[0].Y = segment[0].Y + ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X)) * (clipRight - segment[0].X);
				segment[0].X = clipRight;
			}
		}

		/// <summary>
		/// Same interpolation as ClipToHorizontalRange, applied to the clipTop and clipBottom band
		/// with the roles of X and Y swapped.
		/// </summary>
		private void ClipToVerticalRange(System.Drawing.PointF[] segment)
		{
			if (segment[0].Y < clipTop && segment[1].Y > clipTop) 
			{
				segment[0].X = segment[0].X + ((segment[1].X - segment[0].X) / (segment[1].Y - segment[0].Y)) * (clipTop - segment[0].Y);
				segment[0].Y = clipTop;
			}
			else if (segment[0].Y > clipTop && segment[1].Y < clipTop)
			{
				segment[1].X = segment[1].X + ((segment[1].X - segment[0].X) / (segment[1].Y - segment[0].Y)) * (clipTop - segment[1].Y);
				segment[1].Y = clipTop;
			}

			if (segment[0].Y < clipBottom && segment[1].Y > clipBottom) 
			{
				segment[1].X = segment[1].X + ((segment[1].X - segment[0].X) / (segment[1].Y - segment[0].Y)) * (clipBottom - segment[1].Y);
				segment[1].Y = clipBottom;
			}
			else if (segment[0].Y > clipBottom && segment[1].Y < clipBottom)
			{
				segment[0].X = segment[0].X + ((segment[1].X - segment[0].X) / (segment[1].Y - segment[0].Y)) * (clipBottom - segment[0].Y);
				segment[0].Y = clipBottom;
			}
		}

		/// <summary>
		/// Like DrawSideFace, but also draws both long edges and picks the end edge from the
		/// absolute value of the direction code that GetBaseFace returns.
		/// </summary>
		private void DrawBaseFace(System.Drawing.Graphics graphics, System.Drawing.Brush bb, System.Drawing.SolidBrush solidBrush, System.Drawing.Pen pen, System.Drawing.Color baseColor, 
			System.Drawing.PointF[] face, float dx, float dy, int edge)
		{
			face[2].X = face[1].X + dx;
			face[2].Y = face[1].Y + dy;
			face[3].X = face[0].X + dx;
			face[3].Y = face[0].Y + dy;

			if (bb != null)
			{
				if(solidBrush != null)
				{
					solidBrush.Color = chartItem.alx.GetShadedColor(baseColor, ShadingMode.b); 
					if(! this.IsGroupEnabled())
					{
						pen.Color = solidBrush.Color; 
					}
				}		

				graphics.FillPolygon(bb, face);
			
				System.Drawing.Color oldColor = pen.Color; 
				if(solidBrush != null) pen.Color = solidBrush.Color; 
				graphics.DrawPolygon(pen, face); 
				pen.Color = oldColor;
			}

			// The two long edges are drawn even without a brush, so the base face still shows as a
			// wireframe when filling is off.
			if (pen != null)
			{
				graphics.DrawLine(pen, face[0], face[1]);
				graphics.DrawLine(pen, face[2], face[3]);

				if (System.Math.Abs(edge) == 1)
				{
					graphics.DrawLine(pen, face[0], face[3]);
				}
				else if (System.Math.Abs(edge) == 2)
				{
					graphics.DrawLine(pen, face[1], face[2]);
				}
			}
		}
		/// <summary>
		/// Draws the connector from one clipped endpoint of the segment to the baseline,
		/// horizontally on inverted plots and vertically otherwise; useEnd picks point 1 instead of
		/// point 0.
		/// </summary>
		private void DrawBaseLine(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.PointF[] segment, float dx, float dy, bool useEnd)
		{
			if (pen == null) return;

			if (IsInverted() == true)
			{
				if (useEnd)
				{
					float y = ChartGeometry.a(segment[1].Y, clipTop, clipBottom) + dy;
					graphics.DrawLine(pen, 
						ChartGeometry.a(segment[1].X, clipLeft, clipRight) + dx, 
						y, 
						origin.X + dx, 
						y);
				}
				else
				{
					float y = ChartGeometry.a(segment[0].Y, clipTop, clipBottom) + dy;
					graphics.DrawLine(
						pen, 
						ChartGeometry.a(segment[0].X, clipLeft, clipRight) + dx, 
						y, 
						origin.X + dx, 
						y);
				}
			}
			else
			{
				if (useEnd)
				{
					float x = ChartGeometry.a(segment[1].X, clipLeft, clipRight) + dx;
					graphics.DrawLine(
						pen, 
						x, 
						ChartGeometry.a(segment[1].Y, clipTop, clipBottom) + dy,						
						x, 
						origin.Y + dy);
				}
				else
				{
					float x = ChartGeometry.a(segment[0].X, clipLeft, clipRight) + dx;
					graphics.DrawLine(
						pen, 
						x, 
						ChartGeometry.a(segment[0].Y, clipTop, clipBottom) + dy,						
						x, 
						origin.Y + dy);
				}
			}
			// Clearing the flag keeps later segments in the same DrawSeriesLine call from drawing
			// the connector again.
			isLinePending = false;
		}
		/// <summary>
		/// Builds the base face: the part of the segment on the side of the baseline that the depth
		/// offset faces, projected onto the baseline. It returns null when there is none; direction
		/// reports which end edge DrawBaseFace should draw, with a sign that controls drawing
		/// order.
		/// </summary>
		private System.Drawing.PointF[] GetBaseFace(System.Drawing.PointF[] segment, float dx, float dy,
			ref int direction)
		{
			System.Drawing.PointF[] face = null;
			bool isPositive;
			if (IsInverted() == true)
			{
				// A segment wholly on or past one edge of the clip band has no base face to draw.
				if (segment[0].Y >= clipBottom && segment[1].Y >= clipBottom) return null;
				if (segment[0].Y <= clipTop && segment[1].Y <= clipTop) return null;

				// The sign of the depth offset along the value axis picks which side of the
				// baseline counts as visible.
				isPositive = ! (dx <= 0);
				// Whole segment on the matching side: both ends are used and no end edge is
				// needed.
				if (segment[0].X >= origin.X && segment[1].X >= origin.X && !isPositive)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					face[0].Y = segment[0].Y;
					face[1].Y = segment[1].Y;
					direction = 0;
				}
				else if (segment[0].X <= origin.X && segment[1].X <= origin.X && isPositive)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					face[0].Y = segment[0].Y;
					face[1].Y = segment[1].Y;
					direction = 0;
				}
				else if (segment[0].X < origin.X && segment[1].X > origin.X)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					// Crossing point on the baseline. Example: segment (0,0)-(10,20) with origin
					// at 10 gives 0 + 20 * 10 / 10 = 20.
					float cross = segment[0].Y + (segment[1].Y - segment[0].Y) * (origin.X - segment[0].X)/ (segment[1].X - segment[0].X);
					if (isPositive)
					{
						face[0].Y = segment[0].Y;
						face[1].Y = cross;
						direction = 2;						
					}
					else
					{
						face[0].Y = cross;
						face[1].Y = segment[1].Y;
						direction = 1;						
					}
				}
				else if (segment[0].X > origin.X && segment[1].X < origin.X)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					float cross = segment[0].Y + (segment[1].Y - segment[0].Y) * (origin.X - segment[0].X)/ (segment[1].X - segment[0].X);
					if (isPositive)
					{
						face[0].Y = cross;
						face[1].Y = segment[1].Y;
						direction = -1;						
					}
					else
					{
						face[0].Y = segment[0].Y;
						face[1].Y = cross;
						direction = -2;						
					}
				}
				
				// Only points 0 and 1 are filled; the face is placed on the baseline shifted by
				// the offsets, and DrawBaseFace adds the depth points.
				if (face != null)
				{
					face[0].Y = ChartGeometry.a(face[0].Y, clipTop, clipBottom) + dy;
					face[1].Y = ChartGeometry.a(face[1].Y, clipTop, clipBottom) + dy;
					face[0].X = origin.X + dx;
					face[1].X = origin.X + dx;
				}
			}
			else
			{
				// The non-inverted branch mirrors the inverted one with X and Y swapped. Example:
				// segment (0,0)-(10,20) with origin.Y 10 crosses at X = 0 + 10 * 10 / 20 = 5.
				if (segment[0].X >= clipRight && segment[1].X >= clipRight) return null;
				if (segment[0].X <= clipLeft && segment[1].X <= clipLeft) return null;

				isPositive = ! (dy <= 0);
				if (segment[0].Y >= origin.Y && segment[1].Y >= origin.Y && !isPositive)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					face[0].X = segment[0].X;
					face[1].X = segment[1].X;
					direction = 0;
				}
				else if (segment[0].Y <= origin.Y && segment[1].Y <= origin.Y && isPositive)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					face[0].X = segment[0].X;
					face[1].X = segment[1].X;
					direction = 0;
				}
				else if (segment[0].Y < origin.Y && segment[1].Y > origin.Y)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					float cross = segment[0].X + (segment[1].X - segment[0].X) * (origin.Y - segment[0].Y)/ (segment[1].Y - segment[0].Y);
					if (isPositive)
					{
						face[0].X = segment[0].X;
						face[1].X = cross;
						direction = 2;						
					}
					else
					{
						face[0].X = cross;
						face[1].X = segment[1].X;
						direction = 1;						
					}
				}
				else if (segment[0].Y > origin.Y && segment[1].Y < origin.Y)
				{
					face = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
					float cross = segment[0].X + (segment[1].X - segment[0].X) * (origin.Y - segment[0].Y) / (segment[1].Y - segment[0].Y);
					if (isPositive)
					{
						face[0].X = cross;
						face[1].X = segment[1].X;
						direction = -1;						
					}
					else
					{
						face[0].X = segment[0].X;
						face[1].X = cross;
						direction = -2;						
					}
				}
				
				if (face != null)
				{
					face[0].X = ChartGeometry.a(face[0].X, clipLeft, clipRight) + dx;
					face[1].X = ChartGeometry.a(face[1].X, clipLeft, clipRight) + dx;
					face[0].Y = origin.Y + dy;
					face[1].Y = origin.Y + dy;
				}
			}

			// A positive depth flips the sign of the code, which DrawSeriesLine uses to draw the
			// base face before or after the segment face.
			if (isPositive)
				direction = -direction;

			return face;
		}

		/// <summary>
		/// Extrudes a polyline into depth faces, one per point pair. Each pair is clipped to the
		/// band from SetEdgeFlags, and histogram renderers get walls where clipping cut a step.
		/// Each face is filled with back-face shading, outlined and added to polygons with its
		/// series and point index; side walls use point index -2.
		/// </summary>
		protected void DrawSeriesLine(System.Drawing.Graphics graphics, System.Drawing.Brush brush, System.Drawing.Pen pen, System.Drawing.PointF[] points,
			float offsetX, float offsetY, float depthX, float depthY, bool reverse, int seriesIndex, int[] pointIndices, Polygons3DList polygons, bool forceBackFace)
		{
			// With the painter engine active, GDI+ drawing is turned off by nulling brush and pen,
			// while faces are still recorded in polygons.
			if (usesEngine == true)
			{
				brush = null;
				pen = null;
			}

			lastPolygon = null;
			if (points == null || points.Length < 2) return;

			// One 4-point array is reused for every segment: points 0 and 1 hold the ends and
			// points 2 and 3 the depth copies, which is why AddPolygon clones it.
			System.Drawing.PointF[] segment = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
			System.Drawing.PointF[] endFace= null;
			System.Drawing.PointF[] startFace = null;
			System.Drawing.PointF[] baseFace = null;
			// Histogram renderers also get start and end wall faces and the connector to the
			// baseline.
			bool isHistogram = (this is HistogramConverter);
			if (isHistogram == true)
			{
				endFace = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
				startFace = (System.Drawing.PointF[])Array.CreateInstance(typeof(System.Drawing.PointF), 4);
			}
			System.Drawing.SolidBrush solidBrush = null;
			System.Drawing.Color baseColor = System.Drawing.Color.Empty;
			if(brush is System.Drawing.SolidBrush)
			{
				solidBrush = (System.Drawing.SolidBrush)brush;
                baseColor = solidBrush.Color;
			}
			// The orientation is read once, but the loop still calls IsInverted for some tests;
			// both read the same plot-context flag.
			var inverted = GetPlotContext().o();
			if(isHistogram == true)
			{
				isLinePending = true;
			}

			for(int i=0; i<points.Length-1; i++)
			{
				bool isb = false;
				bool isyClipped = false;
				bool isx = false, isy =false;
				bool ischangeorder =false;
				//direction
				int direction = 0;
				// With reverse set, pairs are visited from the last one back to the first, so
				// index 0 of the loop handles the final pair.
				int pointIndex = i;
				if(reverse == true)
				{
					pointIndex = points.Length - 2 - i;
				}
				segment[0].X = points[pointIndex  ].X;
				segment[0].Y = points[pointIndex  ].Y;
				segment[1].X = points[pointIndex+1].X;
				segment[1].Y = points[pointIndex+1].Y;

				// The base face is built from the unclipped segment, before the band clipping
				// below changes it.
				if (isClipEnabled == true)
				{
					baseFace = this.GetBaseFace(segment, offsetX, offsetY, ref direction);
					if (reverse == true) direction = -direction;
					ischangeorder = (direction < 0);
					// With no horizontal offset the order is never changed, and the base face is
					// drawn after the segment face.
					if (offsetX == 0) ischangeorder = false;
				}

				// Inverted plots clip against the vertical band first and the horizontal band
				// second; normal plots do it the other way round.
				if(inverted == true)
				{
					this.ClipToVerticalRange(segment);
					ClipToHorizontalRange(segment);
				}
				else
				{
					ClipToHorizontalRange(segment);
					this.ClipToVerticalRange(segment);
				}
				// The segment lies wholly left of the band. Inverted histograms turn it into an
				// end wall at clipLeft; other cases draw only the base face and skip the rest.
				if((segment[0].X < clipLeft && segment[1].X <= clipLeft) 
					|| (segment[0].X <= clipLeft && segment[1].X < clipLeft))
				{
					// The wall is built only when the axis is reversed or clipping is enabled;
					// otherwise control goes to the base-face branch.
					if(isHistogram == true && this.IsInverted() == true && (isReversedX == true || isClipEnabled == true))
					{
						endFace[0].X = clipLeft + offsetX;
						endFace[0].Y = segment[0].Y + offsetY; 
						endFace[1].X = endFace[0].X;
						endFace[1].Y = segment[1].Y + offsetY;
						isy = true;
						isyClipped = true;
					}
					else
					{
						if(baseFace != null)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);
						continue;
					}
				}

				if((segment[0].X >= clipRight && segment[1].X > clipRight) || 
					(segment[0].X > clipRight && segment[1].X >= clipRight)) 
				{
					if(isHistogram == true && this.IsInverted() == true && (isReversedX == false || isClipEnabled == true))
					{
						endFace[0].X = clipRight + offsetX;
						endFace[0].Y = segment[0].Y + offsetY; 
						endFace[1].X = endFace[0].X;
						endFace[1].Y = segment[1].Y + offsetY;
						isy = true;
						isyClipped = true;
					}
					else
					{
						if(baseFace != null)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);
						continue;
					}
				}

				// Bottom and top bands work the same way for non-inverted histograms, with the
				// wall laid along clipBottom or clipTop.
				if ((segment[0].Y > clipBottom && segment[1].Y >= clipBottom)
					|| (segment[0].Y >= clipBottom && segment[1].Y > clipBottom)) 
				{
					if(isHistogram == true && this.IsInverted() == false && (isReversedY == true || isClipEnabled == true))
					{
						endFace[0].X = segment[0].X + offsetX;
						endFace[0].Y = clipBottom + offsetY; 
						endFace[1].X = segment[1].X + offsetX;
						endFace[1].Y = endFace[0].Y;
						isy = true;
						isyClipped = true;
					}
					else
					{
						if(baseFace != null)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);
						continue;
					}
				}

				if ((segment[0].Y <= clipTop && segment[1].Y < clipTop)
					|| (segment[0].Y < clipTop && segment[1].Y <= clipTop)) 
				{
					if(isHistogram == true && this.IsInverted() == false && (isReversedY == false || isClipEnabled == true))
					{
						endFace[0].X = segment[0].X + offsetX;
						endFace[0].Y = clipTop + offsetY; 
						endFace[1].X = segment[1].X + offsetX;
						endFace[1].Y = endFace[0].Y;
						isy = true;
						isyClipped = true;
					}
					else
					{
						if(baseFace != null)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);
						continue;
					}
				}

				// For histograms that were not turned into a wall, clipping that moved an
				// endpoint's Y creates a step wall between the clipped point and the original
				// point.
				if(isHistogram == true)
				{
					if(isyClipped == false)
					{
						// End wall: the clipped end Y differs from the original point and the end
						// is not past clipRight.
						if(segment[1].Y != points[pointIndex+1].Y 
							&& segment[1].X <= clipRight)
						{
							endFace[0].X = segment[1].X  + offsetX;
							endFace[0].Y = segment[1].Y  + offsetY;
							if(this.IsInverted() == true)
							{
								endFace[1].X = segment[1].X  + offsetX;
								endFace[1].Y = ChartGeometry.a(points[pointIndex+1].Y, clipTop, clipBottom) + offsetY;
							}
							else
							{
								endFace[1].X = ChartGeometry.a(points[pointIndex+1].X, clipLeft, clipRight) + offsetX;
								endFace[1].Y = segment[1].Y  + offsetY;
							}
							isy = true;
							// Without base-face clipping, the wall is dropped when the original
							// point lies past the edge that matches the axis direction, so no wall
							// is drawn at the outer border.
							if (isClipEnabled == false)
							{
								if (GetPlotContext().o()) 
								{
									if (points[pointIndex+1].X > clipRight && isReversedX ||
										points[pointIndex+1].X < clipLeft && !isReversedX)
									{
										isy = false; 
									}
								}
								else
								{
									if (points[pointIndex+1].Y > clipBottom && !isReversedY || 
										points[pointIndex+1].Y < clipTop && isReversedY)
									{
										isy = false; 
									}
								}
							}
						}
						// Start wall: same idea for the first point, built from the original point
						// to the clipped one.
						if(segment[0].Y != points[pointIndex].Y 
							&& segment[0].X >= clipLeft)
						{
							if(IsInverted() == true)
							{
								startFace[0].X = segment[0].X + offsetX;
								startFace[0].Y = ChartGeometry.a(points[pointIndex].Y, clipTop, clipBottom) + offsetY;
							}
							else
							{
								startFace[0].X = ChartGeometry.a(points[pointIndex].X, clipLeft, clipRight) + offsetX;
								startFace[0].Y = segment[0].Y + offsetY;
							}

							startFace[1].X = segment[0].X + offsetX;
							startFace[1].Y = segment[0].Y + offsetY;
							isx = true;
							if (isClipEnabled == false)
							{
								if (GetPlotContext().o())
								{
									if (points[pointIndex].X > clipRight && isReversedX || 
										points[pointIndex].X < clipLeft && ! isReversedX)
									{
										isx = false; 
									}
								}
								else
								{
									if (points[pointIndex].Y > clipBottom && !isReversedY || 
										points[pointIndex].Y < clipTop && isReversedY)
									{
										isx = false; 
									}
								}
							}
						}
					}
					// A segment collapsed to a wall draws only that wall and its base face in the
					// chosen order, then moves on to the next pair.
					if(isy == true && isyClipped == true)
					{
						if(baseFace != null && ischangeorder == true)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);

						if(isLinePending == true)
						{
							this.DrawBaseLine(graphics, pen, segment, offsetX, offsetY, reverse);
						}

						DrawSideFace(graphics, brush, solidBrush, pen, baseColor, endFace, depthX, depthY, 0);
						this.AddPolygon(seriesIndex, -2, polygons, endFace);
						
						if(baseFace != null && ischangeorder == false)
							this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);
						continue;
					}

					// The wall at the leading end is drawn before the segment face and the
					// trailing one after it, so faces are painted from back to front along the
					// walk.
					if(reverse == false)
					{
						if(isx == true)
						{
							if(isLinePending == true)
							{
								this.DrawBaseLine(graphics, pen, segment, offsetX, offsetY, reverse);
							}

							DrawSideFace(graphics, brush, solidBrush, pen, baseColor, startFace, depthX, depthY, 2);
							this.AddPolygon(seriesIndex, -2, polygons, startFace);
						}
					}
					else
					{
						if(isy == true)
						{
							if(isLinePending == true)
							{
								this.DrawBaseLine(graphics, pen, segment, offsetX, offsetY, reverse);
							}
							DrawSideFace(graphics, brush, solidBrush, pen, baseColor, endFace, depthX, depthY, 1);
							this.AddPolygon(seriesIndex, -2, polygons, endFace);
						}
					}
				}
				if(baseFace != null && ischangeorder == true)
					this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);

				if(isLinePending == true)
				{
					this.DrawBaseLine(graphics, pen, segment, offsetX, offsetY, reverse);
				}

				// The segment is shifted by the group offset, and the depth copies are added in
				// reverse order so the four points form a closed quad.
				segment[0].X = segment[0].X + offsetX;
				segment[0].Y = segment[0].Y + offsetY;
				segment[1].X = segment[1].X + offsetX;
				segment[1].Y = segment[1].Y + offsetY;
				segment[2].X = segment[1].X + depthX;
				segment[2].Y = segment[1].Y + depthY;
				segment[3].X = segment[0].X + depthX;
				segment[3].Y = segment[0].Y + depthY;

				if(brush != null)
				{
					if (forceBackFace == true)
						isb = true;
					else
					{
						// Twice the signed area of triangle 0-1-2, or 0-2-1 when inverted.
						// Example: (0,0)-(10,0) with depth (3,-3) gives -30, so the quad is
						// treated as a back face and shaded darker.
						float area = 0;
						if(inverted == true)
						{
							area = segment[0].X * segment[2].Y - segment[2].X * segment[0].Y 
								+ segment[2].X * segment[1].Y - segment[1].X * segment[2].Y
								+ segment[1].X * segment[0].Y - segment[0].X * segment[1].Y;
							if (isReversedX == true) area = - area;
						}
						else
						{
							area = segment[0].X * segment[1].Y - segment[1].X * segment[0].Y 
								+ segment[1].X * segment[2].Y - segment[2].X * segment[1].Y
								+ segment[2].X * segment[0].Y - segment[0].X * segment[2].Y;
							if (isReversedX == true) area = -area;
						}

						if(area < 0)
						{
							isb = true;
						}
					}

					// A forced back face takes the ShadingMode.b shade and a detected one takes
					// ShadingMode.a; the base colour is put back at the end of the iteration.
					if(isb == true && solidBrush != null)
					{
						if (forceBackFace == true)
                            solidBrush.Color = chartItem.alx.GetShadedColor(baseColor, ShadingMode.b);
						else
							solidBrush.Color = chartItem.alx.GetShadedColor(baseColor, ShadingMode.a);
						if(! this.IsGroupEnabled())
						{
							pen.Color = solidBrush.Color; 
						}
					}
					
					graphics.FillPolygon(brush, segment);
				}
				
				// Enabled groups outline the whole quad; disabled groups draw only the two long
				// edges.
				if(pen != null)
				{
					if(this.IsGroupEnabled() == true)
					{
						graphics.DrawPolygon(pen, segment);
					}
					else
					{
						graphics.DrawLine(pen, segment[0], segment[1]);
						graphics.DrawLine(pen, segment[2], segment[3]);
					}
				}

				if(isHistogram == true )
				{
					this.lastPolygon = (System.Drawing.PointF[])segment.Clone();
				}

				// Point indices map the visited pair back to the caller's data point; without them
				// the face is recorded with index -1.
				this.AddPolygon(seriesIndex, (pointIndices != null ? pointIndices[pointIndex] : -1), polygons, segment);

				if(baseFace != null && ischangeorder == false)
					this.DrawBaseFace(graphics, brush, solidBrush, pen, baseColor, baseFace, depthX, depthY, direction);

				if(reverse == false)
				{
					if(isy == true)
					{
						DrawSideFace(graphics, brush, solidBrush, pen, baseColor, endFace, depthX, depthY, 1);
						this.AddPolygon(seriesIndex, -2, polygons, endFace);
					}
				}
				else
				{
					if(isx == true)
					{
						DrawSideFace(graphics, brush, solidBrush, pen, baseColor, startFace, depthX, depthY, 2);
						this.AddPolygon(seriesIndex, -2, polygons, startFace);
					}
				}

				if(isb == true && solidBrush != null)
				{
					solidBrush.Color = baseColor; 
					if(! this.IsGroupEnabled())
					{
						pen.Color = solidBrush.Color; 
					}
				}
			}
		}
		/// <summary>
		/// Faces with fewer than four points are ignored. The clone matters because callers reuse
		/// their face arrays for later segments.
		/// </summary>
		private void AddPolygon(int seriesIndex, int pointIndex, Polygons3DList polygons, System.Drawing.PointF[] face)
		{
			if(face != null && face.Length > 3)
			{
				PolylineShape shape = new PolylineShape(seriesIndex, pointIndex, (System.Drawing.PointF[])face.Clone());
				polygons.Add(shape);
			}
		}
		/// <summary>
		/// Turns the series' cached min and max into pixels; if either conversion fails, or the
		/// width or height is zero, the result is Empty.
		/// </summary>
		internal System.Drawing.RectangleF GetSeriesBounds(ChartDataSeries series)
		{
			int X1=0, Y1=0;
			if(chartGroup.DataCoordToCoord(series.cacheMinX, series.cacheMinY, ref X1, ref Y1))
			{
				int X2=0, Y2=0;
				if(chartGroup.DataCoordToCoord(series.cacheMaxX, series.cacheMaxY, ref X2, ref Y2))
				{

					int left = System.Math.Min(X1, X2);
					int top = System.Math.Min(Y1, Y2);
                    int width = System.Math.Abs(X1 - X2);
                    int height = System.Math.Abs(Y1 - Y2);

					if(width != 0 && height != 0)
					{
						// Stacked groups use the full plot span along the axis that carries the
						// values: the plot's x and width when inverted, its y and height
						// otherwise.
						if(chartGroup.Stacked)
						{
							if(this.IsInverted() == true)
							{
								return new RectangleF(chartItem._x, top, chartItem._width, height);
							}
							else
							{
								return new RectangleF(left, chartItem._y, width, chartItem._height);
							}
						}
						else
						{
							return new RectangleF(left, top, width, height);
						}
					}
				}
			}
			return System.Drawing.RectangleF.Empty;
		}

		/// <summary>
		/// Same as GetSeriesBounds, but the y range is widened to take in baseValue. With cached Y
		/// of 5 to 20 and a base of 0, the bounds span 0 to 20.
		/// </summary>
		internal RectangleF GetSeriesBoundsWithBase(ChartDataSeries series, double baseValue)
		{
			int X1=0, Y1=0;
			if(chartGroup.DataCoordToCoord(series.cacheMinX, System.Math.Min(series.cacheMinY, baseValue), ref X1, ref Y1))
			{
				int X2=0, Y2=0;
				if(chartGroup.DataCoordToCoord(series.cacheMaxX, System.Math.Max(series.cacheMaxY, baseValue), ref X2, ref Y2))
				{
					int left = System.Math.Min(X1, X2); 
					int top = System.Math.Min(Y1, Y2); 
					int width = System.Math.Abs(X1 - X2); 
					int height = System.Math.Abs(Y1 - Y2); 

					if(width != 0 && height != 0)
					{
						if(chartGroup.Stacked)
						{
							if(this.IsInverted() == true)
							{
								return new RectangleF(chartItem._x, top, chartItem._width, height);
							}
							else
							{
								return new RectangleF(left, chartItem._y, width, chartItem._height);
							}
						}
						else
						{
							return new RectangleF(left, top, width, height);
						}
					}
				}
			}
			return System.Drawing.RectangleF.Empty;
		}

        /// <summary>
        /// Clips each pair of neighbouring points separately and adds whatever ChartGeometry.a
        /// returns, so shared vertices can appear twice in the output. Fewer than two points yields
        /// null; otherwise the array may be empty.
        /// </summary>
        protected PointF[] ClipPolyline(RectangleF rect, PointF[] points)
		{
			if(points.Length <= 1) return null;

			System.Collections.ArrayList result = new ArrayList();

			for(int i=0;i<points.Length - 1;i++)
			{
				System.Drawing.PointF start = points[i];
				System.Drawing.PointF end = points[i+1];

				System.Drawing.PointF[] so = ChartGeometry.a(rect, new System.Drawing.PointF[]{start, end});
				if(so != null) result.AddRange(so);
			}
			return (PointF[])result.ToArray(typeof(PointF));
		}
        /// <summary>
        /// Data-space form of ClipPolyline: a pair is added as two points only when ChartGeometry.a
        /// returns true, using the values it writes back through its ref arguments.
        /// </summary>
        protected PointF[] ClipDataPolyline(RectangleF rect, aj[] points)
		{
			if(points.Length <= 1) return null;

			System.Collections.ArrayList result = new ArrayList();

			for(int i=0;i<points.Length - 1;i++)
			{
                aj so = points[i];
                aj so2 = points[i + 1];
                double x = so.k();
                double y = so.j();
                double x2 = so2.k();
                double y2 = so2.j();

                if (ChartGeometry.a(rect, ref x, ref y, ref x2, ref y2))
				{
                    result.AddRange(new System.Drawing.PointF[] { new PointF((float)x, (float)y), new PointF((float)x2, (float)y2) });	
				}
			}
			return (PointF[])result.ToArray(typeof(PointF));
		}
		/// <summary>
		/// True when all four cached bounds are real values and the series spans more than 10000
		/// times the visible axis range on either axis. Example: series width 20000 on an axis from
		/// 0 to 1 gives true.
		/// </summary>
		protected bool IsOutOfRangeSeries(Axis2 xAxis, Axis2 yAxis, ChartDataSeries series)
		{
			double maxX = series.cacheMaxX;
			double maxY = series.cacheMaxY;
			double minX = series.cacheMinX;
			double minY = series.cacheMinY;

			return ((series.IsHole(maxX) == false) && (series.IsHole(maxY) == false) && 
				(series.IsHole(minX) == false) && (series.IsHole(minY) == false) && 
				(((maxX - minX) / (xAxis.Max() - xAxis.Min()) > 10000) || ((maxY - minY) / (yAxis.Max() - yAxis.Min()) > 10000)));
		}

		/// <summary>
		/// More than 2000 points are drawn in chunks of up to 2001 points that share their end
		/// points. With 4500 points the chunks cover 0 to 2000, 2000 to 4000 and 4000 to 4499.
		/// </summary>
		protected void DrawPolylineRounded(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.PointF[] points, bool straight)
		{
			int count = points.Length;
			if(count > 2000)
			{
				// The full-size buffer is reused for every chunk except the last, which gets a
				// buffer of its exact length so Array.Copy does not leave stale points behind.
				System.Drawing.PointF[] chunk = new System.Drawing.PointF[2001];
				for(int i=0; i<count-1; i=i+2000)
				{
					int end = i+2000;

					if(end >= count) 
					{
						end = count - 1;
						chunk = new System.Drawing.PointF[end - i + 1];
					}

					Array.Copy(points, i, chunk, 0, end-i+1);
					if (straight == true)
					{
						for (int k = 0; k < chunk.Length; k++)
							chunk[k].Y = (float)System.Math.Round((double)chunk[k].Y);
						graphics.DrawLines(pen, chunk);
					}
					else
					{
						// If DrawCurve throws, the chunk is drawn again as straight lines with
						// rounded Y.
						try
						{
							graphics.DrawCurve(pen, chunk);
						}
						catch
						{
							for (int k = 0; k < chunk.Length; k++)
								chunk[k].Y = (float)System.Math.Round((double)chunk[k].Y);
							graphics.DrawLines(pen, chunk);
						}
					}					
				}
			}
			else
			{
				// Without chunking, rounding writes into the caller's array, so the rounded Y
				// values stay in the points after the call.
				if (straight == true)
				{
					for (int k = 0; k < points.Length; k++)
						points[k].Y = (float)System.Math.Round((double)points[k].Y);
					graphics.DrawLines(pen, points);
				}
				else
				{
					try
					{
						graphics.DrawCurve(pen, points);
					}
					catch
					{
						for (int k = 0; k < points.Length; k++)
							points[k].Y = (float)System.Math.Round((double)points[k].Y);
						graphics.DrawLines(pen, points);
					}
				}
			}
		}
		/// <summary>
		/// With straight set to true, Y values are rounded and the points are joined by DrawLines.
		/// </summary>
		protected void DrawSmoothLine(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
            DrawPolylineRounded(graphics, pen, points, true);
		}
        /// <summary>
        /// With straight set to false, DrawCurve is tried first and straight lines are the
        /// fallback.
        /// </summary>
        protected void DrawStraightLine(System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.PointF[] points)
        {
            DrawPolylineRounded(graphics, pen, points, false);
        }
        /// <summary>
        /// Queues a marker effect instead of drawing it directly. A PointStyle, when given, sets
        /// colour, shape and size; otherwise the symbol renderer's values are used, and either size
        /// goes through painterEngine.e.
        /// </summary>
        internal void DrawPointSymbol(Ui.Util.VisualEffects.l effects, SymbolRenderer symbol, PointStyle pointStyle, PointF point)
        {
            if (pointStyle != null)
            {
                effects.a(new MarkerEffectItem(pointStyle.SymbolStyle.Color,
                    point,
                    pointStyle.SymbolStyle.Shape,
                    painterEngine.e((float)pointStyle.SymbolStyle.Size)));
            }
            else
            {
                effects.a(new MarkerEffectItem(symbol.h(), point, (SymbolShapeEnum)symbol.c(),
                    painterEngine.e((float)symbol.d())));
            }
        }
	} 
} 
