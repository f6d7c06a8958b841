using C1.Web.Mvc.Barcode;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarOmnidirectional"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarOmnidirectionalBuilder : Gs1DataBarBaseBuilder<Gs1DataBarOmnidirectional, Gs1DataBarOmnidirectionalBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarOmnidirectionalBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarOmnidirectionalBuilder(Gs1DataBarOmnidirectional component) : base(component)
        {
        }

    }
}
