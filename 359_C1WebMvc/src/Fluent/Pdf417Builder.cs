using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for PDF417 barcodes with size and error-correction settings.
    /// </summary>
    public class Pdf417Builder : BarcodeBaseBuilder<Pdf417, Pdf417Builder>
    {
        /// <summary>
        /// Creates one <see cref="Pdf417Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Pdf417Builder(Pdf417 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.AutoWidth"/> property value.
        /// </summary>
        public virtual Pdf417Builder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Pdf417.AutoWidthZoom"/> property value.
        /// </summary>
        public virtual Pdf417Builder AutoWidthZoom(int value)
        {
            Object.AutoWidthZoom = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Pdf417.ErrorCorrectionLevel"/> property value.
        /// </summary>
        public virtual Pdf417Builder ErrorCorrectionLevel(int value)
        {
            // Takes a plain int, unlike QrCode's enum-typed level, so out-of-range levels are not
            // rejected here.
            Object.ErrorCorrectionLevel = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Pdf417.Columns"/> property value.
        /// </summary>
        public virtual Pdf417Builder Columns(int value)
        {
            // Columns and Rows are stored separately; their combination is not checked here.
            Object.Columns = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Pdf417.Rows"/> property value.
        /// </summary>
        public virtual Pdf417Builder Rows(int value)
        {
            Object.Rows = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Pdf417.Compact"/> property value.
        /// </summary>
        public virtual Pdf417Builder Compact(bool value)
        {
            Object.Compact = value;
            return this;
        }
    }
}
