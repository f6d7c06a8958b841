/*
 * Draws one 3D bar as a box of eight corners, from the mapped Z origin up to the bar's value. Only
 * the three faces that meet at the corner nearest the camera are shown. Render fills those faces
 * back to front, can pass a three-corner footprint to the group's contour drawer, outlines the
 * faces and appends each one to a face list. Reset must run before a batch of Render calls,
 * because AddFace reads the faces array. FindFace later hit-tests that list, starting from the
 * newest face. The corner, side and distance buffers are instance fields that every call reuses.
 */
namespace C1.Win.VeldeRix
{
    using C1.Win.DorviRoBase;
    using System;
    using System.Drawing;

    internal class BarPainter
    {
        /// <summary>
        /// View supplies the axis mapping, the camera offset and the view matrix that Render reads
        /// on each call.
        /// </summary>
        internal Chart3DView View;
        /// <summary>
        /// Hit-test list filled by AddFace; only the first faceCount entries belong to the current
        /// batch.
        /// </summary>
        private Face[] faces;
        /// <summary>
        /// Scratch faces for the three visible sides, rewritten and re-sorted on every Render.
        /// </summary>
        private Face[] sides = new Face[] { new Face(), new Face(), new Face() };
        private PointF[] contourPoints = new PointF[3];
        /// <summary>
        /// faceCorners[f, k] is the k-th corner of box face f, using the corner numbering that
        /// Render sets up. Face 0 is the low-X side, 1 the high-X side, 2 low-Y, 3 high-Y, 4 the
        /// origin plane and 5 the value plane.
        /// </summary>
        private static int[,] faceCorners = new int[6, 4];
        /// <summary>
        /// cornerFaces[c] lists the three faces that share corner c; for example, corner 0 lies on
        /// faces 0, 2 and 4.
        /// </summary>
        private static int[,] cornerFaces = new int[8, 3];
        /// <summary>
        /// Camera distance of each corner, taken before the view transform; it picks the nearest
        /// corner and becomes the face depths.
        /// </summary>
        private double[] distances = new double[8];
        private SolidBrush brush = new SolidBrush(Color.Empty);
        private veldeRixVector[] corners = new veldeRixVector[8];
        private int faceCount = 0;
        public BarPainter(Chart3DView view)
        {
            // InitTables writes the same values into the static tables each time an instance is
            // made.
            this.InitTables();
            this.View = view;
        }

        internal Face[] GetFaces()
        {
            return this.faces;
        }

        internal int GetFaceCount()
        {
            return this.faceCount;
        }

        /// <summary>
        /// Corners 0 to 3 sit at x - dxMinus and corners 4 to 7 at x + dxPlus. Corners 0, 1, 6 and
        /// 7 sit at y - dyMinus and the rest at y + dyPlus. Corners 0, 3, 4 and 7 sit at the origin
        /// and 1, 2, 5 and 6 at position.z. Example: position (10, 20, 5), dxMinus 2, dxPlus 3, dy
        /// 1 each way and origin 0 give corner 0 = (8, 19, 0) and corner 5 = (13, 21, 5).
        /// </summary>
        public void Render(Graphics g, Chart3DGroup group, veldeRixVector position, Pen pen, Color primaryColor, Color secondaryColor, float dxMinus, float dyMinus, float dxPlus, float dyPlus, bool singleColor, bool fillContour, int index)
        {
            // The base of the box is the group's bar origin mapped through the Z axis.
            double origin = this.View.MapAxisValue(AxisTypeEnum.AxisZ, group.Bar.Origin);
            this.corners[0].Setup(((double) position.x) - dxMinus, ((double) position.y) - dyMinus, origin);
            this.corners[1].Setup(((double) position.x) - dxMinus, ((double) position.y) - dyMinus, position.z);
            this.corners[2].Setup(((double) position.x) - dxMinus, ((double) position.y) + dyPlus, position.z);
            this.corners[3].Setup(((double) position.x) - dxMinus, ((double) position.y) + dyPlus, origin);
            this.corners[4].Setup(((double) position.x) + dxPlus, ((double) position.y) + dyPlus, origin);
            this.corners[5].Setup(((double) position.x) + dxPlus, ((double) position.y) + dyPlus, position.z);
            this.corners[6].Setup(((double) position.x) + dxPlus, ((double) position.y) - dyMinus, position.z);
            this.corners[7].Setup(((double) position.x) + dxPlus, ((double) position.y) - dyMinus, origin);
            int nearest = 0;
            // Each distance is measured before its corner is multiplied by ViewMatrix. The
            // nearest-corner choice and the face depths therefore use untransformed coordinates,
            // while the drawn vertices use the transformed x and y.
            this.distances[0] = this.corners[0].Distance2(this.View.CameraOffset);
            this.corners[0].Multiply(this.View.ViewMatrix);
            double minDistance = this.distances[0];
            for (int i = 1; i < 8; i++)
            {
                this.distances[i] = this.corners[i].Distance2(this.View.CameraOffset);
                if (this.distances[i] < minDistance)
                {
                    minDistance = this.distances[i];
                    nearest = i;
                }
                this.corners[i].Multiply(this.View.ViewMatrix);
            }
            // The three faces around the nearest corner are the visible ones. Each face's Depth
            // becomes the largest distance among its four corners; it starts at -float.MaxValue so
            // the first corner always sets it.
            for (int side = 0; side < 3; side++)
            {
                this.sides[side].Depth = -3.4028234663852886E+38;
                this.sides[side].Flags = 0;
                for (int j = 0; j < 4; j++)
                {
                    int corner = faceCorners[cornerFaces[nearest, side], j];
                    this.sides[side].Vertices[j].X = (float) this.corners[corner].x;
                    this.sides[side].Vertices[j].Y = (float) this.corners[corner].y;
                    if (this.sides[side].Depth < this.distances[corner])
                    {
                        this.sides[side].Depth = this.distances[corner];
                    }
                    // The corner pairs (0,1), (2,3), (4,5) and (6,7) share one x/y footprint
                    // position and differ only in z. Each pair's value, 1, 2, 4 or 8, is folded
                    // into Flags through ChartDrawing.a.
                    if ((corner == 0) || (corner == 1))
                    {
                        this.sides[side].Flags = ChartDrawing.a(this.sides[side].Flags, 1);
                    }
                    if ((corner == 2) || (corner == 3))
                    {
                        this.sides[side].Flags = ChartDrawing.a(this.sides[side].Flags, 2);
                    }
                    if ((corner == 4) || (corner == 5))
                    {
                        this.sides[side].Flags = ChartDrawing.a(this.sides[side].Flags, 4);
                    }
                    if ((corner == 6) || (corner == 7))
                    {
                        this.sides[side].Flags = ChartDrawing.a(this.sides[side].Flags, 8);
                    }
                }
            }
            // Face.CompareTo orders larger Depth first, so the side holding the farthest corner is
            // painted first and the nearer sides cover it.
            Array.Sort(this.sides);
            int mask = 0;
            this.brush.Color = primaryColor;
            // Faces whose Flags equal 15 are left out of mask. The top and bottom faces (rows 4
            // and 5 of faceCorners) take a corner from all four pairs. Each wall takes only two
            // pairs; face 2, for example, takes pairs 1 and 8.
            for (int i = 0; i < 3; i++)
            {
                if (this.sides[i].Flags != 15)
                {
                    mask = ChartDrawing.a(mask, this.sides[i].Flags);
                }
            }
            // The farthest side gets primaryColor. The two nearer sides get secondaryColor unless
            // singleColor keeps primaryColor for all three.
            this.sides[0].Draw(g, null, this.brush);
            if (!singleColor)
            {
                this.brush.Color = secondaryColor;
            }
            this.sides[1].Draw(g, null, this.brush);
            this.sides[2].Draw(g, null, this.brush);
            // The first pair value for which ChartDrawing.b(mask, value) is zero picks the contour
            // path: the three footprint corners other than that pair's corner, in untransformed
            // x/y. For value 1 the skipped corner is (x - dxMinus, y - dyMinus). The final branch
            // skips (x + dxPlus, y - dyMinus), the corner of pair 8.
            if (ChartDrawing.b(mask, 1) == 0)
            {
                this.contourPoints[0].X = ((float) position.x) - dxMinus;
                this.contourPoints[0].Y = ((float) position.y) + dyPlus;
                this.contourPoints[1].X = ((float) position.x) + dxPlus;
                this.contourPoints[1].Y = ((float) position.y) + dyPlus;
                this.contourPoints[2].X = ((float) position.x) + dxPlus;
                this.contourPoints[2].Y = ((float) position.y) - dyMinus;
            }
            else if (ChartDrawing.b(mask, 2) == 0)
            {
                this.contourPoints[0].X = ((float) position.x) + dxPlus;
                this.contourPoints[0].Y = ((float) position.y) + dyPlus;
                this.contourPoints[1].X = ((float) position.x) + dxPlus;
                this.contourPoints[1].Y = ((float) position.y) - dyMinus;
                this.contourPoints[2].X = ((float) position.x) - dxMinus;
                this.contourPoints[2].Y = ((float) position.y) - dyMinus;
            }
            else if (ChartDrawing.b(mask, 4) == 0)
            {
                this.contourPoints[0].X = ((float) position.x) + dxPlus;
                this.contourPoints[0].Y = ((float) position.y) - dyMinus;
                this.contourPoints[1].X = ((float) position.x) - dxMinus;
                this.contourPoints[1].Y = ((float) position.y) - dyMinus;
                this.contourPoints[2].X = ((float) position.x) - dxMinus;
                this.contourPoints[2].Y = ((float) position.y) + dyPlus;
            }
            else
            {
                this.contourPoints[0].X = ((float) position.x) - dxMinus;
                this.contourPoints[0].Y = ((float) position.y) - dyMinus;
                this.contourPoints[1].X = ((float) position.x) - dxMinus;
                this.contourPoints[1].Y = ((float) position.y) + dyPlus;
                this.contourPoints[2].X = ((float) position.x) + dxPlus;
                this.contourPoints[2].Y = ((float) position.y) + dyPlus;
            }
            // DrawContourSegments receives the z range with its lower bound first, so for a bar
            // below its origin the order of origin and position.z is swapped.
            if (!singleColor)
            {
                if (position.z > origin)
                {
                    group.Contour.DrawContourSegments(g, this.View, this.contourPoints, origin, position.z, fillContour);
                }
                else
                {
                    group.Contour.DrawContourSegments(g, this.View, this.contourPoints, position.z, origin, fillContour);
                }
            }
            // Outlines are drawn after the fills and the contour so the edges stay on top. Faces
            // are recorded in the same far-to-near order.
            for (int i = 0; i < 3; i++)
            {
                this.sides[i].Draw(g, pen, null);
                this.AddFace(this.sides[i], index);
            }
        }

        private void InitTables()
        {
            faceCorners[0, 0] = 1;
            faceCorners[0, 1] = 2;
            faceCorners[0, 2] = 3;
            faceCorners[0, 3] = 0;
            faceCorners[1, 0] = 5;
            faceCorners[1, 1] = 6;
            faceCorners[1, 2] = 7;
            faceCorners[1, 3] = 4;
            faceCorners[2, 0] = 0;
            faceCorners[2, 1] = 7;
            faceCorners[2, 2] = 6;
            faceCorners[2, 3] = 1;
            faceCorners[3, 0] = 2;
            faceCorners[3, 1] = 5;
            faceCorners[3, 2] = 4;
            faceCorners[3, 3] = 3;
            faceCorners[4, 0] = 3;
            faceCorners[4, 1] = 4;
            faceCorners[4, 2] = 7;
            faceCorners[4, 3] = 0;
            faceCorners[5, 0] = 6;
            faceCorners[5, 1] = 5;
            faceCorners[5, 2] = 2;
            faceCorners[5, 3] = 1;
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

        /// <summary>
        /// Searches from the last face added back to the first, so where faces overlap, the one
        /// drawn last (on top) is returned. The result is the index passed to Render, not the
        /// face's position in the list; -1 means no face contains the point.
        /// </summary>
        public int FindFace(float x, float y)
        {
            for (int i = this.faceCount - 1; i >= 0; i--)
            {
                if (this.faces[i].HitTest(x, y))
                {
                    return this.faces[i].Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// The array is reallocated only when it is missing or shorter than capacity; otherwise the
        /// existing Face objects are reused. Only the first capacity entries get Depth reset to
        /// float.MaxValue. Each Render adds three faces, so capacity limits how many faces can be
        /// hit-tested.
        /// </summary>
        public void Reset(int capacity)
        {
            bool created = false;
            if ((this.faces == null) || (this.faces.Length < capacity))
            {
                this.faces = new Face[capacity];
                created = true;
            }
            for (int i = 0; i < capacity; i++)
            {
                if (created)
                {
                    this.faces[i] = new Face();
                }
                this.faces[i].Depth = 3.4028234663852886E+38;
            }
            this.faceCount = 0;
        }

        /// <summary>
        /// Vertices are copied element by element into the list's own Face, so later Render calls
        /// can reuse the scratch sides. Once the array is full, further faces are dropped without
        /// error.
        /// </summary>
        private void AddFace(Face face, int index)
        {
            if (this.faceCount < this.faces.Length)
            {
                for (int i = 0; i < 4; i++)
                {
                    this.faces[this.faceCount].Vertices[i] = face.Vertices[i];
                }
                this.faces[this.faceCount].Depth = face.Depth;
                this.faces[this.faceCount].Index = index;
                this.faceCount++;
            }
        }
    }
}
