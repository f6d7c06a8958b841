#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Represents a Graphics rectangle shape.
    /// </summary>
    public class RectangleShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        public RectangleShape()
            : this(null, 0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public RectangleShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public RectangleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShape"/> class.
        /// </summary>
        /// <param name="container">Container of the rectangle shape.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public RectangleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. Corners are stored in the order given,
            // with no swapping of x2 below x1 or y2 below y1.
            StartPoint = new Point(x1, y1);
            // The parameterless constructor gives both corners as (0, 0), whereas the flowchart
            // shapes default the end corner to (-1, -1). Point input is truncated toward zero, so
            // (3.9, 4.2) becomes (3, 4).
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
      /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind this rectangle reports to the
                // document writer, independent of the corners.
                return ShapeType.Rectangle;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }
}
