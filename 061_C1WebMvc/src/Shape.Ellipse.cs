using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents an ellipse shape.
    /// </summary>
    public class Ellipse : Shape
    {
        void Initialize()
        {
            // Defaults are 100 wide by 80 high and must stay in step with the attributes.
            Height = 80;
            Width = 100;
        }

        /// <summary>
        /// Gets or sets the ellipse's height.
        /// </summary>
        [DefaultValue(80)]
        public float Height { get; set; }

        /// <summary>
        /// Gets or sets the ellipse's width.
        /// </summary>
        [DefaultValue(100)]
        public float Width { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class. 
        /// </summary>
        public Ellipse()
        {
            Initialize();
        }
    }
}
