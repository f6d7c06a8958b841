using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarStackedOmnidirectional"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarStackedOmnidirectionalBuilder : Gs1DataBarBaseBuilder<Gs1DataBarStackedOmnidirectional, Gs1DataBarStackedOmnidirectionalBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarStackedOmnidirectionalBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarStackedOmnidirectionalBuilder(Gs1DataBarStackedOmnidirectional component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarStackedOmnidirectional.Ratio"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarStackedOmnidirectionalBuilder Ratio(double value)
        {
            // Same unvalidated Ratio as the Stacked builder; NaN, infinities, zero and negatives
            // are all stored as given.
            Object.Ratio = value;
            return this;
        }
    }
}
