namespace C1.BarCode
{
    /// <summary>
    /// Represents the initial size for a barcode.
    /// </summary>
    /// <remarks>The WholeWidth and WholeHeight values
    /// determine the base width and height of the barcode (in mm).
    /// </remarks>
    public class WholeSize
    {
        /// <summary>
        /// Contains whole width value.
        /// </summary>
        private float _wWidth;
        /// <summary>
        /// Contains whole height value.
        /// </summary>
        private float _wHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="WholeSize"/> class. 
        /// </summary>
        /// <remarks>This is the default size at startup.</remarks>
        public WholeSize() { }

        /// <overloads>
        /// Initializes a new instance of the <see cref="WholeSize"/> class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the <see cref="WholeSize"/> class specifying the sizes.
        /// </summary>
        /// <param name="wholeWidth">Whole width.</param>
        /// <param name="wholeHeight">Whole length.</param>
        public WholeSize(float wholeWidth, float wholeHeight)
        {
            // No units are converted; the values are kept exactly as passed.
            _wWidth = wholeWidth;
            _wHeight = wholeHeight;
        }

        /// <summary>
        /// Gets or sets the whole width.
        /// </summary>
        public float WholeWidth
        {
            get { return _wWidth; }
            set { _wWidth = value; }
        }
        /// <summary>
        /// Gets or sets the whole height.
        /// </summary>
        public float WholeHeight
        {
            get { return _wHeight; }
            set { _wHeight = value; }
        }
    }
}
