using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Expanded stacked DataBar builder; adds RowCount to the auto-width settings.
    /// </summary>
    public class Gs1DataBarExpandedStackedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarExpandedStacked, Gs1DataBarExpandedStackedBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarExpandedStackedBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarExpandedStackedBuilder(Gs1DataBarExpandedStacked component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarExpandedStacked.AutoWidth"/> property value.
        /// </summary>
        public virtual Gs1DataBarExpandedStackedBuilder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1DataBarExpandedStacked.AutoWidthZoom"/> property value.
        /// </summary>
        public virtual Gs1DataBarExpandedStackedBuilder AutoWidthZoom(int value)
        {
            Object.AutoWidthZoom = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1DataBarExpandedStacked.RowCount"/> property value.
        /// </summary>
        public virtual Gs1DataBarExpandedStackedBuilder RowCount(int value)
        {
            // Stored as given; zero or negative counts are not rejected here.
            Object.RowCount = value;
            return this;
        }
    }
}
