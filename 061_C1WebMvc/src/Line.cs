namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the Annotation object which display the line graphic.
    /// </summary>
    public class Line : Shape
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the starting point of the line.
        /// </summary>
        public DataPoint Start { get; set; }

        /// <summary>
        /// Gets or sets the end point of the line.
        /// </summary>
        public DataPoint End { get; set; }

        /// <summary>
        /// Initializes a new instance of the Line class. 
        /// </summary>
        public Line()
        {
            Initialize();
            // Set after Initialize so it overrides whatever default Shape gives Position.
            Position = AnnotationPosition.Top;
        }
    }
}
