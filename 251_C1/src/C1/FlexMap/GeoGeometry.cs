using System;
using System.Collections.Generic;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries.
    /// </summary>
    public abstract class GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoGeometry"/> class.
        /// </summary>
        /// <param name="type">The geometry type.</param>
        protected GeoGeometry(GeoGeometryType type)
        {
            // Fixed at construction; the private setter means only this constructor assigns it, so
            // derived classes choose the type once through their base call.
            Type = type;
        }

        /// <summary>
        /// Gets the type of the geometry
        /// </summary>
        /// <value>The type of the geometry.</value>
        public GeoGeometryType Type { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a geometry is empty.
        /// </summary>
        /// <value><see langword="true"/> if a geometry is empty; otherwise <see langword="false"/>.</value>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Gets a value indicating whether a geometry has Z-value.
        /// </summary>
        /// <value><see langword="true"/> if a geometry has Z-value; otherwise <see langword="false"/>.</value>
        public abstract bool Is3D { get; }

        /// <summary>
        /// Gets a value indicating whether this geometry has M-value.
        /// </summary>
        /// <value><see langword="true"/> if geometry has M-value; otherwise, <see langword="false"/>.</value>
        public abstract bool IsMeasured { get; }

        /// <summary>
        /// Gets the number of points in a geometry.
        /// </summary>
        /// <value>The number of points in a geometry.</value>
        public abstract int PointsCount { get; }

        /// <summary>
        /// Gets the minimal bounding rectangle of this geometry. 
        /// </summary>
        /// <value>The minimal bounding rectangle of a geometry..</value>
        public virtual Rect Bounds
        {
            // Base default for geometries that do not override it; callers must accept an empty
            // rectangle here.
            get { return Rect.Empty; }
        }

        /// <summary>
        /// Gets the center of a geometry.
        /// </summary>
        /// <value>The center of geometry.</value>
        public virtual Point Center
        {
            get
            {
                // Read once so a derived Bounds that computes or caches is evaluated a single
                // time. Example: bounds (10, 20, 4, 6) give center (12, 23).
                Rect bounds = Bounds;
                return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            }
        }

        /// <summary>
        /// Gets the minimal rectangle containing given points.
        /// </summary>
        /// <param name="points">The points to get rectangle contains given points.</param>
        /// <returns>The <see cref="Rect"/> structure containing given points.</returns>
        protected Rect GetPointsBounds(IEnumerable<GeoPoint> points)
        {
            // Seeds are inverted so the first point sets all four limits. With no points they
            // remain inverted, and the width becomes MinValue minus MaxValue rather than zero.
            double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
            foreach (GeoPoint p in points)
            {
                // Each axis is tested with two independent ifs, not else-if, because a single
                // point can be both the new minimum and the new maximum.
                if (p.X < minX)
                {
                    minX = p.X;
                }
                if (p.X > maxX)
                {
                    maxX = p.X;
                }
                if (p.Y < minY)
                {
                    minY = p.Y;
                }
                if (p.Y > maxY)
                {
                    maxY = p.Y;
                }
            }

            // Narrowed to float for Rect, so large or very precise coordinates lose precision.
            // Example: points (1, 2) and (4, 8) give (1, 2, 3, 6).
            return new Rect((float)minX, (float)minY, (float)(maxX - minX), (float)(maxY - minY));
        }
    }
}
