// Written from its callers (the chart builders hand a series', plot area's or break-even line's SVGStyle to a user's
// Action<SVGStyleBuilder>): the builder of an SVGStyle, on the builders' common base; no caller names a member of it.
namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="SVGStyle"/> object.
    /// </summary>
    public class SVGStyleBuilder : BaseBuilder<SVGStyle, SVGStyleBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SVGStyleBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="SVGStyle"/> to be configured.</param>
        public SVGStyleBuilder(SVGStyle obj) : base(obj) { }
    }
}
