using C1.Web.Mvc.Barcode;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarLimited"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarLimitedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarLimited, Gs1DataBarLimitedBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarLimitedBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarLimitedBuilder(Gs1DataBarLimited component) : base(component)
        {
        }

    }
}
