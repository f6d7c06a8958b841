using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="FormInputBase"/> and allows to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="FormInputBase"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class FormInputBaseBuilder<TControl, TBuilder> : InputBaseBuilder<TControl, TBuilder>
        where TControl : FormInputBase
        where TBuilder : FormInputBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormInputBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected FormInputBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="FormInputBase.Name"/> property.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Name(string value)
        {
            Object.Name = value;
            // TBuilder is constrained to derive from this class, so the cast hands back the
            // concrete builder and chained calls keep its own members; if a subclass named a
            // TBuilder other than itself, as would yield null.
            return this as TBuilder;
        }
    }
}
