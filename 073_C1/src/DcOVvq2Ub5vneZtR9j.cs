/*
 * Draws 3D bars as boxes of projected quads and holds surface triangles for depth-sorted painting,
 * keeping screen polygons for later hit testing. BarRenderer builds a bar's eight corners and
 * measures each corner's squared distance to view.jx before transforming it. It then takes the
 * three faces meeting the nearest corner from two static tables. Those faces are sorted far to
 * near, filled, contoured, outlined and copied into the faces array that HitTest searches, so
 * Initialize must run before Draw. SurfaceTriangle keeps screen points, copied vertices and depth
 * keys, ordering by sortDepth with a plane-side or secondary-depth tiebreak.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using C1.Win.VeldeRix;


/// <summary>
/// A quad on screen with a depth key, where a larger Depth sorts earlier.
/// </summary>
internal class ProjectedFace:IComparable
{
	public PointF[] Vertices = new PointF[4];
	public double Depth = 0;
	public bool IsVisible = false;
	/// <summary>
	/// Draw feeds in 1, 2, 4 or 8 for each vertical edge pair the face's corners belong to; the top
	/// and bottom faces touch all four pairs, each side face two.
	/// </summary>
	public int EdgeMask;
	public int SourceIndex;
	
	/// <summary>
	/// Descending by Depth: a face with Depth 9 precedes one with Depth 4, so Array.Sort puts the
	/// farther face first and nearer ones are painted over it.
	/// </summary>
	public int CompareTo(object obj)
	{
		ProjectedFace other = (ProjectedFace)obj;
		if (this.Depth > other.Depth) return - 1;
		if (this.Depth < other.Depth) return 1;
		return 0;
	}
	
	public void Draw(Graphics g,Pen pen,Brush brush)
	{
		if (brush != null) g.FillPolygon(brush,Vertices);
		if (pen != null) g.DrawPolygon(pen,Vertices);
	}
	
	/// <summary>
	/// Closes the quad by repeating vertex 0 as a fifth point and passes that count of 5 to
	/// ChartMath.a.
	/// </summary>
	public bool ContainsPoint(float X,float Y)
	{
		PointF[] polygon = new PointF[5];
		
		polygon[0] = this.Vertices[0];
		polygon[1] = this.Vertices[1];
		polygon[2] = this.Vertices[2];
		polygon[3] = this.Vertices[3];
		polygon[4] = this.Vertices[0];
		
		return ChartMath.a(5, polygon, X, Y);
	}
}

internal class BarRenderer
{
	public BarRenderer(Chart3DView chartView)
	{
		InitTables();
		view = chartView;
	}
	
	internal Chart3DView view;
	/// <summary>
	/// Scratch corners rewritten in place by each Draw, like visibleFaces and fillBrush.
	/// </summary>
	private HomogeneousVector[] corners = new HomogeneousVector[8];
	private PointF[] contourPoints = new PointF[3];
	/// <summary>
	/// Null until Initialize; entries are copies, so reusing visibleFaces does not alter them.
	/// </summary>
	private ProjectedFace[] faces = null;
	private int faceCount = 0;
	private ProjectedFace[] visibleFaces = new ProjectedFace[] {
								 new ProjectedFace(),
								 new ProjectedFace(),
								 new ProjectedFace()
							 };
	private double[] cornerDepths = new double[8];
	private SolidBrush fillBrush = new SolidBrush(Color.Empty);
	
	internal ProjectedFace[] GetFaces()
	{
		return this.faces;
	}
	
	internal int GetFaceCount()
	{
		return this.faceCount;
	}
	
	/// <summary>
	/// Keeps the array when it holds at least n faces and only resets Depth on the first n,
	/// otherwise allocates exactly n. faceCount returns to 0 either way, dropping earlier hit-test
	/// data.
	/// </summary>
	public void Initialize(int n)
	{
		bool alloc = false;
		if (this.faces == null || this.faces.Length < n)
		{
			this.faces = (ProjectedFace[])Array.CreateInstance(typeof(ProjectedFace), n);
			alloc = true;
		}
		
		for(int i = 0 ;i < n ; i++)
		{
			if (alloc)
				this.faces[i] = new ProjectedFace();
			this.faces[i].Depth = float.MaxValue;
		}
		this.faceCount = 0;
	}
	
	private void AddFace(ProjectedFace face,int index)
	{
		// Once the array is full, later faces are dropped silently and cannot be hit.
		if (this.faceCount >= this.faces.Length) return;
		
		// Copies values rather than keeping the passed face, because the next Draw overwrites
		// visibleFaces.
		for(int i = 0 ;i < 4 ; i++) 
			this.faces[this.faceCount].Vertices[i] = face.Vertices[i];
		
		this.faces[this.faceCount].Depth = face.Depth;
		this.faces[this.faceCount].SourceIndex = index;
		this.faceCount++;
	}

	public int HitTest(float X,float Y)
	{
		// Scans from the most recently added face back, so among overlapping faces the last one
		// added wins; returns -1 when none contains the point.
		for(int i = this.faceCount - 1;i >= 0 ; i--)
		{
			if (this.faces[i].ContainsPoint(X,Y)) return this.faces[i].SourceIndex;
		}
		
		return - 1;
	}
	
	/// <summary>
	/// Face rows are 0 x-minus side, 1 x-plus, 2 y-minus, 3 y-plus, 4 the zBase face, 5 the
	/// position.Z face. cornerFaces lists the three faces meeting at each corner, e.g. corner 0
	/// lies on faces 0, 2 and 4.
	/// </summary>
	private void InitTables()
	{
		faceVertices[0, 0] = 1;
		faceVertices[0, 1] = 2;
		faceVertices[0, 2] = 3;
		faceVertices[0, 3] = 0;
		faceVertices[1, 0] = 5;
		faceVertices[1, 1] = 6;
		faceVertices[1, 2] = 7;
		faceVertices[1, 3] = 4;
		faceVertices[2, 0] = 0;
		faceVertices[2, 1] = 7;
		faceVertices[2, 2] = 6;
		faceVertices[2, 3] = 1;
		faceVertices[3, 0] = 2;
		faceVertices[3, 1] = 5;
		faceVertices[3, 2] = 4;
		faceVertices[3, 3] = 3;
		faceVertices[4, 0] = 3;
		faceVertices[4, 1] = 4;
		faceVertices[4, 2] = 7;
		faceVertices[4, 3] = 0;
		faceVertices[5, 0] = 6;
		faceVertices[5, 1] = 5;
		faceVertices[5, 2] = 2;
		faceVertices[5, 3] = 1;
		cornerFaces[0, 0] = 0;
		cornerFaces[0, 1] = 2;
		cornerFaces[0, 2] = 4;
		cornerFaces[1, 0] = 0;
		cornerFaces[1, 1] = 2;
		cornerFaces[1, 2] = 5;
		cornerFaces[2, 0] = 0;
		cornerFaces[2, 1] = 3;
		cornerFaces[2, 2] = 5;
		cornerFaces[3, 0] = 0;
		cornerFaces[3, 1] = 3;
		cornerFaces[3, 2] = 4;
		cornerFaces[4, 0] = 1;
		cornerFaces[4, 1] = 3;
		cornerFaces[4, 2] = 4;
		cornerFaces[5, 0] = 1;
		cornerFaces[5, 1] = 3;
		cornerFaces[5, 2] = 5;
		cornerFaces[6, 0] = 1;
		cornerFaces[6, 1] = 2;
		cornerFaces[6, 2] = 5;
		cornerFaces[7, 0] = 1;
		cornerFaces[7, 1] = 2;
		cornerFaces[7, 2] = 4;
	}

	private static int[,] faceVertices = new int[6, 4];
	private static int[,] cornerFaces = new int[8, 3];
	
	/// <summary>
	/// The box spans position.Z to zBase in Z and position minus/plus the four extents in X and Y;
	/// index is stored with each face for HitTest.
	/// </summary>
	public void Draw(Graphics g,Chart3DGroup group,HomogeneousVector position,Pen pen,Color firstColor,Color otherColor,float xMinus,float yMinus,float xPlus,float yPlus,bool plainFill,bool contourOption,int index)
	{
		double zBase = this.view.a(AxisTypeEnum.AxisZ, group.Bar.Origin);
		// Corners 0, 3, 4, 7 lie at zBase and 1, 2, 5, 6 at position.Z, and pairs 0/1, 2/3, 4/5,
		// 6/7 are the vertical edges. For position (10,20,5), X extents 1, Y extents 2 and zBase
		// 0, corner 0 is (9,18,0) and corner 5 is (11,22,5).
		this.corners[0].SetComponents(position.X - (double) xMinus,position.Y - (double) yMinus,zBase);
		this.corners[1].SetComponents(position.X - (double) xMinus,position.Y - (double) yMinus,position.Z);
		this.corners[2].SetComponents(position.X - (double) xMinus,position.Y + (double) yPlus,position.Z);
		this.corners[3].SetComponents(position.X - (double) xMinus,position.Y + (double) yPlus,zBase);
		this.corners[4].SetComponents(position.X + (double) xPlus,position.Y + (double) yPlus,zBase);
		this.corners[5].SetComponents(position.X + (double) xPlus,position.Y + (double) yPlus,position.Z);
		this.corners[6].SetComponents(position.X + (double) xPlus,position.Y - (double) yMinus,position.Z);
		this.corners[7].SetComponents(position.X + (double) xPlus,position.Y - (double) yMinus,zBase);
		int nearest = 0;
		// Distance is taken before Transform rewrites the corner, whose X and Y are then read as
		// drawing coordinates; ties keep the lower corner index.
		this.cornerDepths[0] = this.corners[0].SquaredDistanceTo(this.view.jx);
		this.corners[0].Transform(this.view.aw);
		double minDepth = this.cornerDepths[0];
		for(int i = 1 ;i < 8 ;i++)
		{
			cornerDepths[i] = this.corners[i].SquaredDistanceTo(this.view.jx);
			if (this.cornerDepths[i] < minDepth)
			{
				minDepth = this.cornerDepths[i];
				nearest = i;
			}
			this.corners[i].Transform(this.view.aw);
		}
		// Each face's depth is the minimum of its corner distances. Starting from MaxValue,
		// the comparison lowers it to the nearest corner.
		for(int n = 0 ;n < 3 ; n++)
		{
			this.visibleFaces[n].Depth = float.MaxValue;
			this.visibleFaces[n].EdgeMask = 0;
			for(int i = 0 ;i < 4 ;i++)
			{
				// Only the three faces meeting the nearest corner are drawn.
				int vertex = faceVertices[cornerFaces[nearest, n], i];
				this.visibleFaces[n].Vertices[i].X = (float) this.corners[vertex].X;
				this.visibleFaces[n].Vertices[i].Y = (float) this.corners[vertex].Y;
				if (this.visibleFaces[n].Depth > this.cornerDepths[vertex]) this.visibleFaces[n].Depth = this.cornerDepths[vertex];
				
				if (vertex == 0 || vertex == 1) this.visibleFaces[n].EdgeMask = ChartMath.a(this.visibleFaces[n].EdgeMask, 1);
				if (vertex == 2 || vertex == 3) this.visibleFaces[n].EdgeMask = ChartMath.a(this.visibleFaces[n].EdgeMask, 2);
				if (vertex == 4 || vertex == 5) this.visibleFaces[n].EdgeMask = ChartMath.a(this.visibleFaces[n].EdgeMask, 4);
				if (vertex == 6 || vertex == 7) this.visibleFaces[n].EdgeMask = ChartMath.a(this.visibleFaces[n].EdgeMask, 8);
			}
		}

		// After sorting, index 0 is the farthest of the three faces.
		Array.Sort(this.visibleFaces);			
		int edgeMask = 0;
		this.fillBrush.Color = firstColor;
		for(int i = 0 ;i < 3 ;i++)
		{
			if (this.visibleFaces[i].EdgeMask != 15)
			{
				edgeMask = ChartMath.a(edgeMask, this.visibleFaces[i].EdgeMask);
			}
		}
		// The farthest face takes firstColor; the nearer two take otherColor unless plainFill.
		this.visibleFaces[0].Draw(g,null,this.fillBrush);

		this.fillBrush.Color = plainFill?firstColor:otherColor;
		this.visibleFaces[1].Draw(g,null,this.fillBrush);
		this.visibleFaces[2].Draw(g,null,this.fillBrush);

		// Each branch takes the three base corners in X and Y other than the one whose edge
		// carries the tested value: 1 leaves out corners 0/1, 2 leaves out 2/3, 4 leaves out 4/5,
		// and the last branch leaves out 6/7.
		if (ChartMath.b(edgeMask, 1) == 0)
		{
			this.contourPoints[0].X = (float) position.X - xMinus;
			this.contourPoints[0].Y = (float) position.Y + yPlus;
			this.contourPoints[1].X = (float) position.X + xPlus;
			this.contourPoints[1].Y = (float) position.Y + yPlus;
			this.contourPoints[2].X = (float) position.X + xPlus;
			this.contourPoints[2].Y = (float) position.Y - yMinus;
		}
		else if (ChartMath.b(edgeMask, 2) == 0)
		{
			this.contourPoints[0].X = (float) position.X + xPlus;
			this.contourPoints[0].Y = (float) position.Y + yPlus;
			this.contourPoints[1].X = (float) position.X + xPlus;
			this.contourPoints[1].Y = (float) position.Y - yMinus;
			this.contourPoints[2].X = (float) position.X - xMinus;
			this.contourPoints[2].Y = (float) position.Y - yMinus;
		}
		else if (ChartMath.b(edgeMask, 4) == 0)
		{
			this.contourPoints[0].X = (float) position.X + xPlus;
			this.contourPoints[0].Y = (float) position.Y - yMinus;
			this.contourPoints[1].X = (float) position.X - xMinus;
			this.contourPoints[1].Y = (float) position.Y - yMinus;
			this.contourPoints[2].X = (float) position.X - xMinus;
			this.contourPoints[2].Y = (float) position.Y + yPlus;
		}
		else
		{
			this.contourPoints[0].X = (float) position.X - xMinus;
			this.contourPoints[0].Y = (float) position.Y - yMinus;
			this.contourPoints[1].X = (float) position.X - xMinus;
			this.contourPoints[1].Y = (float) position.Y + yPlus;
			this.contourPoints[2].X = (float) position.X + xPlus;
			this.contourPoints[2].Y = (float) position.Y + yPlus;
		}
		
		//+CON-3D
		if (!plainFill)
		{
			// The smaller of zBase and position.Z goes first, so a bar below its base gets the
			// same argument order as one above.
			if (position.Z > zBase)
				group.Contour.a(g,this.view,this.contourPoints,zBase,position.Z,contourOption);
			else
				group.Contour.a(g,this.view,this.contourPoints,position.Z,zBase,contourOption);
		}
		
		// Outlines come after all fills and the contour so they are painted over them.
		for(int i = 0 ;i < 3 ;i++)
		{
			this.visibleFaces[i].Draw(g,pen,null);
			this.AddFace(this.visibleFaces[i], index);
		}
	}
}

/// <summary>
/// Orders by descending sortDepth, with the tiebreak chosen by ContourMesh.ShowContourMesh.
/// </summary>
internal class SurfaceTriangle:IComparable
{
	internal PointF[] screenPoints =  new PointF[3];
	/// <summary>
	/// Written only by Project; screenPoints holds the set-up screen positions.
	/// </summary>
	internal PointF[] projectedPoints =  new PointF[3];
	
	private HomogeneousVector workVector = new HomogeneousVector();
	
	public bool IsFrontFacing = false;
	public double sortDepth;
	public double sortDepthAlt;
	public double averageDepth;
	
	private double planeA;
	private double planeB;
	private double planeC;
	private double planeD;
	/// <summary>
	/// Set only by Setup.
	/// </summary>
	private int planeSide;
	private Chart3DPoint referencePoint;
	private bool showEdges;

	internal DepthSortedPoint[] vertices = new DepthSortedPoint[] {new DepthSortedPoint(), new DepthSortedPoint(), new DepthSortedPoint()};
	/// <summary>
	/// Computed on the first ContainsPoint call while empty, then reused.
	/// </summary>
	internal RectangleF bounds = RectangleF.Empty;
	
	public bool ContainsPoint(float X, float Y)
	{
		if (this.bounds.IsEmpty)
		{
			var max = Math.Max(this.screenPoints[0].X, Math.Max(this.screenPoints[1].X, this.screenPoints[2].X));
			var min = Math.Min(this.screenPoints[0].X, Math.Min(this.screenPoints[1].X, this.screenPoints[2].X));
			var max2 = Math.Max(this.screenPoints[0].Y, Math.Max(this.screenPoints[1].Y, this.screenPoints[2].Y));
			var min2 = Math.Min(this.screenPoints[0].Y, Math.Min(this.screenPoints[1].Y, this.screenPoints[2].Y));
			this.bounds = new RectangleF(min, min2, max - min, max2 - min2);
		}
		if (this.bounds.Contains(X, Y))
		{
			var polygon = new PointF[4];
			polygon[0] = this.screenPoints[0];
			polygon[1] = this.screenPoints[1];
			polygon[2] = this.screenPoints[2];
			polygon[3] = this.screenPoints[0];
			if (ChartMath.a(4, polygon, (float) X, (float) Y)) return true;
		}
		return false;
	}
	
	/// <summary>
	/// When b is set, depths and averageDepth (from d1 and d2) are stored before reordering.
	/// Vertices then sort by Depth descending: depths 1, 3, 2 become 3, 1, 2 after the first swap,
	/// and since 2 exceeds 1 but not 3, the last swap gives 3, 2, 1.
	/// </summary>
	public void SortVertices(bool b,double d1,double d2,double d3)
	{
		if (b)
		{
			vertices[0].Depth(d1);
			vertices[1].Depth(d2);
			vertices[2].Depth(d3);
			this.averageDepth = (d1 + d2) * 0.5;
		}
		var swap = vertices[0];
		if (vertices[0].Depth() < vertices[1].Depth())
		{
			vertices[0] = vertices[1];
			vertices[1] = swap;
		}
		if (vertices[2].Depth() <= vertices[1].Depth()) return;
		
		if (vertices[2].Depth() > vertices[0].Depth())
		{
			swap = vertices[2];
			vertices[2] = vertices[1];
			vertices[1] = vertices[0];
			vertices[0] = swap;
			return;
		}
		swap = vertices[2];
		vertices[2] = vertices[1];
		vertices[1] = swap;
	}
	
	/// <summary>
	/// X comes from Weight() and Y from Scale(); averageDepth is the mean of the first two PosZ
	/// values, and p3's point becomes the reference CompareTo tests against other planes.
	/// </summary>
	public void Setup(DepthSortedPoint p1, DepthSortedPoint p2, DepthSortedPoint p3, double depth, double side)
	{
		this.screenPoints[0].X = (float) p1.Weight();
		this.screenPoints[0].Y = (float) p1.Scale();
		this.screenPoints[1].X = (float) p2.Weight();
		this.screenPoints[1].Y = (float) p2.Scale();
		this.screenPoints[2].X = (float) p3.Weight();
		this.screenPoints[2].Y = (float) p3.Scale();
		this.vertices[0].SetPosition(p1.PosX(),p1.PosY(),p1.PosZ());
		this.vertices[0].Depth(p1.PosZ());
		this.vertices[0].Weight(p1.Weight());
		this.vertices[0].Scale(p1.Scale());
		this.vertices[0].Priority = p1.Priority;
		this.vertices[1].SetPosition(p2.PosX(),p2.PosY(),p2.PosZ());
		this.vertices[1].Depth(p2.PosZ());
		this.vertices[1].Weight(p2.Weight());
		this.vertices[1].Scale(p2.Scale());
		this.vertices[1].Priority = p2.Priority;
		this.vertices[2].SetPosition(p3.PosX(),p3.PosY(),p3.PosZ());
		this.vertices[2].Depth(p3.PosZ());
		this.vertices[2].Weight(p3.Weight());
		this.vertices[2].Scale(p3.Scale());
		this.vertices[2].Priority = p3.Priority;
		this.planeSide = Math.Sign(side);
		this.sortDepth = depth;
		this.averageDepth = (p1.PosZ() + p2.PosZ()) * 0.5;
		this.referencePoint = p3.Point;
		// Twice the signed screen area: for (0,0), (1,0), (0,1) it is 1, so Setup marks the
		// triangle front-facing, while SetupWithEdges, which tests the opposite sign, would not.
		float cross = this.screenPoints[0].X * this.screenPoints[1].Y - this.screenPoints[1].X * this.screenPoints[0].Y + this.screenPoints[1].X * this.screenPoints[2].Y - this.screenPoints[2].X * this.screenPoints[1].Y + this.screenPoints[2].X * this.screenPoints[0].Y - this.screenPoints[0].X * this.screenPoints[2].Y;
		this.IsFrontFacing = (cross > 0f);
	}
	
	/// <summary>
	/// Unlike Setup, copies no Priority and leaves planeSide alone; averageDepth is p1's PosZ
	/// alone.
	/// </summary>
	public void SetupWithEdges(DepthSortedPoint p1, DepthSortedPoint p2, DepthSortedPoint p3, double depth, double depthAlt, bool edges)
	{
		this.screenPoints[0].X = (float) p1.Weight();
		this.screenPoints[0].Y = (float) p1.Scale();
		this.screenPoints[1].X = (float) p2.Weight();
		this.screenPoints[1].Y = (float) p2.Scale();
		this.screenPoints[2].X = (float) p3.Weight();
		this.screenPoints[2].Y = (float) p3.Scale();
		this.vertices[0].SetPosition(p1.PosX(),p1.PosY(),p1.PosZ());
		this.vertices[0].Depth(p1.PosZ());
		this.vertices[0].Weight(p1.Weight());
		this.vertices[0].Scale(p1.Scale());
		this.vertices[1].SetPosition(p2.PosX(),p2.PosY(),p2.PosZ());
		this.vertices[1].Depth(p2.PosZ());
		this.vertices[1].Weight(p2.Weight());
		this.vertices[1].Scale(p2.Scale());
		this.vertices[2].SetPosition(p3.PosX(),p3.PosY(),p3.PosZ());
		this.vertices[2].Depth(p3.PosZ());
		this.vertices[2].Weight(p3.Weight());
		this.vertices[2].Scale(p3.Scale());
		this.averageDepth = p1.PosZ();
		this.sortDepth = depth;
		this.sortDepthAlt = depthAlt;
		this.referencePoint = p3.Point;
		float cross = this.screenPoints[0].X * this.screenPoints[1].Y - this.screenPoints[1].X * this.screenPoints[0].Y + this.screenPoints[1].X * this.screenPoints[2].Y - this.screenPoints[2].X * this.screenPoints[1].Y + this.screenPoints[2].X * this.screenPoints[0].Y - this.screenPoints[0].X * this.screenPoints[2].Y;
		this.IsFrontFacing = (cross < 0f);
		this.showEdges = edges;
	}
	
	public void SetPlane(double a, double b, double c, double d)
	{
		this.planeA = a;
		this.planeB = b;
		this.planeC = c;
		this.planeD = d;
	}
	
	/// <summary>
	/// On a sortDepth tie with ShowContourMesh on, this triangle sorts first when the other's
	/// referencePoint lies on this triangle's planeSide; otherwise the larger sortDepthAlt sorts
	/// first.
	/// </summary>
	public int CompareTo(object obj)
	{
		var other = (SurfaceTriangle) obj;
		if (this.sortDepth > other.sortDepth) return - 1;
		if (this.sortDepth < other.sortDepth) return 1;
		
		if (ContourMesh.ShowContourMesh)
		{
			int side = this.CompareSide(other.referencePoint);
			if (side > 0) return - 1;
			if (side < 0) return 1;
			return 0;
		}
		
		if (this.sortDepthAlt > other.sortDepthAlt) return - 1;
		if (this.sortDepthAlt < other.sortDepthAlt) return 1;
		
		return 0;
	}
	
	private int CompareSide(Chart3DPoint point)
	{
		// Gives 0 in other cases, such as a point on the plane while planeSide is nonzero.
		int side = Math.Sign(this.planeA * point.X + this.planeB * point.Y + this.planeC * point.Z + this.planeD);
		if (side == this.planeSide) return 1;
		if (side == - this.planeSide) return - 1;
		return 0;
	}
	
	public void Draw(Graphics g,Brush brush,Pen pen,bool sideEdge,bool diagonal)
	{
		if (brush != null) g.FillPolygon(brush,screenPoints);
		if (pen != null)
		{
			// && binds before ||, so the 0–2 diagonal is drawn when diagonal is requested with
			// ShowContourMesh on, or whenever showEdges is set.
			if (ContourMesh.ShowContourMesh && diagonal || this.showEdges) g.DrawLine(pen,screenPoints[0],screenPoints[2]);
			if (sideEdge) g.DrawLine(pen,screenPoints[1],screenPoints[2]);
			if (this.showEdges) g.DrawLine(pen,screenPoints[0],screenPoints[1]);
		}
	}
	
	/// <summary>
	/// Every vertex gets the same Z before transforming, and screenPoints stay unchanged.
	/// </summary>
	internal void Project(Matrix4 transform,double z)
	{
		for(int j = 0 ; j < screenPoints.Length ; j ++)
		{
			workVector.SetFromPoint(vertices[j]);
			workVector.Z = z;
			workVector.Transform(transform);
			projectedPoints[j].X = (float) workVector.X;
			projectedPoints[j].Y = (float) workVector.Y;
		}
	}
}
#pragma warning restore 1591
