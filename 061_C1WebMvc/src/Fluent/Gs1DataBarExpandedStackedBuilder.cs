using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarExpandedStacked"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarExpandedStackedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarExpandedStacked, Gs1DataBarExpandedStackedBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpandedStackedBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarExpandedStackedBuilder(Gs1DataBarExpandedStacked component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarExpandedStacked.AutoWidth"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarExpandedStackedBuilder AutoWidth(bool value)
        {
            // Declared on this builder as on the Expanded one, because the shared DataBar base has
            // no AutoWidth setters.
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarExpandedStacked.AutoWidthZoom"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarExpandedStackedBuilder AutoWidthZoom(int value)
        {
            Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarExpandedStacked.RowCount"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarExpandedStackedBuilder RowCount(int value)
        {
            // RowCount is stored as given; zero, negative or very large counts are not rejected
            // here.
            Object.RowCount = value;
            return this;
        }
    }
}
