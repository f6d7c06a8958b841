using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for MicroPDF417 barcodes, including structured-append settings.
    /// </summary>
    public class MicroPdf417Builder : BarcodeBaseBuilder<MicroPdf417, MicroPdf417Builder>
    {
        /// <summary>
        /// Creates one <see cref="MicroPdf417Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public MicroPdf417Builder(MicroPdf417 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.Dimensions"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder Dimensions(MicroPdfDimensions value)
        {
            Object.Dimensions = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MicroPdf417.CompactionMode"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder CompactionMode(MicroPdfCompactionMode value)
        {
            Object.CompactionMode = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MicroPdf417.StructuredAppend"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder StructuredAppend(bool value)
        {
            // SegmentIndex and FileId below are separate setters; nothing here requires
            // StructuredAppend to be true before they are set.
            Object.StructuredAppend = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MicroPdf417.SegmentIndex"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder SegmentIndex(int value)
        {
            // Stored as an int with no bounds; negative indexes pass through.
            Object.SegmentIndex = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MicroPdf417.FileId"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder FileId(int value)
        {
            Object.FileId = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="MicroPdf417.OptionalFields"/> property value.
        /// </summary>
        public virtual MicroPdf417Builder OptionalFields(IOptionalFields value)
        {
            Object.OptionalFields = value;
            return this;
        }
    }
}
