using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry containing one point.
    /// </summary>
    /// <seealso cref="C1.FlexMap.GeoGeometry" />
    public class GeoPoint : GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPoint" /> class.
        /// </summary>
        /// <param name="x">The x-value.</param>
        /// <param name="y">The y-value.</param>
        public GeoPoint(double x, double y) : this(x, y, null, null) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPoint" /> class.
        /// </summary>
        /// <param name="x">The x-value.</param>
        /// <param name="y">The y-value.</param>
        /// <param name="z">The z-value.</param>
        /// <param name="m">The m-value.</param>
        public GeoPoint(double x, double y, double? z, double? m) : base(GeoGeometryType.Point)
        {
            X = x;
            Y = y;
            Z = z;
            M = m;
        }

        /// <summary>
        /// Gets the x-value.
        /// </summary>
        /// <value>The x-value.</value>
        public double X { get; private set; }

        /// <summary>
        /// Gets the y-value.
        /// </summary>
        /// <value>The y-value.</value>
        public double Y { get; private set; }

        /// <summary>
        /// Gets the location of the point.
        /// </summary>
        /// <value>The <see cref="Point"/> structure of the point.</value>
        public Point Location
        {
            get { return new Point(X, Y); }
        }

        /// <summary>
        /// Gets the z-value.
        /// </summary>
        /// <value>The z-value.</value>
        public double? Z { get; private set; }

        /// <summary>
        /// Gets the m-value.
        /// </summary>
        /// <value>The m-value.</value>
        public double? M { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a geometry is empty.
        /// </summary>
        /// <value><see langword="true"/> if a geometry is empty; otherwise <see langword="false"/>.</value>
        public override bool IsEmpty
        {
            get
            {
                // A point is never empty: X and Y are non-nullable doubles, so a value is always
                // present.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a geometry has Z-value.
        /// </summary>
        /// <value><see langword="true"/> if a geometry has Z-value; otherwise <see langword="false"/>.</value>
        public override bool Is3D
        {
            get
            {
                // Z is optional; a null Z marks a 2D point. The two-argument constructor passes
                // null for both Z and M.
                return Z != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this geometry has M-value.
        /// </summary>
        /// <value><see langword="true"/> if geometry has M-value; otherwise, <see langword="false"/>.</value>
        public override bool IsMeasured
        {
            get
            {
                // M is independent of Z, so a point can be measured without being 3D.
                return M != null;
            }
        }

        /// <summary>
        /// Gets the number of points in a geometry.
        /// </summary>
        /// <value>The number of points in a geometry.</value>
        public override int PointsCount
        {
            get
            {
                // A point always counts as one, which lets containers sum PointsCount uniformly.
                return 1;
            }
        }

        /// <summary>
        /// Gets the minimal bounding rectangle of this geometry. 
        /// </summary>
        /// <value>The minimal bounding rectangle of a geometry..</value>
        public override Rect Bounds
        {
            get
            {
                // Zero-size rectangle at the point itself, so the base Center returns the point's
                // location (narrowed to float).
                return new Rect((float)X, (float)Y, 0, 0);
            }
        }
    }
}
