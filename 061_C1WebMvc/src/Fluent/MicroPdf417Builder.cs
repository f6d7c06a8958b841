using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a Micro PDF417 barcode. Each setter writes one option onto the wrapped
    /// component and returns this same builder, so calls can be chained in any order; a later call
    /// to the same setter overwrites the earlier value.
    /// </summary>
    public class MicroPdf417Builder : BarcodeBaseBuilder<MicroPdf417, MicroPdf417Builder>
    {
        /// <summary>
        /// Sets the <see cref="MicroPdf417.Dimensions" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.Dimensions"/>.</param>
        public virtual MicroPdf417Builder Dimensions(MicroPdfDimensions value)
        {
            Object.Dimensions = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.CompactionMode" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.CompactionMode"/>.</param>
        public virtual MicroPdf417Builder CompactionMode(MicroPdfCompactionMode value)
        {
            Object.CompactionMode = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.StructuredAppend" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.StructuredAppend"/>.</param>
        public virtual MicroPdf417Builder StructuredAppend(bool value)
        {
            // StructuredAppend, SegmentIndex and FileId are stored independently here. No check
            // ties the segment index or file id to the append flag, so whatever combination the
            // caller passes reaches the component as given.
            Object.StructuredAppend = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.SegmentIndex" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.SegmentIndex"/>.</param>
        public virtual MicroPdf417Builder SegmentIndex(int value)
        {
            Object.SegmentIndex = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.FileId" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.FileId"/>.</param>
        public virtual MicroPdf417Builder FileId(int value)
        {
            Object.FileId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="MicroPdf417.OptionalFields" /> property of the <see cref="MicroPdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="MicroPdf417.OptionalFields"/>.</param>
        public virtual MicroPdf417Builder OptionalFields(IOptionalFields value)
        {
            // The reference is assigned as passed, and a null argument is stored without any
            // check.
            Object.OptionalFields = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MicroPdf417Builder" />.
        /// </summary>
        /// <param name="component">The <see cref="MicroPdf417" /> object you want to build.</param>
        public MicroPdf417Builder(MicroPdf417 component)
            : base(component)
        {
        }
    }
}
