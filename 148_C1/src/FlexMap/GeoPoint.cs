using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents single point.
    /// </summary>
    public class GeoPoint : GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPoint"/> class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public GeoPoint(double x, double y)
            : this(x, y, null, null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPoint"/> class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="z">Z coordinate.</param>
        /// <param name="m">Measured value.</param>
        public GeoPoint(double x, double y, double? z, double? m = null)
            : base(GeoGeometryType.Point)
        {
            // Z and M stay null when omitted; Is3D and IsMeasured depend on that.
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.M = m;
        }

        /// <summary>
        /// Gets X coordinate.
        /// </summary>
        public double X
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets Y coordinate.
        /// </summary>
        public double Y
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets <see cref="Point"/> representing the coordinate.
        /// </summary>
        public C1.Win.Interop.Point Location
        {
            get
            {
                // A new value is built on every read.
                return new C1.Win.Interop.Point(X, Y);
            }
        }

        /// <summary>
        /// Gets Z coordinate.
        /// </summary>
        public double? Z
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets measured value.
        /// </summary>
        public double? M
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating this <see cref="GeoPoint"/> has no position.
        /// Always returns false.
        /// </summary>
        public override bool IsEmpty
        {
            // A point always has a position, so it is never empty.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating this <see cref="GeoPoint"/> has Z coordinate.
        /// </summary>
        public override bool Is3D
        {
            get
            {
                return Z.HasValue;
            }
        }

        /// <summary>
        /// Gets a value indicating this <see cref="GeoPoint"/> has measured value.
        /// </summary>
        public override bool IsMeasured
        {
            get
            {
                return M.HasValue;
            }
        }

        /// <summary>
        /// Always returns 1.
        /// </summary>
        public override int PointsCount
        {
            get
            {
                // Collections sum this to count their leaf points.
                return 1;
            }
        }

        /// <summary>
        /// Returns a rectangle tightly enclosing <see cref="Location"/>.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                // Zero-size rectangle at the point; coordinates are narrowed to float like other
                // bounds.
                return new Win.Interop.Rect((float)X, (float)Y, 0, 0);
            }
        }
    }
}
