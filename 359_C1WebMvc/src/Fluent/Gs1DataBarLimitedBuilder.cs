using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Limited DataBar builder; it only has the base DataBar settings.
    /// </summary>
    public class Gs1DataBarLimitedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarLimited, Gs1DataBarLimitedBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarLimitedBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarLimitedBuilder(Gs1DataBarLimited component) : base(component)
        {
        }
    }
}
