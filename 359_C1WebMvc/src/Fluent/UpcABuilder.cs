using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for UPC-A barcodes; all settings come from UpcBaseBuilder.
    /// </summary>
    public class UpcABuilder : UpcBaseBuilder<UpcA, UpcABuilder>
    {
        /// <summary>
        /// Creates one <see cref="UpcABuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public UpcABuilder(UpcA component) : base(component)
        {
        }
    }
}
