namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// Represents the Annotation object which display the graphic image.
    /// </summary>
    public class Image : Shape
    {
        private void Initialize()
        {
            // Defaults match DefaultValue(100); the float values compare equal to those int
            // attributes only by value.
            Height = 100.0f;
            Width = 100.0f;
        }

        /// <summary>
        /// Gets or sets the image height.
        /// </summary>
        [DefaultValue(100)]
        public float Height { get; set; }

        /// <summary>
        /// Gets or sets the image width.
        /// </summary>
        [DefaultValue(100)]
        public float Width { get; set; }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        public string Href { get; set; }

        /// <summary>
        /// Initializes a new instance of the Image class. 
        /// </summary>
        public Image()
        {
            // Without this call Height and Width would start at zero.
            Initialize();
        }
    }
}
