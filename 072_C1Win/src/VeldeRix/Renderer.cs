/*
 * Draws 3D chart bars as boxes and holds the triangle and node types used for depth-ordered
 * drawing. BarFaceRenderer builds a bar's eight box corners and picks the three faces that meet at
 * the corner nearest View.qh. It fills and outlines those faces and records each one in a reusable
 * pool, so FindFace can later map a point back to the bar's index. ResetFaces must run before a
 * batch of DrawBar calls, because AddFace writes into that pool and stops once it is full.
 * DepthPolygon holds one projected triangle with its scene nodes, plane and depth keys, and its
 * CompareTo puts the larger Depth first; PolygonNode orders pairs of triangles the same way.
 */
using System;
using System.Drawing;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	class BarFaceRenderer
	{
		private Chart3DPolygon[] faces;
		private int faceCount = 0;
		internal Chart3DPolygon[] Faces
		{
			get {return faces;}
		}
		internal int FaceCount
		{
			get {return faceCount;}
		}
		/// <summary>
		/// Reuses the pool when it already holds at least bi faces and allocates only when it is
		/// missing or shorter. Only the first bi entries get their Depth reset to float.MaxValue,
		/// and the count of recorded faces goes back to zero.
		/// </summary>
		public void ResetFaces(int bi)
		{
			bool fw=false;
			if (faces==null || faces.Length<bi)
			{
				faces=new Chart3DPolygon[bi];
				fw=true;
			}
			
			for (int i=0;i<bi;i++) 
			{
				if (fw) faces[i]=new Chart3DPolygon();
				faces[i].Depth=float.MaxValue; 
			}
			faceCount=0;
		}

		internal Chart3DView View;

		/// <summary>
		/// Scratch state reused by every DrawBar call: the eight box corners, the three faces
		/// drawn, the three contour points, and each corner's squared distance to View.qh.
		/// </summary>
		private Vector4[] corners=new Vector4[8];
		private Chart3DPolygon[] sides=new Chart3DPolygon[]{new Chart3DPolygon(), new Chart3DPolygon(), new Chart3DPolygon()};
		private PointF[] contourPoints=new PointF[3];
		private double[] distances = new double[8];
		private SolidBrush brush=new SolidBrush(Color.Empty);
		private void AddFace(Chart3DPolygon aw,int bj)
		{
			// Faces beyond the pool's capacity are dropped without notice, so ResetFaces must be
			// sized for every face the batch adds, which is three per bar.
			if (faceCount>=faces.Length) return;
			for (int i=0;i<4;i++) faces[faceCount].Vertices[i]=aw.Vertices[i]; 
			faces[faceCount].Depth=aw.Depth;
			faces[faceCount].SortKey=bj;
			faceCount++; 
		}
		public int FindFace(float fc,float fd)
		{
			// Searches from the most recently added face, which DrawBar also drew last, so where
			// faces overlap the one painted on top wins; -1 means no face contains the point.
			for (int i=faceCount-1;i>=0;i--) 
			{
				if (faces[i].ContainsPoint(fc, fd)) return faces[i].SortKey;
			}
			return -1;
		}
		/// <summary>
		/// Corner pairs 0-1, 2-3, 4-5 and 6-7 share X and Y and differ only in Z. Face 0 is the -lx
		/// side, 1 the +rx side, 2 the -ty side, 3 the +by side, 4 the base at the origin level and
		/// 5 the top at po.Z; cornerFaces lists the three faces meeting at each corner.
		/// </summary>
		static int[,] faceCorners=new int[6,4];
		static int[,] cornerFaces=new int[8,3];
		

		/// <summary>
		/// Fills the static tables; every constructor call writes the same values again.
		/// </summary>
		private void InitTables()
		{
			faceCorners[0,0]=1;
			faceCorners[0,1]=2;
			faceCorners[0,2]=3;
			faceCorners[0,3]=0;
			faceCorners[1,0]=5;
			faceCorners[1,1]=6;
			faceCorners[1,2]=7;
			faceCorners[1,3]=4;
			faceCorners[2,0]=0;
			faceCorners[2,1]=7;
			faceCorners[2,2]=6;
			faceCorners[2,3]=1;
			faceCorners[3,0]=2;
			faceCorners[3,1]=5;
			faceCorners[3,2]=4;
			faceCorners[3,3]=3;
			faceCorners[4,0]=3;
			faceCorners[4,1]=4;
			faceCorners[4,2]=7;
			faceCorners[4,3]=0;
			faceCorners[5,0]=6;
			faceCorners[5,1]=5;
			faceCorners[5,2]=2;
			faceCorners[5,3]=1;

			cornerFaces[0,0]=0;
			cornerFaces[0,1]=2;
			cornerFaces[0,2]=4;
			cornerFaces[1,0]=0;
			cornerFaces[1,1]=2;
			cornerFaces[1,2]=5;
			cornerFaces[2,0]=0;
			cornerFaces[2,1]=3;
			cornerFaces[2,2]=5;
			cornerFaces[3,0]=0;
			cornerFaces[3,1]=3;
			cornerFaces[3,2]=4;
			cornerFaces[4,0]=1;
			cornerFaces[4,1]=3;
			cornerFaces[4,2]=4;
			cornerFaces[5,0]=1;
			cornerFaces[5,1]=3;
			cornerFaces[5,2]=5;
			cornerFaces[6,0]=1;
			cornerFaces[6,1]=2;
			cornerFaces[6,2]=5;
			cornerFaces[7,0]=1;
			cornerFaces[7,1]=2;
			cornerFaces[7,2]=4;
		}
		
		public BarFaceRenderer(Chart3DView view) 
		{
			InitTables();
			View=view;
		}
		

		public void DrawBar(Graphics g, Chart3DGroup bran, Vector4 po, Pen pen, Color lefttopback, Color leftbackcolor, float lx, float ty, float rx, float by, bool easymode, bool invertaxis, int index) 
		{
			// The bar runs in Z from its origin, mapped through View.IY, up to po.Z; in X from
			// po.X-lx to po.X+rx; and in Y from po.Y-ty to po.Y+by.
			double zero= View.IY(AxisTypeEnum.AxisZ, bran.Bar.Origin);
			corners[0].Set(po.X-lx, po.Y-ty, zero);
			corners[1].Set(po.X-lx, po.Y-ty, po.Z);
			corners[2].Set(po.X-lx, po.Y+by, po.Z);
			corners[3].Set(po.X-lx, po.Y+by, zero);
			corners[4].Set(po.X+rx, po.Y+by, zero);
			corners[5].Set(po.X+rx, po.Y+by, po.Z);
			corners[6].Set(po.X+rx, po.Y-ty, po.Z);
			corners[7].Set(po.X+rx, po.Y-ty, zero); 
			
			int f1i=0;
			// Distances are measured before each corner is transformed by View.rw, so the
			// nearest-corner choice and face depths use untransformed coordinates while the drawn
			// vertices use transformed X and Y. Example: if corner 5 is nearest, cornerFaces gives
			// faces 1, 3 and 5.
			distances[0]=corners[0].DistanceSquaredTo(View.qh);
			corners[0].Transform(View.rw);
				
			double min=distances[0];
			
			for (int i=1;i<8;i++) 
			{
				distances[i]=corners[i].DistanceSquaredTo(View.qh);
				if( distances[i]<min)
				{
					min=distances[i];
					f1i=i;
				}
				corners[i].Transform(View.rw); 
			}

			for (int i=0;i<3;i++)
			{
				sides[i].Depth=float.MaxValue; 
				sides[i].Index=0;

				for (int j=0;j<4;j++) 
				{
					// Each face's Depth becomes the smallest squared distance among its corners,
					// and its Index collects 1, 2, 4 or 8 for each corner pair it touches; the
					// base and top faces touch all four pairs.
					int k=faceCorners[cornerFaces[f1i,i], j];
					sides[i].Vertices[j].X=(float)corners[k].X;
					sides[i].Vertices[j].Y=(float)corners[k].Y;
					if (sides[i].Depth>distances[k]) sides[i].Depth=distances[k];
					if (k==0 || k==1) sides[i].Index=ScaleMath.kb(sides[i].Index, 1);
					if (k==2 || k==3) sides[i].Index=ScaleMath.kb(sides[i].Index, 2);
					if (k==4 || k==5) sides[i].Index=ScaleMath.kb(sides[i].Index, 4);
					if (k==6 || k==7) sides[i].Index=ScaleMath.kb(sides[i].Index, 8);
				}
			}
			
			// Ordering follows Chart3DPolygon's own comparison; the side that sorts first is the
			// one filled with lefttopback.
			System.Array.Sort(sides);
		
			int visible=0;
			brush.Color=lefttopback;
			
			for (int i=0;i<3;i++)
			{
				if (sides[i].Index!=15) visible=ScaleMath.kb(visible, sides[i].Index);
			}
			
			sides[0].DrawFace(g, null, brush);

			// In easymode all three faces share lefttopback; otherwise the second and third use
			// leftbackcolor.
			if (!easymode) brush.Color=leftbackcolor;
			sides[1].DrawFace(g, null, brush);
			sides[2].DrawFace(g, null, brush);
				
			// Each branch takes the untransformed X-Y positions of three of the four corner pairs.
			// It leaves out the first pair, taken in the order 1 (-lx,-ty), 2, then 4, for which
			// ScaleMath.ka(visible, mark) is zero, and leaves out pair 8 (+rx,-ty) when none of
			// those is zero.
			if( ScaleMath.ka(visible,1)==0) 
			{
				contourPoints[0].X=(float)po.X-lx;
				contourPoints[0].Y=(float)po.Y+by;
				contourPoints[1].X=(float)po.X+rx;
				contourPoints[1].Y=(float)po.Y+by;
				contourPoints[2].X=(float)po.X+rx;
				contourPoints[2].Y=(float)po.Y-ty;
			}
			else if( ScaleMath.ka(visible,2)==0) 
			{
				contourPoints[0].X=(float)po.X+rx;
				contourPoints[0].Y=(float)po.Y+by;
				contourPoints[1].X=(float)po.X+rx;
				contourPoints[1].Y=(float)po.Y-ty;
				contourPoints[2].X=(float)po.X-lx;
				contourPoints[2].Y=(float)po.Y-ty;
			}
			else if( ScaleMath.ka(visible,4)==0) 
			{ 
				contourPoints[0].X=(float)po.X+rx;
				contourPoints[0].Y=(float)po.Y-ty;
				contourPoints[1].X=(float)po.X-lx;
				contourPoints[1].Y=(float)po.Y-ty;
				contourPoints[2].X=(float)po.X-lx;
				contourPoints[2].Y=(float)po.Y+by;
			}
			else
			{
				contourPoints[0].X=(float)po.X-lx;
				contourPoints[0].Y=(float)po.Y-ty;
				contourPoints[1].X=(float)po.X-lx;
				contourPoints[1].Y=(float)po.Y+by;
				contourPoints[2].X=(float)po.X+rx;
				contourPoints[2].Y=(float)po.Y+by;
			}

			if (!easymode) 
			{
				// E4 receives the lower Z value before the higher one, whichever of po.Z and zero
				// that is.
				if (po.Z>zero) bran.Contour.E4(g, View, contourPoints, zero, po.Z, invertaxis);
				else bran.Contour.E4(g, View, contourPoints, po.Z, zero, invertaxis);
			}

			// Outlines are stroked after all fills and the contour, and each side is recorded in
			// draw order so FindFace can map it back to index.
			for (int i=0;i<3;i++) 
			{
				sides[i].DrawFace(g, pen, null);
				AddFace(sides[i], index);
			}
		}
		
	}

	/// <summary>
	/// A projected triangle with its three scene nodes, an optional plane used for ordering, and
	/// the keys Depth, SecondaryDepth and AverageDepth.
	/// </summary>
	class DepthPolygon : IComparable 
	{
		private double planeA,planeB,planeC,planeD;
		private int side;
		private double refX,refY,refZ;

		public double Depth,SecondaryDepth,AverageDepth;

		/// <summary>
		/// Reports which side of the plane set by SetPlane a point lies on, relative to side: 1
		/// when the plane equation's sign matches side, -1 when it is opposite, 0 otherwise.
		/// </summary>
		int SideOf(Chart3DPoint p)
		{
			int i = Math.Sign(planeA * p.X + planeB * p.Y + planeC * p.Z + planeD);
			if (i==side) return 1;
			else if (i==-side) return -1;
			return 0;
		}
		int SideOf(double x, double y, double z)
		{
			int i = Math.Sign(planeA * x + planeB * y + planeC * z + planeD);
			if (i==side) return 1;
			else if (i==-side) return -1;
			return 0;
		}
		
		/// <summary>
		/// Sorts by Depth descending, so Array.Sort puts the largest Depth first. On a tie with
		/// SurfaceRenderer.IsEnabledByDefault set, this triangle goes first when the other's
		/// reference vertex lies on the side marked by side. Otherwise SecondaryDepth decides,
		/// again larger first.
		/// </summary>
		public int CompareTo(object obj) 
		{
			DepthPolygon pol=(DepthPolygon)obj;
			
			if (Depth>pol.Depth) return -1;
			else if (Depth<pol.Depth) return 1;
			
			if (SurfaceRenderer.IsEnabledByDefault)
			{
				int res=SideOf(pol.refX, pol.refY, pol.refZ);
				if (res>0) return -1;
				else if (res<0) return 1;
				else return 0;
			}
			else
			{
				if (SecondaryDepth>pol.SecondaryDepth) return -1;
				else if (SecondaryDepth<pol.SecondaryDepth) return 1;

				return 0;
			}
		}	 

		public PointF[] Vertices = new PointF[3], ProjectedVertices = new PointF[3];
		public bool IsFrontFacing=false;
		
		public RectangleF Bounds=RectangleF.Empty;
		
		Vector4 projector=new Vector4();


		bool drawEdges=false;
		
		internal ScenePoint[] Nodes = new ScenePoint[]{new ScenePoint(), new ScenePoint(), new ScenePoint()};
		
		public DepthPolygon()
		{
		}

		/// <summary>
		/// Orders Nodes by Depth, largest first, with at most three swaps; when midnotgiven, the
		/// depths come from x1, x2 and x3 and AverageDepth from x1 and x2 first. Example: depths 1,
		/// 3, 2 become 3, 1, 2 after the first swap, then 2 moves between them to give 3, 2, 1.
		/// </summary>
		public void SortNodes(bool midnotgiven, double x1, double x2, double x3)
		{
			if (midnotgiven)
			{
				Nodes[0].Depth = x1;
				Nodes[1].Depth = x2;
				Nodes[2].Depth = x3;
				AverageDepth = (x1 + x2) / 2.0d;
			}
			ScenePoint temp = Nodes[0];
			if (Nodes[0].Depth<Nodes[1].Depth) 
			{
				Nodes[0]=Nodes[1];
				Nodes[1]=temp;
			}
			if (Nodes[2].Depth>Nodes[1].Depth) 
				if (Nodes[2].Depth>Nodes[0].Depth) 
				{
					temp=Nodes[2];
					Nodes[2]=Nodes[1];
					Nodes[1]=Nodes[0];
					Nodes[0]=temp;
				}
				else
				{
					temp=Nodes[2];
					Nodes[2]=Nodes[1];
					Nodes[1]=temp;
				}
		}
		/// <summary>
		/// Depth comes from d and side from the sign of e. AverageDepth uses only p1 and p2, and p3
		/// becomes the reference point that other triangles test against their own planes in
		/// CompareTo.
		/// </summary>
		public void InitFromNodes(ScenePoint p1, ScenePoint p2, ScenePoint p3, double d, double e)
		{
			Vertices[0].X=p1.ProjectedX;
			Vertices[0].Y=p1.ProjectedY;
			Vertices[1].X=p2.ProjectedX;
			Vertices[1].Y=p2.ProjectedY;
			Vertices[2].X=p3.ProjectedX;
			Vertices[2].Y=p3.ProjectedY;
			Nodes[0].SetPosition(p1.X, p1.Y, p1.Z);
			Nodes[0].Depth=p1.Z;
			Nodes[0].ProjectedX=p1.ProjectedX;
			Nodes[0].ProjectedY=p1.ProjectedY;
			Nodes[0].tieBreak=p1.tieBreak;
			Nodes[1].SetPosition(p2.X, p2.Y, p2.Z);
			Nodes[1].Depth=p2.Z;
			Nodes[1].ProjectedX=p2.ProjectedX;
			Nodes[1].ProjectedY=p2.ProjectedY;
			Nodes[1].tieBreak=p2.tieBreak;
			Nodes[2].SetPosition(p3.X, p3.Y, p3.Z);
			Nodes[2].Depth=p3.Z;
			Nodes[2].ProjectedX=p3.ProjectedX;
			Nodes[2].ProjectedY=p3.ProjectedY;
			Nodes[2].tieBreak=p3.tieBreak;
			side=Math.Sign(e);
			Depth=d;
			
			AverageDepth=(p1.Z + p2.Z) * 0.5d; 
			
			refX = p3.X;
			refY = p3.Y;
			refZ = p3.Z;
			
			// f is twice the signed area of the projected triangle; a positive value marks it
			// front facing. Example: (0,0), (1,0), (0,1) gives f equal to 1.
			float f=Vertices[0].X*Vertices[1].Y-Vertices[1].X*Vertices[0].Y+Vertices[1].X*Vertices[2].Y-Vertices[2].X*Vertices[1].Y+Vertices[2].X*Vertices[0].Y-Vertices[0].X*Vertices[2].Y;
			IsFrontFacing= f>0;
		}
		/// <summary>
		/// Same setup as InitFromNodes, except that tieBreak is not copied, AverageDepth is p1.Z
		/// alone, e is stored as SecondaryDepth instead of setting side, a negative signed area
		/// marks front facing, and reverse turns on drawing of the 0-1 and 0-2 edges.
		/// </summary>
		public void InitFromNodesWithEdge(ScenePoint p1, ScenePoint p2, ScenePoint p3, double d, double e, bool reverse)
		{
			Vertices[0].X=p1.ProjectedX;
			Vertices[0].Y=p1.ProjectedY;
			Vertices[1].X=p2.ProjectedX;
			Vertices[1].Y=p2.ProjectedY;
			Vertices[2].X=p3.ProjectedX;
			Vertices[2].Y=p3.ProjectedY;
			Nodes[0].SetPosition(p1.X, p1.Y, p1.Z);
			Nodes[0].Depth=p1.Z;
			Nodes[0].ProjectedX=p1.ProjectedX;
			Nodes[0].ProjectedY=p1.ProjectedY;
			Nodes[1].SetPosition(p2.X, p2.Y, p2.Z);
			Nodes[1].Depth=p2.Z;
			Nodes[1].ProjectedX=p2.ProjectedX;
			Nodes[1].ProjectedY=p2.ProjectedY;
			Nodes[2].SetPosition(p3.X, p3.Y, p3.Z);
			Nodes[2].Depth=p3.Z;
			Nodes[2].ProjectedX=p3.ProjectedX;
			Nodes[2].ProjectedY=p3.ProjectedY;
			AverageDepth=p1.Z; 
			Depth=d;
			SecondaryDepth=e;
			
			refX = p3.X;
			refY = p3.Y;
			refZ = p3.Z; 
				
			float f=Vertices[0].X*Vertices[1].Y-Vertices[1].X*Vertices[0].Y+Vertices[1].X*Vertices[2].Y-Vertices[2].X*Vertices[1].Y+Vertices[2].X*Vertices[0].Y-Vertices[0].X*Vertices[2].Y;
			IsFrontFacing= f<0;
				
			drawEdges = reverse;
		}
		public void SetPlane(double a, double b, double c, double d)
		{
			planeA=a;
			planeB=b;
			planeC=c;
			planeD=d;
		}
		/// <summary>
		/// Fills when a brush is given, then strokes only selected edges: 0-2 when drawEdges is set
		/// or when SurfaceRenderer.IsEnabledByDefault and bottom hold, 1-2 when left, and 0-1 when
		/// drawEdges.
		/// </summary>
		public void Draw(Graphics g, Brush brush, Pen pen, bool left, bool bottom)
		{
			if (brush!=null) g.FillPolygon(brush, Vertices);
			if (pen!=null) 
			{
				if ((SurfaceRenderer.IsEnabledByDefault && bottom )|| drawEdges)
					g.DrawLine(pen, Vertices[0], Vertices[2]);
				if (left)
					g.DrawLine(pen, Vertices[1], Vertices[2]);
				if (drawEdges)
					g.DrawLine(pen, Vertices[0], Vertices[1]); 
			}
		}
		/// <summary>
		/// Projects every node, flattened to height z, through view into ProjectedVertices, reusing
		/// one Vector4 so no objects are created per call.
		/// </summary>
		internal void ProjectVertices(Matrix4 view, double z)
		{
			for (int i=0;i<Vertices.Length;i++)
			{
				projector.SetFrom(Nodes[i]);
				projector.Z=z;
				projector.Transform(view);
				ProjectedVertices[i].X=(float)projector.X;
				ProjectedVertices[i].Y=(float)projector.Y;
			}
		}
	}
	
	/// <summary>
	/// Pairs a front and back triangle under one Depth; CompareTo sorts larger Depth first, and the
	/// default -float.MaxValue puts nodes never given a depth last.
	/// </summary>
	class PolygonNode : IComparable
	{
		public int CompareTo(object obj)
		{
			PolygonNode other=(PolygonNode)obj;
			if (Depth>other.Depth) return -1;
			else if (Depth<other.Depth) return 1;
			return 0;
		}
		public DepthPolygon Front=null;
		public DepthPolygon Back=null;
		
		public double Depth=-float.MaxValue;
	}
	
}
