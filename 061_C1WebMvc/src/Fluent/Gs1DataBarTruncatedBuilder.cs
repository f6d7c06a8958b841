using C1.Web.Mvc.Barcode;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarTruncated"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarTruncatedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarTruncated, Gs1DataBarTruncatedBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarTruncatedBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarTruncatedBuilder(Gs1DataBarTruncated component) : base(component)
        {
        }

    }
}
