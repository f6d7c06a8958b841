using System;
using System.Collections.Generic;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents geometry object.
    /// </summary>
    public abstract class GeoGeometry
    {
        /// <summary>
        /// Initializes new instance of the <see cref="GeoGeometry"/> class with geometry type.
        /// </summary>
        /// <param name="type">Geometry type.</param>
        protected GeoGeometry(GeoGeometryType type)
        {
            // Set once here; the private setter keeps the type fixed for the object's lifetime.
            Type = type;
        }

        /// <summary>
        /// Gets type of this <see cref="GeoGeometry"/>.
        /// </summary>
        /// <remarks>
        /// Use this instead 'as' operator for better performance.
        /// </remarks>
        public GeoGeometryType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value that indicates this <see cref="GeoGeometry"/> has no points.
        /// </summary>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Gets a value that indicates this <see cref="GeoGeometry"/> has Z-dimension of each point.
        /// </summary>
        public abstract bool Is3D { get; }

        /// <summary>
        /// Gets a value that indicates this <see cref="GeoGeometry"/> has measure-dimension of each point.
        /// </summary>
        public abstract bool IsMeasured { get; }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        public abstract int PointsCount { get; }

        /// <summary>
        /// Gets the center coordinate.
        /// </summary>
        /// <remarks>
        /// Default implementation returns the center of using <see cref="Bounds"/>.
        /// </remarks>
        public virtual C1.Win.Interop.Point Center
        {
            get 
            {
                // Read once, so an override that computes Bounds does not run twice.
                C1.Win.Interop.Rect b = Bounds;
                return new Win.Interop.Point(b.X + b.Width / 2, b.Y + b.Height / 2);
            }
        }

        /// <summary>
        /// Gets a rectangle that tightly encloses all geometric points.
        /// </summary>
        public virtual C1.Win.Interop.Rect Bounds
        {
            get
            {
                // Subclasses without their own bounds report an empty rectangle, and Center then
                // derives from it.
                return C1.Win.Interop.Rect.Empty;
            }
        }

        /// <summary>
        /// Gets the geometric bounds of the specified points.
        /// </summary>
        /// <remarks>
        /// The bounds containing the specified points. 
        /// This method returns as quickly as possible. Not for precision.
        /// </remarks>
        /// <param name="points">
        /// The collection of GeoPoint.
        /// Assume that the first element is (<see cref="GeoPoint.X"/>, <see cref="GeoPoint.Y"/>)
        /// and the minimum X coordinate is the left edge.
        /// The minimum Y coordinate if the top hedge.
        /// </param>
        protected C1.Win.Interop.Rect GetPointsBounds(IEnumerable<GeoPoint> points)
        {
            // Seeded with the extremes so the first point sets all four edges. With no points the
            // width and height come out hugely negative, not empty.
            double l = Double.MaxValue, r = Double.MinValue, t = Double.MaxValue, b = Double.MinValue;
            foreach (var item in points)
            {
                if (item.X < l)
                    l = item.X;
                if (item.X > r)
                    r = item.X;
                if (item.Y < t)
                    t = item.Y;
                if (item.Y > b)
                    b = item.Y;
            }
            // Values are narrowed to float, so large or very precise coordinates lose digits here.
            // Points (1,2) and (4,7) give X 1, Y 2, Width 3, Height 5.
            return new Win.Interop.Rect((float)l, (float)t, (float)(r - l), (float)(b - t));
        }

    }
}
