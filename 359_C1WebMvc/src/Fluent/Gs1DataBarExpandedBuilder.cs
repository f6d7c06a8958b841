using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Expanded DataBar builder; adds auto-width settings that the other DataBar variants lack.
    /// </summary>
    public class Gs1DataBarExpandedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarExpanded, Gs1DataBarExpandedBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarExpandedBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1DataBarExpandedBuilder(Gs1DataBarExpanded component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarExpanded.AutoWidth"/> property value.
        /// </summary>
        public virtual Gs1DataBarExpandedBuilder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1DataBarExpanded.AutoWidthZoom"/> property value.
        /// </summary>
        public virtual Gs1DataBarExpandedBuilder AutoWidthZoom(int value)
        {
            Object.AutoWidthZoom = value;
            return this;
        }
    }
}
