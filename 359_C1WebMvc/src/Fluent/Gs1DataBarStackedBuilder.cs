using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Stacked DataBar builder; adds Ratio on top of the base settings.
    /// </summary>
    public class Gs1DataBarStackedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarStacked, Gs1DataBarStackedBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarStackedBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarStackedBuilder(Gs1DataBarStacked component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarStacked.Ratio"/> property value.
        /// </summary>
        public virtual Gs1DataBarStackedBuilder Ratio(double value)
        {
            // Stored as a double without bounds; NaN or negative values are not rejected here.
            Object.Ratio = value;
            return this;
        }
    }
}
