using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a circle shape.
    /// </summary>
    public class Circle : Shape
    {
        void Initialize()
        {
            // Matches [DefaultValue(100)]; the same literal must change in both places.
            Radius = 100;
        }

        /// <summary>
        /// Gets or sets the circle's radius.
        /// </summary>
        [DefaultValue(100)]
        public float Radius { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Circle"/> class. 
        /// </summary>
        public Circle()
        {
            Initialize();
        }
    }
}
