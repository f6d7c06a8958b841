using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for GS1-128 barcodes; it declares its own label setters because it derives straight
    /// from BarcodeBaseBuilder.
    /// </summary>
    public class Gs1_128Builder : BarcodeBaseBuilder<Gs1_128, Gs1_128Builder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1_128Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Gs1_128Builder(Gs1_128 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1_128.AutoWidth"/> property value.
        /// </summary>
        public virtual Gs1_128Builder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1_128.AutoWidthZoom"/> property value.
        /// </summary>
        public virtual Gs1_128Builder AutoWidthZoom(int value)
        {
            // The zoom is stored without validation; what it does when AutoWidth is false is not
            // decided here.
            Object.AutoWidthZoom = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1_128.ShowLabel"/> property value.
        /// </summary>
        public virtual Gs1_128Builder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Gs1_128.LabelPosition"/> property value.
        /// </summary>
        public virtual Gs1_128Builder LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }
    }
}
