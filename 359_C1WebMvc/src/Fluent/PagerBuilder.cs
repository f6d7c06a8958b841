using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for the pager; it is tied to its owner only through a string.
    /// </summary>
    public class PagerBuilder : ControlBuilder<Pager, PagerBuilder>
    {
        /// <summary>
        /// Creates one <see cref="PagerBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public PagerBuilder(Pager component) : base(component)
        {
        }

        /// <summary>
        /// Sets the value to Owner property
        /// </summary>
        public PagerBuilder Owner(string value)
        {
            // Stores the string only; nothing here checks that it names an existing control.
            Object.Owner = value;
            return this;
        }

    }
}
