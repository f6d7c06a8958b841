using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Omnidirectional DataBar builder; it only has the base DataBar settings.
    /// </summary>
    public class Gs1DataBarOmnidirectionalBuilder : Gs1DataBarBaseBuilder<Gs1DataBarOmnidirectional, Gs1DataBarOmnidirectionalBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarOmnidirectionalBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarOmnidirectionalBuilder(Gs1DataBarOmnidirectional component) : base(component)
        {
        }
    }
}
