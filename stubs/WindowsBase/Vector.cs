// Stand-in for WindowsBase's System.Windows.Vector, which the Windows Runtime lacks: the cover panes
// (566_C1's CoverElement, CoverElementsPane) measure the step between covered elements with it.
// Only the members they call; internal to the assembly that links it.
using System;

namespace System.Windows
{
    internal struct Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static Vector Subtract(Vector vector1, Vector vector2)
        {
            return new Vector(vector1.X - vector2.X, vector1.Y - vector2.Y);
        }

        /// <summary>The signed angle in degrees that turns vector1 onto vector2.</summary>
        public static double AngleBetween(Vector vector1, Vector vector2)
        {
            double sin = vector1.X * vector2.Y - vector2.X * vector1.Y;
            double cos = vector1.X * vector2.X + vector1.Y * vector2.Y;
            return Math.Atan2(sin, cos) * (180 / Math.PI);
        }
    }
}
