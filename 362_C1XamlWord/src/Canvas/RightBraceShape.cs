namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Represents a right brace shape.
    /// </summary>
    public class RightBraceShape : FilledShape
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RightBraceShape"/> class.
        /// </summary>
        public RightBraceShape() : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RightBraceShape"/> class.
        /// </summary>
        /// <param name="pt1">TopLeft corner of the rectagle.</param>
        /// <param name="pt2">BottomRight corner of the rectagle.</param>
        public RightBraceShape(Windows.Foundation.Point pt1, Windows.Foundation.Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RightBraceShape"/> class.
        /// </summary>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public RightBraceShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RightBraceShape"/> class within the container.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public RightBraceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Corners are stored exactly as passed, with no ordering or range check. The
            // parameterless constructor passes (0, 0) and (-1, -1) through unchanged. The Point
            // overload truncates each coordinate toward zero, so 5.5 becomes 5.
            this.StartPoint = new Windows.Foundation.Point(x1, y1);
            this.EndPoint = new Windows.Foundation.Point(x2, y2);
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>Shape type.</value>
        internal override ShapeType ShapeType
        {
            // This value is what separates this class from the left brace and the brace pair,
            // whose constructors are identical to this one.
            get { return ShapeType.RightBrace; }
        }

        /// <summary>
        /// Uses the default anchoring; only the picture shape returns a picture anchor.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
