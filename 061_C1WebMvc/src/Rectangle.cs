namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents the Annotation object which display the rectangle graphic.
    /// </summary>
    public class Rectangle : Shape
    {
        private void Initialize()
        {
            // Matches DefaultValue(80) and DefaultValue(100) below; nothing here checks the size
            // against the plot area.
            Height = 80.0f;
            Width = 100.0f;
        }

        /// <summary>
        /// Gets or sets the rectangle height, value cannot be less than zero and must be small than the height of the plot area. Default value is 80.
        /// </summary>
        [DefaultValue(80)]
        public float Height { get; set; }

        /// <summary>
        /// Gets or sets the rectangle width , value cannot be less than zero and must be small than the width of the plot area. Default value is 100.
        /// </summary>
        [DefaultValue(100)]
        public float Width { get; set; }

        /// <summary>
        /// Initializes a new instance of the Rectangle class. 
        /// </summary>
        public Rectangle()
        {
            // Without this the sizes would start at zero.
            Initialize();
        }
    }
}
