using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for ITF-14 barcodes; like Interleaved2of5Builder but without auto width or check
    /// character settings.
    /// </summary>
    public class Itf14Builder : BarcodeBaseBuilder<Itf14, Itf14Builder>
    {
        /// <summary>
        /// Creates one <see cref="Itf14Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Itf14Builder(Itf14 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Itf14.ShowLabel"/> property value.
        /// </summary>
        public virtual Itf14Builder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Itf14.NwRatio"/> property value.
        /// </summary>
        public virtual Itf14Builder NwRatio(NarrowWideRatio value)
        {
            // Same enum type as the Interleaved 2 of 5 ratio.
            Object.NwRatio = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Itf14.BearerBar"/> property value.
        /// </summary>
        public virtual Itf14Builder BearerBar(bool value)
        {
            Object.BearerBar = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Itf14.LabelPosition"/> property value.
        /// </summary>
        public virtual Itf14Builder LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
