/*
 * Builds a 3D surface out of depth-tagged triangles and paints them in sorted order. Each frame
 * runs ResetCells, then one of BuildQuadTriangles, BuildCenteredQuad or BuildSplitQuad per grid
 * cell, then CollectValidItems, then DrawSurface or DrawCells. HitTest maps a screen point to a
 * vertex tieBreak. A Depth of float.MinValue marks an unfilled slot throughout. With the static
 * UseCellPairs on, each quad's two triangles are also grouped into a PolygonNode with a front and
 * a back. Scratch vectors and contourValues are reused across calls, so calls on one instance must
 * not overlap.
 */
using System;
using System.Drawing;
using System.Collections;

namespace C1.Win.VeldeRix
{
	internal class SurfaceRenderer
	{
		/// <summary>
		/// Triangle pool indexed by slot. The builders write two or four consecutive slots per
		/// cell, and a slot whose Depth is float.MinValue was not filled this frame.
		/// </summary>
		private DepthPolygon[] polygons;
		/// <summary>
		/// Allocated only when UseCellPairs is on, with one node per two polygon slots, so slot
		/// index maps to node index / 2.
		/// </summary>
		private PolygonNode[] cellPairs;
		internal Chart3DView view;
		private Chart3DArea area;
		private Color backColor;
		private SolidBrush backBrush;
		public static bool IsEnabledByDefault = true;
		/// <summary>
		/// Static, so it switches every renderer at once. It must not change between ResetCells and
		/// drawing, because the arrays built and the casts in the drawing and hit-test code depend
		/// on it.
		/// </summary>
		public static bool UseCellPairs = false;
		/// <summary>
		/// Per-cell contour values. The four-triangle builders keep the corner average in slot 0
		/// and the corners in 1 to 4, while BuildQuadTriangles uses 0 to 3 for the corners. When
		/// ContourData is null, the old values are passed on together with a false flag.
		/// </summary>
		private double[] contourValues = new double[5];
		private ArrayList visibleItems = new ArrayList();
		/// <summary>
		/// Scratch vectors shared by the builders; each use overwrites them, so no result may be
		/// held in them across another call.
		/// </summary>
		private Vector4 tempVector = new Vector4();
		private Vector4 projVector = new Vector4();
		private Vector4 spareVector = new Vector4();
		private SolidBrush zoneBrush = new SolidBrush(Color.Empty);
		private Pen zonePen = new Pen(Color.Empty, 0.0f);
		/// <summary>
		/// Set by DrawCells just before it calls DrawPolygon, which reads them.
		/// </summary>
		private bool hasContours = false;
		private bool zoneByCells = false;
		public SurfaceRenderer(Chart3DArea area, Chart3DView view)
		{
			this.area = area;
			this.view = view;
		}
		/// <summary>
		/// When the count changes, the pool is reallocated and visibleItems cleared; otherwise the
		/// existing objects are reset in place. Pairs get count / 2 nodes: 8 slots give 4 nodes,
		/// and 7 give 3, leaving the last slot unpaired.
		/// </summary>
		public void ResetCells(int count)
		{
			int index;
			if (polygons == null || polygons.Length != count)
			{
				polygons = new DepthPolygon[count];
				visibleItems.Clear();
				for (index = 0; index < count; index++)
				{
					polygons[index] = new DepthPolygon();
				}
				if (UseCellPairs)
				{
					cellPairs = new PolygonNode[count / 2];
					for (index = 0; index < cellPairs.Length; index++)
					{
						cellPairs[index] = new PolygonNode();
					}
				}
			}
			else
			{
				for (index = 0; index < count; index++)
				{
					// Marks the slot unfilled, so CollectValidItems skips it unless a builder
					// writes it again this frame.
					polygons[index].Depth = float.MinValue;
					polygons[index].Bounds = RectangleF.Empty;
				}
				if (UseCellPairs)
				{
					for (index = 0; index < cellPairs.Length; index++)
					{
						cellPairs[index].Depth = float.MinValue;
					}
				}
			}
		}
		// Only the items that were actually filled are collected from the arrays.
		internal void CollectValidItems()
		{
			visibleItems.Clear();
			if (UseCellPairs)
			{
				for (int i = 0; i < cellPairs.Length; i++)
				{
					if (cellPairs[i].Depth != float.MinValue)
					{
						visibleItems.Add(cellPairs[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < polygons.Length; i++)
				{
					if (polygons[i].Depth != float.MinValue)
					{
						visibleItems.Add(polygons[i]);
					}
				}
			}
			// ArrayList.Sort uses the items' own comparison. The drawing loops follow this order,
			// so later items cover earlier ones. When view.J6() is true, the fill order is kept.
			if (!view.J6())
			{
				visibleItems.Sort();
			}
		}
		// Finally we can actually do the drawing
		internal void DrawSurface(Graphics graphics, Chart3DGroup group, double offset, bool contoured, bool zoned, bool shaded)
		{
			backColor = view.BackColor;
			// One background brush is passed to every E8 call and disposed once after the loop.
			SolidBrush backgroundBrush = new SolidBrush(backColor);
			for (int index = 0; index < visibleItems.Count; index++)
			{
				if (UseCellPairs)
				{
					PolygonNode pair = (PolygonNode)visibleItems[index];
					if (pair.Depth != float.MinValue)
					{
						// Each triangle is projected through view.rx with the offset before E8
						// draws it. Front is drawn before Back, so Back covers it where they
						// overlap.
						pair.Front.ProjectVertices(view.rx, offset);
						group.Contour.E8(graphics, view, null, pair.Front, offset, contoured, zoned, shaded, backgroundBrush);
						pair.Back.ProjectVertices(view.rx, offset);
						group.Contour.E8(graphics, view, null, pair.Back, offset, contoured, zoned, shaded, backgroundBrush);
					}
				}
				else
				{
					DepthPolygon polygon = (DepthPolygon)visibleItems[index];
					if (polygon.Depth != float.MinValue)
					{
						polygon.ProjectVertices(view.rx, offset);
						group.Contour.E8(graphics, view, null, polygon, offset, contoured, zoned, shaded, backgroundBrush);
					}
				}
			}
			if (backgroundBrush != null)
			{
				backgroundBrush.Dispose();
			}
		} // DrawSurface

		public int HitTest(float x, float y)
		{
			IEnumerator items = null;
			// With pairs, visibleItems holds PolygonNode objects that the DepthPolygon cast below
			// cannot take, so the whole pool is scanned instead.
			if (UseCellPairs)
			{
				items = polygons.GetEnumerator();
			}
			else
			{
				items = visibleItems.GetEnumerator();
			}
			int result = -1;
			// There is no early exit: a later hit overwrites an earlier one, so when visibleItems
			// is scanned the answer comes from the triangle drawn last.
			while (items.MoveNext())
			{
				DepthPolygon polygon = (DepthPolygon)items.Current;
				if (polygon.BV(x, y))
				{
					// Picks the nearest vertex by squared screen distance. A click at (10,10)
					// picks a node at (12,10), distance 4, over one at (10,13), distance 9. Its
					// tieBreak is returned, and -1 means nothing was hit.
					int nearest = 0;
					float minDistance = float.MaxValue;
					for (int j = 0; j < polygon.Nodes.Length; j++)
					{
						float dx = polygon.Nodes[j].ProjectedX - x;
						float dy = polygon.Nodes[j].ProjectedY - y;
						float distance = dx * dx + dy * dy;
						if (distance < minDistance)
						{
							minDistance = distance;
							nearest = j;
						}
					}
					result = polygon.Nodes[nearest].tieBreak;
				}
			}
			return result;
		}

		/// <summary>
		/// Paints one triangle using the state DrawCells set. Fill and pen depend on facing: front
		/// uses Elevation.XY and XW, back uses XX and XV. The brush passed in is kept when shading
		/// is off.
		/// </summary>
		private void DrawPolygon(Graphics graphics, Chart3DGroup group, DepthPolygon polygon, SolidBrush brush)
		{
			Pen pen = null;
			Color shadeColor = backColor;
			bool shaded = group.Elevation.IsShaded;
			bool meshed = group.Elevation.IsMeshed;
			bool zoned = group.Contour.IsZoned;
			if (shaded)
			{
				if (polygon.IsFrontFacing)
				{
					shadeColor = group.Elevation.ShadedBottomColor;
				}
				else
				{
					shadeColor = group.Elevation.ShadedTopColor;
				}
			}
			// With zones per cell, the zone brush colour comes from Contour.ED using the
			// triangle's AverageDepth and the shade colour.
			if (zoneByCells)
			{
				zoneBrush.Color = group.Contour.ED(polygon.AverageDepth, shadeColor);
			}
			if (!shaded)
			{
				if (zoned)
				{
					zonePen.Color = group.Contour.ED(polygon.AverageDepth, view.BackColor);
				}
			}
			if (polygon.IsFrontFacing)
			{
				if (shaded)
				{
					brush = group.Elevation.XY;
				}
				if (meshed)
				{
					pen = group.Elevation.XW;
				}
			}
			else
			{
				if (shaded)
				{
					brush = group.Elevation.XX;
				}
				if (meshed)
				{
					pen = group.Elevation.XV;
				}
			}
			// Without zones or contours, fill and mesh go out in one Draw call. Otherwise fill,
			// contour pass and mesh are separate steps in that order, so the mesh lines end up on
			// top.
			if (hasContours)
			{
				// True only when zones are per cell and shading is on; then the fill is drawn here
				// and E8 gets no brush.
				if ((zoneByCells && shaded) != false)
				{
					if (zoned)
					{
						polygon.Draw(graphics, zoneBrush, null, true, true);
					}
					else
					{
						polygon.Draw(graphics, brush, null, true, true);
					}
				}
				// E8 runs when contour lines are wanted or zones are not per cell. Unlike in
				// DrawSurface, it gets float.MaxValue as the offset.
				if (group.Contour.IsContoured || !zoneByCells)
				{
					if ((zoneByCells && shaded) != false)
					{
						group.Contour.E8(graphics, view, null, polygon, float.MaxValue, group.Contour.IsContoured, zoned, shaded, backBrush);
					}
					else
					{
						group.Contour.E8(graphics, view, brush, polygon, float.MaxValue, group.Contour.IsContoured, zoned, shaded, backBrush);
					}
				}
				if (meshed)
				{
					// Unshaded zoned surfaces draw the mesh with the zone-coloured pen; all others
					// use the facing pen.
					if (!(!shaded && zoned))
					{
						polygon.Draw(graphics, null, pen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
					}
					else
					{
						polygon.Draw(graphics, null, zonePen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
					}
				}
			}
			else
			{
				polygon.Draw(graphics, brush, pen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
			}
		}
		/// <summary>
		/// Sets backColor, backBrush, hasContours and zoneByCells before the loop because
		/// DrawPolygon reads them. backBrush is disposed at the end, so DrawPolygon only works
		/// inside this call.
		/// </summary>
		internal void DrawCells(Graphics graphics, Chart3DGroup group)
		{
			backColor = view.BackColor;
			backBrush = new SolidBrush(backColor);
			// The group's Y0 brush is recoloured to the background and used as the unshaded fill.
			SolidBrush brush = group.Elevation.Y0;
			brush.Color = backColor;
			hasContours = (group.Contour.IsZoned || group.Contour.IsContoured);
			zoneByCells = (group.Contour.ZoneMethod == ZoneMethodEnum.Cells);
			int count = 0;
			foreach (object obj in visibleItems)
			{
				count++;
				if (UseCellPairs)
				{
					PolygonNode  tri = (PolygonNode)obj;
					DrawPolygon(graphics, group, tri.Front, brush);
					DrawPolygon(graphics, group, tri.Back, brush);
				}
				else
				{
					DepthPolygon polygon = (DepthPolygon)obj;
					DrawPolygon(graphics, group, polygon, brush);
				}
			}
			if (backBrush != null)
			{
				backBrush.Dispose();
			}
		} // DrawCells
		// Below are the methods used to figure the surface normal for each Tile.
		private double NormalX(ScenePoint p1, ScenePoint p2, ScenePoint p3)
		{
			return p1.Y * (p2.Z - p3.Z) + p2.Y * (p3.Z - p1.Z) + p3.Y * (p1.Z - p2.Z);
		}
		private double NormalY(ScenePoint p1, ScenePoint p2, ScenePoint p3)
		{
			return p1.Z * (p2.X - p3.X) + p2.Z * (p3.X - p1.X) + p3.Z * (p1.X - p2.X);
		}
		private double NormalZ(ScenePoint p1, ScenePoint p2, ScenePoint p3)
		{
			return p1.X * (p2.Y - p3.Y) + p2.X * (p3.Y - p1.Y) + p3.X * (p1.Y - p2.Y);
		}

		/// <summary>
		/// Tests whether the scalar triple product v1·(v2×v3), the determinant of the three
		/// vectors, is positive; the unit X, Y and Z vectors give 1.
		/// </summary>
		private bool IsPositiveTriple(Vector4 v1, Vector4 v2, Vector4 v3)
		{
			return v1.X * (v2.Y * v3.Z - v3.Y * v2.Z) - v2.X * (v1.Y * v3.Z - v3.Y * v1.Z) + v3.X * (v1.Y * v2.Z - v2.Y * v1.Z) > 0.0;
		}
		/// <summary>
		/// Splits the cell from (col,row) to (col+colStep,row+rowStep) along the diagonal p1–p3,
		/// putting triangle (p3,p1,p2) in slot index and (p1,p3,p4) in slot index+1. The cell is
		/// skipped, leaving both slots unfilled, when the far corner passes maxCol or maxRow, or
		/// p2, p3 or p4 is a hole or has Depth float.MaxValue. With pairs, index must be even so
		/// both slots share one node.
		/// </summary>
		public void BuildQuadTriangles(Chart3DDataSetGrid grid, int col, int row, int colStep, int rowStep, int maxCol, int maxRow, int index)
		{
			ScenePoint p1 = grid.GetPoint(col, row);
			ScenePoint p2 = grid.GetPoint(col + colStep, row);
			ScenePoint p3 = grid.GetPoint(col + colStep, row + rowStep);
			ScenePoint p4 = grid.GetPoint(col, row + rowStep);
			if (((col + colStep <= maxCol && row + rowStep <= maxRow) && !grid.IsHole(p2.Z)) && !grid.IsHole(p4.Z) && !grid.IsHole(p3.Z) && p2.Depth != float.MaxValue && p4.Depth != float.MaxValue && p3.Depth != float.MaxValue)
			{
				// Calculate the surface normal for the first triangle
				double nx = NormalX(p1, p2, p3);
				double ny = NormalY(p1, p2, p3);
				double nz = NormalZ(p1, p2, p3);
				double planeD = -(nx * p1.X + ny * p1.Y + nz * p1.Z);
				polygons[index].SetPlane(nx, ny, nz, planeD);
				// This is the plane equation evaluated at view.qi. Its sign tells which side of
				// the triangle's plane that point lies on, and InitFromNodes receives it.
				double side = nx * view.qi.X + ny * view.qi.Y + nz * view.qi.Z + planeD;

				// Calculate the depth as for the first triangle
				// The case when the mesh has one row or one column is hereby worked around by
				// setting the z value to 0.
				tempVector.Set((p1.X + p3.X) * 0.5, (p1.Y + p3.Y) * 0.5, 0.0);
				tempVector.Transform(view.rr);
				tempVector.Z = 0.0;
				double depth = tempVector.DistanceSquaredTo(view.qh);
				polygons[index].InitFromNodes(p3, p1, p2, depth, side);

				// Calculate the surface normal for the second triangle
				nx = NormalX(p1, p3, p4);
				ny = NormalY(p1, p3, p4);
				nz = NormalZ(p1, p3, p4);
				planeD = -(nx * p1.X + ny * p1.Y + nz * p1.Z);
				polygons[index + 1].SetPlane(nx, ny, nz, planeD);
				side = nx * view.qi.X + ny * view.qi.Y + nz * view.qi.Z + planeD;

				// Calculate the depth for this triangle
				polygons[index + 1].InitFromNodes(p1, p3, p4, depth, side);
				if (grid.OwnerChart.ContourData != null)
				{
					contourValues[0] = grid.OwnerChart.ContourData[col, row];
					contourValues[1] = grid.OwnerChart.ContourData[col + colStep, row];
					contourValues[2] = grid.OwnerChart.ContourData[col + colStep, row + rowStep];
					contourValues[3] = grid.OwnerChart.ContourData[col, row + rowStep];
				}
				// Contour values follow the same vertex order as InitFromNodes, so p3, p1, p2 take
				// values 2, 0, 1; keep the two in step when changing either.
				polygons[index].SortNodes(grid.OwnerChart.ContourData != null, contourValues[2], contourValues[0], contourValues[1]);
				polygons[index + 1].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[2], contourValues[3]);
				if (UseCellPairs)
				{
					int pairIndex = index / 2;
					// transformed depth
					cellPairs[pairIndex].Depth = depth;
					// A CompareTo result of 1 puts slot index at the back and the other slot at
					// the front.
					if (polygons[index].CompareTo(polygons[index + 1]) == 1)
					{
						cellPairs[pairIndex].Back = polygons[index];
						cellPairs[pairIndex].Front = polygons[index + 1];
					}
					else
					{
						cellPairs[pairIndex].Front = polygons[index];
						cellPairs[pairIndex].Back = polygons[index + 1];
					}
				}
			}
		}
		/// <summary>
		/// Unlike the cell depth, the centroid keeps its Z. For example, (0,0,0), (3,0,0) and
		/// (0,3,3) average to (1,1,1) before view.rr is applied and the squared distance to view.qh
		/// is taken.
		/// </summary>
		private double CentroidDepth(ScenePoint p1, ScenePoint p2, ScenePoint p3)
		{
			projVector.Set((p1.X + p2.X + p3.X) / 3.0, (p1.Y + p2.Y + p3.Y) / 3.0, (p1.Z + p2.Z + p3.Z) / 3.0);
			projVector.Transform(view.rr);
			return projVector.DistanceSquaredTo(view.qh);
		} // CentroidDepth

		/// <summary>
		/// Fans four triangles around a synthesised centre into slots index to index+3. They share
		/// one cell depth, and each gets its own centroid depth. The skip rule matches
		/// BuildQuadTriangles.
		/// </summary>
		public void BuildCenteredQuad(Chart3DDataSetGrid grid, int col, int row, int colStep, int rowStep, int maxCol, int maxRow, int index)
		{
			ScenePoint p1 = grid.GetPoint(col, row);
			ScenePoint p2 = grid.GetPoint(col + colStep, row);
			ScenePoint p3 = grid.GetPoint(col + colStep, row + rowStep);
			ScenePoint p4 = grid.GetPoint(col, row + rowStep);
			if (((col + colStep <= maxCol && row + rowStep <= maxRow) && !grid.IsHole(p2.Z)) && !grid.IsHole(p4.Z) && !grid.IsHole(p3.Z) && p2.Depth != float.MaxValue && p4.Depth != float.MaxValue && p3.Depth != float.MaxValue)
			{
				// add a middle point
				ScenePoint center = new ScenePoint();
				// The centre's X comes from the p1–p2 edge and its Y from the p1–p4 edge, which
				// marks the middle of the cell only when those edges are axis-aligned. Z averages
				// the corners: 1, 2, 3 and 6 give 3.
				center.X = (p1.X + p2.X) * 0.5;
				center.Y = (p1.Y + p4.Y) * 0.5;
				center.Z = (p1.Z + p2.Z + p3.Z + p4.Z) * 0.25;

				tempVector.SetFrom(center);
				// The centre is projected to screen through view.rx, then the cell depth is taken
				// from X and Y alone, as in BuildQuadTriangles.
				tempVector.Transform(view.rx);
				center.ProjectedX = (float)tempVector.X;
				center.ProjectedY = (float)tempVector.Y;
				tempVector.Set(center.X, center.Y, 0.0);
				tempVector.Transform(view.rr);
				tempVector.Z = 0.0;
				double depth = tempVector.DistanceSquaredTo(view.qh);
				polygons[index].InitFromNodesWithEdge(center, p1, p2, depth, CentroidDepth(center, p1, p2), false);
				polygons[index + 1].InitFromNodesWithEdge(center, p2, p3, depth, CentroidDepth(center, p2, p3), false);
				polygons[index + 2].InitFromNodesWithEdge(center, p3, p4, depth, CentroidDepth(center, p3, p4), false);
				polygons[index + 3].InitFromNodesWithEdge(center, p4, p1, depth, CentroidDepth(center, p4, p1), false);
				if (grid.OwnerChart.ContourData != null)
				{
					contourValues[1] = grid.OwnerChart.ContourData[col, row];
					contourValues[2] = grid.OwnerChart.ContourData[col + colStep, row];
					contourValues[3] = grid.OwnerChart.ContourData[col + colStep, row + rowStep];
					contourValues[4] = grid.OwnerChart.ContourData[col, row + rowStep];
					// The centre's contour value is the corner average, matching how its Z was
					// built.
					contourValues[0] = (contourValues[1] + contourValues[2] + contourValues[3] + contourValues[4]) * 0.25;
				}
				polygons[index].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[1], contourValues[2]);
				polygons[index + 1].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[2], contourValues[3]);
				polygons[index + 2].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[3], contourValues[4]);
				polygons[index + 3].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[4], contourValues[1]);
			}
		} // BuildCenteredQuad

		/// <summary>
		/// Records which triangles a split cell keeps. Unsplit builds all four; SplitFirst keeps
		/// those on edges p1–p2 and p3–p4 (slots index and index+2); SplitSecond keeps those on
		/// p2–p3 and p4–p1 (slots index+1 and index+3).
		/// </summary>
		private enum SplitMode
		{
			Unsplit,
			SplitFirst,
			SplitSecond,
		} // SplitMode

		// This method finds the intersection of two segments.
		PointF IntersectSegments(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			PointF result = PointF.Empty;
			float t = 0.0f;
			float s = 0.0f;
			float denom = (y2 - y1) * (x3 - x4) - (y3 - y4) * (x2 - x1);
			float numT = (y2 - y1) * (x3 - x1) - (y3 - y1) * (x2 - x1);
			float numS = (y3 - y1) * (x3 - x4) - (y3 - y4) * (x3 - x1);
			if (denom != 0.0f)
			{
				t = numT / denom;
				s = numS / denom;
				if (t <= 1.0f && t >= 0.0f && s >= 0.0f && s <= 1.0f)
				{
					result.X = x1 + (x2 - x1) * s;
					result.Y = y1 + (y2 - y1) * s;
				}
			}
			return result;
		}

		

		// This method finds the intersection of a segment (the diagonal of
		// a rectangle tile) and one of the projection planes.
		// It assumes that the segment and the projection plane
		// actually intersect in one point.
		ScenePoint IntersectProjectionPlane(ScenePoint start, ScenePoint end, Vector4 origin, Vector4 target)
		{
			ScenePoint result = null;
			double x, y, z;
			double dx = end.X - start.X;
			double dy = end.Y - start.Y;
			double ex = -(target.X - origin.X);
			double ey = -(target.Y - origin.Y);
			double ox = origin.X - start.X;
			double oy = origin.Y - start.Y;
			double denom = dx * ey - ex * dy;
			double numT = ox * ey - oy * ex;
			if (denom != 0.0)
			{
				double t = numT / denom;
				x = start.X + t * (end.X - start.X);
				y = start.Y + t * (end.Y - start.Y);
				z = start.Z + t * (end.Z - start.Z);
				result = new ScenePoint();
				result.X = x;
				result.Y = y;
				result.Z = z;
			}
			return result;
		}


		// This method returns the point closest to the graph that
		// lies on one of the diagonals of a rectangular tile.
		ScenePoint FindDiagonalPoint(ScenePoint p1, ScenePoint p2, ScenePoint p3, ScenePoint p4, ref SplitMode mode)
		{
			ScenePoint result = null;
			bool onFirstDiagonal = false;
			// Tests whether the projected edges p1–p2 and p3–p4 cross on screen, and if not, tests
			// p1–p4 against p2–p3.
			PointF crossing = IntersectSegments(p1.ProjectedX, p1.ProjectedY, p2.ProjectedX, p2.ProjectedY, p3.ProjectedX, p3.ProjectedY, p4.ProjectedX, p4.ProjectedY);
			if (crossing.IsEmpty)
			{
				crossing = IntersectSegments(p1.ProjectedX, p1.ProjectedY, p4.ProjectedX, p4.ProjectedY, p2.ProjectedX, p2.ProjectedY, p3.ProjectedX, p3.ProjectedY);
			}
			else
			{
				onFirstDiagonal = true;
			}
			if (!crossing.IsEmpty)
			{
				// The screen crossing is mapped back into scene space through view.ru, the axis
				// scales and view.rs, giving the second point that defines the plane through
				// view.qi.
				projVector.X = crossing.X;
				projVector.Y = crossing.Y;
				projVector.Z = 0.0;
				projVector.Transform(view.ru);
				projVector.X /= view.XScale;
				projVector.Y /= view.YScale;
				projVector.Transform(view.rs);
				// A crossing of p1–p2 with p3–p4 sets SplitSecond and intersects edge p3–p4; the
				// other pair sets SplitFirst and uses edge p2–p3. When there is no 3D hit, the
				// mode is reset to Unsplit.
				if (onFirstDiagonal)
				{
					mode = SplitMode.SplitSecond;
					result = IntersectProjectionPlane(p3, p4, view.qi, projVector);
				}
				else
				{
					mode = SplitMode.SplitFirst;
					result = IntersectProjectionPlane(p2, p3, view.qi, projVector);
				}
				if (result != null)
				{
					// The found point keeps the screen crossing as its projection instead of
					// reprojecting its scene coordinates.
					result.ProjectedX = crossing.X;
					result.ProjectedY = crossing.Y;
				}
				else
				{
					mode = SplitMode.Unsplit;
				}
			}
			return result;
		}

		// We haven't found a point that is closest to the view
		// within the rectangle's diagonals, go with the center.
		ScenePoint FindCenterPoint(ScenePoint p1, ScenePoint p2, ScenePoint p3, ScenePoint p4, ref SplitMode mode)
		{
			ScenePoint result = null;
			result = FindDiagonalPoint(p1, p2, p3, p4, ref mode);
			// The fallback centre is built the same way as in BuildCenteredQuad, and the mode is
			// then Unsplit.
			if (result == null)
			{
				result = new ScenePoint();
				result.X = (p1.X + p2.X) * 0.5;
				result.Y = (p1.Y + p4.Y) * 0.5;
				result.Z = (p1.Z + p2.Z + p3.Z + p4.Z) * 0.25;
				tempVector.SetFrom(result);
				tempVector.Transform(view.rx);
				result.ProjectedX = (float)tempVector.X;
				result.ProjectedY = (float)tempVector.Y;
			}
			return result;
		}
		/// <summary>
		/// Works like BuildCenteredQuad, but the centre is the diagonal point when one is found. A
		/// split cell fills only two of its four slots, and the other two stay unfilled after
		/// ResetCells and are skipped when collected. The cell depth still uses the middle of the
		/// p1–p2 and p1–p4 edges, not the found point.
		/// </summary>
		public void BuildSplitQuad(Chart3DDataSetGrid grid, int col, int row, int colStep, int rowStep, int maxCol, int maxRow, int index)
		{
			ScenePoint p1 = grid.GetPoint(col, row);
			ScenePoint p2 = grid.GetPoint(col + colStep, row);
			ScenePoint p3 = grid.GetPoint(col + colStep, row + rowStep);
			ScenePoint p4 = grid.GetPoint(col, row + rowStep);
			if (((col + colStep <= maxCol && row + rowStep <= maxRow) && !grid.IsHole(p2.Z)) && !grid.IsHole(p4.Z) && !grid.IsHole(p3.Z) && p2.Depth != float.MaxValue && p4.Depth != float.MaxValue && p3.Depth != float.MaxValue)
			{
				SplitMode mode = SplitMode.Unsplit;
				ScenePoint center = FindCenterPoint(p1, p2, p3, p4, ref mode);

				// The case when the mesh has one row or one column is hereby worked around by
				// setting the z value to 0.
				tempVector.Set((p1.X + p2.X) / 2.0, (p1.Y + p4.Y) / 2.0, 0.0);
				tempVector.Transform(view.rr);
				tempVector.Z = 0.0;
				double depth = tempVector.DistanceSquaredTo(view.qh);
				// Triangles of a split cell get true for the edge flag passed to
				// InitFromNodesWithEdge.
				if (mode == SplitMode.Unsplit || mode == SplitMode.SplitFirst)
				{
					polygons[index].InitFromNodesWithEdge(center, p1, p2, depth, CentroidDepth(center, p1, p2), (mode != SplitMode.Unsplit));
					polygons[index + 2].InitFromNodesWithEdge(center, p3, p4, depth, CentroidDepth(center, p3, p4), (mode != SplitMode.Unsplit));
				}
				if (mode == SplitMode.Unsplit || mode == SplitMode.SplitSecond)
				{
					polygons[index + 1].InitFromNodesWithEdge(center, p2, p3, depth, CentroidDepth(center, p2, p3), (mode != SplitMode.Unsplit));
					polygons[index + 3].InitFromNodesWithEdge(center, p4, p1, depth, CentroidDepth(center, p4, p1), (mode != SplitMode.Unsplit));
				}
				if (grid.OwnerChart.ContourData != null)
				{
					contourValues[1] = grid.OwnerChart.ContourData[col, row];
					contourValues[2] = grid.OwnerChart.ContourData[col + colStep, row];
					contourValues[3] = grid.OwnerChart.ContourData[col + colStep, row + rowStep];
					contourValues[4] = grid.OwnerChart.ContourData[col, row + rowStep];
					contourValues[0] = (contourValues[1] + contourValues[2] + contourValues[3] + contourValues[4]) * 0.25;
				}
				polygons[index].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[1], contourValues[2]);
				polygons[index + 1].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[2], contourValues[3]);
				polygons[index + 2].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[3], contourValues[4]);
				polygons[index + 3].SortNodes(grid.OwnerChart.ContourData != null, contourValues[0], contourValues[4], contourValues[1]);
			}
		} // BuildSplitQuad
	}
}
