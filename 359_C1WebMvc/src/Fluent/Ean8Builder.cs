using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for EAN-8 barcodes; it only has the label settings inherited from EanBaseBuilder.
    /// </summary>
    public class Ean8Builder : EanBaseBuilder<Ean8, Ean8Builder>
    {
        /// <summary>
        /// Creates one <see cref="Ean8Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Ean8Builder(Ean8 component) : base(component)
        {
        }
    }
}
