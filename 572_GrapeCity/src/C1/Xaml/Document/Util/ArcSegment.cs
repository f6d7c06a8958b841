using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes an elliptical arc between two points.
    /// </summary>
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct ArcSegment
    {
        /// <summary>
        /// Determines whether an arc sweep is larger than 180 degrees.
        /// </summary>
        public ArcSize ArcSize;

        /// <summary>
        /// The endpoint for the arc segment.
        /// </summary>
        public Point Point;

        /// <summary>
        /// How much the ellipse is rotated (in degrees clockwise from the x-axis).
        /// </summary>
        public float RotationAngle;

        /// <summary>
        /// The x- and y-radius for the elliptical arc.
        /// </summary>
        public Size Size;

        /// <summary>
        /// Specifies whether the arc sweep is clockwise or counterclockwise.
        /// </summary>
        public SweepDirection SweepDirection;
    }
}
