namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Represents an irregular seal 2 shape.
    /// </summary>
    public class IrregularSeal2Shape : FilledShape
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="IrregularSeal2Shape"/> class.
        /// </summary>
        public IrregularSeal2Shape() : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IrregularSeal2Shape"/> class.
        /// </summary>
        /// <param name="pt1">TopLeft corner of the rectagle.</param>
        /// <param name="pt2">BottomRight corner of the rectagle.</param>
        public IrregularSeal2Shape(Windows.Foundation.Point pt1, Windows.Foundation.Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IrregularSeal2Shape"/> class.
        /// </summary>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public IrregularSeal2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IrregularSeal2Shape"/> class within the container.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public IrregularSeal2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Corners are stored as given; nothing here orders them, so x2 < x1 or y2 < y1 is kept
            // as is. The parameterless constructor passes (0, 0) and (-1, -1) through unchanged.
            // The Point overload truncates each coordinate toward zero first, so 10.7 becomes 10.
            this.StartPoint = new Windows.Foundation.Point(x1, y1);
            this.EndPoint = new Windows.Foundation.Point(x2, y2);
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>Shape type.</value>
        internal override ShapeType ShapeType
        {
            // Each shape class differs from its siblings only in this value and in AnchorType, so
            // the value must stay unique to this class.
            get { return ShapeType.IrregularSeal2; }
        }

        /// <summary>
        /// Uses the default anchoring; only the picture shape overrides this with a picture anchor.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
