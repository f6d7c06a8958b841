using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Base for linear gauge builders; adds Direction on top of GaugeBuilder.
    /// </summary>
    public abstract class LinearGaugeBaseBuilder<TControl, TBuilder> : GaugeBuilder<TControl, TBuilder>
        where TControl : LinearGaugeBase
        where TBuilder : LinearGaugeBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="LinearGaugeBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected LinearGaugeBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="LinearGauge.Direction"/> property value.
        /// </summary>
        public TBuilder Direction(GaugeDirection value)
        {
            // Object is constrained to LinearGaugeBase, so this writes that type's Direction; the
            // summary's reference to LinearGauge does not change which property is set.
            Object.Direction = value;
            return this as TBuilder;
        }
    }
}
