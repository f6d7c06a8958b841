using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="LinearGaugeBase"/> and allows you to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="LinearGaugeBase"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class LinearGaugeBaseBuilder<TControl, TBuilder> : GaugeBuilder<TControl, TBuilder>
        where TControl : LinearGaugeBase
        where TBuilder : LinearGaugeBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGaugeBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        protected LinearGaugeBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="LinearGaugeBase.Direction"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public TBuilder Direction(GaugeDirection value) {
            // Direction is the only member this layer adds over GaugeBuilder; the cast returns the
            // concrete gauge builder, so chaining keeps its members.
            Object.Direction = value;
            return this as TBuilder;
        }

    }
}
