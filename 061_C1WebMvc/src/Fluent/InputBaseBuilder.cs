using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="InputBase"/> and offers to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="InputBase"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class InputBaseBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
        where TControl : InputBase
        where TBuilder : InputBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        protected InputBaseBuilder(TControl component) : base(component)
        {
        }
    }
}
