/*
 * Draws one 3D chart area and reports its legend state. The area owns a Chart3DView that holds the
 * projection, view and screen matrices, three axes kept in a collection, and a bar painter and
 * surface builder that both draw through that view. Draw sets a clip and the screen transform,
 * then paints back faces, axes, data and the rotation arrows or outline, depending on whether
 * interaction is capturing. Only the first chart group is drawn: bar and scatter points are
 * projected, sorted by depth and painted one at a time, while surface grids are projected, split
 * into cells and painted with floor and ceiling planes. The projection work is cached on the
 * points and redone when the view's MatrixChanged flag is set, and each drawing pass clears that
 * flag.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
   /// <summary>
   /// Defines and describes a Chart3D graph.
   /// </summary>
   [TypeConverter(typeof(ExpandableObjectConverter))] 
	public class Chart3DArea : baseChartArea, INotifyChanges
	{
		/// <summary>
		/// Built in the constructor on ChartView; AttachView points it at a replacement view.
		/// </summary>
		internal BarPainter BarRenderer;
		internal SurfaceContourBuilder SurfaceRenderer;
		// rendering device
		internal Chart3DView ChartView;
		// axes
		internal Chart3DAxis XAxis;
		internal Chart3DAxis YAxis;
		internal Chart3DAxis ZAxis;
		// collection of axes
		internal Chart3DAxisCollection AxisCollection;
		// chart groups
		internal Chart3DGroups ChartGroups;

		#region interaction

		/// <summary>
		/// Points both renderers at the new view before the view attaches back to this area and
		/// rebuilds its matrices, so they never hold the old view. The chart's interaction object
		/// gets the same view.
		/// </summary>
		internal void AttachView(Chart3DView view)
		{
			ChartView = view;
			BarRenderer.View = ChartView;
			SurfaceRenderer.view = ChartView;
			ChartView.AttachArea(this);
			ChartView.RebuildMatrices();
			Chart.Interaction.View = view;
		}

		#endregion interaction

		/// <summary>
		/// Reference to chart this chart area belongs to.
		/// </summary>
		internal VeldeRix Chart;

		#region Fonts and Pens

		/// <summary>
		/// Drawn under the world transform that Draw sets up, so the 0.08 size scales together with
		/// the rotation-axis arrows.
		/// </summary>
		internal Font LabelFont = new System.Drawing.Font("Arial", 0.08f);

		/// <summary>
		/// Shared and changed on every call to DrawRotationAxes. A width of 0 gives a one-pixel
		/// line, however the transform is scaled.
		/// </summary>
		internal Pen ArrowPen = new Pen(Color.Red,0);
		#endregion Fonts and Pens

		/// <summary>
		/// Maps a point key to the marker size chosen by depth cueing. DrawPointChart creates it
		/// only when depth cue is on and the chart has m_isWeb set, and clears it at the start of
		/// each later pass. DrawSymbol fills it.
		/// </summary>
		internal Hashtable DepthCueTable;

		/// <summary>
		/// The view is built first because the bar painter and the surface builder both take it.
		/// The axes are added to the collection in X, Y, Z order.
		/// </summary>
		internal Chart3DArea(baseChartStyle style, VeldeRix owner)
			: base(style, owner)
		{
			Chart = owner;

			ChartView = new Chart3DView(style, this);
			ChartView.RebuildMatrices();

			AxisCollection = new Chart3DAxisCollection(this);

			XAxis = new Chart3DAxis(Chart, this, AxisTypeEnum.AxisX);
			AxisCollection.Add(XAxis);

			YAxis = new Chart3DAxis(Chart, this, AxisTypeEnum.AxisY);
			AxisCollection.Add(YAxis);

			ZAxis = new Chart3DAxis(Chart, this, AxisTypeEnum.AxisZ);
			AxisCollection.Add(ZAxis);

			BarRenderer = new BarPainter(ChartView);
			SurfaceRenderer = new SurfaceContourBuilder(this, ChartView);

			// Shares the owner's group collection, so groups added to the chart are the ones this
			// area draws.
			ChartGroups = Chart.ChartGroups;
		}    

		#region Base Methods

		/// <summary>
		/// Keeps the gray brush's RGB in step with the new back color while keeping the elevation's
		/// transparency as its alpha. This is skipped while the chart is initializing.
		/// Color.FromArgb throws if Transparency lies outside 0..255.
		/// </summary>
		protected override void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			if (Chart != null && !Chart.IsInitializing)
				if (ChartGroups != null && ChartGroups[0].Elevation.GrayBrush != null)
					ChartGroups[0].Elevation.GrayBrush.Color = Color.FromArgb((int)ChartGroups[0].Elevation.Transparency, Style.BackColor);
			base.OnStyleChanged(sender, e);
		}

		/// <summary>
		/// Renders the chart area, its axes and its chart data.
		/// </summary>
		/// <param name="g">Graphics object to render on.</param>
		/// <param name="r">r</param>
			[EditorBrowsable(EditorBrowsableState.Never)] 
			[Browsable(false)]
		public override void Draw(Graphics g, Rectangle r)
		{
			// Without an interaction object nothing is drawn, not even the base background.
			if (!Visible || ChartView.Interaction == null)
				return;

			// do the base rendering; mostly fills background colors.
			base.Draw(g, r);

			// Saved so the caller's clip and transform come back at both exits below.
			GraphicsState gs = g.Save();
			Rectangle rect = new Rectangle(m_location, m_size);
			// get innermost rectangle after outer borders are drawn
			rect = m_ChartStyle.GetInnermostRect(rect);
			g.SetClip(rect);

			// The screen transform is set before the size check, so the view is updated even when
			// the rectangle is too small to draw in.
			ChartView.SetupScreenTransform(g, rect);
			// A rectangle narrower or shorter than 2 pixels gets the background only.
			if (rect.Width < 2 || rect.Height < 2)
			{
				g.Restore(gs);
				return;
			}

			g.MultiplyTransform(ChartView.ScreenMatrix);

			// In orthographic mode the axes are drawn last, over the data. Otherwise they are
			// drawn first, behind it.
			bool boxRendered = ChartView.IsOrthographic();

            // While the mouse is captured, back faces are skipped. Data is drawn only when
            // PreviewMethod is PreviewFull, which keeps dragging light.
            if (!ChartView.Interaction.IsCapture)
                ChartView.FillBackFaces(g);
			
			if (!boxRendered)
				AxisCollection.Draw(g, false);

			if ((!ChartView.Interaction.IsCapture) || ChartView.PreviewMethod == PreviewMethodEnum.PreviewFull)
				DrawData(g);

			// While capturing, the rotation arrows and the axes in their capture form replace the
			// box outline.
			if (ChartView.Interaction.IsCapture)
			{
				DrawRotationAxes(g);
				AxisCollection.Draw(g, true);
			}
			else if (ChartView.Boxed)
				ChartView.DrawOutline(g);

            if (boxRendered)
				AxisCollection.Draw(g, false);

			g.Restore(gs);

			// The zoom rectangle is drawn after the restore, in the caller's untransformed
			// coordinates.
			if(ChartView.Interaction.IsCapture)
				ChartView.Interaction.DrawZoomRectangle(g);
		}
		
		/// <summary>
		/// Only ChartGroups[0] is drawn. A surface group whose data has PointData layout draws
		/// nothing, and so does any other chart type.
		/// </summary>
		private void DrawData(Graphics graphics)
		{
			if (ChartGroups == null || ChartGroups.ChartGroupsCollection.Count == 0)
				return;

			Chart3DGroup chart3DGroup = ChartGroups[0];
			if (chart3DGroup.ChartData.Set == null)
				return;

			Chart3DTypeEnum chart3DType = chart3DGroup.ChartType;
			if (chart3DType == Chart3DTypeEnum.Bar || chart3DType == Chart3DTypeEnum.Scatter)
			{
				DrawPointChart(graphics, chart3DGroup, chart3DGroup.ChartData.Set);
				return;
			}
			if (chart3DType == Chart3DTypeEnum.Surface)
			{
				if (chart3DGroup.ChartData.Layout != DataLayoutEnum.PointData)
					DrawSurfaceChart(graphics, chart3DGroup, chart3DGroup.ChartData.Set);
			}
			else
				return;
		}
		#region AAGraph rendering methods

		/// <summary>
		/// A point counts as in range only if all three axes accept their own coordinate.
		/// </summary>
		internal bool IsInRange(DepthPoint point)
		{
			return XAxis.IsInRange(point.PosX) && YAxis.IsInRange(point.PosY) && ZAxis.IsInRange(point.PosZ);
		}

		internal bool IsInRange(double x, double y, double z)
		{
			return XAxis.IsInRange(x) && YAxis.IsInRange(y) && ZAxis.IsInRange(z);
		} 

		/// <summary>
		/// Projects the grid data and renders the surface with its floor and ceiling planes.
		/// </summary>
		/// <param name="graphics">Reference to Graphics object.</param>
		private void DrawSurfaceChart(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			// The cast below relies on this check: any layout other than PointData is a grid.
			if (dataSet.DataLayout == DataLayoutEnum.PointData)
				return;
			Chart3DDataSetGrid chart3DSGrid = (Chart3DDataSetGrid)dataSet;
			// Projection and cell building are cached. They run only after the view matrix
			// changes, and the painting below reuses them on later draws.
			if (View.MatrixChanged)
			{
				veldeRixVector vector;
				vector = default(veldeRixVector);
				
				// Hole points keep whatever Depth and screen position they already had.
				for (int index = 0; index < chart3DSGrid.PointData.Length; index++)
				{
					if (!chart3DSGrid.IsHole(chart3DSGrid.PointData[index].PosZ))
					{
						vector.Setup(chart3DSGrid.PointData[index]);
						vector.Multiply(ChartView.ProjectionMatrix);
						// A projected coordinate outside [-2, 2] on any axis marks the point as
						// off-view with Depth float.MinValue. For example, x = 2.5 drops the
						// point. Other points get a camera distance and screen x and y from the
						// view matrix.
						if (vector.x < -2.0 || vector.x > 2.0 || vector.y < -2.0 || vector.y > 2.0 || vector.z < -2.0 || vector.z > 2.0)
						{
							chart3DSGrid.PointData[index].Depth = float.MinValue;
						}
						else
						{
							chart3DSGrid.PointData[index].Depth = vector.Distance(ChartView.CameraOffset);
							vector.Multiply(ChartView.ViewMatrix);
							chart3DSGrid.PointData[index].ScreenScale = (float)vector.x;
							chart3DSGrid.PointData[index].ScreenOffset = (float)vector.y;
						}
					}
				}
				
				// A grid of CountX by CountY points has (CountX-1) by (CountY-1) cells. For
				// example, 11 by 6 points give 10 by 5 cells.
				int xCount;
				xCount = chart3DSGrid.CountX - 1;
				int yCount;
				yCount = chart3DSGrid.CountY - 1;

				// A filter of 0 means automatic. The step is derived from the cell count relative
				// to the area width, and it is at least 1. A filter of n keeps every n-th column
				// of cells.
				int columnMeshFilter = group.Surface.ColumnMeshFilter;
				if (columnMeshFilter == 0)
					columnMeshFilter = Math.Max(1, ChartDrawing.c(Chart3DSurface.DefaultScale * xCount / _width));
				int rowMeshFilter = group.Surface.RowMeshFilter;
				if (rowMeshFilter == 0)
					rowMeshFilter = Math.Max(1, ChartDrawing.c(Chart3DSurface.DefaultScale * yCount / _height));
				// Each cell takes 2 slots in triangle mode or 4 in the other mode. At full
				// resolution the count is exact: a 10 by 5 cell grid needs 100 triangle slots.
				// With a filter the size is estimated from CountX/filter+1 by CountY/filter+1.
				if (SurfaceContourBuilder.triangleMode)
				{
					if (columnMeshFilter == 1 && rowMeshFilter == 1)
						SurfaceRenderer.ResizeBuffers((chart3DSGrid.CountX - 1) * (chart3DSGrid.CountY - 1) * 2);
					else
						SurfaceRenderer.ResizeBuffers((chart3DSGrid.CountX / columnMeshFilter + 1) * (chart3DSGrid.CountY / rowMeshFilter + 1) * 2);
				}
				else
					SurfaceRenderer.ResizeBuffers((chart3DSGrid.CountX / columnMeshFilter + 1) * (chart3DSGrid.CountY / rowMeshFilter + 1) * 4);

				// The slot counter advances only for cells that are drawn, so hole cells use no
				// buffer space. Each cell writes at offset cellCount*2 or cellCount*4.
				SurfaceRenderer.extraTriangles.Clear();
				int cellCount;
				cellCount = 0;
				
				for (int index1 = 0; index1 < xCount; index1++)
				{
					if (columnMeshFilter == 0 || index1 % columnMeshFilter == 0)
					{
						for (int index2 = 0; index2 < yCount; ++index2)
						{
							if (rowMeshFilter == 0 || index2 % rowMeshFilter == 0)
							{
								if (!chart3DSGrid.IsHole(chart3DSGrid.GetPoint(index1, index2).PosZ))
								{
									// The last cell in a filtered row or column is clipped to the
									// grid edge. With xCount 10 and filter 3, cells start at 0, 3,
									// 6 and 9, and the cell at 9 gets a step of 1 because 9+3
									// exceeds 10.
									int columnStep = columnMeshFilter;
									if (index1 + columnMeshFilter > xCount)
										columnStep = xCount - index1;
									int rowStep = rowMeshFilter;
									if (index2 + rowMeshFilter > yCount)
										rowStep = yCount - index2;
									if (SurfaceContourBuilder.triangleMode)
										SurfaceRenderer.AddGridContourCell(group, chart3DSGrid, index1, index2, columnStep, rowStep, xCount, yCount, cellCount * 2);
									else
										SurfaceRenderer.AddCellWithEdgeMidpoints(chart3DSGrid, index1, index2, columnStep, rowStep, xCount, yCount, cellCount * 4);
									cellCount++;
								}
							}
						}
					}
				}
				// Runs once all cells are built. Clearing MatrixChanged makes the next draw reuse
				// these buffers.
				SurfaceRenderer.CollectVisibleItems();
				View.MatrixChanged = false;
			}

			// Surface painting runs with default smoothing, and the caller's mode is restored
			// afterwards.
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			if (smoothingMode != SmoothingMode.Default)
				graphics.SmoothingMode = SmoothingMode.Default;
			group.Contour.RefreshLevelValues();
			// Painter's order: whatever is drawn later covers what came before. PlaneOrder picks
			// floor-then-ceiling or ceiling-then-floor. SurfaceOrder puts the surface between the
			// two planes, or else after both. For example, PlaneOrder true with SurfaceOrder false
			// draws floor, ceiling, then surface.
			if (ChartView.PlaneOrder)
			{
				if (ChartView.Floor.IsContoured || ChartView.Floor.IsZoned)
					SurfaceRenderer.DrawMeshItems(graphics, group, AxisZ.Min, ChartView.Floor.IsContoured, ChartView.Floor.IsZoned, group.Elevation.IsShaded);
				if (ChartView.SurfaceOrder)
					SurfaceRenderer.DrawSurface(graphics, group);
				if (ChartView.Ceiling.IsContoured || ChartView.Ceiling.IsZoned)
					SurfaceRenderer.DrawMeshItems(graphics, group, AxisZ.Max, ChartView.Ceiling.IsContoured, ChartView.Ceiling.IsZoned, group.Elevation.IsShaded);
				if (!ChartView.SurfaceOrder)
					SurfaceRenderer.DrawSurface(graphics, group);
			}
			else
			{
				if (ChartView.Ceiling.IsContoured || ChartView.Ceiling.IsZoned)
					SurfaceRenderer.DrawMeshItems(graphics, group, AxisZ.Max, ChartView.Ceiling.IsContoured, ChartView.Ceiling.IsZoned, group.Elevation.IsShaded);
				if (ChartView.SurfaceOrder)
					SurfaceRenderer.DrawSurface(graphics, group);
				if (ChartView.Floor.IsContoured || ChartView.Floor.IsZoned)
					SurfaceRenderer.DrawMeshItems(graphics, group, AxisZ.Min, ChartView.Floor.IsContoured, ChartView.Floor.IsZoned, group.Elevation.IsShaded);
				if (!ChartView.SurfaceOrder)
					SurfaceRenderer.DrawSurface(graphics, group);
			}
			if (smoothingMode != SmoothingMode.Default)
				graphics.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Projects, sorts by depth and renders the points of a bar or scatter chart.
		/// </summary>
		private void DrawPointChart(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			// Bars need grid cells, so bar charts over PointData layout draw nothing.
			if (dataSet.DataLayout == DataLayoutEnum.PointData && group.ChartType == Chart3DTypeEnum.Bar)
				return;
			if (dataSet.PointData == null)
				return;

			// The table is cleared for every pass. It is created only for depth-cued web charts.
			if (DepthCueTable != null)
				DepthCueTable.Clear();
			else if (group.Elevation.DepthCue && Chart.m_isWeb)
				DepthCueTable = new Hashtable(dataSet.PointData.Length);

			group.Elevation.GrayBrush.Color = ChartView.BackColor;
			Color symbolColor = dataSet.SymbolStyle.Color;
			// Only visible colors take the elevation's transparency as alpha. A color with alpha 0
			// stays invisible.
			if (symbolColor.A != 0)
				symbolColor = Color.FromArgb((int)group.Elevation.Transparency, symbolColor);
			PointMarker marker = new PointMarker((MarkerShape)dataSet.SymbolStyle.Shape, symbolColor, dataSet.SymbolStyle.Size);
			if (!dataSet.SymbolStyle.OutlineColor.IsEmpty)
			{
				Color outlineColor = dataSet.SymbolStyle.OutlineColor;
				if (outlineColor.A != 0)
					outlineColor = Color.FromArgb((int)group.Elevation.Transparency, outlineColor);
				marker.OutlineColor = outlineColor;
				marker.OutlineWidth = dataSet.SymbolStyle.OutlineWidth;
			}

			Pen meshPen = new Pen(ChartView.ForeColor, 0.001f);
			veldeRixVector vector = default(veldeRixVector);
			DepthPoint[] points = dataSet.PointData;
			// Each point starts as off-view. Holes, including X or Y holes for point-layout sets,
			// and points outside the axis ranges keep that mark. Bars measure depth with projected
			// z fixed at -1, so bars sort by their base position and not by their height.
			// FinalMatrix then gives the screen position.
			if (View.MatrixChanged || !dataSet.syncNeeded)
			{
				for (int index = 0; index < points.Length; index++)
				{
					points[index].Depth = float.MinValue;
					if (dataSet.IsHole(points[index].PosZ))
						continue;
					if (dataSet is Chart3DDataSetPoint && (dataSet.IsHole(points[index].PosX) || dataSet.IsHole(points[index].PosY)))
						continue;
					if (!IsInRange(points[index]))
						continue;

					vector.Setup(points[index]);
					vector.Multiply(ChartView.ProjectionMatrix);
					if (group.ChartType == Chart3DTypeEnum.Bar)
						vector.z = -1.0;
					points[index].Depth = vector.Distance2(ChartView.CameraOffset);
					vector.Setup(points[index].PosX, points[index].PosY, points[index].PosZ);
					vector.Multiply(ChartView.FinalMatrix);
					points[index].ScreenScale = (float)vector.x;
					points[index].ScreenOffset = (float)vector.y;
				}
				// The drawing loop below stops at the first float.MinValue depth. It therefore
				// relies on DepthPoint's ordering putting off-view points after all drawable ones.
				Array.Sort<DepthPoint>(points);
				View.MatrixChanged = false;
			}

			// The bar painter is sized at three entries per point.
			if (group.ChartType == Chart3DTypeEnum.Bar)
				BarRenderer.Reset(points.Length * 3);

			bool useContourData = group.ChartData.ContourData != null && group.Contour.IsZoned;
			group.Contour.RefreshLevelValues();
			for (int index = 0; index < points.Length; index++)
			{
				if (points[index].Depth == float.MinValue)
					break;

				switch (group.ChartType)
				{
				case Chart3DTypeEnum.Scatter:
				{
					bool visible = true;
					DepthPoint nextPoint = null;
					// For point layout, sortIndex selects the series and Index selects the point
					// within it. A connected series draws a segment to the next point of the same
					// series unless that point is a hole.
					if (dataSet.DataLayout == DataLayoutEnum.PointData)
					{
						Chart3DDataSetPoint pointSet = (Chart3DDataSetPoint)dataSet;
						int series = points[index].sortIndex;
						int pointIndex = points[index].Index;
						visible = pointSet.SeriesCollection[series].Visible;
						if (pointSet.SeriesCollection[series].Connected && pointIndex + 1 < pointSet.SeriesCollection[series].Count)
						{
							nextPoint = (DepthPoint)pointSet.GetPointInternal(series, pointIndex + 1);
							if (pointSet.IsHole(nextPoint.PosX) || pointSet.IsHole(nextPoint.ScreenOffset) || pointSet.IsHole(nextPoint.PosZ))
								nextPoint = null;
						}
					}
					if (!visible)
						continue;

					Chart3DLineStyle lineStyle = dataSet.GetLStyleByHash(dataSet.PointData[index].sortIndex);
					if (nextPoint != null)
						DrawLine3D(graphics, lineStyle, points[index].ScreenScale, points[index].ScreenOffset, nextPoint.ScreenScale, nextPoint.ScreenOffset);
					DrawSymbol(graphics, group, points[index], marker, dataSet.GetSStyleByHash(points[index].sortIndex), lineStyle, dataSet.SymbolStyle.Size, points[index].PosZ, useContourData);
					break;
				}
				case Chart3DTypeEnum.Bar:
					// The cast holds because bar charts over PointData layout returned at the top.
					DrawBar(graphics, group, points[index], meshPen, (Chart3DDataSetGrid)dataSet, useContourData);
					break;
				}
			}
		}

		/// <summary>
		/// Both endpoints are converted from world to page space, and the line is drawn with an
		/// identity transform. The pen width is therefore in page units and is not stretched by the
		/// 3D world transform. The pen is created per call and disposed here.
		/// </summary>
		internal static void DrawLine3D(Graphics graphics, Chart3DLineStyle lineStyle, float x1, float y1, float x2, float y2)
		{
			Pen pen = lineStyle.CreatePen();
			PointF[] points = new PointF[] { new PointF(x1, y1), new PointF(x2, y2) };
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, points);
			GraphicsState state = graphics.Save();
			graphics.ResetTransform();
			graphics.DrawLine(pen, points[0], points[1]);
			graphics.Restore(state);
			pen.Dispose();
		}

		/// <summary>
		/// Narrows the coordinates to float and draws through the float overload.
		/// </summary>
		internal static void DrawLine3D(Graphics graphics, Chart3DLineStyle lineStyle, double x1, double y1, double x2, double y2)
		{
			DrawLine3D(graphics, lineStyle, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		/// <summary>
		/// Renders the symbol of a scatter point and its drop line.
		/// </summary>
		private void DrawSymbol(Graphics graphics, Chart3DGroup group, DepthPoint point, PointMarker defaultSymbol, Chart3DSymbolStyle symbolStyle, Chart3DLineStyle lineStyle, int symbolSize, double zValue, bool useContourData)
		{
			// The drop line runs from the point's screen position to the same point projected with
			// z set to -1, the bottom of the projected box.
			double cameraDistance = ChartView.CameraPoint.Length();
			if (group.Elevation.DropLines && lineStyle != null)
			{
				veldeRixVector floorPoint = new veldeRixVector(point.PosX, point.PosY, point.PosZ);
				floorPoint.Multiply(ChartView.ProjectionMatrix);
				floorPoint.z = -1.0;
				floorPoint.Multiply(ChartView.ViewMatrix);
				DrawLine3D(graphics, lineStyle, point.ScreenScale, point.ScreenOffset, (float)floorPoint.x, (float)floorPoint.y);
			}

			// The symbol is placed in page space and drawn with the transform reset, so its size
			// stays in pixels.
			PointF[] points = new PointF[] { new PointF(point.ScreenScale, point.ScreenOffset) };
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, points);
			GraphicsState state = graphics.Save();
			graphics.ResetTransform();
			// Without a per-point style, the shared default marker is changed in place. The zone
			// color and depth-cued size it gets here stay on it for the next point that uses it.
			if (symbolStyle == null)
			{
				if (group.Contour.IsZoned)
					defaultSymbol.FillColor = group.Contour.GetColorForValue(zValue, defaultSymbol.FillColor);
				if (group.Elevation.DepthCue)
				{
					// The size is scaled by how close the point is compared with the camera's
					// distance from the origin. At equal distance scale is 1, so the size becomes
					// symbolSize * 1.5.
					double scale = cameraDistance / ChartView.CameraPoint.Distance(point);
					// For example, a camera 10 units from the origin and a point 5 units from the
					// camera give scale 2. A symbolSize of 6 then becomes 15.
					defaultSymbol.MarkerSize = (int)(symbolSize * (scale + 0.5));
				}
				defaultSymbol.DrawMarker(graphics, points[0]);
			}
			else
			{
				// Here only fully opaque colors take the transparency alpha. The outline follows
				// the fill's alpha test, not its own.
				Color fillColor = symbolStyle.Color;
				if (fillColor.A == 255)
					fillColor = Color.FromArgb((int)group.Elevation.Transparency, fillColor);
				PointMarker marker = new PointMarker((MarkerShape)symbolStyle.Shape, fillColor, symbolStyle.Size);
				if (!symbolStyle.OutlineColor.IsEmpty)
				{
					Color outlineColor = symbolStyle.OutlineColor;
					if (fillColor.A == 255)
						outlineColor = Color.FromArgb((int)group.Elevation.Transparency, outlineColor);
					marker.OutlineColor = outlineColor;
					marker.OutlineWidth = symbolStyle.OutlineWidth;
				}
				if (group.Contour.IsZoned)
				{
					// The contour cell comes from sortIndex: the column is sortIndex modulo
					// CountY. With CountY 5, sortIndex 12 gives column 2.
					if (useContourData && group.ChartData.Set is Chart3DDataSetGrid)
					{
						Chart3DDataSetGrid grid = (Chart3DDataSetGrid)group.ChartData.Set;
						double contourValue = group.ChartData.ContourData[ChartDrawing.c(point.sortIndex, grid.CountY), point.sortIndex % grid.CountY];
						marker.FillColor = group.Contour.GetColorForValue(contourValue, marker.FillColor);
					}
					else
						marker.FillColor = group.Contour.GetColorForValue(point.PosZ, marker.FillColor);
				}
				if (group.Elevation.DepthCue)
				{
					veldeRixVector rotated = new veldeRixVector(point.PosX, point.PosY, point.PosZ);
					rotated.Multiply(ChartView.ProjectionMatrix);
					rotated.Multiply(ChartView.RotationMatrix);
					// Perspective sizing: Size 8 with Perspective 4 and rotated z 1 gives 8*4/3 =
					// 10.67, stored as 10. Sizes below 1 are raised to 1.
					double size = symbolStyle.Size * ChartView.Perspective / (ChartView.Perspective - rotated.z);
					if (size < 1.0)
						size = 1.0;
					marker.MarkerSize = (int)size;
					if (DepthCueTable != null)
					{
						// Point-layout sets key the table by series point offset, and grid sets
						// key it by sortIndex.
						if (group.ChartData.Set.DataLayout == DataLayoutEnum.PointData)
							DepthCueTable.Add(group.ChartData.SetPoint.GetSeriesPointOffset(point.sortIndex, point.Index), marker.MarkerSize);
						else
							DepthCueTable.Add(point.sortIndex, marker.MarkerSize);
					}
				}
				marker.DrawMarker(graphics, points[0]);
				// Each styled point builds its own marker, so that marker's resources are released
				// right after drawing.
				marker.ReleaseResources();
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Renders a single bar of a bar chart.
		/// </summary>
		private void DrawBar(Graphics graphics, Chart3DGroup group, DepthPoint point, Pen meshPen, Chart3DDataSetGrid grid, bool useContourData)
		{
			Chart3DBar bar = group.Bar;
			Chart3DElevation elevation = group.Elevation;
			veldeRixVector position = new veldeRixVector(point.PosX, point.PosY, point.PosZ);
			position.Multiply(ChartView.ProjectionMatrix);

			// The half widths act as percentages when the size is fixed. A value over 100, or an
			// unfixed size, takes the grid cell's rectangle as it is. Otherwise the rectangle is
			// scaled by half*0.02: ColumnWidth 100 gives half 50 and a factor of 1, and
			// ColumnWidth 50 gives a factor of 0.5.
			float colOffset = bar.ColumnWidth * 0.5f;
			float rowOffset = bar.RowWidth * 0.5f;
			float colSize = colOffset;
			float rowSize = rowOffset;
			// The cell rectangle comes from the grid by sortIndex and is divided by the view's
			// axis extents before use.
			RectangleF rect = grid.GetRectById(point.sortIndex);
			rect.X /= (float)ChartView.AxisExtentX;
			rect.Y /= (float)ChartView.AxisExtentY;
			rect.Width /= (float)ChartView.AxisExtentX;
			rect.Height /= (float)ChartView.AxisExtentY;

			if (colOffset > 100f || !bar.IsColFixed)
				colOffset = rect.X;
			else
				colOffset = colOffset * rect.X * 0.02f;
			if (rowOffset > 100f || !bar.IsRowFixed)
				rowOffset = rect.Y;
			else
				rowOffset = rowOffset * rect.Y * 0.02f;
			if (colSize > 100f || !bar.IsColFixed)
				colSize = rect.Width;
			else
				colSize = colSize * rect.Width * 0.02f;
			if (rowSize > 100f || !bar.IsRowFixed)
				rowSize = rect.Height;
			else
				rowSize = rowSize * rect.Height * 0.02f;

			// A per-cell color is used when set. Otherwise bars above the origin take the top
			// color and the others take the bottom color. Opaque colors get the transparency
			// alpha, and an unshaded elevation overrides the color with the gray brush color.
			Color barColor = bar.GetBarColor(ChartDrawing.c(point.sortIndex, grid.CountY), point.sortIndex % grid.CountY);
			if (barColor.IsEmpty)
			{
				if (point.PosZ > group.Bar.Origin)
					barColor = elevation.SurfaceTopColor;
				else
					barColor = elevation.SurfaceBottomColor;
			}
			if (barColor.A == 255)
				barColor = Color.FromArgb((int)elevation.Transparency, barColor);
			if (!elevation.IsShaded)
				barColor = elevation.GrayBrush.Color;

			Color baseColor = barColor;
			// The zone color comes from the bar end nearer the camera. If the base is farther than
			// the top, the bar's value is used. Otherwise the origin value is used.
			if (group.Contour.IsZoned)
			{
				veldeRixVector top = new veldeRixVector(point.PosX, point.PosY, point.PosZ);
				double topDistance = top.Distance(ChartView.CameraPoint);
				top.z = group.Bar.Origin;
				if (top.Distance(ChartView.CameraPoint) > topDistance)
					barColor = group.Contour.GetColorForValue(point.PosZ, baseColor);
				else
					barColor = group.Contour.GetColorForValue(group.Bar.Origin, baseColor);
			}
			// Contour data overrides the color only when the cell index lies inside the array,
			// with the view's back color as the fallback.
			if (useContourData)
			{
				double[,] contourData = group.ChartData.ContourData;
				int row = ChartDrawing.c(point.sortIndex, grid.CountY);
				int col = point.sortIndex % grid.CountY;
				if (row < contourData.GetLength(0) && col < contourData.GetLength(1))
				{
					double contourValue = contourData[row, col];
					barColor = group.Contour.GetColorForValue(contourValue, View.BackColor);
				}
			}

			if (point.PosZ > group.Bar.Origin)
				meshPen.Color = elevation.MeshTopColor;
			else
				meshPen.Color = elevation.MeshBottomColor;

			// A null pen makes the painter skip the mesh lines.
			if (elevation.IsMeshed)
			{
				BarRenderer.Render(graphics, group, position, meshPen, barColor, baseColor, colOffset, rowOffset, colSize, rowSize, useContourData, group.Elevation.IsShaded, point.sortIndex);
				return;
			}
			BarRenderer.Render(graphics, group, position, (Pen)null, barColor, baseColor, colOffset, rowOffset, colSize, rowSize, useContourData, group.Elevation.IsShaded, point.sortIndex);
		}

		/// <summary>
		/// Draws in the current world transform, so the labels at both ends scale with the line.
		/// </summary>
		private void DrawArrow(Graphics graphics, Pen pen, veldeRixVector from, veldeRixVector to, string fromLabel, string toLabel)
		{
			float x1 = (float)from.x;
			float y1 = (float)from.y;
			float x2 = (float)to.x;
			float y2 = (float)to.y;
			graphics.DrawLine(pen, x1, y1, x2, y2);
			graphics.DrawString(fromLabel, LabelFont, SystemBrushes.ControlText, x1, y1);
			graphics.DrawString(toLabel, LabelFont, SystemBrushes.ControlText, x2, y2);
		}

		/// <summary>
		/// Each axis arrow joins the view-matrix images of its unit points at -1 and +1. The axis
		/// being rotated is drawn 0.02 wide and the other two one pixel wide.
		/// </summary>
		private void DrawRotationAxes(Graphics graphics)
		{
			ArrowPen.EndCap = LineCap.ArrowAnchor;
			veldeRixVector start;
			start = default(veldeRixVector);
			veldeRixVector end;
			end = default(veldeRixVector);

			start.Setup(1.0f, 0.0f, 0.0f);
			end.Setup(-1.0f, 0.0f, 0.0f);
			ArrowPen.Color = Color.Red;
			start.Multiply(ChartView.ViewMatrix);
			end.Multiply(ChartView.ViewMatrix);
			if (ChartView.Interaction.RotationAxis == AxisTypeEnum.AxisX)
				ArrowPen.Width = 0.02f;
			else
				ArrowPen.Width = 0;
			DrawArrow(graphics, ArrowPen, start, end, "-X", "+X");

			start.Setup(0.0f, -1f, 0.0f);
			end.Setup(0.0f, 1.0f, 0.0f);
			ArrowPen.Color = Color.Green;
			start.Multiply(ChartView.ViewMatrix);
			end.Multiply(ChartView.ViewMatrix);
			if (ChartView.Interaction.RotationAxis == AxisTypeEnum.AxisY)
				ArrowPen.Width = 0.02f;
			else
				ArrowPen.Width = 0;
			DrawArrow(graphics, ArrowPen, start, end, "-Y", "+Y");

			start.Setup(0.0f, 0.0f, -1f);
			end.Setup(0.0f, 0.0f, 1.0f);
			ArrowPen.Color = Color.Blue;
			start.Multiply(ChartView.ViewMatrix);
			end.Multiply(ChartView.ViewMatrix);
			if (ChartView.Interaction.RotationAxis == AxisTypeEnum.AxisZ)
				ArrowPen.Width = 0.02f;
			else
				ArrowPen.Width = 0;
			DrawArrow(graphics, ArrowPen, start, end, "-Z", "+Z");
		} 
		#endregion AAGraph rendering methods
		#endregion Base Methods

		#region Chart3DArea properties

		/// <summary>
		/// Sets a static flag, so the mode applies to every area. Setting it marks the matrix
		/// changed so the next surface draw rebuilds its buffers in the new mode.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool OldWay
		{
			get { return SurfaceContourBuilder.triangleMode; }
			set
			{
				SurfaceContourBuilder.triangleMode = value;
				View.MatrixChanged = true;
				NotifyChanges();
			}
		}

		[LocalizedDescription("Gets the 3d-view object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DView View
		{
			get { return ChartView; }
		}

		[LocalizedDescription("Gets the X axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Chart3DAxis AxisX
		{
			get { return XAxis; }
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		[LocalizedDescription("Gets the Y axis object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DAxis AxisY
		{
			get { return YAxis; }
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		[LocalizedDescription("Gets the Z axis object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DAxis AxisZ
		{
			get { return ZAxis; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the axes collection object")]
		public Chart3DAxisCollection Axes
		{
			get { return AxisCollection; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal baseChartStyle baseStyle
		{
			get { return base.Style; }
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the chart area style")]
		public new Style Style
		{
			// Returns the chart's AreaStyle. The style held by the base class is reached through
			// baseStyle.
			get { return Chart.AreaStyle; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.")]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")]
		public new Point LocationDefault
		{
			get { return base.LocationDefault; }
			set { base.LocationDefault = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public new Size Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")]
		public new Size SizeDefault
		{
			get { return base.SizeDefault; }
			set { base.SizeDefault = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// False during initialization. A zoned and shaded group, or a zoned floor or ceiling,
		/// makes the legend zoned.
		/// </summary>
		internal bool isLegendZoned
		{
			get
			{
				if (Chart.IsInitializing)
					return false;
				if (ChartGroups[0].Contour.IsZoned && ChartGroups[0].Elevation.IsShaded)
					return true;
				return View.Ceiling.IsZoned || View.Floor.IsZoned;
			}
		}

		/// <summary>
		/// Contour lines, zoning without shading, or a contoured floor or ceiling all make the
		/// legend contoured.
		/// </summary>
		internal bool isLegendContoured
		{
			get
			{
				if (Chart.IsInitializing)
					return false;
				if (ChartGroups[0].Contour.IsContoured)
					return true;
				if (ChartGroups[0].Contour.IsZoned && !ChartGroups[0].Elevation.IsShaded)
					return true;
				return View.Ceiling.IsContoured || View.Floor.IsContoured;
			}
		}

		/// <summary>
		/// The checks run in order. Missing data gives false. Data that is present during
		/// initialization gives true, and so does point layout. Otherwise the contour's own legend
		/// flag must be set, plus one of these: a contoured or zoned non-scatter group that is
		/// meshed or shaded, a zoned scatter group, or a surface with a complex floor or ceiling.
		/// </summary>
		internal bool isLegend
		{
			get
			{
				if (Chart == null || ChartGroups == null || ChartGroups[0].ChartData == null)
					return false;
				if (Chart.IsInitializing && ChartGroups[0].ChartData.Set != null)
					return true;
				if (ChartGroups[0].ChartData.Set == null)
					return false;
				if (ChartGroups[0].ChartData.Set.DataLayout == DataLayoutEnum.PointData)
					return true;
				if (ChartGroups[0].Contour == null || ChartGroups[0].Elevation == null)
					return false;

				Chart3DGroup group = ChartGroups[0];
				if (group.Contour.isLegend)
				{
					if (group.ChartType != Chart3DTypeEnum.Scatter
						&& (group.Contour.IsContoured || group.Contour.IsZoned)
						&& (group.Elevation.IsMeshed || group.Elevation.IsShaded))
						return true;
					if (group.ChartType == Chart3DTypeEnum.Scatter && group.Contour.IsZoned)
						return true;
					if (View == null)
						return false;
					if (group.ChartType == Chart3DTypeEnum.Surface && (View.Ceiling.isComplex || View.Floor.isComplex))
						return true;
				}
				return false;
			}
		}

		internal VeldeRix mChart
		{
			get { return Chart; }
		}

		#endregion Chart3DArea properties

		/// <summary>
		/// The legend is notified too, since its zoned and contoured state is derived from this
		/// area. This step is skipped while the chart is initializing.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges()
		{
			base.NotifyChanges();
			if (Chart != null && !Chart.IsInitializing && Chart.Legend != null)
				Chart.Legend.NotifyChanges();
		}
	}
}
