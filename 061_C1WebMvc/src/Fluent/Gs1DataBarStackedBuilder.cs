using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarStacked"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarStackedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarStacked, Gs1DataBarStackedBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarStackedBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarStackedBuilder(Gs1DataBarStacked component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarStacked.Ratio"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarStackedBuilder Ratio(double value)
        {
            // Ratio is stored unvalidated; zero, negative values, NaN and infinities all pass
            // through.
            Object.Ratio = value;
            return this;
        }
    }
}
