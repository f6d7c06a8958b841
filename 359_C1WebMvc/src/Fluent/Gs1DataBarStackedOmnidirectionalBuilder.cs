using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Stacked omnidirectional DataBar builder; adds Ratio, matching the stacked variant.
    /// </summary>
    public class Gs1DataBarStackedOmnidirectionalBuilder : Gs1DataBarBaseBuilder<Gs1DataBarStackedOmnidirectional, Gs1DataBarStackedOmnidirectionalBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarStackedOmnidirectionalBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarStackedOmnidirectionalBuilder(Gs1DataBarStackedOmnidirectional component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarStackedOmnidirectional.Ratio"/> property value.
        /// </summary>
        public virtual Gs1DataBarStackedOmnidirectionalBuilder Ratio(double value)
        {
            Object.Ratio = value;
            return this;
        }
    }
}
