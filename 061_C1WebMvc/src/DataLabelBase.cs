namespace C1.Web.Mvc
{
    /// <summary>
    /// Contains basic options for a data label.
    /// </summary>
    public class DataLabelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabelBase"/> class. 
        /// </summary>
        internal DataLabelBase()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a function that returns HTML content that is used to construct a custom data label.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether data label elements have borders.
        /// </summary>
        public bool Border { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function that will be called before a data label is rendered.
        /// </summary>
        public string OnClientRendering { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show connecting lines from the data label to the pie slice.
        /// </summary>
        public bool ConnectingLine { get; set; }

        /// <summary>
        /// Gets or sets a value of the angular offset in radians. Should be between 0 and 2 * Math.PI (i.e. 360 degrees).
        /// </summary>
        public double Offset { get; set; }
    }
}
