/*
 * Draws the 3D chart area for a scatter, bar or surface chart and answers the legend's questions
 * about contour and zone display. The constructor builds one view plus X, Y and Z axes, and hands
 * that view to a bar renderer and a surface mesh. Draw clips to the inner rectangle, applies the
 * view transform and sequences axes, data and box. Only the first chart group is drawn. Before
 * drawing, each data point gets a depth, or float.MinValue to skip it, plus the projected X/Y
 * stored through Weight and Scale; that pass reruns only while View.ba is true, and View.ba is
 * cleared afterwards.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DArea : C1.Win.DorviRoBase.baseChartArea, INotifyChanges
	{
		/// <summary>
		/// Renderer for bar charts. It is built on chartView, and AttachView repoints it whenever
		/// the view is replaced.
		/// </summary>
		internal BarRenderer barDrawer;
		/// <summary>
		/// Surface mesh renderer that shares chartView. DrawSurface sizes and fills its cell list
		/// before drawing from it.
		/// </summary>
		internal ContourMesh surfaceDrawer;
		internal Chart3DView chartView;
		internal Chart3DAxis xAxis;
		internal Chart3DAxis yAxis;
		internal Chart3DAxis zAxis;
		internal Chart3DAxisCollection axisCollection;
		internal Chart3DGroups chartGroups;
		internal VeldeRix chart;
		/// <summary>
		/// The labels are drawn while the view's world transform is applied, so this small size is
		/// scaled along with the rotation axes.
		/// </summary>
		internal Font labelFont = new Font("Arial", .08f);
		/// <summary>
		/// A width of 0 makes GDI+ draw a one-pixel line whatever the transform is.
		/// DrawRotationAxes changes the width, color and end cap on every call.
		/// </summary>
		internal Pen axisPen = new Pen(Color.Red, 0);
		/// <summary>
		/// Symbol colors keyed by point index. It is created only when depth cueing is on and
		/// chart.m_isWeb is set, and it is cleared at the start of each DrawPoints pass, because
		/// Hashtable.Add throws on a repeated key.
		/// </summary>
		internal Hashtable depthColorCache;

		/// <summary>
		/// Swaps in another view. Both renderers are repointed before the view's own calls run, so
		/// nothing keeps a reference to the old view.
		/// </summary>
		internal void AttachView(Chart3DView view)
		{
			chartView = view;
			barDrawer.view = chartView;
			surfaceDrawer.view = chartView;
			chartView.a(this);
			chartView.g();
		}

		/// <summary>
		/// The view must exist before the renderers, since both take chartView. The three axes are
		/// added to the collection in X, Y, Z order.
		/// </summary>
		internal Chart3DArea(baseChartStyle style, VeldeRix owner) : base(style, owner)
		{
			chart = owner;
			chartView = new Chart3DView(style, this);
			chartView.g();
			axisCollection = new Chart3DAxisCollection(this);
			xAxis = new Chart3DAxis(chart, this, AxisTypeEnum.AxisX);
			axisCollection.AddAxis(xAxis);
			yAxis = new Chart3DAxis(chart, this, AxisTypeEnum.AxisY);
			axisCollection.AddAxis(yAxis);
			zAxis = new Chart3DAxis(chart, this, AxisTypeEnum.AxisZ);
			axisCollection.AddAxis(zAxis);
			barDrawer = new BarRenderer(chartView);
			surfaceDrawer = new ContourMesh(this, chartView);
			chartGroups = chart.ChartGroups;
		}

		/// <summary>
		/// Keeps the first group's gray brush at the area's back color, with its alpha replaced by
		/// Elevation.Transparency. This is skipped while the chart is initializing.
		/// </summary>
		protected override void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			if (chart != null && !chart.IsInit && chartGroups != null && chartGroups[0].Elevation.GrayBrush != null)
			{
				chartGroups[0].Elevation.GrayBrush.Color = Color.FromArgb((int) chartGroups[0].Elevation.Transparency, Style.BackColor);
			}

			base.OnStyleChanged(sender, e);
		}

		/// <summary>
		/// Returns early when the area is hidden or the view has no interaction object. During a
		/// capture, groups are drawn only when PreviewMethod is PreviewFull, and the rotation axes
		/// and capture-mode axes are drawn on top.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override void Draw(Graphics g, Rectangle r)
		{
			if (!Visible || chartView.Interaction == null)
			{
				return;
			}

			base.Draw(g, r);
			// The graphics state is saved before clipping and the transform, so every exit path
			// below must restore it.
			GraphicsState state = g.Save();
			Rectangle bounds = new Rectangle(m_location, m_size);
			bounds = m_ChartStyle.GetInnermostRect(bounds);
			g.SetClip(bounds);
			chartView.a(g, bounds);

			// An inner rectangle narrower or shorter than 2 pixels leaves nothing to draw. The
			// state is restored here because this exit bypasses the Restore at the end.
			if (bounds.Width < 2 || bounds.Height < 2)
			{
				g.Restore(state);
				return;
			}

			g.MultiplyTransform(chartView.ap);
			// n() decides whether the axes go before the data, and are hidden behind it, or after
			// it, drawn over it.
			bool axesLast = chartView.n();
			if (!chartView.Interaction.IsCapture)
			{
				chartView.b(g);
			}

			if (!axesLast)
			{
				axisCollection.DrawAxes(g, false);
			}

			if (!chartView.Interaction.IsCapture || chartView.PreviewMethod == PreviewMethodEnum.PreviewFull)
			{
				this.DrawGroups(g);
			}

			if (chartView.Interaction.IsCapture)
			{
				this.DrawRotationAxes(g);
				axisCollection.DrawAxes(g, true);
			}
			else if (chartView.Boxed)
			{
				chartView.c(g);
			}

			if (axesLast)
			{
				axisCollection.DrawAxes(g, false);
			}

			// Restored before Interaction.a, so that call draws in untransformed page coordinates.
			g.Restore(state);
			if (chartView.Interaction.IsCapture)
			{
				chartView.Interaction.a(g);
			}
		}

		/// <summary>
		/// Only chartGroups[0] is rendered. A surface whose layout is Adjacent, and any chart type
		/// not listed here, draws nothing.
		/// </summary>
		private void DrawGroups(Graphics graphics)
		{
			if (chartGroups == null || chartGroups.ChartGroupsCollection.Count == 0)
				return;
			
			Chart3DGroup group = chartGroups[0];

			if (group.ChartData.Set == null)
				return;

			switch (group.ChartType)
			{
				case Chart3DTypeEnum.Scatter:
				case Chart3DTypeEnum.Bar:
					DrawPoints(graphics, group, group.ChartData.Set);
					return;

				case Chart3DTypeEnum.Surface:
					if (group.ChartData.Layout != Chart3DSurfaceLayoutEnum.Adjacent)
						DrawSurface(graphics, group, group.ChartData.Set);
					return;
			}
		}

		/// <summary>
		/// True only when all three coordinates fall inside their own axis ranges. A point outside
		/// any one axis is rejected.
		/// </summary>
		internal bool IsPointInRange(DepthSortedPoint point)
		{
			return xAxis.IsInRange(point.PosX()) && yAxis.IsInRange(point.PosY()) && zAxis.IsInRange(point.PosZ());
		}

		internal bool IsInRange(double x, double y, double z)
		{
			return xAxis.IsInRange(x) && yAxis.IsInRange(y) && zAxis.IsInRange(z);
		}

		/// <summary>
		/// ShowContourMesh is static on ContourMesh, so this setter changes the mode for every
		/// area. It sets View.ba so the next DrawSurface rebuilds its cells, then notifies the
		/// legend.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool OldWay { get { return ContourMesh.ShowContourMesh; } set { ContourMesh.ShowContourMesh = value; View.ba = true; NotifyChanges(); } }

		/// <summary>
		/// Draws a gridded surface; list-layout data is ignored. The cell build runs only while
		/// View.ba is set. The planes and the surface are then drawn in an order chosen from
		/// PlaneOrder and SurfaceOrder, so that nearer layers are painted over farther ones.
		/// </summary>
		private void DrawSurface(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			if (dataSet.DataLayout == Chart3DDataLayoutEnum.List)
				return;
			
			Chart3DDataSetGrid grid = (Chart3DDataSetGrid) dataSet;
			HomogeneousVector vector;
			int index;
			int lastColumn;
			int lastRow;
			int columnStep;
			int rowStep;
			int cellCount;
			int column;
			int row;
			if (View.ba)
			{
				vector = new HomogeneousVector();
				// Hole points keep whatever depth and position they already had. The other points
				// are transformed by chartView.ar, and those landing outside the cube from -2 to 2
				// on any axis get depth float.MinValue.
				for (index = 0; index < grid.PointData.Length; index++)
				{
					if (grid.IsHole(grid.PointData[index].PosZ()))
					{
						continue;
					}
					vector.SetFromPoint(grid.PointData[index]);
					vector.Transform(chartView.ar);
					if (vector.X < -2 || vector.X > 2 || vector.Y < -2 || vector.Y > 2 || vector.Z < -2 || vector.Z > 2)
					{
						grid.PointData[index].Depth(float.MinValue);
					}
					else
					{
						grid.PointData[index].Depth(vector.DistanceTo(chartView.jx));
						// Transformed again by aw. The resulting X and Y are stored through Weight
						// and Scale as the point's drawing position.
						vector.Transform(chartView.aw);
						grid.PointData[index].Weight((float) vector.X);
						grid.PointData[index].Scale((float) vector.Y);
					}
				}

				lastColumn = grid.CountX - 1;
				lastRow = grid.CountY - 1;
				// A filter of 0 means automatic. The step is derived from DefaultMeshWidth and the
				// area size, and never falls below 1.
				columnStep = group.Surface.ColumnMeshFilter;
				if (columnStep == 0)
				{
					columnStep = Math.Max(1, MathUtil.c(Chart3DSurface.DefaultMeshWidth * lastColumn / _width));
				}

				rowStep = group.Surface.RowMeshFilter;
				if (rowStep == 0)
				{
					rowStep = Math.Max(1, MathUtil.c(Chart3DSurface.DefaultMeshWidth * lastRow / _height));
				}

				if (ContourMesh.ShowContourMesh)
				{
					// The buffer holds 2 entries per cell in contour-mesh mode and 4 otherwise.
					// For example, CountX 5 and CountY 4 at step 1 give 4*3*2 = 24. At step 2 they
					// give (5/2+1)*(4/2+1)*2 = 3*3*2 = 18.
					if (columnStep == 1 && rowStep == 1)
					{
						surfaceDrawer.ResizeCells((grid.CountX - 1) * (grid.CountY - 1) * 2);
					}
					else
					{
						surfaceDrawer.ResizeCells((grid.CountX / columnStep + 1) * (grid.CountY / rowStep + 1) * 2);
					}
				}
				else
				{
					surfaceDrawer.ResizeCells((grid.CountX / columnStep + 1) * (grid.CountY / rowStep + 1) * 4);
				}

				cellCount = 0;
				// Visits every columnStep-th column and every rowStep-th row. A cell whose corner
				// point is a hole is skipped and takes no slot in the buffer.
				for (column = 0; column < lastColumn; column++)
				{
					if (columnStep == 0 || column % columnStep == 0)
					{
						for (row = 0; row < lastRow; row++)
						{
							if (rowStep == 0 || row % rowStep == 0)
							{
								if (!grid.IsHole(grid.GetPoint(column, row).PosZ()))
								{
									int columnSpan = columnStep;
									// The span is clipped at the grid edge. With step 3 and
									// lastColumn 4, column 3 gets span 1 instead of 3.
									if (column + columnStep > lastColumn)
									{
										columnSpan = lastColumn - column;
									}

									int rowSpan = rowStep;
									if (row + rowStep > lastRow)
									{
										rowSpan = lastRow - row;
									}

									if (ContourMesh.ShowContourMesh)
									{
										// The offset cellCount*2 (or *4 below) matches the
										// per-cell factor used in ResizeCells, so the cells are
										// packed without gaps.
										surfaceDrawer.BuildTriangleCells(grid, column, row, columnSpan, rowSpan, lastColumn, lastRow, cellCount * 2);
									}
									else
									{
										surfaceDrawer.BuildSplitCells(grid, column, row, columnSpan, rowSpan, lastColumn, lastRow, cellCount * 4);
									}

									cellCount++;
								}
							}
						}
					}
				}
				
				surfaceDrawer.CollectVisibleCells();
				View.ba = false;
			}

			// Anti-aliasing is switched off while the surface is drawn, and the caller's mode is
			// put back at the end.
			SmoothingMode smoothing = graphics.SmoothingMode;
			if (smoothing != SmoothingMode.Default)
			{
				graphics.SmoothingMode = SmoothingMode.Default;
			}

			group.Contour.h();
			if (chartView.PlaneOrder)
			{
				if (chartView.Floor.IsContoured || chartView.Floor.IsZoned)
				{
					surfaceDrawer.DrawContours(graphics, group, AxisZ.Min, chartView.Floor.IsContoured, chartView.Floor.IsZoned, group.Elevation.IsShaded);
				}

				if (chartView.SurfaceOrder)
				{
					surfaceDrawer.DrawAllSurfaces(graphics, group);
				}

				if (chartView.Ceiling.IsContoured || chartView.Ceiling.IsZoned)
				{
					surfaceDrawer.DrawContours(graphics, group, AxisZ.Max, chartView.Ceiling.IsContoured, chartView.Ceiling.IsZoned, group.Elevation.IsShaded);
				}

				if (!chartView.SurfaceOrder)
				{
					surfaceDrawer.DrawAllSurfaces(graphics, group);
				}
			}
			else
			{
				if (chartView.Ceiling.IsContoured || chartView.Ceiling.IsZoned)
				{
					surfaceDrawer.DrawContours(graphics, group, AxisZ.Max, chartView.Ceiling.IsContoured, chartView.Ceiling.IsZoned, group.Elevation.IsShaded);
				}

				if (chartView.SurfaceOrder)
				{
					surfaceDrawer.DrawAllSurfaces(graphics, group);
				}

				if (chartView.Floor.IsContoured || chartView.Floor.IsZoned)
				{
					surfaceDrawer.DrawContours(graphics, group, AxisZ.Min, chartView.Floor.IsContoured, chartView.Floor.IsZoned, group.Elevation.IsShaded);
				}

				if (!chartView.SurfaceOrder)
				{
					surfaceDrawer.DrawAllSurfaces(graphics, group);
				}
			}

			if (smoothing != SmoothingMode.Default)
			{
				graphics.SmoothingMode = smoothing;
			}
		}

		/// <summary>
		/// Draws scatter symbols or bars for the first group. Bar charts with list-layout data are
		/// ignored. Points are given depths, sorted with Array.Sort and drawn in that order, so how
		/// they overlap follows DepthSortedPoint's comparison.
		/// </summary>
		private void DrawPoints(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			if ((dataSet.DataLayout == Chart3DDataLayoutEnum.List) && group.ChartType == Chart3DTypeEnum.Bar)
				return;
			
			if (dataSet.PointData == null)
				return;
			
			if (depthColorCache != null)
			{
				depthColorCache.Clear();
			}
			else if (group.Elevation.DepthCue && chart.m_isWeb)
			{
				depthColorCache = new Hashtable(dataSet.PointData.Length);
			}

			// The gray brush follows the view's back color on each draw. DrawBar uses it as the
			// bar color when shading is off.
			group.Elevation.GrayBrush.Color = chartView.BackColor;

			Color symbolColor = dataSet.SymbolStyle.Color;
			// Only a symbol color that isn't fully transparent gets the elevation transparency. A
			// color with alpha 0 stays invisible.
			if (symbolColor.A != 0)
			{
				symbolColor = Color.FromArgb((int) group.Elevation.Transparency, symbolColor);
			}

			SymbolDrawer symbol = new SymbolDrawer((SymbolShapeEnum) dataSet.SymbolStyle.Shape, symbolColor, dataSet.SymbolStyle.Size);
			Color outlineColor;
			if (!dataSet.SymbolStyle.OutlineColor.IsEmpty)
			{
				outlineColor = dataSet.SymbolStyle.OutlineColor;
				if (outlineColor.A != 0)
				{
					outlineColor = Color.FromArgb((int) group.Elevation.Transparency, outlineColor);
				}

				symbol.b(outlineColor);
				symbol.b(dataSet.SymbolStyle.OutlineWidth);
			}

			Pen meshPen = new Pen(chartView.ForeColor, .001f);
			HomogeneousVector vector;
			vector = new HomogeneousVector();
			DepthSortedPoint[] points = dataSet.PointData;
			// Every point starts the pass with depth float.MinValue. It gets a real depth only
			// when it isn't a hole, has non-hole X and Y in a point dataset, and lies inside all
			// three axis ranges.
			if (View.ba || !dataSet.NeedsRefresh)
			{
				for (int index = 0; index < points.Length; index++)
				{
					points[index].Depth(float.MinValue);
					if (dataSet.IsHole(points[index].PosZ()))
					{
						continue;
					}
					if (dataSet is Chart3DDataSetPoint && (dataSet.IsHole(points[index].PosX()) || dataSet.IsHole(points[index].PosY())))
					{
						continue;
					}
					if (this.IsPointInRange(points[index]))
					{
						vector.SetFromPoint(points[index]);
						vector.Transform(chartView.ar);
                        // For bars, Z is forced to -1 before measuring, so bars are ordered by
                        // their base position rather than by their height.
                        if (group.ChartType == Chart3DTypeEnum.Bar)
						    vector.Z = -1;
						
						points[index].Depth(vector.SquaredDistanceTo(chartView.jx));
						// The drawing position comes from the raw X, Y and Z put through ax, not
						// from the ar-transformed vector.
						vector.SetComponents(points[index].PosX(), points[index].PosY(), points[index].PosZ());
						vector.Transform(chartView.ax);
						points[index].Weight((float) vector.X);
						points[index].Scale((float) vector.Y);
					}
				}

				Array.Sort(points);
				View.ba = false;
			}

            if (group.ChartType == Chart3DTypeEnum.Bar)
			{
				// Allocates three entries per point in the bar renderer before any bar is drawn.
				barDrawer.Initialize(points.Length * 3);
			}

			bool useContourData = group.ChartData.ContourData != null && group.Contour.IsZoned;
			for (int index = 0; index < points.Length; index++)
			{
				// The loop stops at the first point left with depth float.MinValue, and no point
				// after it in the sorted order is drawn.
				if (points[index].Depth() == float.MinValue)
					return;
				
                switch (group.ChartType)
                {
                    case Chart3DTypeEnum.Scatter:
                        bool visible = true;
                        DepthSortedPoint nextPoint = null;
                        // For list data, Priority gives the series and Order gives the position in
                        // that series. In a connected series, every point except the last gets a
                        // line to the next one.
                        if (dataSet.DataLayout == Chart3DDataLayoutEnum.List)
                        {
                            Chart3DDataSetPoint pointSet = (Chart3DDataSetPoint) dataSet;
                            int series = points[index].Priority;
                            int order = points[index].Order();
                            visible = pointSet.SeriesCollection[series].Visible;
                            if (pointSet.SeriesCollection[series].Connected && order + 1 < pointSet.SeriesCollection[series].Count)
                            {
                                nextPoint = (DepthSortedPoint)pointSet.GetPointInternal(series, order + 1);
                            }
                        }

                        if (!visible)
                        {
                            continue;
                        }

                        Chart3DLineStyle lineStyle = dataSet.GetLStyleByHash(dataSet.PointData[index].Priority);
                        if (nextPoint != null)
                        {
                            // The segment is drawn before the symbol, so the symbol covers the
                            // line's end.
                            DrawSegment(graphics, lineStyle, points[index].Weight(), points[index].Scale(), nextPoint.Weight(), nextPoint.Scale());
                        }

                        DrawSymbol(graphics, group, points[index], symbol, dataSet.GetSStyleByHash(points[index].Priority), lineStyle, dataSet.SymbolStyle.Size, points[index].PosZ(), useContourData);
                        break;

                    case Chart3DTypeEnum.Bar:
                        DrawBar(graphics, group, points[index], meshPen, (Chart3DDataSetGrid) dataSet, useContourData);
                        break;
                }

			}
		}

		/// <summary>
		/// Maps the two ends from world to page coordinates and draws them with the transform
		/// reset. This keeps the pen width in page units instead of scaling it by the view
		/// transform. The pen is created here and disposed here.
		/// </summary>
		internal static void DrawSegment(Graphics graphics, Chart3DLineStyle lineStyle, float x1, float y1, float x2, float y2)
		{
			Pen pen = lineStyle.CreatePen();
			PointF[] ends;
			ends = new PointF[2];
			ends[0] = new PointF(x1, y1);
			ends[1] = new PointF(x2, y2);
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, ends);
			GraphicsState state = graphics.Save();
			graphics.ResetTransform();
			graphics.DrawLine(pen, ends[0], ends[1]);
			graphics.Restore(state);
			pen.Dispose();
		}

		internal static void DrawSegmentD(Graphics graphics, Chart3DLineStyle lineStyle, double x1, double y1, double x2, double y2)
		{
			DrawSegment(graphics, lineStyle, (float) x1, (float) y1, (float) x2, (float) y2);
		}

		/// <summary>
		/// Draws one symbol at the point's stored Weight/Scale position, optionally with a drop
		/// line down to Z = -1 in view space. A null symbolStyle uses the shared default symbol,
		/// which is mutated here; otherwise a new SymbolDrawer is built and released after drawing.
		/// </summary>
		private void DrawSymbol(Graphics graphics, Chart3DGroup group, DepthSortedPoint point, SymbolDrawer defaultSymbol, Chart3DSymbolStyle symbolStyle, Chart3DLineStyle lineStyle, int symbolSize, double zValue, bool useContourData)
		{
			double eyeDistance = chartView.jy.Length();
			HomogeneousVector dropPoint;
			if (group.Elevation.DropLines && lineStyle != null)
			{
				dropPoint = new HomogeneousVector(point.PosX(), point.PosY(), point.PosZ());
				dropPoint.Transform(chartView.ar);
				dropPoint.Z = -1;
				dropPoint.Transform(chartView.aw);
				DrawSegment(graphics, lineStyle, point.Weight(), point.Scale(), (float) dropPoint.X, (float) dropPoint.Y);
			}

			PointF[] screenPoints = (PointF[]) Array.CreateInstance(typeof(PointF), 1);
			screenPoints[0] = new PointF(point.Weight(), point.Scale());
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, screenPoints);
			GraphicsState state = graphics.Save();
			graphics.ResetTransform();
			if (symbolStyle == null)
			{
				if (group.Contour.IsZoned)
				{
					defaultSymbol.a(group.Contour.a(zValue, defaultSymbol.c()));
				}

				if (group.Elevation.DepthCue)
				{
					// The size is the ratio of eye distances plus 0.5. For example, a ratio of 1
					// gives 1.5 times symbolSize, and a ratio of 0.5 gives symbolSize.
					double depthRatio = eyeDistance/chartView.jy.DistanceToPoint(point);
					defaultSymbol.a((int) (symbolSize*(depthRatio + .5))); 
				}

				defaultSymbol.e(graphics, screenPoints[0]);
			}
			else
			{
				Color fillColor = symbolStyle.Color;
				if (fillColor.A > 0)
				{
					fillColor = Color.FromArgb((int) group.Elevation.Transparency, fillColor);
				}

				SymbolDrawer symbol = new SymbolDrawer((SymbolShapeEnum) symbolStyle.Shape, fillColor, symbolStyle.Size);
				Color outlineColor;
				if (!symbolStyle.OutlineColor.IsEmpty)
				{
					outlineColor = symbolStyle.OutlineColor;
					if (outlineColor.A > 0)
					{
						outlineColor = Color.FromArgb((int) group.Elevation.Transparency, outlineColor);
					}

					symbol.b(outlineColor);
					symbol.b(symbolStyle.OutlineWidth);
				}

				if (group.Contour.IsZoned)
				{
					if (useContourData && group.ChartData.Set is Chart3DDataSetGrid)
					{
						Chart3DDataSetGrid grid = (Chart3DDataSetGrid) group.ChartData.Set;
						// Priority is read as a flat grid index. The row is Priority modulo
						// CountY, and the column comes from MathUtil.c on the same pair.
						double contourValue = group.ChartData.ContourData[MathUtil.c(point.Priority, grid.CountY), point.Priority % grid.CountY];
						symbol.a(group.Contour.a(contourValue, symbol.c()));
					}
					else
					{
						symbol.a(group.Contour.a(point.PosZ(), symbol.c()));
					}
				}

				if (group.Elevation.DepthCue)
				{
					HomogeneousVector viewPoint = new HomogeneousVector(point.PosX(), point.PosY(), point.PosZ());
					viewPoint.Transform(chartView.ar);
					viewPoint.Transform(chartView.at);
					// Perspective scaling. With Size 10 and Perspective 4, z 0 gives 10 and z 2
					// gives 10*4/2 = 20. Results below 1 are raised to 1.
					double scaledSize = symbolStyle.Size*chartView.Perspective/(chartView.Perspective - viewPoint.Z);
					if (scaledSize < 1)
					{
						scaledSize = 1;
					}

					symbol.a((int) scaledSize);
					if (depthColorCache != null)
					{
						// List data is keyed by the flat index from series and order, and grid
						// data by Priority. A key that repeats within one pass would make
						// Hashtable.Add throw.
						if (group.ChartData.Set.DataLayout == Chart3DDataLayoutEnum.List)
						{
							depthColorCache.Add(group.ChartData.SetPoint.GetFlatIndex(point.Priority, point.Order()), symbol.a());
						}
						else
						{
							depthColorCache.Add(point.Priority, symbol.a());
						}
					}
				}

				symbol.e(graphics, screenPoints[0]);
				symbol.b();
			}

			graphics.Restore(state);
		}

		/// <summary>
		/// Works out a bar's footprint, color and mesh pen, then hands them to the bar renderer.
		/// The cell rectangle from the grid is first divided by the view's sx and sy factors.
		/// </summary>
		private void DrawBar(Graphics graphics, Chart3DGroup group, DepthSortedPoint point, Pen meshPen, Chart3DDataSetGrid grid, bool useContourData)
		{
			Chart3DBar bar = group.Bar;
			Chart3DElevation elevation = group.Elevation;
			HomogeneousVector position = new HomogeneousVector(point.PosX(), point.PosY(), point.PosZ());
			position.Transform(chartView.ar);
			float barX = bar.ColumnWidth*.5f;
			float barY = bar.RowWidth*.5f;
			float barWidth = barX;
			float barHeight = barY;
			RectangleF cell = grid.GetRectById(point.Priority);
			cell.X /= (float) chartView.sx;
			cell.Y /= (float) chartView.sy;
			cell.Width /= (float) chartView.sx;
			cell.Height /= (float) chartView.sy;
			// For a fixed column, the value is ColumnWidth percent of the cell value: ColumnWidth
			// 80 halves to 40, and 40*.02 = 0.8 of cell.X. A non-fixed column, or a half-width
			// above 100, takes the cell value as it is.
			if (barX > 100 || !bar.IsColFixed)
			{
				barX = cell.X;
			}
			else
			{
				barX = barX*cell.X*.02f;
			}

			if (barY > 100 || !bar.IsRowFixed)
			{
				barY = cell.Y;
			}
			else
			{
				barY = barY*cell.Y*.02f;
			}

			if (barWidth > 100 || !bar.IsColFixed)
			{
				barWidth = cell.Width;
			}
			else
			{
				barWidth = barWidth*cell.Width*.02f;
			}

			if (barHeight > 100 || !bar.IsRowFixed)
			{
				barHeight = cell.Height;
			}
			else
			{
                barHeight = barHeight*cell.Height*.02f;
			}

			// An empty per-bar color falls back to the elevation top or bottom color, depending on
			// whether the value is above Bar.Origin.
			Color barColor = bar.GetBarColor(MathUtil.c(point.Priority, grid.CountY), point.Priority % grid.CountY);
			if (barColor.IsEmpty)
			{
				if (point.PosZ() > group.Bar.Origin)
				{
					barColor = elevation.SurfaceTopColor;
				}
				else
				{
					barColor = elevation.SurfaceBottomColor;
				}
			}

			// Only fully opaque colors get the elevation transparency.
			if (barColor.A == 255)
			{
				barColor = Color.FromArgb((int) elevation.Transparency, barColor);
			}

			if (!elevation.IsShaded)
			{
				barColor = elevation.GrayBrush.Color;
			}

			// baseColor keeps the color chosen before contouring, and the renderer receives it
			// next to the possibly zoned barColor.
			Color baseColor = barColor;

			double contourValue = double.NaN;
			if (group.Contour.IsZoned)
			{
				HomogeneousVector topPoint = new HomogeneousVector(point.PosX(), point.PosY(), point.PosZ());
				double topDistance = topPoint.DistanceTo(chartView.jy);
				topPoint.Z = group.Bar.Origin;
				double originDistance = topPoint.DistanceTo(chartView.jy);
				// The zone color comes from the value or from Origin, whichever end is nearer to
				// jy.
				if (originDistance > topDistance)
				{
					barColor = group.Contour.a(point.PosZ(), baseColor);
				}
				else
				{
					barColor = group.Contour.a(group.Bar.Origin, baseColor);
				}
			}

			if (useContourData)
			{
				double[,] contourData = group.ChartData.ContourData;
				int column = MathUtil.c(point.Priority, grid.CountY);
				int row = point.Priority % grid.CountY;
				// The contour-data lookup is bounds-checked. A grid index beyond the array keeps
				// the color chosen above, and contourValue stays NaN.
				if (column < contourData.GetLength(0) && row < contourData.GetLength(1))
				{
					contourValue = contourData[column, row];
					barColor = group.Contour.a(contourValue, View.BackColor);
				}
			}

			if (point.PosZ() > group.Bar.Origin)
			{
				meshPen.Color = elevation.MeshTopColor;
			}
			else
			{
				meshPen.Color = elevation.MeshBottomColor;
			}

			// The mesh pen is passed only when meshing is on. Otherwise null is passed and no
			// outline pen is supplied.
			if (elevation.IsMeshed)
			{
				barDrawer.Draw(graphics, group, position, meshPen, barColor, baseColor, barX, barY, barWidth, barHeight, useContourData, group.Elevation.IsShaded, point.Priority);
			}
			else
			{
				barDrawer.Draw(graphics, group, position, null, barColor, baseColor, barX, barY, barWidth, barHeight, useContourData, group.Elevation.IsShaded, point.Priority);
			}
		}

		private void DrawAxisLine(Graphics graphics, Pen pen, HomogeneousVector from, HomogeneousVector to, string fromLabel, string toLabel)
		{
			float x1 = (float) from.X;
			float y1 = (float) from.Y;
			float x2 = (float) to.X;
			float y2 = (float) to.Y;
			graphics.DrawLine(pen, x1, y1, x2, y2);
			graphics.DrawString(fromLabel, this.labelFont, SystemBrushes.ControlText, x1, y1);
			graphics.DrawString(toLabel, this.labelFont, SystemBrushes.ControlText, x2, y2);
		}

		/// <summary>
		/// Draws the three unit axes through aw in red, green and blue while the view is being
		/// captured. The axis named by Interaction.RotationAxis gets width .02, which scales with
		/// the transform; the other two get the fixed one-pixel width 0.
		/// </summary>
		private void DrawRotationAxes(Graphics graphics)
		{
			axisPen.EndCap = LineCap.ArrowAnchor;
			HomogeneousVector start;
			start = new HomogeneousVector();
			HomogeneousVector end;
			end = new HomogeneousVector();
			start.SetComponents(1f, 0f, 0f);
			end.SetComponents(-1f, 0f, 0f);
			axisPen.Color = Color.Red;
			start.Transform(chartView.aw);
			end.Transform(chartView.aw);
			if (chartView.Interaction.RotationAxis == AxisTypeEnum.AxisX)
			{
				axisPen.Width = .02f;
			}
			else
			{
				axisPen.Width = 0f;
			}

			DrawAxisLine(graphics, axisPen, start, end, "-X", "+X");
			start.SetComponents(0f, -1f, 0f);
			end.SetComponents(0f, 1f, 0f);
			axisPen.Color = Color.Green;
			start.Transform(chartView.aw);
			end.Transform(chartView.aw);
			if (chartView.Interaction.RotationAxis == AxisTypeEnum.AxisY)
			{
				axisPen.Width = .02f;
			}
			else
			{
				axisPen.Width = 0f;
			}

			DrawAxisLine(graphics, axisPen, start, end, "-Y", "+Y");
			start.SetComponents(0f, 0f, -1f);
			end.SetComponents(0f, 0f, 1f);
			axisPen.Color = Color.Blue;
			start.Transform(chartView.aw);
			end.Transform(chartView.aw);
			if (chartView.Interaction.RotationAxis == AxisTypeEnum.AxisZ)
			{
				axisPen.Width = .02f;
			}
			else
			{
				axisPen.Width = 0f;
			}

			DrawAxisLine(graphics, axisPen, start, end, "-Z", "+Z");
		}

		[DescriptionText("Gets the 3d-view object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DView View { get { return chartView; } }
		
		[DescriptionText("Gets the X axis object"), RefreshProperties(RefreshProperties.Repaint), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DAxis AxisX { get { return xAxis; } }
		
		[DescriptionText("Gets the Y axis object"), RefreshProperties(RefreshProperties.Repaint), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DAxis AxisY { get { return yAxis; } }
		
		[DescriptionText("Gets the Z axis object"), RefreshProperties(RefreshProperties.Repaint), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DAxis AxisZ { get { return zAxis; } }
		
		[DescriptionText("Gets the axes collection object"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DAxisCollection Axes { get { return axisCollection; } }
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.DorviRoBase.baseChartStyle baseStyle { get { return base.Style; } }
		
		[DescriptionText("Gets the chart area style"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style { get { return chart.AreaStyle; } }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DescriptionText("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault." )]
		public Point Location { get { return base.Location; } set { base.Location = value; } }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DescriptionText("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning." )]
		public Point LocationDefault { get { return base.LocationDefault; } set { base.LocationDefault = value; } }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DescriptionText("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault." )]
		public Size Size { get { return base.Size; } set { base.Size = value; } }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DescriptionText("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning." )]
		public Size SizeDefault { get { return base.SizeDefault; } set { base.SizeDefault = value; } }
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string Text { get { return base.Text; } set { base.Text = value; } }

		/// <summary>
		/// True when the first group is zoned and shaded, or the ceiling or floor is zoned. Always
		/// false during initialization.
		/// </summary>
		internal bool isLegendZoned
		{
			get
			{
				if (chart.IsInit)
				{
					return false;
				}

				if (!(chartGroups[0].Contour.IsZoned && chartGroups[0].Elevation.IsShaded) && !View.Ceiling.IsZoned)
				{
					return View.Floor.IsZoned;
				}

				return true;
			}
		}
		
		/// <summary>
		/// True when the first group is contoured or zoned without shading, or the ceiling or floor
		/// is contoured. Always false during initialization.
		/// </summary>
		internal bool isLegendContoured
		{
			get
			{
				if (chart.IsInit)
				{
					return false;
				}

				if (!chartGroups[0].Contour.IsContoured && (!chartGroups[0].Contour.IsZoned || chartGroups[0].Elevation.IsShaded) && !View.Ceiling.IsContoured)
				{
					return View.Floor.IsContoured;
				}

				return true;
			}
		}
		
		/// <summary>
		/// Decides whether the legend is shown. During initialization, any data set is enough; list
		/// data always shows it. Grid data shows it only when Contour.isLegend is set and the
		/// chart's contour, zone, mesh, shading or plane settings give something to explain.
		/// </summary>
		internal bool isLegend
		{
			get
			{
				if (chart == null || chartGroups == null || chartGroups[0].ChartData == null)
				{
					return false;
				}

				if (chart.IsInit && chartGroups[0].ChartData.Set != null)
				{
					return true;
				}

				if (chartGroups[0].ChartData.Set == null)
				{
					return false;
				}

				if (chartGroups[0].ChartData.Set.DataLayout == Chart3DDataLayoutEnum.List)
				{
					return true;
				}

				if (chartGroups[0].Contour == null || chartGroups[0].Elevation == null)
				{
					return false;
				}

				if (chartGroups[0].Contour.isLegend)
				{
					if (chartGroups[0].ChartType != Chart3DTypeEnum.Scatter && (chartGroups[0].Contour.IsContoured || chartGroups[0].Contour.IsZoned) && (chartGroups[0].Elevation.IsMeshed || chartGroups[0].Elevation.IsShaded))
					{
						return true;
					}

					if (chartGroups[0].ChartType == Chart3DTypeEnum.Scatter && chartGroups[0].Contour.IsZoned)
					{
						return true;
					}

					if (View == null)
					{
						return false;
					}

					if (chartGroups[0].ChartType == Chart3DTypeEnum.Surface && (View.Ceiling.isComplex || View.Floor.isComplex))
					{
						return true;
					}
				}

				return false;
			}
		}
		
		internal VeldeRix mChart { get { return chart; } }

		/// <summary>
		/// After the base notification, the change is passed on to the legend so it can re-read the
		/// isLegend flags. This is skipped during initialization.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges()
		{
			base.NotifyChanges();
			if (chart != null && !chart.IsInit && chart.Legend != null)
			{
				chart.Legend.NotifyChanges();
			}
		}
	}
}
