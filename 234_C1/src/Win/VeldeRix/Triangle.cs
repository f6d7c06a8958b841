/*
 * Represents one triangle of a 3D surface, holding its screen points and its own copy of its three
 * 3D corners. A caller loads it with SetFromSigned or SetFromOutlined, may reorder the corners by
 * depth with SortCorners and sets a plane with SetPlane. Triangles are then sorted with CompareTo
 * and painted back to front, and Contains serves picking. The static
 * SurfaceContourBuilder.triangleMode flag changes both the sort tie-break and which edges Paint
 * draws.
 */
namespace C1.Win.VeldeRix
{
    using C1.Win.DorviRoBase;
    using System;
    using System.Drawing;

    internal class Triangle : IComparable
    {
        /// <summary>
        /// Primary sort key; it starts at -float.MaxValue and larger values sort first.
        /// </summary>
        public double Depth;
        /// <summary>
        /// Tie-break key used only when triangleMode is off; only SetFromOutlined sets it.
        /// </summary>
        public double SecondaryDepth;
        public double MidDepth;
        public PointF[] ScreenPoints;
        public PointF[] ProjectedPoints;
        public bool Clockwise;
        /// <summary>
        /// Cached screen bounding box for Contains. It is computed once while empty and is not
        /// cleared by either SetFrom method.
        /// </summary>
        public RectangleF Bounds;
        internal DepthPoint[] Corners;
        /// <summary>
        /// Scratch vector reused by ProjectVertices for every corner.
        /// </summary>
        private veldeRixVector workVector;
        /// <summary>
        /// Coefficients of the plane a·x + b·y + c·z + d = 0 that SideOf tests against.
        /// </summary>
        private double planeA;
        private double planeB;
        private double planeC;
        private double planeD;
        /// <summary>
        /// Sign of the sign argument given to SetFromSigned; SetFromOutlined leaves it unchanged.
        /// </summary>
        private int orientation;
        /// <summary>
        /// Position of the third input vertex, tested against another triangle's plane when their
        /// depths tie.
        /// </summary>
        private double lastX;
        private double lastY;
        private double lastZ;
        internal bool Highlighted;
        internal DepthPoint PrimaryVertex;
        internal DepthPoint SecondaryVertex;
        internal DepthPoint AuxVertex;
        internal DepthPoint LastVertex;
        internal byte Style;
        private bool outlined;

        public Triangle()
        {
            this.Corners = new DepthPoint[] { new DepthPoint(), new DepthPoint(), new DepthPoint() };
            this.ScreenPoints = new PointF[3];
            this.ProjectedPoints = new PointF[3];
            this.Depth = -3.4028234663852886E+38;
            this.SecondaryDepth = 0.0;
            this.Bounds = RectangleF.Empty;
        }

        /// <summary>
        /// The box test rejects distant points cheaply. Points inside it go to ChartDrawing.b on
        /// the corner ring, closed by repeating ScreenPoints[0] as a fourth point, and that result
        /// is returned.
        /// </summary>
        public bool Contains(float px, float py)
        {
            if (this.Bounds.IsEmpty)
            {
                float maxX = Math.Max(this.ScreenPoints[0].X, Math.Max(this.ScreenPoints[1].X, this.ScreenPoints[2].X));
                float minX = Math.Min(this.ScreenPoints[0].X, Math.Min(this.ScreenPoints[1].X, this.ScreenPoints[2].X));
                float maxY = Math.Max(this.ScreenPoints[0].Y, Math.Max(this.ScreenPoints[1].Y, this.ScreenPoints[2].Y));
                float minY = Math.Min(this.ScreenPoints[0].Y, Math.Min(this.ScreenPoints[1].Y, this.ScreenPoints[2].Y));
                this.Bounds = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            }
            if (this.Bounds.Contains(px, py))
            {
                PointF[] closed = new PointF[4];
                closed[0] = this.ScreenPoints[0];
                closed[1] = this.ScreenPoints[1];
                closed[2] = this.ScreenPoints[2];
                closed[3] = this.ScreenPoints[0];
                if (ChartDrawing.b(4, closed, px, py))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reorders the Corners references so Depth falls from Corners[0] to Corners[2]; equal
        /// depths keep their order. MidDepth averages the first two given depths before any
        /// sorting. Example: depths 1, 2, 3 become 2, 1, 3 after the first swap; 3 then exceeds
        /// both and rotates to the front, giving 3, 2, 1.
        /// </summary>
        public void SortCorners(bool setDepths, double depth0, double depth1, double depth2)
        {
            if (setDepths)
            {
                this.Corners[0].Depth = depth0;
                this.Corners[1].Depth = depth1;
                this.Corners[2].Depth = depth2;
                this.MidDepth = (depth0 + depth1) / 2.0;
            }
            DepthPoint swap = this.Corners[0];
            if (this.Corners[0].Depth < this.Corners[1].Depth)
            {
                this.Corners[0] = this.Corners[1];
                this.Corners[1] = swap;
            }
            if (this.Corners[2].Depth > this.Corners[1].Depth)
            {
                if (this.Corners[2].Depth > this.Corners[0].Depth)
                {
                    swap = this.Corners[2];
                    this.Corners[2] = this.Corners[1];
                    this.Corners[1] = this.Corners[0];
                    this.Corners[0] = swap;
                }
                else
                {
                    swap = this.Corners[2];
                    this.Corners[2] = this.Corners[1];
                    this.Corners[1] = swap;
                }
            }
        }

        /// <summary>
        /// The values of p0 to p2 are copied into this triangle's own Corners; the inputs
        /// themselves are not kept. ScreenScale and ScreenOffset serve as screen X and Y. MidDepth
        /// is the mean z of p0 and p1.
        /// </summary>
        public void SetFromSigned(DepthPoint p0, DepthPoint p1, DepthPoint p2, double depth, double sign)
        {
            this.ScreenPoints[0].X = p0.ScreenScale;
            this.ScreenPoints[0].Y = p0.ScreenOffset;
            this.ScreenPoints[1].X = p1.ScreenScale;
            this.ScreenPoints[1].Y = p1.ScreenOffset;
            this.ScreenPoints[2].X = p2.ScreenScale;
            this.ScreenPoints[2].Y = p2.ScreenOffset;
            this.Corners[0].SetPositionDouble(p0.PosX, p0.PosY, p0.PosZ);
            this.Corners[0].Depth = p0.PosZ;
            this.Corners[0].ScreenScale = p0.ScreenScale;
            this.Corners[0].ScreenOffset = p0.ScreenOffset;
            this.Corners[0].sortIndex = p0.sortIndex;
            this.Corners[1].SetPositionDouble(p1.PosX, p1.PosY, p1.PosZ);
            this.Corners[1].Depth = p1.PosZ;
            this.Corners[1].ScreenScale = p1.ScreenScale;
            this.Corners[1].ScreenOffset = p1.ScreenOffset;
            this.Corners[1].sortIndex = p1.sortIndex;
            this.Corners[2].SetPositionDouble(p2.PosX, p2.PosY, p2.PosZ);
            this.Corners[2].Depth = p2.PosZ;
            this.Corners[2].ScreenScale = p2.ScreenScale;
            this.Corners[2].ScreenOffset = p2.ScreenOffset;
            this.Corners[2].sortIndex = p2.sortIndex;
            this.orientation = Math.Sign(sign);
            this.Depth = depth;
            this.MidDepth = (p0.PosZ + p1.PosZ) * 0.5;
            this.lastX = p2.PosX;
            this.lastY = p2.PosY;
            this.lastZ = p2.PosZ;
            // area is twice the signed area, from the shoelace sum. Example: (0, 0), (1, 0), (0,
            // 1) gives 1, so Clockwise is true; with y growing downward, as in default GDI+
            // coordinates, that order turns clockwise on screen.
            float area = ((((this.ScreenPoints[0].X * this.ScreenPoints[1].Y) - (this.ScreenPoints[1].X * this.ScreenPoints[0].Y)) + (this.ScreenPoints[1].X * this.ScreenPoints[2].Y)) - (this.ScreenPoints[2].X * this.ScreenPoints[1].Y)) + (this.ScreenPoints[2].X * this.ScreenPoints[0].Y);
            area -= this.ScreenPoints[0].X * this.ScreenPoints[2].Y;
            this.Clockwise = area > 0f;
        }

        /// <summary>
        /// Differs from SetFromSigned in four ways: sortIndex is not copied, MidDepth is p0's z
        /// alone, SecondaryDepth and the outline flag are stored, and orientation is left
        /// untouched.
        /// </summary>
        public void SetFromOutlined(DepthPoint p0, DepthPoint p1, DepthPoint p2, double depth, double secondaryDepth, bool outline)
        {
            this.ScreenPoints[0].X = p0.ScreenScale;
            this.ScreenPoints[0].Y = p0.ScreenOffset;
            this.ScreenPoints[1].X = p1.ScreenScale;
            this.ScreenPoints[1].Y = p1.ScreenOffset;
            this.ScreenPoints[2].X = p2.ScreenScale;
            this.ScreenPoints[2].Y = p2.ScreenOffset;
            this.Corners[0].SetPositionDouble(p0.PosX, p0.PosY, p0.PosZ);
            this.Corners[0].Depth = p0.PosZ;
            this.Corners[0].ScreenScale = p0.ScreenScale;
            this.Corners[0].ScreenOffset = p0.ScreenOffset;
            this.Corners[1].SetPositionDouble(p1.PosX, p1.PosY, p1.PosZ);
            this.Corners[1].Depth = p1.PosZ;
            this.Corners[1].ScreenScale = p1.ScreenScale;
            this.Corners[1].ScreenOffset = p1.ScreenOffset;
            this.Corners[2].SetPositionDouble(p2.PosX, p2.PosY, p2.PosZ);
            this.Corners[2].Depth = p2.PosZ;
            this.Corners[2].ScreenScale = p2.ScreenScale;
            this.Corners[2].ScreenOffset = p2.ScreenOffset;
            this.MidDepth = p0.PosZ;
            this.Depth = depth;
            this.SecondaryDepth = secondaryDepth;
            this.lastX = p2.PosX;
            this.lastY = p2.PosY;
            this.lastZ = p2.PosZ;
            float area = ((((this.ScreenPoints[0].X * this.ScreenPoints[1].Y) - (this.ScreenPoints[1].X * this.ScreenPoints[0].Y)) + (this.ScreenPoints[1].X * this.ScreenPoints[2].Y)) - (this.ScreenPoints[2].X * this.ScreenPoints[1].Y)) + (this.ScreenPoints[2].X * this.ScreenPoints[0].Y);
            area -= this.ScreenPoints[0].X * this.ScreenPoints[2].Y;
            // The sign test is reversed here: the same points (0, 0), (1, 0), (0, 1) give an area
            // of 1 and Clockwise false.
            this.Clockwise = area < 0f;
            this.outlined = outline;
        }

        public void SetPlane(double a, double b, double c, double d)
        {
            this.planeA = a;
            this.planeB = b;
            this.planeC = c;
            this.planeD = d;
        }

        /// <summary>
        /// The fill uses ScreenPoints, but the edges use the Corners' screen values, which
        /// SortCorners may have reordered. Because &amp;&amp; binds before ||, the X block runs
        /// when triangleMode and gridLinesX are both set, or when outlined is set. The X block and
        /// the Y block each draw at most one edge: the first whose two corners share PosX or PosY.
        /// That edge is then marked as drawn.
        /// </summary>
        public void Paint(Graphics g, Brush brush, Pen pen, bool gridLinesY, bool gridLinesX)
        {
            if (brush != null)
            {
                g.FillPolygon(brush, this.ScreenPoints);
            }
            if (pen != null)
            {
                bool drawEdge01 = true;
                bool drawEdge12 = true;
                bool drawEdge02 = true;
                if (SurfaceContourBuilder.triangleMode && gridLinesX || this.outlined)
                {
                    if (this.Corners[0].PosX == this.Corners[1].PosX)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset);
                        drawEdge01 = false;
                    }
                    else if (this.Corners[1].PosX == this.Corners[2].PosX)
                    {
                        g.DrawLine(pen, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                        drawEdge12 = false;
                    }
                    else if (this.Corners[0].PosX == this.Corners[2].PosX)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                        drawEdge02 = false;
                    }
                }
                if (gridLinesY)
                {
                    if (this.Corners[0].PosY == this.Corners[1].PosY)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset);
                        drawEdge01 = false;
                    }
                    else if (this.Corners[1].PosY == this.Corners[2].PosY)
                    {
                        g.DrawLine(pen, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                        drawEdge12 = false;
                    }
                    else if (this.Corners[0].PosY == this.Corners[2].PosY)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                        drawEdge02 = false;
                    }
                }
                // An outlined triangle then draws its remaining edges, so an edge already drawn as
                // a grid line is not drawn again.
                if (this.outlined)
                {
                    if (drawEdge01)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset);
                    }
                    if (drawEdge12)
                    {
                        g.DrawLine(pen, this.Corners[1].ScreenScale, this.Corners[1].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                    }
                    if (drawEdge02)
                    {
                        g.DrawLine(pen, this.Corners[0].ScreenScale, this.Corners[0].ScreenOffset, this.Corners[2].ScreenScale, this.Corners[2].ScreenOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Each corner's z is replaced by the given z before the multiply by matrix, so all three
        /// corners are projected as if they lay on one plane. Only x and y are kept in
        /// ProjectedPoints.
        /// </summary>
        internal void ProjectVertices(Matrix2 matrix, double z)
        {
            for (int i = 0; i < this.ScreenPoints.Length; i++)
            {
                this.workVector.Setup(this.Corners[i]);
                this.workVector.z = z;
                this.workVector.Multiply(matrix);
                this.ProjectedPoints[i].X = (float) this.workVector.x;
                this.ProjectedPoints[i].Y = (float) this.workVector.y;
            }
        }

        /// <summary>
        /// Both overloads return 1 when the point lies on the side of the plane that orientation
        /// names, -1 on the other side and 0 on the plane. With orientation 0, a point on the plane
        /// gives 1 and any other point gives 0.
        /// </summary>
        private int SideOf(Chart3DPoint point)
        {
            int sign = Math.Sign((((this.planeA * point.X) + (this.planeB * point.Y)) + (this.planeC * point.Z)) + this.planeD);
            if (sign == this.orientation)
            {
                return 1;
            }
            if (sign == -this.orientation)
            {
                return -1;
            }
            return 0;
        }

        private int SideOf(double x, double y, double z)
        {
            int sign = Math.Sign((((this.planeA * x) + (this.planeB * y)) + (this.planeC * z)) + this.planeD);
            if (sign == this.orientation)
            {
                return 1;
            }
            if (sign == -this.orientation)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Larger Depth sorts first. On a tie with triangleMode set, this triangle sorts first when
        /// the other's third vertex lies on this plane's orientation side, and after it when the
        /// vertex is on the opposite side. On a tie without triangleMode, the larger SecondaryDepth
        /// comes first.
        /// </summary>
        public int CompareTo(object obj)
        {
            Triangle other = (Triangle) obj;
            if (this.Depth > other.Depth)
            {
                return -1;
            }
            if (this.Depth < other.Depth)
            {
                return 1;
            }
            if (SurfaceContourBuilder.triangleMode)
            {
                int side = this.SideOf(other.lastX, other.lastY, other.lastZ);
                if (side > 0)
                {
                    return -1;
                }
                if (side < 0)
                {
                    return 1;
                }
                return 0;
            }
            if (this.SecondaryDepth > other.SecondaryDepth)
            {
                return -1;
            }
            if (this.SecondaryDepth < other.SecondaryDepth)
            {
                return 1;
            }
            return 0;
        }
    }
}
