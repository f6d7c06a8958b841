using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarExpanded"/> and offers to set its members.
    /// </summary>
    public class Gs1DataBarExpandedBuilder : Gs1DataBarBaseBuilder<Gs1DataBarExpanded, Gs1DataBarExpandedBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpandedBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1DataBarExpandedBuilder(Gs1DataBarExpanded component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarExpanded.AutoWidth"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarExpandedBuilder AutoWidth(bool value)
        {
            // AutoWidth and AutoWidthZoom are declared on this builder, not on the shared DataBar
            // base, so only the variants that declare them offer these setters.
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarExpanded.AutoWidthZoom"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1DataBarExpandedBuilder AutoWidthZoom(int value)
        {
            // Any int is stored; no lower bound is enforced here.
            Object.AutoWidthZoom = value;
            return this;
        }
    }
}
