namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Represents a brace pair shape.
    /// </summary>
    public class BracePairShape : FilledShape
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BracePairShape"/> class.
        /// </summary>
        public BracePairShape() : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BracePairShape"/> class.
        /// </summary>
        /// <param name="pt1">TopLeft corner of the rectagle.</param>
        /// <param name="pt2">BottomRight corner of the rectagle.</param>
        public BracePairShape(Windows.Foundation.Point pt1, Windows.Foundation.Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BracePairShape"/> class.
        /// </summary>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public BracePairShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BracePairShape"/> class within the container.
        /// </summary>
        /// <param name="container">Shape container.</param>
        /// <param name="x1">Left edge of the rectagle.</param>
        /// <param name="y1">Top edge of the rectagle.</param>
        /// <param name="x2">Right edge of the rectagle.</param>
        /// <param name="y2">Bottom edge of the rectagle.</param>
        public BracePairShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Corners are stored as given, with no ordering or range check. The parameterless
            // constructor passes (0, 0) and (-1, -1) through unchanged. The Point overload
            // truncates each coordinate toward zero, so 11.4 becomes 11.
            this.StartPoint = new Windows.Foundation.Point(x1, y1);
            this.EndPoint = new Windows.Foundation.Point(x2, y2);
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>Shape type.</value>
        internal override ShapeType ShapeType
        {
            // This value is what tells this class apart from the single left and right brace
            // shapes, whose code is otherwise identical.
            get { return ShapeType.BracePair; }
        }

        /// <summary>
        /// Uses the default anchoring; only the picture shape overrides this.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
        #endregion
    }
}
