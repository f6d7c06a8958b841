/*
 * Builds and draws the triangulated cells of a 3D surface chart from a data grid. For each grid
 * cell, one of BuildTriangleCells, BuildFanCells or BuildSplitCells fills consecutive slots of the
 * quads array with two or four triangles. ResizeCells runs first: it sizes that array or, if the
 * size is unchanged, resets each slot's depth to the -float.MaxValue marker. CollectVisibleCells
 * gathers the slots (or, with UseZones, the triangle pairs) whose depth differs from that marker
 * and sorts them. DrawAllSurfaces or DrawContours then paint that sorted list, and
 * FindNearestVertexId searches the cells for a screen point.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Win.VeldeRix;

internal class ContourMesh
{
	public static bool ShowContourMesh = true;
	/// <summary>
	/// Static, so it switches every instance at once between triangle pairs (triangleFacetGroups)
	/// and single triangles; ResizeCells allocates the pairs only while it is true.
	/// </summary>
	public static bool UseZones = false;
	/// <summary>
	/// One slot per triangle; a grid cell takes two consecutive slots from BuildTriangleCells or
	/// four from BuildFanCells and BuildSplitCells.
	/// </summary>
	private SurfaceTriangle[] quads;
	/// <summary>
	/// Group i holds the two triangles from quads slots 2i and 2i+1, ordered by their CompareTo.
	/// </summary>
	private TrianglePair[] triangleFacetGroups;
	/// <summary>
	/// Set by DrawAllSurfaces before it calls Render, which reads both flags.
	/// </summary>
	private bool drawContour;
	private bool cellContouring;
	internal Chart3DView view;
	private Chart3DArea area;
	private ArrayList shownFacetList = new ArrayList();
	/// <summary>
	/// Scratch vectors reused by several methods, so each use overwrites the values left by the
	/// previous one.
	/// </summary>
	private HomogeneousVector midPoint = new HomogeneousVector();
	private HomogeneousVector subdivisionPoint = new HomogeneousVector();
	/// <summary>
	/// Scratch contour heights: fan and split cells use index 0 for the centre and 1 to 4 for the
	/// corners; triangle cells use 0 to 3 for the corners.
	/// </summary>
	private double[] zValues = (double[])Array.CreateInstance(typeof(double), 5);
	/// <summary>
	/// Reused by Render for per-cell colours instead of creating a brush and pen per cell.
	/// </summary>
	private SolidBrush tempBrush = new SolidBrush(Color.Empty);
	private Pen tempMeshPen = new Pen(Color.Empty, 0F);
	/// <summary>
	/// Records which pair of opposite screen-space cell edges IntersectDiagonals found crossing:
	/// Vertical for pt1–pt2 against pt3–pt4, Horizontal for pt1–pt4 against pt2–pt3, None when
	/// neither.
	/// </summary>
	private enum SplitDirection
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
	}
	public ContourMesh(Chart3DArea area, Chart3DView view)
	{
		this.area = area;
		this.view = view;
	}
	/// <summary>
	/// Reallocates only when the slot count changes; count 8 gives 8 triangles and, with UseZones,
	/// 4 pairs. With an unchanged count it keeps the objects and restores the -float.MaxValue
	/// marker in their depths, so cells that a Build method skips this time are dropped by
	/// CollectVisibleCells.
	/// </summary>
	public void ResizeCells(int count)
	{
		if (quads == null || quads.Length != count)
		{
			quads = new SurfaceTriangle[count];
			shownFacetList.Clear();
			for (int i = 0; i < count; ++i) quads[i] = new SurfaceTriangle();
			if (UseZones)
			{
				triangleFacetGroups = new TrianglePair[count/2];
				for (int i = 0; i < triangleFacetGroups.Length; ++i) 
					triangleFacetGroups[i] = new TrianglePair();
			}	
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				quads[i].sortDepth = -float.MaxValue;
				quads[i].bounds = RectangleF.Empty;
			}
			if (UseZones)
			{
				for (int i = 0; i < triangleFacetGroups.Length; i++) 
				{
					triangleFacetGroups[i].depth = -float.MaxValue;
				}
			}
		}
	}
	/// <summary>
	/// The list holds TrianglePair objects when UseZones is on and SurfaceTriangle objects
	/// otherwise; callers cast according to the same flag.
	/// </summary>
	internal void CollectVisibleCells()
	{
		shownFacetList.Clear();
		if (UseZones)
		{
			for (int i = 0; i < triangleFacetGroups.Length; i++)
			if (triangleFacetGroups[i].depth != -float.MaxValue)
				shownFacetList.Add(triangleFacetGroups[i]);
		}
		else
		{
			for (int i = 0; i < quads.Length; i++)
			if (quads[i].sortDepth != -float.MaxValue)
				shownFacetList.Add(quads[i]);
		}
		// ArrayList.Sort uses each element's IComparable implementation, so both element types
		// must provide one.
		shownFacetList.Sort();
	}
	/// <summary>
	/// Walks the sorted list in order, projecting each triangle with view.ax and the series index
	/// before passing it to groupObj.Contour.a; in pair mode a pair's first triangle is always
	/// handed over before its second.
	/// </summary>
	internal void DrawContours(Graphics g, Chart3DGroup groupObj, double seriesIndex, 
		bool isRowMeshShowing, bool isColumnMeshShowing, bool isLighting)
	{
		for(int i=0; i<shownFacetList.Count; i++)
		{
			if (UseZones)
			{
				TrianglePair triangleFacetGroup = (TrianglePair)shownFacetList[i];
				if (triangleFacetGroup.depth != -float.MaxValue)
				{
					triangleFacetGroup.first.Project(view.ax, seriesIndex);
					groupObj.Contour.a(g, this.view, null, triangleFacetGroup.first, 
						seriesIndex, isRowMeshShowing, isColumnMeshShowing, isLighting, this.view.BackColor);
					triangleFacetGroup.second.Project(view.ax, seriesIndex);
					groupObj.Contour.a(g, this.view, null, triangleFacetGroup.second, 
						seriesIndex, isRowMeshShowing, isColumnMeshShowing, isLighting, this.view.BackColor);
				}
			}
			else
			{
				SurfaceTriangle facet = (SurfaceTriangle)shownFacetList[i];
				if (facet.sortDepth != -float.MaxValue) 
				{
					facet.Project(view.ax, seriesIndex);
					Color clr = this.view.BackColor;
					groupObj.Contour.a(g, this.view, null, facet, 
						seriesIndex, isRowMeshShowing, isColumnMeshShowing, isLighting, clr);
				}
			}
		}
	}
	/// <summary>
	/// Returns the Priority of the vertex nearest (x, y) in the last cell whose ContainsPoint
	/// accepts the point, or -1 if none does.
	/// </summary>
	public int FindNearestVertexId(float x, float y)
	{
		IEnumerator enumerator;
		// In pair mode shownFacetList holds TrianglePair objects, which the cast below can't take,
		// so the raw quads array is scanned instead, including slots not collected as visible.
		if (UseZones)
		{
			enumerator = quads.GetEnumerator();
		}
		else
		{
			enumerator = shownFacetList.GetEnumerator();
		}
		int index = -1;
		while (enumerator.MoveNext())
		{
			SurfaceTriangle zoneFacet = (SurfaceTriangle)enumerator.Current;
			if (zoneFacet.ContainsPoint(x, y))
			{
				// Find closest vertex.
				int minIndex = 0;
				float minDistance = Single.MaxValue;
				float dx, dy, distance;
				for (int i = 0; i < zoneFacet.vertices.Length; ++i)
				{
					// Weight() and Scale() serve as the vertex's 2D screen X and Y, the same pair
					// LineIntersection treats as coordinates; squared distance is enough for the
					// comparison.
					dx = zoneFacet.vertices[i].Weight() - x;
					dy = zoneFacet.vertices[i].Scale() - y;
					distance = dx*dx + dy*dy;
					if (distance < minDistance)
					{
						minDistance = distance;
						minIndex = i;
					}
				}
				index = zoneFacet.vertices[minIndex].Priority;
			}
		}
		return index;
	}
	/// <summary>
	/// Picks fill and pen per triangle from the group's settings: shading swaps the background
	/// colour and the facet brush by facing, cell zoning colours tempBrush from averageDepth, and
	/// grid zoning without shading colours tempMeshPen. The facetColor argument is replaced only
	/// when shading is on.
	/// </summary>
	private void Render(Graphics g, Chart3DGroup groupObj, SurfaceTriangle quad, SolidBrush facetColor)
	{
		Pen meshPen = null;
		Color backColor = this.view.BackColor;
		bool isFacetContoured = groupObj.Elevation.IsShaded;
		bool hasMesh = groupObj.Elevation.IsMeshed;
		bool isGridSviewContoured = groupObj.Contour.IsZoned;
		if (isFacetContoured) 
		{
			if (quad.IsFrontFacing) 
				backColor = groupObj.Elevation.ShadedBottomColor; 
			else
				backColor = groupObj.Elevation.ShadedTopColor; 
		}
		// tempBrush here is the field, not the brush DrawAllSurfaces passes in as facetColor.
		if (cellContouring) 
			tempBrush.Color = groupObj.Contour.a(quad.averageDepth, backColor);
		if (!isFacetContoured)
		{
			if (isGridSviewContoured) 
				this.tempMeshPen.Color = groupObj.Contour.a(quad.averageDepth, this.view.BackColor);
		}
		if (quad.IsFrontFacing)
		{
			if (isFacetContoured) facetColor = groupObj.Elevation.m;
			if (hasMesh) meshPen = groupObj.Elevation.k;
		}
		else
		{
			if (isFacetContoured) facetColor = groupObj.Elevation.l;
			if (hasMesh) meshPen = groupObj.Elevation.j;
		}
		// Without contours or zones a single Draw fills and meshes the triangle; meshPen stays
		// null when the group has no mesh.
		if (drawContour)
		{
			if (cellContouring)
			{
				// Cells are filled here only with shading on; in that case the contour call below
				// receives null instead of facetColor.
				if (isFacetContoured) 
				{
					if (isGridSviewContoured)
					{
						quad.Draw(g, tempBrush, null, true, true);
					}
					else
					{
						quad.Draw(g, facetColor, null, true, true);
					}
				}
			}
			if (groupObj.Contour.IsContoured || !cellContouring)
			{
				if (cellContouring && isFacetContoured)
				{
					groupObj.Contour.a(g, this.view, null, quad, 
						float.MaxValue, 
						groupObj.Contour.IsContoured, isGridSviewContoured, isFacetContoured, backColor);
				}
				else
				{
					groupObj.Contour.a(g, this.view, facetColor, quad, 
						float.MaxValue,
						(groupObj.Contour.IsContoured), isGridSviewContoured, isFacetContoured, backColor);
				}
			}
			// tempMeshPen's colour was set above only in the unshaded zoned case, which is the
			// only case that uses it.
			if (hasMesh)
			{
				if (!isFacetContoured && isGridSviewContoured)
					quad.Draw(g, null, this.tempMeshPen, groupObj.Surface.IsRowMeshShowing, 
						groupObj.Surface.IsColumnMeshShowing);
				else
					quad.Draw(g, null, meshPen, groupObj.Surface.IsRowMeshShowing, 
						groupObj.Surface.IsColumnMeshShowing);
			}
		}
		else
		{
			quad.Draw(g, facetColor, meshPen, groupObj.Surface.IsRowMeshShowing, 
				groupObj.Surface.IsColumnMeshShowing);
		}
	}
	/// <summary>
	/// Must run after CollectVisibleCells, since it paints shownFacetList in its sorted order; it
	/// also sets drawContour and cellContouring, which Render reads.
	/// </summary>
	internal void DrawAllSurfaces(Graphics g, Chart3DGroup groupObj)
	{
		// This local hides the tempBrush field: it is groupObj.Elevation.n, reset to the view's
		// back colour and passed as the default facet brush.
		SolidBrush tempBrush = groupObj.Elevation.n;
		tempBrush.Color = this.view.BackColor;
		drawContour = groupObj.Contour.IsZoned || groupObj.Contour.IsContoured;
		cellContouring = groupObj.Contour.ZoneMethod == ZoneMethodEnum.Cells;
		IEnumerator i = shownFacetList.GetEnumerator();
		while (i.MoveNext())
		{
			if (UseZones)
			{
				TrianglePair triangleFacetGroup = (TrianglePair)i.Current;
				Render(g, groupObj, triangleFacetGroup.first, tempBrush);
				Render(g, groupObj, triangleFacetGroup.second, tempBrush);
			}
			else
			{
				SurfaceTriangle quad = (SurfaceTriangle)i.Current;
				Render(g, groupObj, quad, tempBrush);
			}
		}	 
	}
	/// <summary>
	/// ComputeA, ComputeB and ComputeC give the coefficients of the plane through three points,
	/// equal to the cross product of p2−p1 and p3−p1. For (0,0,0), (1,0,0), (0,1,0) they yield 0, 0
	/// and 1, and sigma in the caller becomes 0: the plane z = 0.
	/// </summary>
	private double ComputeA(DepthSortedPoint pt1, DepthSortedPoint pt2, DepthSortedPoint pt3) 
	{
		return pt1.PosY() * (pt2.PosZ() - pt3.PosZ()) + 
			pt2.PosY() * (pt3.PosZ() - pt1.PosZ()) + 
			pt3.PosY() * (pt1.PosZ() - pt2.PosZ());
	}

	private double ComputeB(DepthSortedPoint pt1, DepthSortedPoint pt2, DepthSortedPoint pt3) 
	{
		return pt1.PosZ() * (pt2.PosX() - pt3.PosX()) + 
			pt2.PosZ() * (pt3.PosX() - pt1.PosX()) + 
			pt3.PosZ() * (pt1.PosX() - pt2.PosX());
	}

	private double ComputeC(DepthSortedPoint pt1, DepthSortedPoint pt2, DepthSortedPoint pt3) 
	{
		return pt1.PosX() * (pt2.PosY() - pt3.PosY()) + 
			pt2.PosX() * (pt3.PosY() - pt1.PosY()) + 
			pt3.PosX() * (pt1.PosY() - pt2.PosY());
	}
	// Fills surface grid element array based on data set with specified row/column increments and ranges.
	public void BuildTriangleCells(Chart3DDataSetGrid dataSet, 
		int x, int y, int xIncrement, int yIncrement, 
		int xColumns, int xRows, int quadIndex)
	{
		DepthSortedPoint p1 = dataSet.GetPoint(x, y);
		DepthSortedPoint p2 = dataSet.GetPoint(x + xIncrement, y);
		DepthSortedPoint p3 = dataSet.GetPoint(x + xIncrement, y + yIncrement);
		DepthSortedPoint p4 = dataSet.GetPoint(x, y + yIncrement);
		// The cell is built only when the far corners lie within xColumns and xRows and p2, p3 and
		// p4 are neither holes nor at Depth() float.MaxValue; otherwise its slots are left as they
		// were.
		if (x + xIncrement <= xColumns && y + yIncrement <= xRows
			&& !dataSet.IsHole(p2.PosZ()) && !dataSet.IsHole(p4.PosZ()) && !dataSet.IsHole(p3.PosZ())
			&& p2.Depth()!=float.MaxValue && p4.Depth()!=float.MaxValue && p3.Depth()!=float.MaxValue)
		{
			// Left triangle: P1 - P2 - P3.
			double alpha, beta, gamma, sigma;
			
			// Splits the cell along the diagonal p1–p3 into slots quadIndex and quadIndex+1.
			alpha = ComputeA(p1, p2, p3);
			beta = ComputeB(p1, p2, p3);
			gamma = ComputeC(p1, p2, p3);
			sigma = -(alpha*p1.PosX() + beta*p1.PosY() + gamma*p1.PosZ());
			quads[quadIndex + 0].SetPlane(alpha, beta, gamma, sigma);
			// The plane equation evaluated at view.jy; its sign tells which side of the triangle's
			// plane that point lies on.
			double zNormal = alpha*view.jy.X + beta*view.jy.Y + gamma*view.jy.Z + sigma;
			// Both triangles share one depth: the squared distance from view.jx to the midpoint of
			// diagonal p1–p3, with Z zeroed before and after the view.ar transform.
			midPoint.SetComponents((p1.PosX() + p3.PosX())*0.5, (p1.PosY() + p3.PosY())*0.5, 0d);
			midPoint.Transform(view.ar);
			midPoint.Z = 0d;
			double depth = midPoint.SquaredDistanceTo(view.jx);
			// Vertex order p3, p1, p2 matches the zValues order 2, 0, 1 passed to SortVertices
			// below.
			quads[quadIndex + 0].Setup(p3, p1, p2, depth, zNormal);
			// Right triangle: P1 - P3 - P4.
			alpha = ComputeA(p1, p3, p4);
			beta = ComputeB(p1, p3, p4);
			gamma = ComputeC(p1, p3, p4);
			sigma = -(alpha*p1.PosX() + beta*p1.PosY() + gamma*p1.PosZ());
			quads[quadIndex + 1].SetPlane(alpha, beta, gamma, sigma);
			zNormal = alpha*view.jy.X + beta*view.jy.Y + gamma*view.jy.Z + sigma;
			quads[quadIndex + 1].Setup(p1, p3, p4, depth, zNormal);
			// 3d Contour
			if (dataSet.ParentData.ContourData != null)
			{
				// zValues is overwritten only here; the flag passed to SortVertices says whether
				// ContourData exists.
				zValues[0] = dataSet.ParentData.ContourData[x, y];
				zValues[1] = dataSet.ParentData.ContourData[x + xIncrement, y];
				zValues[2] = dataSet.ParentData.ContourData[x + xIncrement, y + yIncrement];
				zValues[3] = dataSet.ParentData.ContourData[x, y + yIncrement];
			}
			quads[quadIndex + 0].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[2], zValues[0], zValues[1]);
			quads[quadIndex + 1].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[2], zValues[3]);
			if (UseZones)
			{
				// quadIndex is expected to be even, so that the cell's two slots map to one pair,
				// e.g. slots 6 and 7 to group 3.
				int i = quadIndex/2;
				triangleFacetGroups[i].depth = depth;
				// The triangle that compares greater goes second, so each pair is held in
				// CompareTo order.
				if (quads[quadIndex + 0].CompareTo(quads[quadIndex + 1]) == 1) 
				{
					triangleFacetGroups[i].second = quads[quadIndex + 0];
					triangleFacetGroups[i].first = quads[quadIndex + 1];
				} 
				else 
				{
					triangleFacetGroups[i].first = quads[quadIndex + 0];
					triangleFacetGroups[i].second = quads[quadIndex + 1];
				}
			}
		}
	}
	/// <summary>
	/// Depth of one triangle: its centroid, transformed by view.ar, measured as squared distance to
	/// view.jx; unlike the shared cell depth, Z is kept. Points (0,0,0), (3,0,0), (0,3,3) give the
	/// centroid (1,1,1) before the transform.
	/// </summary>
	private double Projection(DepthSortedPoint pt1, DepthSortedPoint pt2, DepthSortedPoint pt3)
	{
		subdivisionPoint.SetComponents((pt1.PosX() + pt2.PosX() + pt3.PosX())/3d, (pt1.PosY() + pt2.PosY() + pt3.PosY())/3d,
			(pt1.PosZ() + pt2.PosZ() + pt3.PosZ())/3d);
		subdivisionPoint.Transform(view.ar);
		return subdivisionPoint.SquaredDistanceTo(view.jx);
	}
	/// <summary>
	/// Splits the cell into four triangles fanned around a centre point, in slots quadIndex to
	/// quadIndex+3, each going from the centre over one edge: p1–p2, p2–p3, p3–p4, p4–p1.
	/// </summary>
	public void BuildFanCells(Chart3DDataSetGrid dataSet, 
		int x, int y, int xIncrement, int yIncrement, 
		int xColumns, int xRows, int quadIndex)
	{
		
		DepthSortedPoint p1 = dataSet.GetPoint(x, y);
		DepthSortedPoint p2 = dataSet.GetPoint(x + xIncrement, y);
		DepthSortedPoint p3 = dataSet.GetPoint(x + xIncrement, y + yIncrement);
		DepthSortedPoint p4 = dataSet.GetPoint(x, y + yIncrement);
		if (x + xIncrement <= xColumns && y + yIncrement <= xRows
			&& !dataSet.IsHole(p2.PosZ()) && !dataSet.IsHole(p4.PosZ()) && !dataSet.IsHole(p3.PosZ())
			&& p2.Depth()!=float.MaxValue && p4.Depth()!=float.MaxValue && p3.Depth()!=float.MaxValue)
		{
			DepthSortedPoint centerPoint = new DepthSortedPoint();
			// The centre takes X from the p1–p2 edge, Y from the p1–p4 edge and Z as the mean of
			// the four corners; corners with Z 1, 2, 3 and 6 give 3.
			centerPoint.PosX((p1.PosX() + p2.PosX())*0.5);
			centerPoint.PosY((p1.PosY() + p4.PosY())*0.5);
			centerPoint.PosZ((p1.PosZ() + p2.PosZ() + p3.PosZ() + p4.PosZ())*0.25);
			// The centre's 2D screen X and Y come from the view.ax transform and are stored
			// through Weight and Scale, which FindNearestVertexId and LineIntersection read as
			// coordinates.
			midPoint.SetFromPoint(centerPoint);
			midPoint.Transform(view.ax);
			centerPoint.Weight((float)midPoint.X);
			centerPoint.Scale((float)midPoint.Y);
			midPoint.SetComponents(centerPoint.PosX(), centerPoint.PosY(), 0d);
			midPoint.Transform(view.ar);
			midPoint.Z = 0d;
			double depth = midPoint.SquaredDistanceTo(view.jx);
			// All four share the cell depth, while the Projection value is per triangle; the last
			// argument is what BuildSplitCells passes when no edge crossing was found.
			quads[quadIndex + 0].SetupWithEdges(centerPoint, p1, p2, depth, Projection(centerPoint, p1, p2), false);
			quads[quadIndex + 1].SetupWithEdges(centerPoint, p2, p3, depth, Projection(centerPoint, p2, p3), false);
			quads[quadIndex + 2].SetupWithEdges(centerPoint, p3, p4, depth, Projection(centerPoint, p3, p4), false);
			quads[quadIndex + 3].SetupWithEdges(centerPoint, p4, p1, depth, Projection(centerPoint, p4, p1), false);
			// 3d Contour
			if (dataSet.ParentData.ContourData != null)
			{
				zValues[1] = dataSet.ParentData.ContourData[x, y];
				zValues[2] = dataSet.ParentData.ContourData[x + xIncrement, y];
				zValues[3] = dataSet.ParentData.ContourData[x + xIncrement, y + yIncrement];
				zValues[4] = dataSet.ParentData.ContourData[x, y + yIncrement];
				// The centre's contour value is the mean of the four corner values, formed like
				// the centre's Z.
				zValues[0] = (zValues[1]+zValues[2]+zValues[3]+zValues[4])*0.25;
			}
			quads[quadIndex + 0].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[1], zValues[2]);
			quads[quadIndex + 1].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[2], zValues[3]);
			quads[quadIndex + 2].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[3], zValues[4]);
			quads[quadIndex + 3].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[4], zValues[1]);
		}
	}
	/// <summary>
	/// Intersects segment (x1,y1)–(x2,y2) with (x3,y3)–(x4,y4): k is the parameter along the first,
	/// h along the second, and a point is returned only when both lie in [0,1]; otherwise,
	/// including parallel segments (dnm 0), it returns PointF.Empty. Example: (0,0)–(2,2) and
	/// (0,2)–(2,0) give dnm −8, h = k = 0.5 and the point (1,1).
	/// </summary>
	private PointF LineIntersection(float x1, float y1, float x2, float y2,
		float x3, float y3, float x4, float y4)
	{
		PointF p = PointF.Empty;
		float dnm, nume1, nume2, h, k;
		dnm = (y2 - y1)*(x3 - x4) - (y3 - y4)*(x2 - x1);
		nume1 = (y2 - y1)*(x3 - x1) - (y3 - y1)*(x2 - x1);
		nume2 = (y3 - y1)*(x3 - x4) - (y3 - y4)*(x3 - x1);
		if (dnm != 0)
		{
			h = nume1/dnm;
			k = nume2/dnm;
			if (h <= 1f && h >= 0f && k >= 0f && k <= 1f) 
			{
				p.X = x1 + (x2 - x1)*k;
				p.Y = y1 + (y2 - y1)*k;
			}
		}
		return p;
	}
	/// <summary>
	/// In the XY plane, finds where the line through pt1 and pt2 meets the line through
	/// lightingVector with direction lightingVector minus viewerVector, using 2D cross products; u
	/// is not limited to [0,1], and Z is interpolated with the same u. Example: pt1 (0,0), pt2
	/// (2,0), lighting (1,1), viewer (1,2) give c = −2, d = −1, u = 0.5 and the point (1,0).
	/// </summary>
	private DepthSortedPoint NormalVector(DepthSortedPoint pt1, DepthSortedPoint pt2, HomogeneousVector lightingVector, HomogeneousVector viewerVector)
	{
		DepthSortedPoint pt3 = null;
		double s, t, w;
		double dx = pt2.PosX() - pt1.PosX();
		double dy = pt2.PosY() - pt1.PosY();
		double m = -(viewerVector.X - lightingVector.X);
		double q = -(viewerVector.Y - lightingVector.Y);
		double lx = lightingVector.X - pt1.PosX();
		double ly = lightingVector.Y - pt1.PosY();
		double c = dx*q - m*dy;
		double d = lx*q - ly*m;
		if (c != 0)
		{
			// if c == 0 : line is parallel to normal vector
			double u = d/c;
			s = pt1.PosX() + u*(pt2.PosX() - pt1.PosX());
			t = pt1.PosY() + u*(pt2.PosY() - pt1.PosY());
			w = pt1.PosZ() + u*(pt2.PosZ() - pt1.PosZ());
			pt3 = new DepthSortedPoint();
			pt3.PosX(s);
			pt3.PosY(t);
			pt3.PosZ(w);
		}
		return pt3;
	}
	/// <summary>
	/// Checks whether the screen-space edges pt1–pt2 and pt3–pt4 cross, else pt1–pt4 and pt2–pt3.
	/// The crossing point is run through view.au, divided by XScale and YScale, and run through
	/// view.@as; NormalVector then places the result on edge pt3–pt4 or pt2–pt3. quadrant is set
	/// whenever a crossing is found, even if NormalVector then yields null.
	/// </summary>
	private DepthSortedPoint IntersectDiagonals(DepthSortedPoint pt1, DepthSortedPoint pt2, 
		DepthSortedPoint pt3, DepthSortedPoint pt4, 
		ref SplitDirection quadrant)
	{
		DepthSortedPoint pt = null;
		bool subdivideTopMesh = false;
		PointF pF = LineIntersection(pt1.Weight(), pt1.Scale(), pt2.Weight(), pt2.Scale(),
			pt3.Weight(), pt3.Scale(), pt4.Weight(), pt4.Scale());
		if (pF.IsEmpty)
		{
			pF = LineIntersection(pt1.Weight(), pt1.Scale(), pt4.Weight(), pt4.Scale(),
				pt2.Weight(), pt2.Scale(), pt3.Weight(), pt3.Scale());
		}
		else
		{
			subdivideTopMesh = true;
		}
		
		if (!pF.IsEmpty)
		{
			subdivisionPoint.X = pF.X;
			subdivisionPoint.Y = pF.Y;
			subdivisionPoint.Z = 0d;
			subdivisionPoint.Transform(view.au);
			subdivisionPoint.X /= view.XScale;
			subdivisionPoint.Y /= view.YScale;
			subdivisionPoint.Transform(view.@as);
			if (subdivideTopMesh)
			{
				quadrant = SplitDirection.Vertical;
				pt = NormalVector(pt3, pt4, view.jy, subdivisionPoint);
			}
			else
			{
				quadrant = SplitDirection.Horizontal;
				pt = NormalVector(pt2, pt3, view.jy, subdivisionPoint);
			}
			if (pt != null)
			{
				// The returned point takes the 2D crossing as its screen coordinates.
				pt.Weight(pF.X);
				pt.Scale(pF.Y);
			}
		}
		return pt;
	}
	/// <summary>
	/// Falls back to the cell centre, built the same way as in BuildFanCells, when
	/// IntersectDiagonals returns null, so the result is never null.
	/// </summary>
	private DepthSortedPoint ApproxNormalVector(DepthSortedPoint pt1, DepthSortedPoint pt2, DepthSortedPoint pt3, DepthSortedPoint pt4, 
		ref SplitDirection quadrant)
	{
		DepthSortedPoint pt = null;
		pt = IntersectDiagonals(pt1, pt2, pt3, pt4, ref quadrant);
		if (pt == null)
		{
			pt = new DepthSortedPoint();
			pt.PosX((pt1.PosX() + pt2.PosX())*0.5);
			pt.PosY((pt1.PosY() + pt4.PosY())*0.5);
			pt.PosZ((pt1.PosZ() + pt2.PosZ() + pt3.PosZ() + pt4.PosZ())*0.25);
			midPoint.SetFromPoint(pt);
			midPoint.Transform(view.ax);
			pt.Weight((float)midPoint.X);
			pt.Scale((float)midPoint.Y);
		}
		return pt;
	}
	/// <summary>
	/// Like BuildFanCells, but the shared apex comes from ApproxNormalVector. With no crossing all
	/// four triangles are set up; a Horizontal crossing sets up only slots +0 and +2 (edges p1–p2,
	/// p3–p4), a Vertical one only +1 and +3 (edges p2–p3, p4–p1). SortVertices is still called on
	/// all four slots.
	/// </summary>
	public void BuildSplitCells(Chart3DDataSetGrid dataSet,
		int x, int y, int xIncrement, int yIncrement, 
		int xColumns, int xRows, int triAngleGroupIndex)
	{
		DepthSortedPoint p1 = dataSet.GetPoint(x, y);
		DepthSortedPoint p2 = dataSet.GetPoint(x + xIncrement, y);
		DepthSortedPoint p3 = dataSet.GetPoint(x + xIncrement, y + yIncrement);
		DepthSortedPoint p4 = dataSet.GetPoint(x, y + yIncrement);
		if (x + xIncrement <= xColumns && y + yIncrement <= xRows
			&& !dataSet.IsHole(p2.PosZ()) && !dataSet.IsHole(p4.PosZ()) && !dataSet.IsHole(p3.PosZ())
			&& p2.Depth()!=float.MaxValue && p4.Depth()!=float.MaxValue && p3.Depth()!=float.MaxValue)
		{
			SplitDirection intersectedQuadrant = SplitDirection.None;
			DepthSortedPoint commonPoint = ApproxNormalVector(p1, p2, p3, p4, 
				ref intersectedQuadrant);
			// Cell depth is taken from the centre of the cell's XY extent, with Z zeroed before
			// and after view.ar, as in the other Build methods.
			midPoint.SetComponents((p1.PosX() + p2.PosX())/2d, (p1.PosY() + p4.PosY())/2d, 0d);
			midPoint.Transform(view.ar);
			midPoint.Z = 0d;
			double depth = midPoint.SquaredDistanceTo(view.jx);
			if (intersectedQuadrant == SplitDirection.None ||
				intersectedQuadrant == SplitDirection.Horizontal) 
			{
				quads[triAngleGroupIndex + 0].SetupWithEdges(commonPoint, p1, p2, depth, 
					Projection(commonPoint, p1, p2), intersectedQuadrant != SplitDirection.None);
				quads[triAngleGroupIndex + 2].SetupWithEdges(commonPoint, p3, p4, depth, 
					Projection(commonPoint, p3, p4), intersectedQuadrant != SplitDirection.None);
			}

			if (intersectedQuadrant == SplitDirection.None ||
				intersectedQuadrant == SplitDirection.Vertical) 
			{
				quads[triAngleGroupIndex + 1].SetupWithEdges(commonPoint, p2, p3, depth, 
					Projection(commonPoint, p2, p3), intersectedQuadrant != SplitDirection.None);
				quads[triAngleGroupIndex + 3].SetupWithEdges(commonPoint, p4, p1, depth, 
					Projection(commonPoint, p4, p1), intersectedQuadrant != SplitDirection.None);
			}

			// 3d Contour
			if (dataSet.ParentData.ContourData != null)
			{
				zValues[1] = dataSet.ParentData.ContourData[x, y];
				zValues[2] = dataSet.ParentData.ContourData[x + xIncrement, y];
				zValues[3] = dataSet.ParentData.ContourData[x + xIncrement, y + yIncrement];
				zValues[4] = dataSet.ParentData.ContourData[x, y + yIncrement];
				zValues[0] = (zValues[1]+zValues[2]+zValues[3]+zValues[4])*0.25;
			}
			quads[triAngleGroupIndex + 0].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[1], zValues[2]);
			quads[triAngleGroupIndex + 1].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[2], zValues[3]);
			quads[triAngleGroupIndex + 2].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[3], zValues[4]);
			quads[triAngleGroupIndex + 3].SortVertices(dataSet.ParentData.ContourData != null,
				zValues[0], zValues[4], zValues[1]);
		}
	}
}
