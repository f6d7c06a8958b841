using System;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Mercator projection 
    /// https://en.wikipedia.org/wiki/Mercator_projection
    /// </summary>
    public class MercatorProjection : IMapProjection
    {
        /// <summary>
        /// Min latitude angle
        /// </summary>
        private const double MinLatitude = -85.05112;

        /// <summary>
        /// Max latitude angle
        /// </summary>
        private const double MaxLatitude = 85.05112;

        /// <summary>
        /// Projection scale X
        /// </summary>
        private readonly double scaleX = 1;

        /// <summary>
        /// Projection scale Y
        /// </summary>
        private readonly double scaleY = 1;

        /// <summary>
        /// Projection offset X
        /// </summary>
        private readonly double offsetX;

        /// <summary>
        /// Projection offset Y
        /// </summary>
        private readonly double offsetY;

        /// <summary>
        /// Create a new <see cref="MercatorProjection" />
        /// </summary>
        public MercatorProjection() : this(0.15915494309189535, -0.15915494309189535, 0.5, 0.5)
        {
        }

        /// <summary>
        /// Create a new <see cref="MercatorProjection" />
        /// </summary>
        /// <param name="scaleX">The projection scale X</param>
        /// <param name="scaleY">The projection scale Y</param>
        /// <param name="offsetX">The projection offset X</param>
        /// <param name="offsetY">The projection offset Y</param>
        public MercatorProjection(double scaleX, double scaleY, double offsetX, double offsetY)
        {
            // Values are stored unchecked. With the defaults of 1/(2π) and 0.5, longitude
            // -180..180 maps to x 0..1, and the negative Y scale makes y fall as latitude rises.
            this.scaleX = scaleX;
            this.scaleY = scaleY;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        /// <summary>
        /// Returns true if the parallels are typically drawn as curves
        /// </summary>
        /// <returns></returns>
        public bool IsParallelCurved()
        {
            return false;
        }

        /// <summary>
        /// Returns true if the meridian lines are typically drawn as curves
        /// </summary>
        /// <returns></returns>
        public bool IsMeridianCurved()
        {
            return false;
        }

        /// <summary>
        /// Project the point to x and y coordinates
        /// </summary>
        /// <param name="longLat">The point</param>
        /// <returns></returns>
        public Point Project(Point longLat)
        {
            // Clamping keeps t strictly between -1 and 1, so the log in the next line stays finite
            // at the poles.
            var t = Math.Sin(Math.Max(MinLatitude, Math.Min(longLat.Y, MaxLatitude)) * (Math.PI / 180));
            // 0.5 * ln((1 + t) / (1 - t)) is the Mercator y. With the defaults, latitude 0 gives y
            // 0.5 and longitude 180 gives x 1.
            return new Point(longLat.X * (Math.PI / 180) * this.scaleX + this.offsetX, 0.5 * Math.Log((1 + t) / (1 - t)) * this.scaleY + this.offsetY);
        }

        /// <summary>
        /// Unproject point 
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Point Unproject(Point point)
        {
            // This is the inverse of Project, but it does not clamp. A zero scale divides by zero
            // and gives infinity or NaN.
            return new Point((point.X - this.offsetX) * (180 / Math.PI) / this.scaleX, Math.Atan(Math.Sinh((point.Y - this.offsetY) / this.scaleY)) * (180 / Math.PI));
        }
    }
}
