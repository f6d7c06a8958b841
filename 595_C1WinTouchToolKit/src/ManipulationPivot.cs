using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents pivot to use for multitouch manipulation.
    /// </summary>
    public sealed class ManipulationPivot
    {
        /// <summary>
        /// With the parameterless constructor, Center stays at the default Point (0, 0) and Radius
        /// at 0 until they are set.
        /// </summary>
        private Point _center;
        private float _radius;

        /// <summary>
        /// Initializes a new instance of the ManipulationPivot class.
        /// </summary>
        public ManipulationPivot()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ManipulationPivot class.
        /// </summary>
        public ManipulationPivot(Point center, double radius)
        {
            this.Center = center;
            // The double radius is narrowed to float, so precision beyond float's range is lost.
            this.Radius = (float)radius;
        }

        /// <summary>
        /// Gets or sets the X- and Y- coordinates to use as the pivot point for multitouch manipulations.
        /// </summary>
        public Point Center
        {
            get { return _center; }
            set { _center = value; }
        }

        /// <summary>
        /// Gets or sets the radius to use for multitouch manipulations.
        /// </summary>
        /// <remarks>This defines a region surrounding the pivot point in which scaling and rotation are applied. Outside this area, only translation is applied. This provides an easing effect for object manipulation.</remarks>
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
    }
}
