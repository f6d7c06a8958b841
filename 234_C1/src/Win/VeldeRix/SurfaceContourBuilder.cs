/*
 * Turns the grid cells of a 3D surface chart into triangles that carry screen coordinates, plane
 * data and contour values, then orders the filled ones by depth and paints or hit-tests them.
 * ResizeBuffers has to run first to size or reset the triangle buffer. AddGridContourCell,
 * AddCellWithCenterPoint or AddCellWithEdgeMidpoints then fill two or four consecutive slots per
 * cell, starting at nStart. CollectVisibleItems builds zPainting from the filled slots and
 * extraTriangles, and DrawSurface and DrawMeshItems paint that list in its order. The static
 * quadMode flag is shared by every instance and switches buffering, sorting and painting to pairs
 * of triangles held in DepthEntry cells.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	internal class SurfaceContourBuilder
	{
		public static bool triangleMode = true;
		/// <summary>
		/// When set, slots nStart and nStart + 1 are also registered as one DepthEntry at index
		/// nStart / 2, and sorting and painting then work on those pairs instead of on single
		/// triangles.
		/// </summary>
		public static bool quadMode = false;

		/// <summary>
		/// Triangle buffer indexed by the nStart slots that the Add methods receive; ResizeBuffers
		/// sets its length.
		/// </summary>
		private Triangle[] vertex;
		/// <summary>
		/// One entry per triangle pair, allocated only in quadMode.
		/// </summary>
		private DepthEntry[] cells;

		/// <summary>
		/// Scratch vectors overwritten by the projection helpers, so a value read from them holds
		/// only until the next helper call.
		/// </summary>
		private veldeRixVector pointC;
		private veldeRixVector normalC;

		/// <summary>
		/// Set by DrawSurface before it calls paintTriangle: bZone when the group is zoned or
		/// contoured, bZonePerCell when zones are drawn per cell.
		/// </summary>
		private bool bZone, bZonePerCell;
		internal Chart3DView view;
		private Chart3DArea area;
		/// <summary>
		/// View background, refreshed at the start of each draw call; paintTriangle uses it as the
		/// face colour when shading is off.
		/// </summary>
		private Color crBackColor = Color.Empty;

		/// <summary>
		/// Contour values of the cell being built. The two-triangle split uses slots 0 to 3 for the
		/// four corners. The four-triangle splits put the centre average in slot 0 and the corners
		/// in slots 1 to 4.
		/// </summary>
		private double[] dArrContourValues = new double[5];

		/// <summary>
		/// Paint order built by CollectVisibleItems: DepthEntry items in quadMode, Triangle items
		/// otherwise.
		/// </summary>
		private ArrayList zPainting = new ArrayList();

		/// <summary>
		/// Reused for every triangle; paintTriangle overwrites their colours before each use.
		/// </summary>
		private SolidBrush hiddenZoneBrush = new SolidBrush(Color.Empty);
		private Pen hiddenZonePen = new Pen(Color.Empty, 0);

		/// <summary>
		/// Triangles that setupCellSides adds beyond the fixed buffer, four per saddle cell;
		/// CollectVisibleItems merges them into the paint list.
		/// </summary>
		internal List<Triangle> extraTriangles = new List<Triangle>();
        /// <summary>
        /// Background brush created and disposed by DrawSurface and handed to the contour drawing
        /// calls made from paintTriangle.
        /// </summary>
        SolidBrush zoneBackgroundBrush;

		public SurfaceContourBuilder(Chart3DArea area, Chart3DView view)
		{
			this.area = area;
			this.view = view;
		}

		#region ------ Normals and Lights -------------------------------

		/// <summary>
		/// Returns the sign of the determinant whose rows are p1, p2 and p3, i.e. the scalar triple
		/// product p1 · (p2 × p3). For (1,0,0), (0,1,0), (0,0,1) the determinant is 1, so the
		/// result is true; swapping any two points turns it false.
		/// </summary>
		private bool isFaceLookedAt(veldeRixVector p1, veldeRixVector p2, veldeRixVector p3)
		{
			return (p1.x * (p2.y * p3.z - p3.y * p2.z) -
				p2.x * (p1.y * p3.z - p3.y * p1.z) +
				p3.x * (p1.y * p2.z - p2.y * p1.z)) > 0;
		}

		#endregion

		#region --------------- Setup painting array  --------------------------

		/// <summary>
		/// Creates new Triangle objects only when the requested count differs from the current
		/// length, and then clears zPainting so it holds no references to the discarded objects.
		/// Otherwise the existing objects are kept, and each is marked unset by the float.MinValue
		/// depth that CollectVisibleItems and the draw methods skip. In quadMode the cell array
		/// gets choices / 2 entries: 10 slots give 5 cells, and integer division means 11 slots
		/// also give 5.
		/// </summary>
		public void ResizeBuffers(int choices)
		{
			int i;

			if (vertex == null || vertex.Length != choices)
			{
				vertex = (Triangle[])Array.CreateInstance(typeof(Triangle), choices);
				zPainting.Clear();

				for (i = 0; i < choices; i++)
					vertex[i] = new Triangle();


				if (quadMode)
				{
					cells = (DepthEntry[])Array.CreateInstance(typeof(DepthEntry), choices / 2);
					for (i = 0; i < cells.Length; i++)
						cells[i] = new DepthEntry();
				}
			}
			else
			{
				for (i = 0; i < choices; i++)
				{
					vertex[i].Depth = -3.4028234663852886E+38; // Float.MinValue;
					vertex[i].SecondaryDepth = 0;
					vertex[i].Bounds = RectangleF.Empty;
				}
				if (quadMode)
				{
					for (i = 0; i < cells.Length; i++)
						cells[i].Depth = -3.4028234663852886E+38; // Float.MinValue;
				}
			}
		}

		#endregion

		/// <summary>
		/// Rebuilds zPainting from every entry whose Depth differs from the float.MinValue marker;
		/// outside quadMode, extraTriangles are added after the main buffer. Perspective views sort
		/// the list, using ArrayList.Sort with the DepthEntry comparison in quadMode or ArraySorter
		/// for triangles. Orthographic views keep buffer order.
		/// </summary>
		internal void CollectVisibleItems()
		{
			zPainting.Clear();
			if (quadMode)
			{
				for (int i = 0; i < cells.Length; i++)
				{
					if (cells[i].Depth != -3.4028234663852886E+38)
						zPainting.Add(cells[i]);
				}

				if (!view.IsOrthographic())
					zPainting.Sort();
			}
			else
			{

				for (int i = 0; i < vertex.Length; i++)
				{
					if (vertex[i].Depth != -3.4028234663852886E+38)
						zPainting.Add(vertex[i]);
				}

				int n = extraTriangles.Count;
				for (int i = 0; i < n; i++)
				{
					if (extraTriangles[i].Depth != -3.4028234663852886E+38)
						zPainting.Add(extraTriangles[i]);
				}

				if (!view.IsOrthographic())
				{
					// The triangles are copied into a typed array so ArraySorter can sort them,
					// then copied back in sorted order.
					Triangle[] sv = (Triangle[])zPainting.ToArray(typeof(Triangle));
					ArraySorter.Sort<Triangle>(sv);
					zPainting.Clear();
					zPainting.AddRange(sv);
				}
			}
		}

		#region --- Paint ---

		/// <summary>
		/// Re-projects each entry of the paint list through view.FinalMatrix and passes it to the
		/// group's contour drawing with no fill brush, in zPainting order. In quadMode each cell's
		/// Neighbor triangle is drawn before its Shape. The background-coloured brush created here
		/// is disposed after the loop.
		/// </summary>
		internal void DrawMeshItems(System.Drawing.Graphics g, Chart3DGroup group, double dGreatestRange, bool zoned, bool bMeshCellRow, bool bMeshCellColumn)
		{
			crBackColor = view.BackColor;
			SolidBrush brZoneColor = new SolidBrush(crBackColor);

			for (int i = 0; i < zPainting.Count; i++)
			{
				if (quadMode)
				{
					DepthEntry cell = (DepthEntry)zPainting[i];

					if (cell.Depth != -3.4028234663852886E+38)
					{
						cell.Neighbor.ProjectVertices(view.FinalMatrix, dGreatestRange);
						group.Contour.DrawContourCell(g, view, null, cell.Neighbor, dGreatestRange, zoned, bMeshCellRow, bMeshCellColumn, brZoneColor);
						cell.Shape.ProjectVertices(view.FinalMatrix, dGreatestRange);
						group.Contour.DrawContourCell(g, view, null, cell.Shape, dGreatestRange, zoned, bMeshCellRow, bMeshCellColumn, brZoneColor);
					}
				}
				else
				{
					Triangle vertex = (Triangle)zPainting[i];

					if (vertex.Depth != -3.4028234663852886E+38)
					{
						vertex.ProjectVertices(view.FinalMatrix, dGreatestRange);
						group.Contour.DrawContourCell(g, view, null, vertex, dGreatestRange, zoned, bMeshCellRow, bMeshCellColumn, brZoneColor);
					}
				}

			}

			if (brZoneColor != null)
				brZoneColor.Dispose();
		}

		#endregion

		/// <summary>
		/// Returns the sortIndex of the corner nearest (x, y) in the last triangle, in enumeration
		/// order, that contains the point, or -1 if none does. Outside quadMode it searches
		/// zPainting. In quadMode zPainting holds DepthEntry items rather than triangles, so the
		/// raw buffer is searched instead. Distances are squared screen distances, with ScreenScale
		/// as x and ScreenOffset as y. For the point (10,10) and corners (12,10), (10,15) and
		/// (5,5), they are 4, 25 and 50, so corner 0 is picked.
		/// </summary>
		public int HitTestIndex(float x, float y)
		{
			IEnumerator en = null;
			if (quadMode)
				en = vertex.GetEnumerator();
			else
				en = zPainting.GetEnumerator();

			int index = -1;

			while (en.MoveNext())
			{
				Triangle v = (Triangle)en.Current;

				if (v.Contains(x, y))
				{

					int isel = 0;
					float dfDist = Single.MaxValue;
					float dx, dy, dist;
					for (int i = 0; i < v.Corners.Length; i++)
					{
						dx = (float)(v.Corners[i].ScreenScale - x);
						dy = (float)(v.Corners[i].ScreenOffset - y);
						dist = dx * dx + dy * dy;
						if (dist < dfDist)
						{
							dfDist = dist;
							isel = i;
						}
					}

					index = v.Corners[isel].sortIndex;
				}
			}

			return index;
		}

		/// <summary>
		/// Paints one triangle according to the group's shading, mesh, zone and contour settings.
		/// Clockwise triangles take the bottom colours, brushes and pens; the others take the top
		/// ones. Without shading, the fill stays the brush passed in. When neither zones nor
		/// contours are on, a single Paint call fills and outlines the triangle. Otherwise the zone
		/// fill, the contour drawing and the mesh outline follow in that order, each gated by its
		/// own flags.
		/// </summary>
		private void paintTriangle(Graphics g, Chart3DGroup group, Triangle tri, SolidBrush brush)
		{
			Pen pen = null;
			Color faceColor = crBackColor;
			bool bShaded = group.Elevation.IsShaded;
			bool bMeshed = group.Elevation.IsMeshed;
			bool bZoned = group.Contour.IsZoned;

			if (bShaded)
			{
				if (tri.Clockwise)
					faceColor = group.Elevation.ShadedBottomColor;
				else
					faceColor = group.Elevation.ShadedTopColor;
			}

			// Per-cell zones colour the whole triangle with the contour colour at MidDepth,
			// falling back to the face colour.
			if (bZonePerCell)
				hiddenZoneBrush.Color = group.Contour.GetColorForValue(tri.MidDepth, faceColor);

			// Unshaded zoned meshes are outlined in the zone colour instead of the mesh pen.
			if (!bShaded && bZoned)
				hiddenZonePen.Color = group.Contour.GetColorForValue(tri.MidDepth, view.BackColor);

			if (tri.Clockwise)
			{
				if (bShaded)
					brush = group.Elevation.ShadedBottomBrush;
				if (bMeshed)
					pen = group.Elevation.MeshBottomPen;
			}
			else
			{
				if (bShaded)
					brush = group.Elevation.ShadedTopBrush;
				if (bMeshed)
					pen = group.Elevation.MeshTopPen;
			}

			if (bZone)
			{
				if (bZonePerCell && bShaded)
				{
					if (bZoned)
						tri.Paint(g, hiddenZoneBrush, null, true, true);
					else
						tri.Paint(g, brush, null, true, true);
				}

				// Contour drawing runs when contours are on, and always when zones are not drawn
				// per cell.
				if (group.Contour.IsContoured || !bZonePerCell)
				{
					if (bZonePerCell && bShaded)
					{
						// Per-cell shaded zones were already filled above, so this contour call
						// gets no brush.
						group.Contour.DrawContourCell(g, view, null, tri, 3.4028234663852886E+38, group.Contour.IsContoured, bZoned, bShaded, zoneBackgroundBrush);
					}
					else
					{
						// Marching squares draws the zone fill, then the cell outline, and
						// returns, so the mesh step below does not draw a second outline.
						if (group.Contour.ContourMethod == ContourMethodEnum.MarchingSquares)
						{
							if (bZoned)
								group.Contour.DrawSortedZones(g, view, brush, tri, 3.4028234663852886E+38, group.Contour.IsContoured, bZoned, bShaded, zoneBackgroundBrush);
							else
								group.Contour.DrawZoneSurface(g, view, brush, tri, 3.4028234663852886E+38, group.Contour.IsContoured, bZoned, bShaded, zoneBackgroundBrush);

							group.Contour.DrawCellOutline(g, tri, pen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
							return;
						}

						group.Contour.DrawContourCell(g, view, brush, tri, 3.4028234663852886E+38, group.Contour.IsContoured, bZoned, bShaded, zoneBackgroundBrush);
					}
				}

				if (bMeshed)
				{
					if (!bShaded && bZoned)
					{
						tri.Paint(g, null, hiddenZonePen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
						return;
					}
					tri.Paint(g, null, pen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
				}
			}
			else
			{
				tri.Paint(g, brush, pen, group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
			}
		}

		/// <summary>
		/// Sets the zone flags that paintTriangle reads, then paints zPainting in its current
		/// order, so CollectVisibleItems must run first. The brush passed to each triangle is the
		/// same object as zoneBackgroundBrush, coloured with the view background, and it is
		/// disposed after the loop. In quadMode each cell paints Neighbor before Shape.
		/// AddGridContourCell makes Shape the triangle that compares greater, so that one is
		/// painted last within its cell.
		/// </summary>
		internal void DrawSurface(Graphics g, Chart3DGroup group)
		{
			crBackColor = view.BackColor;
			zoneBackgroundBrush = new SolidBrush(crBackColor);
			SolidBrush brush = zoneBackgroundBrush;
			brush.Color = crBackColor;
			bZone = group.Contour.IsZoned || group.Contour.IsContoured;
			bZonePerCell = group.Contour.ZoneMethod == ZoneMethodEnum.Cells;

			IEnumerator en = zPainting.GetEnumerator();
			while (en.MoveNext())
			{
				if (quadMode)
				{
					DepthEntry cell = (DepthEntry)en.Current;
					paintTriangle(g, group, cell.Neighbor, brush);
					paintTriangle(g, group, cell.Shape, brush);
				}
				else
				{
					Triangle tri = (Triangle)en.Current;
					paintTriangle(g, group, tri, brush);
				}
			}

			if (zoneBackgroundBrush != null)
				zoneBackgroundBrush.Dispose();
		}

		/// <summary>
		/// getNX, getNY and getNZ return the components of the cross product (p2 - p1) × (p3 - p1),
		/// a plane normal whose length is twice the triangle's area. For p1 = (0,0,0), p2 = (1,0,0)
		/// and p3 = (0,1,0) they give (0, 0, 1).
		/// </summary>
		private double getNX(DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			return p1.PosY * (p2.PosZ - p3.PosZ) + p2.PosY * (p3.PosZ - p1.PosZ) + p3.PosY * (p1.PosZ - p2.PosZ);
		}

		private double getNY(DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			return p1.PosZ * (p2.PosX - p3.PosX) + p2.PosZ * (p3.PosX - p1.PosX) + p3.PosZ * (p1.PosX - p2.PosX);
		}

		private double getNZ(DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			return p1.PosX * (p2.PosY - p3.PosY) + p2.PosX * (p3.PosY - p1.PosY) + p3.PosX * (p1.PosY - p2.PosY);
		}

		/// <summary>
		/// Stores the plane n · x + d = 0 through the three points, with d chosen so that p1 lies
		/// on it; for the example above d is 0. The plane is also evaluated at the camera point,
		/// and the sign tells which side the camera is on. Distance2 is measured from the projected
		/// XY midpoint of p1 and p3 to the camera offset. SetFromSigned receives the corners in the
		/// order p3, p1, p2.
		/// </summary>
		private void calculatePlane(Triangle c, DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			double nX = getNX(p1, p2, p3);
			double nY = getNY(p1, p2, p3);
			double nZ = getNZ(p1, p2, p3);
			double d = -(nX * p1.PosX + nY * p1.PosY + nZ * p1.PosZ);
			c.SetPlane(nX, nY, nZ, d);
			double area = nX * this.view.CameraPoint.x + nY * this.view.CameraPoint.y + nZ * this.view.CameraPoint.z + d;
			this.pointC.Setup((p1.PosX + p3.PosX) * 0.5, (p1.PosY + p3.PosY) * 0.5, 0);
			this.pointC.Multiply(this.view.ProjectionMatrix);
			this.pointC.z = 0;
			double distance = this.pointC.Distance2(view.CameraOffset);
			c.SetFromSigned(p3, p1, p2, distance, area);
		}

		/// <summary>
		/// Performs the same plane and distance computation as calculatePlane, but SetFromSigned
		/// receives the corners in their given order p1, p2, p3.
		/// </summary>
		private void setupCoplanarNoSwitch(Triangle sv, DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			double nX = getNX(p1, p2, p3);
			double nY = getNY(p1, p2, p3);
			double nZ = getNZ(p1, p2, p3);
			double d = -(nX * p1.PosX + nY * p1.PosY + nZ * p1.PosZ);

			sv.SetPlane(nX, nY, nZ, d);
			double dA = nX * this.view.CameraPoint.x + nY * this.view.CameraPoint.y + nZ * this.view.CameraPoint.z + d;
			pointC.Setup((p1.PosX + p3.PosX) * 0.5, (p1.PosY + p3.PosY) * 0.5, 0);
			pointC.Multiply(this.view.ProjectionMatrix);
			pointC.z = 0;
			double dD = pointC.Distance2(view.CameraOffset);
			sv.SetFromSigned(p1, p2, p3, dD, dA);
		}

		/// <summary>
		/// Writes the screen position of p after FinalMatrix into ScreenScale (x) and ScreenOffset
		/// (y), leaving its other coordinates as they were.
		/// </summary>
		private void transformPoint(DepthPoint p)
		{
			pointC.Setup(p);
			pointC.Multiply(view.FinalMatrix);
			p.ScreenScale = (float)pointC.x;
			p.ScreenOffset = (float)pointC.y;
		}

		/// <summary>
		/// Splits a saddle cell into four quarters, one around each corner. Each quarter is bounded
		/// by its corner, the two adjacent edge midpoints and a centre point at the X and Y
		/// midpoints with the mean of the four heights. Each quarter becomes two triangles. The
		/// quarter at p11 fills slots nStart and nStart + 1, and the quarters at p14, p12 and p13
		/// are appended to extraTriangles, four per call. Style numbers the quarters: 1 at p11, 2
		/// at p12, 3 at p13, 4 at p14.
		/// </summary>
		private void setupCellSides(int nStart, DepthPoint p11, DepthPoint p12, DepthPoint p13, DepthPoint p14)
		{
			DepthPoint p2 = p11, p3 = new DepthPoint(), p4 = new DepthPoint(), p5 = new DepthPoint();
			p3.PosX = 0.5 * (p11.PosX + p12.PosX);
			p3.PosY = p11.PosY;
			p3.PosZ = 0.5 * (p11.PosZ + p12.PosZ);
			p4.PosX = 0.5 * (p11.PosX + p12.PosX);
			p4.PosY = 0.5 * (p11.PosY + p14.PosY);
			p4.PosZ = 0.25 * (p11.PosZ + p12.PosZ + p13.PosZ + p14.PosZ);
			p5.PosX = p11.PosX;
			p5.PosY = 0.5 * (p11.PosY + p14.PosY);
			p5.PosZ = 0.5 * (p11.PosZ + p14.PosZ);

			transformPoint(p3);
			transformPoint(p4);
			transformPoint(p5);

			calculatePlane(vertex[nStart], p2, p3, p4);
			setupCoplanarNoSwitch(vertex[nStart + 1], p2, p4, p5);

			// Both triangles of a quarter keep all four of its points, and only the first is
			// flagged Highlighted, matching AddGridContourCell.
			vertex[nStart].PrimaryVertex = p2; vertex[nStart].SecondaryVertex = p3; vertex[nStart].AuxVertex = p4; vertex[nStart].LastVertex = p5;
			vertex[nStart + 1].PrimaryVertex = p2; vertex[nStart + 1].SecondaryVertex = p3; vertex[nStart + 1].AuxVertex = p4; vertex[nStart + 1].LastVertex = p5;

			vertex[nStart].Highlighted = true;
			vertex[nStart + 1].Style = vertex[nStart].Style = 1;

			DepthPoint p6 = new DepthPoint(), p7 = new DepthPoint(), p8 = new DepthPoint(), p9 = p14;
			p6.PosX = p11.PosX;
			p6.PosY = 0.5 * (p11.PosY + p14.PosY);
			p6.PosZ = 0.5 * (p11.PosZ + p14.PosZ);
			p7.PosX = 0.5 * (p11.PosX + p12.PosX);
			p7.PosY = 0.5 * (p11.PosY + p14.PosY);
			p7.PosZ = 0.25 * (p11.PosZ + p12.PosZ + p13.PosZ + p14.PosZ);
			p8.PosX = 0.5 * (p13.PosX + p14.PosX);
			p8.PosY = p14.PosY;
			p8.PosZ = 0.5 * (p13.PosZ + p14.PosZ);
			transformPoint(p6);
			transformPoint(p7);
			transformPoint(p8);

			Triangle c1 = new Triangle();
			calculatePlane(c1, p6, p7, p8);
			extraTriangles.Add(c1);
			Triangle c2 = new Triangle();
			setupCoplanarNoSwitch(c2, p6, p8, p9);
			extraTriangles.Add(c2);

			c1.PrimaryVertex = p6; c1.SecondaryVertex = p7; c1.AuxVertex = p8; c1.LastVertex = p9;
			c1.Highlighted = true;
			c2.PrimaryVertex = p6; c2.SecondaryVertex = p7; c2.AuxVertex = p8; c2.LastVertex = p9;

			c2.Style = c1.Style = 4;

			DepthPoint p10 = new DepthPoint(), p11A = new DepthPoint(), p12A = new DepthPoint();
			p10.PosX = 0.5 * (p11.PosX + p12.PosX);
			p10.PosY = 0.5 * (p11.PosY + p12.PosY);
			p10.PosZ = 0.5 * (p11.PosZ + p12.PosZ);
			p11A.PosX = p12.PosX;
			p11A.PosY = 0.5 * (p12.PosY + p13.PosY);
			p11A.PosZ = 0.5 * (p12.PosZ + p13.PosZ);
			p12A.PosX = 0.5 * (p11.PosX + p12.PosX);
			p12A.PosY = 0.5 * (p11.PosY + p14.PosY);
			p12A.PosZ = 0.25 * (p11.PosZ + p12.PosZ + p13.PosZ + p14.PosZ);
			transformPoint(p10);
			transformPoint(p11A);
			transformPoint(p12A);

			Triangle c3 = new Triangle();
			calculatePlane(c3, p10, p12, p11A);
			extraTriangles.Add(c3);
			Triangle c4 = new Triangle();
			setupCoplanarNoSwitch(c4, p10, p11A, p12A);
			extraTriangles.Add(c4);

			c3.PrimaryVertex = p10; c3.SecondaryVertex = p12; c3.AuxVertex = p11A; c3.LastVertex = p12A;
			c3.Highlighted = true;
			c4.PrimaryVertex = p10; c4.SecondaryVertex = p12; c4.AuxVertex = p11A; c4.LastVertex = p12A;

			c4.Style = c3.Style = 2;

			DepthPoint p10B = new DepthPoint(), p11B = new DepthPoint(), p12B = new DepthPoint();
			p10B.PosX = 0.5 * (p11.PosX + p12.PosX);
			p10B.PosY = 0.5 * (p11.PosY + p14.PosY);
			p10B.PosZ = 0.25 * (p11.PosZ + p12.PosZ + p13.PosZ + p14.PosZ);
			p11B.PosX = p12.PosX;
			p11B.PosY = 0.5 * (p12.PosY + p13.PosY);
			p11B.PosZ = 0.5 * (p12.PosZ + p13.PosZ);
			p12B.PosX = 0.5 * (p13.PosX + p14.PosX);
			p12B.PosY = p14.PosY;
			p12B.PosZ = 0.5 * (p13.PosZ + p14.PosZ);
			transformPoint(p10B);
			transformPoint(p11B);
			transformPoint(p12B);
			Triangle c5 = new Triangle();
			calculatePlane(c5, p10B, p11B, p13);
			extraTriangles.Add(c5);
			Triangle c6 = new Triangle();
			setupCoplanarNoSwitch(c6, p10B, p13, p12B);
			extraTriangles.Add(c6);

			c5.PrimaryVertex = p10B; c5.SecondaryVertex = p11B; c5.AuxVertex = p13; c5.LastVertex = p12B;
			c5.Highlighted = true;
			c6.PrimaryVertex = p10B; c6.SecondaryVertex = p11B; c6.AuxVertex = p13; c6.LastVertex = p12B;
			c6.Style = c5.Style = 3;
		}

		/// <summary>
		/// Builds the two triangles of the cell with corners p11 (start), p12 (one step in X), p13
		/// (one step in both) and p14 (one step in Y). Slot nStart gets p11-p12-p13 and slot nStart
		/// + 1 gets p11-p13-p14, so the two share the diagonal p11-p13 and one distance value.
		/// After the saddle test, a cell that runs past the grid bounds leaves both slots
		/// untouched. So does a cell where a corner other than p11 is a hole or has the
		/// float.MaxValue depth.
		/// </summary>
		public void AddGridContourCell(Chart3DGroup group, Chart3DDataSetGrid surface, int iDataSetXStart, int iDataSetYStart,
			int iDataSetXInc, int iDataSetYInc, int iDataSetX, int iDataSetZ, int nStart)
		{
			DepthPoint p11 = surface.GetPoint(iDataSetXStart, iDataSetYStart);
			DepthPoint p12 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart);
			DepthPoint p13 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc);
			DepthPoint p14 = surface.GetPoint(iDataSetXStart, iDataSetYStart + iDataSetYInc);

            // With marching squares, a saddle cell goes to setupCellSides instead, skipping the
            // two-triangle build and the quadMode cell entry. A saddle has diagonal corners p11
            // and p13 both higher, or both lower, than p12 and p14. Heights 5, 1, 4, 2 form a
            // saddle, since 5 and 4 both exceed 1 and 2.
            if (group.Contour.ContourMethod == ContourMethodEnum.MarchingSquares)
            {
                if (p11.PosZ > p12.PosZ && p11.PosZ > p14.PosZ && p13.PosZ > p12.PosZ && p13.PosZ > p14.PosZ ||
                    p11.PosZ < p12.PosZ && p11.PosZ < p14.PosZ && p13.PosZ < p12.PosZ && p13.PosZ < p14.PosZ)
                {
                    this.setupCellSides(nStart, p11, p12, p13, p14);
                    return;
                }
            }

			// With the Triangles method, the corners rotate one place when |z11 - z13| < |z12 -
			// z14|. This moves the shared diagonal onto the pair with the larger height
			// difference. Heights 1, 3, 2, 9 give 1 < 6, so the old p12 and p14 become the new p11
			// and p13.
			if (group.Contour.ContourMethod == ContourMethodEnum.Triangles &&
			    !surface.IsHole(p11.PosZ) &&
			    !surface.IsHole(p13.PosZ) &&
			    !surface.IsHole(p12.PosZ) &&
			    !surface.IsHole(p14.PosZ) &&
				Math.Abs(p11.PosZ - p13.PosZ) < Math.Abs(p12.PosZ - p14.PosZ)
			    )
			{
				DepthPoint tmp = p14;
				p14 = p11; p11 = p12; p12 = p13; p13 = tmp;
			}

			//  (DataSetX,DataSetY) + (DataSetXStart,DataSetYStart) <= (DataSetXgreatest,DataSetYGreatest)
			if (iDataSetXInc + iDataSetXStart <= iDataSetX
				&& iDataSetYInc + iDataSetYStart <= iDataSetZ
				&& !surface.IsHole(p12.PosZ)
				&& !surface.IsHole(p14.PosZ)
				&& !surface.IsHole(p13.PosZ)
				&& p12.Depth != 3.4028234663852886E+38 // Float.MaxValue
				&& p14.Depth != 3.4028234663852886E+38
				&& p13.Depth != 3.4028234663852886E+38)
			{

				double nX = getNX(p11, p12, p13);
				double nY = getNY(p11, p12, p13);
				double nZ = getNZ(p11, p12, p13);
				double d = -(nX * p11.PosX + nY * p11.PosY + nZ * p11.PosZ);

				vertex[nStart].SetPlane(nX, nY, nZ, d);
				// dArea is the plane evaluated at the camera point, and its sign gives the
				// camera's side. dDistance uses the midpoint of the shared diagonal and is reused
				// for the second triangle.
				double dArea = nX * this.view.CameraPoint.x + nY * this.view.CameraPoint.y + nZ * this.view.CameraPoint.z + d;
				this.pointC.Setup((p11.PosX + p13.PosX) * 0.5, (p11.PosY + p13.PosY) * 0.5, 0);
				this.pointC.Multiply(this.view.ProjectionMatrix);
				this.pointC.z = 0;
				double dDistance = this.pointC.Distance2(view.CameraOffset);

				vertex[nStart].SetFromSigned(p13, p11, p12, dDistance, dArea);
				vertex[nStart].PrimaryVertex = p11;
				vertex[nStart].SecondaryVertex = p12;
				vertex[nStart].AuxVertex = p13;
				vertex[nStart].LastVertex = p14;

				vertex[nStart + 1].PrimaryVertex = p11;
				vertex[nStart + 1].SecondaryVertex = p12;
				vertex[nStart + 1].AuxVertex = p13;
				vertex[nStart + 1].LastVertex = p14;

				vertex[nStart].Highlighted = true;

				nX = getNX(p11, p13, p14);
				nY = getNY(p11, p13, p14);
				nZ = getNZ(p11, p13, p14);
				d = -(nX * p11.PosX + nY * p11.PosY + nZ * p11.PosZ);

				vertex[nStart + 1].SetPlane(nX, nY, nZ, d);
				dArea = nX * this.view.CameraPoint.x + nY * this.view.CameraPoint.y + nZ * this.view.CameraPoint.z + d;
				vertex[nStart + 1].SetFromSigned(p11, p13, p14, dDistance, dArea);

				// Contour values are read at the same grid positions as the corners and rotated by
				// the same rule. The test uses the contour values themselves, so the values can
				// rotate when the heights did not, and vice versa.
				if (surface.parentData.ContourData != null)
				{
					dArrContourValues[0] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart];
					dArrContourValues[1] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart];
					dArrContourValues[2] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc];
					dArrContourValues[3] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart + iDataSetYInc];

					// If Marching Squares is used, do not rearrange the contour points.
                    if (group.Contour.ContourMethod == ContourMethodEnum.Triangles &&
			    !surface.IsHole(dArrContourValues[0]) &&
			    !surface.IsHole(dArrContourValues[2]) &&
			    !surface.IsHole(dArrContourValues[1]) &&
			    !surface.IsHole(dArrContourValues[3]) &&
				Math.Abs(dArrContourValues[0] - dArrContourValues[2]) < Math.Abs(dArrContourValues[1] - dArrContourValues[3])
			    )
					{
						double dTemp = dArrContourValues[3];
						dArrContourValues[3] = dArrContourValues[0];
						dArrContourValues[0] = dArrContourValues[1];
						dArrContourValues[1] = dArrContourValues[2];
						dArrContourValues[2] = dTemp;
					}
				}

				// Each triangle gets its values in the corner order it was given in SetFromSigned:
				// p13, p11, p12 for the first and p11, p13, p14 for the second. Without contour
				// data the flag is false and the array still holds values from an earlier cell.
				vertex[nStart].SortCorners(surface.parentData.ContourData != null, dArrContourValues[2], dArrContourValues[0], dArrContourValues[1]);

				vertex[nStart + 1].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[2], dArrContourValues[3]);

				// With two slots per cell, the pair goes to cells[nStart / 2], so slots 6 and 7
				// fill cell 3. Shape is the triangle that compares greater and Neighbor the other,
				// which fixes their paint order.
				if (quadMode)
				{
					// conjugate cells
					int ioffset = nStart / 2;
					cells[ioffset].Depth = dDistance;

					if (vertex[nStart].CompareTo(vertex[nStart + 1]) == 1)
					{
						cells[ioffset].Shape = vertex[nStart];
						cells[ioffset].Neighbor = vertex[nStart + 1];
					}
					else
					{
						cells[ioffset].Neighbor = vertex[nStart];
						cells[ioffset].Shape = vertex[nStart + 1];
					}
				}

			}

		}

		/// <summary>
		/// Returns Distance2 from the centroid of the three points, after ProjectionMatrix, to the
		/// camera offset. Unlike the cell distances, its z is not zeroed. Each fan triangle gets
		/// its own value alongside the distance shared by the cell.
		/// </summary>
		private double createCoplanarDistance(DepthPoint p1, DepthPoint p2, DepthPoint p3)
		{
			normalC.Setup((p1.PosX + p2.PosX + p3.PosX) / 3.0,
				(p1.PosY + p2.PosY + p3.PosY) / 3.0,
				(p1.PosZ + p2.PosZ + p3.PosZ) / 3.0);
			normalC.Multiply(this.view.ProjectionMatrix);
			return normalC.Distance2(view.CameraOffset);
		}

		/// <summary>
		/// Fans the cell into four triangles around a centre point: centre-p11-p12, centre-p12-p13,
		/// centre-p13-p14 and centre-p14-p11 in slots nStart to nStart + 3, so each cell needs four
		/// slots. The centre's contour value is the mean of the corner values; corners 2, 4, 6 and
		/// 8 give 5. The bounds and hole checks match AddGridContourCell, with no saddle test or
		/// rotation.
		/// </summary>
		public void AddCellWithCenterPoint(Chart3DDataSetGrid surface, int iDataSetXStart, int iDataSetYStart,
			int iDataSetXInc, int iDataSetYInc, int iDataSetX, int iDataSetZ, int nStart)
		{
			DepthPoint p11 = surface.GetPoint(iDataSetXStart, iDataSetYStart);
			DepthPoint p12 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart);
			DepthPoint p13 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc);
			DepthPoint p14 = surface.GetPoint(iDataSetXStart, iDataSetYStart + iDataSetYInc);

			//	(DataSetX,DataSetY) + (DataSetXStart,DataSetYStart) <= (DataSetXgreatest,DataSetYGreatest)
			if (iDataSetXInc + iDataSetXStart <= iDataSetX
				&& iDataSetYInc + iDataSetYStart <= iDataSetZ
				&& !surface.IsHole(p12.PosZ)
				&& !surface.IsHole(p14.PosZ)
				&& !surface.IsHole(p13.PosZ)
				&& p12.Depth != 3.4028234663852886E+38 // Float.MaxValue
				&& p14.Depth != 3.4028234663852886E+38
				&& p13.Depth != 3.4028234663852886E+38)
			{
				DepthPoint p = new DepthPoint();
				p.PosX = (p11.PosX + p12.PosX) * 0.5;
				p.PosY = (p11.PosY + p14.PosY) * 0.5;
				p.PosZ = (p11.PosZ + p12.PosZ + p13.PosZ + p14.PosZ) * 0.25;
				// The centre is not a grid point, so its screen position is computed here through
				// FinalMatrix.
				this.pointC.Setup(p);
				this.pointC.Multiply(this.view.FinalMatrix);
				p.ScreenScale = (float)this.pointC.x;
				p.ScreenOffset = (float)this.pointC.y;

				// The shared distance comes from the centre's XY, projected with z zeroed as in
				// the two-triangle build.
				this.pointC.Setup(p.PosX, p.PosY, 0);
				this.pointC.Multiply(this.view.ProjectionMatrix);
				this.pointC.z = 0;
				double distance = this.pointC.Distance2(view.CameraOffset);

				vertex[nStart].SetFromOutlined(p, p11, p12, distance, this.createCoplanarDistance(p, p11, p12), false);
				vertex[nStart + 1].SetFromOutlined(p, p12, p13, distance, this.createCoplanarDistance(p, p12, p13), false);
				vertex[nStart + 2].SetFromOutlined(p, p13, p14, distance, this.createCoplanarDistance(p, p13, p14), false);
				vertex[nStart + 3].SetFromOutlined(p, p14, p11, distance, this.createCoplanarDistance(p, p14, p11), false);

				if (surface.parentData.ContourData != null)
				{
					dArrContourValues[1] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart];
					dArrContourValues[2] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart];
					dArrContourValues[3] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc];
					dArrContourValues[4] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart + iDataSetYInc];
					dArrContourValues[0] = (dArrContourValues[1] + dArrContourValues[2] + dArrContourValues[3] + dArrContourValues[4]) * 0.25;
				}

				vertex[nStart].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[1], dArrContourValues[2]);
				vertex[nStart + 1].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[2], dArrContourValues[3]);
				vertex[nStart + 2].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[3], dArrContourValues[4]);
				vertex[nStart + 3].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[4], dArrContourValues[1]);
			}
		}

		/// <summary>
		/// Intersects the screen segments (x1,y1)-(x2,y2) and (x3,y3)-(x4,y4). Ub is the parameter
		/// along the first segment and Ua along the second. A point comes back only when both
		/// parameters lie in 0..1; parallel segments, with a zero denominator, give PointF.Empty.
		/// For (0,0)-(2,2) against (0,2)-(2,0), the denominator is -8, both parameters are 0.5 and
		/// the result is (1,1).
		/// </summary>
		private PointF getIntersection(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			System.Drawing.PointF intPoint = System.Drawing.PointF.Empty;
			float Ua = 0, Ub = 0;

			float denom = (y2 - y1) * (x3 - x4) - (y3 - y4) * (x2 - x1);
			float numer1 = (y2 - y1) * (x3 - x1) - (y3 - y1) * (x2 - x1);
			float numer2 = (y3 - y1) * (x3 - x4) - (y3 - y4) * (x3 - x1);

			if (denom != 0)
			{
				Ua = numer1 / denom;
				Ub = numer2 / denom;

				if (Ua <= 1 && Ua >= 0 && Ub >= 0 && Ub <= 1)
				{
					intPoint.X = x1 + (x2 - x1) * Ub;
					intPoint.Y = y1 + (y2 - y1) * Ub;
				}
			}

			return intPoint;
		}

		#region --- Contours ---

		/// <summary>
		/// Finds where the line through n1 and n2 meets the line through l1 and l2 in the XY plane.
		/// It then interpolates X, Y and Z along n1-n2 at that parameter, so the result follows the
		/// edge's height. The parameter is not clamped, and parallel lines (zero determinant)
		/// return null.
		/// </summary>
		private DepthPoint setupCoplanar(DepthPoint n1, DepthPoint n2, veldeRixVector l1, veldeRixVector l2)
		{
			DepthPoint result = null;

			double dX1 = n2.PosX - n1.PosX;
			double dY1 = n2.PosY - n1.PosY;
			double dX2 = -(l2.x - l1.x);
			double dY2 = -(l2.y - l1.y);
			double dX3 = l1.x - n1.PosX;
			double dY3 = l1.y - n1.PosY;
			double dDet = dX1 * dY2 - dX2 * dY1;
			double dT1Num = dX3 * dY2 - dY3 * dX2;

			if (dDet != 0)
			{
				double dT1 = dT1Num / dDet;

				double a = n1.PosX + dT1 * (n2.PosX - n1.PosX);
				double c = n1.PosY + dT1 * (n2.PosY - n1.PosY);
				double b = n1.PosZ + dT1 * (n2.PosZ - n1.PosZ);

				result = new DepthPoint();
				result.PosX = a;
				result.PosY = c;
				result.PosZ = b;
			}

			return result;
		}

		/// <summary>
		/// Looks for opposite edges of the projected cell that cross on screen, which happens only
		/// when the outline folds over itself; p1-p2 against p3-p4 is tested first, then p1-p4
		/// against p2-p3. The crossing pixel is mapped back through the inverse rotation, the axis
		/// scales and the camera matrix. The line from the camera point through it is then met with
		/// edge p3-p4 (Secondary) or p2-p3 (Primary). The returned point keeps the crossing's pixel
		/// coordinates. With no crossing, it returns null and leaves the kind unchanged.
		/// </summary>
		private DepthPoint createPointWithMarchingSquares(DepthPoint p1, DepthPoint p2, DepthPoint p3, DepthPoint p4, ref EdgeCrossingKind chartMethods)
		{
			DepthPoint pt = null;
			bool bP2 = false;
			PointF Ppt = this.getIntersection(p1.ScreenScale, p1.ScreenOffset,
				p2.ScreenScale, p2.ScreenOffset,
				p3.ScreenScale, p3.ScreenOffset,
				p4.ScreenScale, p4.ScreenOffset);
			if (Ppt.IsEmpty)
			{
				Ppt = this.getIntersection(p1.ScreenScale, p1.ScreenOffset,
					p4.ScreenScale, p4.ScreenOffset,
					p2.ScreenScale, p2.ScreenOffset,
					p3.ScreenScale, p3.ScreenOffset);
			}
			else
			{
				bP2 = true;
			}

			if (!Ppt.IsEmpty)
			{
				this.normalC.x = Ppt.X;
				this.normalC.y = Ppt.Y;
				this.normalC.z = 0;
				this.normalC.Multiply(this.view.InverseRotationMatrix);
				this.normalC.x /= view.XScale;
				this.normalC.y /= view.YScale;
				this.normalC.Multiply(this.view.CameraMatrix);

				if (bP2)
				{
					chartMethods = EdgeCrossingKind.Secondary;
					pt = this.setupCoplanar(p3, p4, this.view.CameraPoint, this.normalC);
				}
				else
				{
					chartMethods = EdgeCrossingKind.Primary;
					pt = this.setupCoplanar(p2, p3, this.view.CameraPoint, this.normalC);
				}

				pt.ScreenScale = Ppt.X; // Uses pixels
				pt.ScreenOffset = Ppt.Y; // Uses pixels
			}

			return pt;
		}

		/// <summary>
		/// Falls back to the cell centre, with the mean height and its own FinalMatrix projection,
		/// when no screen crossing was found.
		/// </summary>
		private DepthPoint createNewPointCalc(DepthPoint p1, DepthPoint p2, DepthPoint p3, DepthPoint p4, ref EdgeCrossingKind chartMethods)
		{
			DepthPoint p = null;
			p = this.createPointWithMarchingSquares(p1, p2, p3, p4, ref chartMethods);

			if (p == null)
			{
				p = new DepthPoint();
				p.PosX = (p1.PosX + p2.PosX) * 0.5;
				p.PosY = (p1.PosY + p4.PosY) * 0.5;
				p.PosZ = (p1.PosZ + p2.PosZ + p3.PosZ + p4.PosZ) * 0.25;
				pointC.Setup(p);
				pointC.Multiply(view.FinalMatrix);
				p.ScreenScale = (float)this.pointC.x;
				p.ScreenOffset = (float)this.pointC.y;
			}

			return p;
		}

		/// <summary>
		/// Builds the same four-triangle fan as AddCellWithCenterPoint, but the shared apex comes
		/// from createNewPointCalc. With no crossing, all four slots are filled and SetFromOutlined
		/// gets false. A Primary crossing fills only slots nStart and nStart + 2 (edges p11-p12 and
		/// p13-p14). A Secondary crossing fills only nStart + 1 and nStart + 3 (edges p12-p13 and
		/// p14-p11). In both crossing cases the flag is true. The other two slots keep their
		/// previous state, though SortCorners still runs on all four.
		/// </summary>
		public void AddCellWithEdgeMidpoints(Chart3DDataSetGrid surface, int iDataSetXStart, int iDataSetYStart,
			int iDataSetXInc, int iDataSetYInc, int iDataSetX, int iDataSetZ, int nStart)
		{
			DepthPoint p11 = surface.GetPoint(iDataSetXStart, iDataSetYStart);
			DepthPoint p12 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart);
			DepthPoint p13 = surface.GetPoint(iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc);
			DepthPoint p14 = surface.GetPoint(iDataSetXStart, iDataSetYStart + iDataSetYInc);

			//	(DataSetX,DataSetY) + (DataSetXStart,DataSetYStart) <= (DataSetXgreatest,DataSetYGreatest)
			if (iDataSetXInc + iDataSetXStart <= iDataSetX
				&& iDataSetYInc + iDataSetYStart <= iDataSetZ
				&& !surface.IsHole(p12.PosZ)
				&& !surface.IsHole(p14.PosZ)
				&& !surface.IsHole(p13.PosZ)
				&& p12.Depth != 3.4028234663852886E+38 // Float.MaxValue
				&& p14.Depth != 3.4028234663852886E+38
				&& p13.Depth != 3.4028234663852886E+38)
			{
				EdgeCrossingKind chartMethod = EdgeCrossingKind.None;
                DepthPoint p = this.createNewPointCalc(p11, p12, p13, p14, ref chartMethod);

				// The cell distance is measured from the cell's XY centre, whichever apex was
				// chosen.
				this.pointC.Setup((p11.PosX + p12.PosX) / 2.0, (p11.PosY + p14.PosY) / 2.0, 0);
				this.pointC.Multiply(this.view.ProjectionMatrix);
				this.pointC.z = 0;
				double distance = this.pointC.Distance2(view.CameraOffset);

				if ((chartMethod == EdgeCrossingKind.None) || (chartMethod == EdgeCrossingKind.Primary))
				{

					vertex[nStart].SetFromOutlined(p, p11, p12, distance, this.createCoplanarDistance(p, p11, p12), chartMethod != EdgeCrossingKind.None);

                    vertex[nStart + 2].SetFromOutlined(p, p13, p14, distance, this.createCoplanarDistance(p, p13, p14), chartMethod != EdgeCrossingKind.None);
				}

				if ((chartMethod == EdgeCrossingKind.None) || (chartMethod == EdgeCrossingKind.Secondary))
				{

					vertex[nStart + 1].SetFromOutlined(p, p12, p13, distance, this.createCoplanarDistance(p, p12, p13), chartMethod != EdgeCrossingKind.None);

					vertex[nStart + 3].SetFromOutlined(p, p14, p11, distance, this.createCoplanarDistance(p, p14, p11), chartMethod != EdgeCrossingKind.None);
				}



				if (surface.parentData.ContourData != null)
				{
					dArrContourValues[1] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart];
					dArrContourValues[2] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart];
					dArrContourValues[3] = surface.parentData.ContourData[iDataSetXStart + iDataSetXInc, iDataSetYStart + iDataSetYInc];
					dArrContourValues[4] = surface.parentData.ContourData[iDataSetXStart, iDataSetYStart + iDataSetYInc];
					dArrContourValues[0] = (dArrContourValues[1] + dArrContourValues[2] + dArrContourValues[3] + dArrContourValues[4]) * 0.25;
				}

				vertex[nStart].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[1], dArrContourValues[2]);
				vertex[nStart + 1].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[2], dArrContourValues[3]);
				vertex[nStart + 2].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[3], dArrContourValues[4]);
				vertex[nStart + 3].SortCorners(surface.parentData.ContourData != null, dArrContourValues[0], dArrContourValues[4], dArrContourValues[1]);
			}
		}
		#endregion --- Contours ---

		/// <summary>
		/// Records which pair of opposite screen edges crossed: None when no crossing was found,
		/// Primary for p1-p4 against p2-p3, Secondary for p1-p2 against p3-p4.
		/// </summary>
		private enum EdgeCrossingKind
		{
			None = 0,
			Primary = 1,
			Secondary = 2,
		}

	}
}
