namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Represents a 4 points seal shape.
    /// </summary>
    public class Seal4Shape : FilledShape
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Seal4Shape"/> class.
        /// </summary>
        public Seal4Shape() : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Seal4Shape"/> class.
        /// </summary>
        /// <param name="pt1">TopLeft corner of the rectagle.</param>
        /// <param name="pt2">BottomRight corner of the rectagle.</param>
        public Seal4Shape(Windows.Foundation.Point pt1, Windows.Foundation.Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Seal4Shape"/> class.
        /// </summary>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public Seal4Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Seal4Shape"/> class within the container.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public Seal4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Corners are stored without validation, so x2 < x1 is kept. The parameterless
            // constructor passes (0, 0) and (-1, -1) through unchanged. The Point overload
            // truncates each coordinate toward zero, so 2.8 becomes 2.
            this.StartPoint = new Windows.Foundation.Point(x1, y1);
            this.EndPoint = new Windows.Foundation.Point(x2, y2);
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>Shape type.</value>
        internal override ShapeType ShapeType
        {
            // This value is the only member besides AnchorType that tells this class apart from
            // the 24-point seal and the other sibling shapes.
            get { return ShapeType.Seal4; }
        }

        /// <summary>
        /// Uses the default anchoring, as every shape here does except the picture shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
