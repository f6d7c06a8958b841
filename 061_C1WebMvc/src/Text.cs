namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the Annotation object which display the text graphic.
    /// </summary>
    public class Text : AnnotationBase
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the text content.
        /// </summary>
        [Json("text")]
        public string Content { get; set; }

        /// <summary>
        /// Initializes a new instance of the Text class. 
        /// </summary>
        public Text()
        {
            Initialize();
            // Set after Initialize so it overrides the AnnotationBase default.
            Position = AnnotationPosition.Top;
        }
    }
}
