namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the X/Y properties corresponding to a data item.
    /// </summary>
    public class DataPoint
    {
        /// <summary>
        /// Represents the X value corresponding to XFIELD of a data item.
        /// </summary>
        public object X { get; set; }
        /// <summary>
        /// Represents the Y value corresponding to YFIELD of a data item.
        /// </summary>
        public object Y { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPoint"/> class.
        /// </summary>
        /// <param name="x">The x value of the data point.</param>
        /// <param name="y">The y value of the data point.</param>
        public DataPoint(object x, object y)
        {
            // Initialize is empty, so X and Y come only from the arguments; the parameterless
            // constructor leaves both null.
            Initialize();
            X = x;
            Y = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPoint"/> class.
        /// </summary>
        public DataPoint()
        {
            Initialize();
        }

        void Initialize()
        {
            
        }
    }
}
