/*
 * Holds a screen quadrilateral with a depth, flags and the caller's index; BarPainter sorts these
 * far to near, fills and outlines them and hit-tests them for picking. CompareTo puts the larger
 * Depth first.
 */
namespace C1.Win.VeldeRix
{
    using C1.Win.DorviRoBase;
    using System;
    using System.Drawing;

    internal class Face : IComparable
    {
        public double Depth;
        public bool Visible;
        public int Flags;
        public int Index;
        public PointF[] Vertices = new PointF[4];

        public int CompareTo(object obj)
        {
            Face other = (Face) obj;
            if (this.Depth > other.Depth)
            {
                return -1;
            }
            if (this.Depth < other.Depth)
            {
                return 1;
            }
            return 0;
        }

        public void Draw(Graphics g, Pen pen, Brush brush)
        {
            if (brush != null)
            {
                g.FillPolygon(brush, Vertices);
            }
            if (pen != null)
            {
                g.DrawPolygon(pen, Vertices);
            }
        }

        /// <summary>
        /// The first vertex is repeated as a fifth point to close the ring, which is then passed
        /// with its point count to ChartDrawing.b.
        /// </summary>
        public bool HitTest(float x, float y)
        {
            PointF[] closed = new PointF[5];
            closed[0] = Vertices[0];
            closed[1] = Vertices[1];
            closed[2] = Vertices[2];
            closed[3] = Vertices[3];
            closed[4] = Vertices[0];
            return ChartDrawing.b(5, closed, x, y);
        }
    }
}
