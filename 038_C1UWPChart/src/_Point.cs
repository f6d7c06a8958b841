using System;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Represents a point in two-dimensional space.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct _Point
    {
        /// <summary>
        /// Point's X coordinate.
        /// </summary>
        public double X;

        /// <summary>
        /// Point's Y coordinate.
        /// </summary>
        public double Y;

        /// <summary>
        /// Creates an instance of the Point with given coordinates.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public _Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Makes a copy of this point.
        /// </summary>
        /// <returns>Copy of the point.</returns>
        public _Point Clone()
        {
            // _Point is a struct, so plain assignment already copies it. Clone gives the same
            // result explicitly.
            return new _Point(X, Y);
        }

        /// <summary>
        /// Returns a string representation of the point.
        /// </summary>
        /// <returns>String representation of the point.</returns>
        public override string ToString()
        {
            // The numbers use the current culture's format. For example, (1.5, 2) gives "[1.5, 2]"
            // here, but a comma-decimal culture writes "1,5".
            return "[" + X + ", " + Y + "]";
        }
    }
}
