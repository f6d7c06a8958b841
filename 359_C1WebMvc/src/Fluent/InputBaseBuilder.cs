using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Generic root for input builders; it adds no setters and only fixes the control and builder
    /// types for subclasses.
    /// </summary>
    public abstract class InputBaseBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
        where TControl : InputBase
        where TBuilder : InputBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected InputBaseBuilder(TControl component) : base(component)
        {
        }
    }
}
