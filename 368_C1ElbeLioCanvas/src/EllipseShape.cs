using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.ElbeLio.Canvas
{
    /// <summary>
    /// The EllipseShape class represents displayed items whose appearance
    /// is defined by an ellipse shape.
    /// </summary>
    public class EllipseShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the EllipseShape class.
        /// </summary>
        public EllipseShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the EllipseShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public EllipseShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the EllipseShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public EllipseShape(Int32 x1, Int32 y1, Int32 x2, Int32 y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the EllipseShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public EllipseShape(IShapeContainer container, Int32 x1, Int32 y1, Int32 x2, Int32 y2) : base(container)
        {
            // Every other constructor chains to this one, and this body runs after
            // base(container), so the container is already set when the corners are stored. The
            // container is null for the overloads that take none. The parameterless form arrives
            // with (0, 0) and (-1, -1).
            StartPoint = new Point(x1, y1);
            // The end corner is stored as given, even when it lies left of or above the start.
            // Nothing here reorders the pair, so (30, 40) followed by (10, 20) keeps that order.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// A fixed value for the class; neither the corners nor the container change it.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Ellipse;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
}
