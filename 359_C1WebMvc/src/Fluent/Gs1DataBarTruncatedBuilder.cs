using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Truncated DataBar builder; it only has the base DataBar settings.
    /// </summary>
    public class Gs1DataBarTruncatedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarTruncated, Gs1DataBarTruncatedBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarTruncatedBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarTruncatedBuilder(Gs1DataBarTruncated component) : base(component)
        {
        }
    }
}
