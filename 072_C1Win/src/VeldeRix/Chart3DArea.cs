using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
    /// <summary>
    /// Summary description for Chart3DArea.
    /// </summary>
    [   
    TypeConverter(typeof(ExpandableObjectConverter)), 
    ]
    public partial class Chart3DArea : baseChartArea, INotifyChanges
	{
		internal BarFaceRenderer barRenderer;
		internal SurfaceRenderer meshBuilder;
		internal Chart3DView areaView;		// the view
		internal Chart3DAxis xAxis;			// X Axis
		internal Chart3DAxis yAxis;			// Y Axis
		internal Chart3DAxis zAxis;			// Z Axis
		internal Chart3DAxisCollection axisCollection;	// Axis Collection
		internal Chart3DGroups chartGroups;			// charts
		internal VeldeRix             chart3D;

		internal void AttachView(Chart3DView view)
		{
			areaView = view;
			barRenderer.View = areaView;
			meshBuilder.view = areaView;

			areaView.I9(this);	// This sets the internal parent reference in the View

				// Setup other parent references.
			areaView.ID();		
		}

		internal Font labelFont = new Font("Arial", (float)0.08);
		internal Pen axisPen = new Pen(Color.Red, (float)0.0);
		internal Hashtable depthCueTable = null;

		internal Chart3DArea(baseChartStyle c1Style, VeldeRix ctrl)
			: base(c1Style, ctrl)	// base class sets the location and size
		{
			chart3D = ctrl;
			
			areaView = new Chart3DView(c1Style, this);  // we need a ptr to the main ChartArea so local Draws can get to it

				// Setup other parent references.
			areaView.ID();

			axisCollection = new Chart3DAxisCollection(this);

			// We need to store these with a pointer to the Chart so we can create
			// new style objects when they are created.
			xAxis = new Chart3DAxis(chart3D, this, AxisTypeEnum.AxisX);
			axisCollection.AddAxis(xAxis);
			yAxis = new Chart3DAxis(chart3D, this, AxisTypeEnum.AxisY);
			axisCollection.AddAxis(yAxis);
			zAxis = new Chart3DAxis(chart3D, this, AxisTypeEnum.AxisZ);
			axisCollection.AddAxis(zAxis);

			barRenderer = new BarFaceRenderer(areaView);
			meshBuilder = new SurfaceRenderer(this, areaView);

			chartGroups = chart3D.ChartGroups;
		}

		protected override void OnStyleChanged(Object sender, baseChartStyleEventArgs e)
		{
		
			// The fill colour is not touched while XML is being read. It takes its alpha from
			// Transparency and its colour from the style BackColor.
			if (chart3D != null && !chart3D.IsInitializing	// skip if mid-reading Xml
				&& chartGroups != null && chartGroups[0].Elevation.grayBrush != null)
			{
				chartGroups[0].Elevation.grayBrush.Color = Color.FromArgb(chartGroups[0].Elevation.Transparency,
					Style.BackColor);
			}
			base.OnStyleChanged (sender, e);
		}

		/// <summary>
		/// Use this one for 3D chart regions only (chart, margins, legend)
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		override public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// Nothing is drawn until an interaction object exists, because the later stages all
			// read Interaction.yp.
			if (!Visible || areaView.Interaction == null)
				return;

			// stage 1 - paint the background color
			base.Draw (g, r); 
			// The graphics state is saved before the clip and the 3D transform are applied, so
			// every return after this point has to Restore it, as the early return below does.
			GraphicsState chartState = g.Save();

			// stage 2 - set clip rect and bkgd color
			Rectangle baseRect = new Rectangle(m_location, m_size);
			Rectangle innerRect = m_ChartStyle.GetInnermostRect(baseRect);
			g.SetClip(innerRect);
			areaView.IF(g, innerRect);

			// Areas narrower or shorter than 2 pixels are skipped, but only after the clip has
			// been set and areaView.IF has already run with the small rectangle.
			if (innerRect.Width < 2 || innerRect.Height < 2)
			{
				g.Restore(chartState);
				return;
			}

			// stage 3 - transform graphics object and draw box
			g.MultiplyTransform(areaView.rp);
			// When J6 is true, the axes are painted after the surfaces so they cover them;
			// otherwise they go first and the surfaces cover them.
			bool isChartRearward = areaView.J6();
			
			if (!areaView.Interaction.yp)
				areaView.IM(g);

			if (!isChartRearward)
				axisCollection.PaintAxes(g, false);

			// stage 3.5 - Draw surfaces
			if (!areaView.Interaction.yp || areaView.PreviewMethod == PreviewMethodEnum.PreviewFull)
				DrawGroup(g);

			// In preview mode the axis guide and PaintAxes(g, true) replace the box. GN runs after
			// Restore, so the preview is drawn without the 3D transform.
			if (areaView.Interaction.yp)
			{
				DrawAxesReference(g);
				axisCollection.PaintAxes(g, true);
			}
			else if (areaView.Boxed)
				areaView.IN(g);

			if (isChartRearward)
				axisCollection.PaintAxes(g, false);

			// stage 4 - restore graphics object
			g.Restore(chartState);
			// stage 5 - draw preview over everything
			if (areaView.Interaction.yp)
				areaView.Interaction.GN(g);
		}

		private void DrawGroup(Graphics graphics)
		{
			// Only the first chart group is ever drawn.
			if (chartGroups == null || chartGroups.ChartGroupsCollection.Count == 0)
				return;
			Chart3DGroup group = chartGroups[0];
			if (group.ChartData.Set == null)
				return;

			switch (group.ChartType)
			{
			case Chart3DTypeEnum.Scatter:
			case Chart3DTypeEnum.Bar:
				DrawScatterAndBars(graphics, group, group.ChartData.Set);
				break;
			case Chart3DTypeEnum.Surface:
				// A surface with the SeriesInRows layout draws nothing.
				if (group.ChartData.Layout != Chart3DLayoutEnum.SeriesInRows)
					DrawSurfaces(graphics, group, group.ChartData.Set);
				break;
			}
		}

		/// <summary>
		/// Checks if the point falls within the current range
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		internal bool IsPointInRange(ScenePoint point)
		{
			return xAxis.IsInRange(point.X) && yAxis.IsInRange(point.Y) && zAxis.IsInRange(point.Z);
		}

		/// <summary>
		/// Checks if the passed values fall within the range
		/// </summary>
		/// <param name="ox"></param>
		/// <param name="oy"></param>
		/// <param name="oz"></param>
		/// <returns></returns>
		internal bool IsCoordinateInRange(double ox, double oy, double oz)
		{
			return xAxis.IsInRange(ox) && yAxis.IsInRange(oy) && zAxis.IsInRange(oz);
		}

		/// <summary>
		/// Draws surface charts
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="group"></param>
		/// <param name="dataSet"></param>
		private void DrawSurfaces(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			// Point data cannot be drawn as a surface; the cast below requires grid data.
			if (dataSet.DataLayoutKind == ChartDataTypeEnum.DataPoint)
				return;
			Chart3DDataSetGrid grid = (Chart3DDataSetGrid)dataSet;

			// Transform the X,Y,Z values to screen coords
			if (View.sm)
			{
				Vector4 pt = default(Vector4);
				for (int j = 0; j < grid.Points.Length; j++)
				{
					if (!grid.IsHole(grid.Points[j].Z))
					{
						pt.SetFrom(grid.Points[j]);
						pt.Transform(areaView.rr);

						// A point whose transformed coordinate leaves [-2, 2] on any axis gets
						// Depth float.MinValue and no new projection, so its ProjectedX and
						// ProjectedY keep their earlier values.
						if (pt.X < -2 || pt.X > 2
							|| pt.Y < -2 || pt.Y > 2
							|| pt.Z < -2 || pt.Z > 2)
						{
							grid.Points[j].Depth = float.MinValue;
							continue;
						}
						grid.Points[j].Depth = pt.DistanceTo(areaView.qh);
						pt.Transform(areaView.rw);
						grid.Points[j].ProjectedX = (float)pt.X;
						grid.Points[j].ProjectedY = (float)pt.Y;
					}
				}

				// There is one cell fewer than points along each axis: a 5×4 grid has 4×3 = 12
				// cells.
				int num = grid.CountX - 1;		// count of 3D surface polyshapes
				int num2 = grid.CountY - 1;
				int numD4X = group.Surface.ColumnMeshFilter;
				// A filter of zero means automatic. The default line width is scaled by the cell
				// count over uj, and the result is at least 1.
				if (numD4X == 0)
					numD4X = Math.Max(1, ScaleMath.jy(Chart3DSurface.DefaultLineWidth * (float)num / (float)uj));
				int numD4Y = group.Surface.RowMeshFilter;
				if (numD4Y == 0)
					numD4Y = Math.Max(1, ScaleMath.jy(Chart3DSurface.DefaultLineWidth * (float)num2 / (float)uk));
			
				if (SurfaceRenderer.IsEnabledByDefault)
				{
					// Without decimation each cell takes 2 triangles, so 4×3 cells reserve 24
					// slots. With decimation each axis reserves CountX / numD4X + 1 blocks; for
					// CountX = 10 and numD4X = 3 that is 10 / 3 + 1 = 4. The other renderer
					// reserves 4 slots per block.
					if (numD4X == 1 && numD4Y == 1)
						meshBuilder.ResetCells(((grid.CountX-1) * (grid.CountY-1)) * 2);
					else
						meshBuilder.ResetCells(((grid.CountX / numD4X) + 1) * ((grid.CountY / numD4Y) + 1) * 2);
				}
				else
					meshBuilder.ResetCells(((grid.CountX / numD4X) + 1) * ((grid.CountY / numD4Y) + 1) * 4);

				int cnt = 0;
				for (int i = 0; i < num; i++)
				{
					if (numD4X == 0 || i % numD4X == 0)		// allow for no decimation
					{
						for (int j = 0; j < num2; j++)
						{
							if (numD4Y == 0 || j % numD4Y == 0)		// allow for no decimation
							{
								if (!grid.IsHole(grid.GetPoint(i, j).Z))
								{
									// The last block in a row or column is cut to what remains:
									// for num = 9, numD4X = 4 and i = 8, wid is 1.
									int wid = numD4X;
									if (i + numD4X > num)
										wid = num - i;
									int hgt = numD4Y;
									if (j + numD4Y > num2)
										hgt = num2 - j;
									if (SurfaceRenderer.IsEnabledByDefault)
									{
										meshBuilder.BuildQuadTriangles(grid, i, j, wid, hgt, num, num2, cnt*2);
									}
									else
										meshBuilder.BuildSplitQuad(grid, i, j, wid, hgt, num, num2, cnt*4);

										// cnt advances only for blocks that are not holes, so
										// slots stay packed. The offsets cnt*2 and cnt*4 must use
										// the same multiplier as ResetCells.
										cnt++;
								}
							}
						}
					}
				}
				
				meshBuilder.CollectValidItems();
				View.sm = false;
			}
			
			// Smoothing is switched off while the cells are filled and is put back only if it was
			// changed here.
			SmoothingMode p = graphics.SmoothingMode;
			if (p != SmoothingMode.None)
				graphics.SmoothingMode = SmoothingMode.None;

			// The contour state is reset because Draw can run several times per frame.
			group.Contour.E7();		// reset state if we're called more than once

			// depth order surfaces properly
			if (areaView.aae)
			{
				if (areaView.Floor.IsContoured || areaView.Floor.IsZoned)
					meshBuilder.DrawSurface(graphics, group, AxisZ.Min, areaView.Floor.IsContoured, areaView.Floor.IsZoned, group.Elevation.IsShaded);
				if (areaView.aaf)
					meshBuilder.DrawCells(graphics, group);
				if (areaView.Ceiling.IsContoured || areaView.Ceiling.IsZoned)
					meshBuilder.DrawSurface(graphics, group, AxisZ.Max, areaView.Ceiling.IsContoured, areaView.Ceiling.IsZoned, group.Elevation.IsShaded);
				if (!areaView.aaf)
					meshBuilder.DrawCells(graphics, group);
			}
			else
			{
				if (areaView.Ceiling.IsContoured || areaView.Ceiling.IsZoned)
					meshBuilder.DrawSurface(graphics, group, AxisZ.Max, areaView.Ceiling.IsContoured, areaView.Ceiling.IsZoned, group.Elevation.IsShaded);
				if (areaView.aaf)
					meshBuilder.DrawCells(graphics, group);
				if (areaView.Floor.IsContoured || areaView.Floor.IsZoned)
					meshBuilder.DrawSurface(graphics, group, AxisZ.Min, areaView.Floor.IsContoured, areaView.Floor.IsZoned, group.Elevation.IsShaded);
				if (!areaView.aaf)
					meshBuilder.DrawCells(graphics, group);
			}

			if (p != SmoothingMode.None)
				graphics.SmoothingMode = p;
		}

		/// <summary>
		/// Handles drawing of scatter and bar charts
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="group"></param>
		/// <param name="dataSet"></param>
		private void DrawScatterAndBars(Graphics graphics, Chart3DGroup group, Chart3DDataSet dataSet)
		{
			if (dataSet.DataLayoutKind == ChartDataTypeEnum.DataPoint && group.ChartType == Chart3DTypeEnum.Bar)
				return;
			if (dataSet.Points == null)
				return;
			// An existing table is only cleared. A new one is created only when DepthCue is on and
			// m_isWeb is set.
			if (depthCueTable != null)
				depthCueTable.Clear();
			else if (group.Elevation.DepthCue && chart3D.m_isWeb)
				depthCueTable = new Hashtable(dataSet.Points.Length);
			// Depth cue processing - for now, use backcolor
			group.Elevation.grayBrush.Color = areaView.BackColor;

			// setup point color
			Color symbolColor = dataSet.PrimarySymbolStyle.Color;
			// Fully transparent colours stay invisible; every other colour has its alpha replaced
			// by Transparency.
			if (symbolColor.A != 0)
				symbolColor = Color.FromArgb(group.Elevation.Transparency, symbolColor);

			C1.Win.DorviRoBase.H symbolStyle = new C1.Win.DorviRoBase.H((SymbolShapeEnum)dataSet.PrimarySymbolStyle.Shape, symbolColor, dataSet.PrimarySymbolStyle.Size);
			if (!dataSet.PrimarySymbolStyle.OutlineColor.IsEmpty)
			{
				Color outlineColor = dataSet.PrimarySymbolStyle.OutlineColor;
				if (outlineColor.A != 0)
					outlineColor = Color.FromArgb(group.Elevation.Transparency, outlineColor);
				symbolStyle.vp = outlineColor;
				symbolStyle.vq = dataSet.PrimarySymbolStyle.OutlineWidth;

			}
			// The width is in world units because the graphics object already carries the 3D
			// transform.
			Pen surfacePen = new Pen(areaView.ForeColor, (float)0.001);	// use ForeColor for bar meshes

			// Transform the X,Y,Z values to screen coords
			Vector4 ptZ = default(Vector4);
			ScenePoint[] points = dataSet.Points;
			int i;
			// Depths are recomputed when the view is flagged or the data set properties are
			// invalid. Points that are holes or out of range keep Depth float.MinValue.
			if (View.sm || !dataSet.PropsValid)
			{
				for (i = 0; i < points.Length; i++)
				{
					points[i].Depth = float.MinValue;
					if (dataSet.IsHole(points[i].Z))
						continue;
					if (dataSet is Chart3DDataSetPoint && (dataSet.IsHole(points[i].X) || dataSet.IsHole(points[i].Y)))
						continue;
					if (!IsPointInRange(points[i]))
						continue;
					ptZ.SetFrom(points[i]);
					ptZ.Transform(areaView.rr);

					// Save depth and screen coords
					if (group.ChartType == Chart3DTypeEnum.Bar)
						ptZ.Z = -1;
					points[i].Depth = ptZ.DistanceSquaredTo(areaView.qh);

					// The projection starts again from the raw point and uses rx, not rr.
					ptZ.Set(points[i].X, points[i].Y, points[i].Z);
					ptZ.Transform(areaView.rx);
					points[i].ProjectedX = (float)ptZ.X;
					points[i].ProjectedY = (float)ptZ.Y;
				}
				// points and dataSet.Points are the same array, so the in-place sort reorders
				// both. This is why the loop below can mix points[i] and dataSet.Points[i].
				Array.Sort(points);
				View.sm = false;
			}

			if (group.ChartType == Chart3DTypeEnum.Bar)		// Set up the faces for each of the bars
				barRenderer.ResetFaces(points.Length * 3);

			bool isContoured = group.ChartData.ContourData != null && group.Contour.IsZoned;
			group.Contour.E7();		// reset state if we're called more than once

			for (i = 0; i < points.Length; i++)
			{
				// This relies on the sort placing the float.MinValue points after all drawable
				// ones, so the first such point ends drawing.
				if (points[i].Depth == float.MinValue)		// remaining points are not drawn
					return;
				switch (group.ChartType)
				{
				case Chart3DTypeEnum.Scatter:
					bool visible = true;
					ScenePoint nextPoint = null;
					if (dataSet.DataLayoutKind == ChartDataTypeEnum.DataPoint)
					{
						Chart3DDataSetPoint pointData = (Chart3DDataSetPoint)dataSet;
						// For point data, tieBreak holds the series index and SortIndex holds the
						// point's index within that series.
						int seriesIndex = points[i].tieBreak;
						int pointIndex = points[i].SortIndex;
						visible = pointData.SeriesCollection[seriesIndex].Visible;
						// The last point of a series has no next point: in a series of Count 5,
						// point 4 draws no connecting segment.
						if (pointData.SeriesCollection[seriesIndex].Connected && pointIndex + 1 < pointData.SeriesCollection[seriesIndex].Count)
							nextPoint = (ScenePoint)pointData.GetPointInternal(seriesIndex, pointIndex + 1);
					}
					if (!visible)
						continue;
					// Line segment
					Chart3DLineStyle lineStyle = dataSet.GetLStyleByHash(dataSet.Points[i].tieBreak);
					// Connecting line to the next point of the series
					if (nextPoint != null)
					{
						DrawSegment(graphics, lineStyle, points[i].ProjectedX, points[i].ProjectedY, nextPoint.ProjectedX, nextPoint.ProjectedY);
					}
					BI(graphics, group, points[i], symbolStyle, dataSet.GetSStyleByHash(points[i].tieBreak), lineStyle, dataSet.PrimarySymbolStyle.Size, ptZ.Z, isContoured);
					break;
				case Chart3DTypeEnum.Bar:
					DrawBar(graphics, group, points[i], surfacePen, (Chart3DDataSetGrid)dataSet, isContoured);
					break;
				}
			}
		}

		internal static void DrawSegment(Graphics graphics, Chart3DLineStyle lineStyle, float x1, float y1, float x2, float y2)
		{
			Pen lPen = lineStyle.CreatePen();
			PointF[] pt = new PointF[2];
			pt[0] = new PointF(x1, y1);
			pt[1] = new PointF(x2, y2);
			PointF[] pt2 = pt;	// 3d space

			// The endpoints are converted from world to page coordinates, and the transform is
			// reset so the pen width is not scaled by the 3D matrix. The saved state brings the
			// transform back.
			graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, pt2);
			GraphicsState gs = graphics.Save();
			graphics.ResetTransform();
			graphics.DrawLine(lPen, pt2[0], pt2[1]);
			graphics.Restore(gs);
			lPen.Dispose();
		}
		internal static void DrawSegment(Graphics graphics, Chart3DLineStyle lineStyle, double x1, double y1, double x2, double y2)
		{
			DrawSegment(graphics, lineStyle, (float)x1, (float)y1, (float)x2, (float)y2);
		}
		/// <summary>
		/// Draws bar charts
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="group"></param>
		/// <param name="point"></param>
		/// <param name="meshPen"></param>
		/// <param name="grid"></param>
		/// <param name="isContoured"></param>
		private void DrawBar(Graphics graphics, Chart3DGroup group, ScenePoint point, Pen meshPen, Chart3DDataSetGrid grid, bool isContoured)
		{
			Chart3DBar bar1 = group.Bar;
			Chart3DElevation ele = group.Elevation;
			
			Vector4 ptOrig = new Vector4(point.X, point.Y, point.Z);
			ptOrig.Transform(areaView.rr);

			// Half widths are used. A width over 100, or one that is not fixed, takes the grid
			// cell rectangle as it is. Otherwise it acts as a percentage: 0.5 × w × 0.02 = w /
			// 100, so a ColumnWidth of 80 gives 0.8 × r.X.
			float colPos = bar1.ColumnWidth * 0.5f;
			float rowPos = bar1.RowWidth * 0.5f;
			float colWid = colPos;
			float rowWid = rowPos;

			RectangleF r = grid.GetRectById(point.tieBreak);
			// The cell rectangle is divided by aag and aah before use.
			r.X /= (float)areaView.aag;
			r.Y /= (float)areaView.aah;
			r.Width /= (float)areaView.aag;
			r.Height /= (float)areaView.aah;

			if (colPos > 100f || !bar1.IsColumnWidthFixed)
				colPos = r.X;
			else
				colPos = colPos * r.X * 0.02f;
			if (rowPos > 100f || !bar1.IsRowWidthFixed)
				rowPos = r.Y;
			else
				rowPos = rowPos * r.Y * 0.02f;

			if (colWid > 100f || !bar1.IsColumnWidthFixed)
				colWid = r.Width;
			else
				colWid = colWid * r.Width * 0.02f;
			if (rowWid > 100f || !bar1.IsRowWidthFixed)
				rowWid = r.Height;
			else
				rowWid = rowWid * r.Height * 0.02f;

			// tieBreak encodes the bar's cell: the row is tieBreak % CountY, so with CountY = 4 a
			// tieBreak of 9 is row 1. The column comes from jw with the same CountY.
			Color sidePolysColor = bar1.GetBarColor(ScaleMath.jw(point.tieBreak, grid.CountY), (point.tieBreak % grid.CountY));
			if (sidePolysColor.IsEmpty)
			{
				if (point.Z > group.Bar.Origin)
					sidePolysColor = ele.SurfaceTopColor;
				else
					sidePolysColor = ele.SurfaceBottomColor;
			}
			// Only fully opaque colours get the Transparency alpha; any alpha the user set is
			// kept.
			if (sidePolysColor.A == 255)
				sidePolysColor = Color.FromArgb(ele.Transparency, sidePolysColor);

			// Unshaded bars use the gray brush colour.
			if (!ele.IsShaded)
				sidePolysColor = ele.grayBrush.Color;
			// The end faces keep the colour from before zoning and contouring.
			Color endPolysColor = sidePolysColor;

			double contourValue = double.NaN;
			if (group.Contour.IsZoned)
			{
				Vector4 pt = new Vector4(point.X, point.Y, point.Z);
				double v1 = pt.DistanceTo(areaView.qi);
				pt.Z = group.Bar.Origin;
				double v2 = pt.DistanceTo(areaView.qi);
				// The zone colour is taken at the bar end nearer qi. When the origin is farther
				// away, the top value point.Z is used.
				if (v2 > v1)		// pick the area
					sidePolysColor = group.Contour.ED(point.Z, sidePolysColor);
				else
					sidePolysColor = group.Contour.ED(group.Bar.Origin, sidePolysColor);
			}

			if (isContoured)
			{
				double[,] contData = group.ChartData.ContourData;
				int col = ScaleMath.jw(point.tieBreak, grid.CountY);
				int row = (point.tieBreak % grid.CountY);
				// The contour array may be smaller than the grid; cells outside it keep their
				// colour.
				if (col < contData.GetLength(0) && row < contData.GetLength(1))
				{
					contourValue = contData[col, row];
					sidePolysColor = group.Contour.ED(contourValue, View.BackColor);
				}
			}

			if (point.Z > group.Bar.Origin)
				meshPen.Color = ele.MeshTopColor;
			else
				meshPen.Color = ele.MeshBottomColor;
			// The mesh is left out by passing a null pen.
			if (ele.IsMeshed)
				barRenderer.DrawBar(graphics, group, ptOrig, meshPen, sidePolysColor, endPolysColor, colPos, rowPos, colWid, rowWid, isContoured, group.Elevation.IsShaded, point.tieBreak);
			else
				barRenderer.DrawBar(graphics, group, ptOrig, null, sidePolysColor, endPolysColor, colPos, rowPos, colWid, rowWid, isContoured, group.Elevation.IsShaded, point.tieBreak);
		}

		/// <summary>
		/// Draws a line segment for preview selection
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="pen"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="startLabel"></param>
		/// <param name="endLabel"></param>
		private void DrawAxisLine(Graphics graphics, Pen pen, Vector4 start, Vector4 end, string startLabel, string endLabel)
		{
			float v1 = (float)start.X;
			float v2 = (float)start.Y;
			float v3 = (float)end.X;
			float v4 = (float)end.Y;

			graphics.DrawLine(pen, v1, v2, v3, v4);
			graphics.DrawString(startLabel, labelFont, SystemBrushes.ControlText, v1, v2);
			graphics.DrawString(endLabel, labelFont, SystemBrushes.ControlText, v3, v4);
		}

		/// <summary>
		/// Used for interactive mode - draws the axes reference
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawAxesReference(Graphics graphics)
		{
			// axisPen is shared between the three axes, so each axis sets its colour and width
			// again. The selected axis gets width 0.02; the others get 0, which GDI+ draws as a
			// one-pixel line.
			axisPen.EndCap = LineCap.ArrowAnchor;

			Vector4 ptSta = new Vector4(1, 0, 0);
			Vector4 ptEnd = new Vector4(-1, 0, 0);

			axisPen.Color = Color.Red;
			ptSta.Transform(areaView.rw);
			ptEnd.Transform(areaView.rw);

			if (areaView.Interaction.yq == AxisTypeEnum.AxisX)
				axisPen.Width = (float)0.02;
			else
				axisPen.Width = (float)0.0;
			DrawAxisLine(graphics, axisPen, ptSta, ptEnd, "-X", "+X");

			ptSta.Set(0, -1, 0);
			ptEnd.Set(0, 1, 0);
			axisPen.Color = Color.Green;
			ptSta.Transform(areaView.rw);
			ptEnd.Transform(areaView.rw);
			
			if (areaView.Interaction.yq == AxisTypeEnum.AxisY)
				axisPen.Width = (float)0.02;
			else
				axisPen.Width = (float)0.0;
			DrawAxisLine(graphics, axisPen, ptSta, ptEnd, "-Y", "+Y");

			ptSta.Set(0, 0, -1);
			ptEnd.Set(0, 0, 1);
			axisPen.Color = Color.Blue;
			ptSta.Transform(areaView.rw);
			ptEnd.Transform(areaView.rw);

			if (areaView.Interaction.yq == AxisTypeEnum.AxisZ)
				axisPen.Width = (float)0.02;
			else
				axisPen.Width = (float)0.0;
			DrawAxisLine(graphics, axisPen, ptSta, ptEnd, "-Z", "+Z");
		}

		/// <summary>
		/// Gets or sets the surface renderer mode; changing it rebuilds the view.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal bool SurfaceMeshEnabled
		{
			get
			{ 
				return SurfaceRenderer.IsEnabledByDefault; }
			set
			{	 
				SurfaceRenderer.IsEnabledByDefault = value;
				// Changing the mode sets View.sm so the mesh is rebuilt with the other slot
				// layout, 2 slots per block versus 4.
				View.sm = true;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Links to the 3DView object.
		/// </summary>
		[
		C1Description("Gets the 3d-view object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DView View
		{
			get 
			{
				return areaView; 
			}
		}
		/// <summary>
		/// AxisX object
		/// </summary>
		[
		Browsable(false),
		C1Description("Gets the X axis object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DAxis AxisX
		{
			get 
			{
				return xAxis; 
			}
		}

		/// <summary>
		/// AxisY object
		/// </summary>
		[
		Browsable(false),
		C1Description("Gets the Y axis object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DAxis AxisY
		{
			get 
			{
				return yAxis; 
			}
		}

		/// <summary>
		/// AxisZ object
		/// </summary>
		[
		Browsable(false),
		C1Description("Gets the Z axis object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DAxis AxisZ
		{
			get 
			{
				return zAxis; 
			}
		}

		/// <summary>
		/// Axes collection object
		/// </summary>
		[
		C1Description("Gets the axes collection object"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DAxisCollection Axes
		{
			get 
			{
				return axisCollection; 
			}
		}

		/// <summary>
		/// Access to the entire chart style
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal baseChartStyle AreaStyleBase
		{
			get
			{
				return base.Style;
			}
		}
		/// <summary>
		/// Access to the chart area style
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Gets the chart area style"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Style Style
		{
			get
			{
				return chart3D.AreaStyle;
			}
		}
		/// <summary>
		/// Location of the ChartArea in control client coordinates.  
		/// Setting this property will also change LocationDefault.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.")
		]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;	// call the custom setter
			}
		}

		/// <summary>
		/// Default location of the ChartArea.  Negative values will allow autopositioning.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")
		]
		public new Point LocationDefault
		{
			get
			{
				return base.LocationDefault;
			}
			set
			{
				base.LocationDefault = value;	// call the custom setter
			}
		}

		/// <summary>
		/// Size of the ChartArea in control client coordinates.  
		/// Setting this property will also change SizeDefault.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")
		]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;	// call the custom setter
			}
		}

		/// <summary>
		/// Default size of the ChartArea.  Negative values will allow autopositioning.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")
		]
		public new Size SizeDefault
		{
			get
			{
				return base.SizeDefault;
			}
			set
			{
				base.SizeDefault = value;	// call the custom setter
			}
		}

		/// <summary>
		/// gets or sets the string associated with the chart area.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		internal bool HasZonedFill
		{
			get
			{
				if (chart3D.IsInitializing)
					return false;
				// Zoning counts as a fill only when the elevation is shaded.
				if ((chartGroups[0].Contour.IsZoned && chartGroups[0].Elevation.IsShaded)
					|| View.Ceiling.IsZoned || View.Floor.IsZoned)
					return true;
				return false;
			}
		}
		internal bool HasContourLines
		{
			get
			{
				if (chart3D.IsInitializing)
					return false;
				// Zoning without shading counts as contour lines.
				if (chartGroups[0].Contour.IsContoured
					|| (chartGroups[0].Contour.IsZoned && !chartGroups[0].Elevation.IsShaded)
					|| View.Ceiling.IsContoured || View.Floor.IsContoured)
					return true;
				return false;
			}
		}
		internal bool NeedsSurfaceRender
		{
			get
			{
				if (chart3D == null || chartGroups == null || chartGroups[0].ChartData == null)
					return false;
				// During initialisation this reports true whenever a data set exists.
				if (chart3D.IsInitializing && chartGroups[0].ChartData.Set != null)	// prevent render in readxml
					return true;
				if (chartGroups[0].ChartData.Set == null)
					return false;
				// Point data always needs this render.
				if (chartGroups[0].ChartData.Set.DataLayoutKind == ChartDataTypeEnum.DataPoint)
					return true;
				if (chartGroups[0].Contour == null || chartGroups[0].Elevation == null)
					return false;
				if (chartGroups[0].Contour.xy)
				{
					if (chartGroups[0].ChartType != Chart3DTypeEnum.Surface)
					{
						if ((chartGroups[0].Contour.IsContoured || chartGroups[0].Contour.IsZoned)
							&& (chartGroups[0].Elevation.IsMeshed || chartGroups[0].Elevation.IsShaded))
							return true;
					}
					if (chartGroups[0].ChartType == Chart3DTypeEnum.Surface
						&& chartGroups[0].Contour.IsZoned)
						return true;
					if (View == null)
						return false;
					if (chartGroups[0].ChartType == Chart3DTypeEnum.Surface)
						if (View.Ceiling.zq || View.Floor.zq)
							return true;
				}
				return false;
			}
		}
		internal VeldeRix ParentChart
		{
			get
			{
				return chart3D;
			}
		}

		/// <summary>
		/// Tells any child objects or any parent controls to update to reflect changes made to a property.  
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public override void NotifyChanges()
		{
			base.NotifyChanges();
			// The legend is notified only after initialisation has finished.
			if (chart3D != null && !chart3D.IsInitializing && chart3D.Legend != null)
				chart3D.Legend.NotifyChanges();
		}

	} // Chart3DArea

	/// <summary>
	/// Comparison class for chart depth
	/// </summary>
	internal class Chart3DPolygon : IComparable
	{
		public double Depth;
		public PointF[] Vertices = new PointF[4];
		public bool IsVisible = false;
		public int Index = 0;
		public int SortKey;

		/// <summary>
		/// Larger Depth sorts first, so an ascending sort orders polygons from the greatest depth
		/// to the smallest.
		/// </summary>
		public int CompareTo(object obj)
		{
			Chart3DPolygon other = (Chart3DPolygon)obj;

			if (Depth > other.Depth)
				return -1;
			else if (Depth < other.Depth)
				return 1;
			else
				return 0;
		}

		public void DrawFace(Graphics graphics, Pen pen, Brush brush)
		{
			if (brush != null)
				graphics.FillPolygon(brush, Vertices);
			if (pen != null)
				graphics.DrawPolygon(pen, Vertices);
		}

		public bool ContainsPoint(float x, float y)
		{
			// The first vertex is repeated to close the ring, giving 5 points for lc.
			PointF[] lp = (PointF[])Array.CreateInstance(typeof(PointF), 5);
			lp[0] = Vertices[0];
			lp[1] = Vertices[1];
			lp[2] = Vertices[2];
			lp[3] = Vertices[3];
			lp[4] = Vertices[0];
			return ScaleMath.lc(5, lp, x, y);
		}
	}
}
