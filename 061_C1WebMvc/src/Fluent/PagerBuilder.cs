using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a configuration-building API based on the fluent interface-design pattern.
    /// </summary>
    public class PagerBuilder : ControlBuilder<Pager, PagerBuilder>
    {
        /// <summary>
        /// Sets the <see cref="Pager.Owner" /> property of the <see cref="Pager"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pager.Owner" /> for building.</param>
        public PagerBuilder Owner(string value)
        {
            // Owner is a string stored unchanged. No lookup or validation of the element it names
            // happens here.
            Object.Owner = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagerBuilder" /> class.
        /// </summary>
        /// <param name="component">The object you want to build.</param>
        public PagerBuilder(Pager component) : base(component)
        {
        }
    }
}
