using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for Interleaved 2 of 5 barcodes with auto width, label, ratio, bearer bar and check
    /// character settings.
    /// </summary>
    public class Interleaved2of5Builder : BarcodeBaseBuilder<Interleaved2of5, Interleaved2of5Builder>
    {
        /// <summary>
        /// Creates one <see cref="Interleaved2of5Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Interleaved2of5Builder(Interleaved2of5 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.AutoWidth"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.AutoWidthZoom"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder AutoWidthZoom(int value)
        {
            Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.ShowLabel"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.NwRatio"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder NwRatio(NarrowWideRatio value)
        {
            // Takes the NarrowWideRatio enum, so only its defined members can be passed without a
            // cast.
            Object.NwRatio = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.BearerBar"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder BearerBar(bool value)
        {
            Object.BearerBar = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.LabelPosition"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Interleaved2of5.CheckCharacter"/> property value.
        /// </summary>
        public virtual Interleaved2of5Builder CheckCharacter(bool value)
        {
            // Stored without checking the data length against the check character setting.
            Object.CheckCharacter = value;
            return this;
        }
    }
}
