namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents the Annotation object which display the square graphic.
    /// </summary>
    public class Square : Shape
    {
        private void Initialize()
        {
            // Matches DefaultValue(100); no bounds are checked here.
            Length = 100.0f;

        }

        /// <summary>
        /// Gets or sets the square length. Value cannot be less than zero and must be small than both of the weight and height of the plot area. Default value is 100.
        /// </summary>
        [DefaultValue(100)]
        public float Length { get; set; }

        /// <summary>
        /// Initializes a new instance of the Square class. 
        /// </summary>
        public Square()
        {
            Initialize();
        }
    }
}
