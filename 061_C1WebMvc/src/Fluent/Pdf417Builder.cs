using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a PDF417 barcode. Numeric options such as the error correction level,
    /// columns and rows are stored unchanged, with no range check in this builder.
    /// </summary>
    public class Pdf417Builder : BarcodeBaseBuilder<Pdf417, Pdf417Builder>
    {
        /// <summary>
        /// Sets the <see cref="Pdf417.AutoWidth" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.AutoWidth"/>.</param>
        public virtual Pdf417Builder AutoWidth(bool value)
        {
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.AutoWidthZoom" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.AutoWidthZoom"/>.</param>
        public virtual Pdf417Builder AutoWidthZoom(int value)
        {
            // AutoWidthZoom is set independently of AutoWidth. Setting it does not turn AutoWidth
            // on.
            Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.ErrorCorrectionLevel" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.ErrorCorrectionLevel"/>.</param>
        public virtual Pdf417Builder ErrorCorrectionLevel(int value)
        {
            Object.ErrorCorrectionLevel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.Columns" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.Columns"/>.</param>
        public virtual Pdf417Builder Columns(int value)
        {
            // Columns and Rows are two separate settings. Neither setter derives or adjusts the
            // other.
            Object.Columns = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.Rows" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.Rows"/>.</param>
        public virtual Pdf417Builder Rows(int value)
        {
            Object.Rows = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Pdf417.Compact" /> property of the <see cref="Pdf417" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Pdf417.Compact"/>.</param>
        public virtual Pdf417Builder Compact(bool value)
        {
            Object.Compact = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Pdf417Builder" />.
        /// </summary>
        /// <param name="component">The <see cref="Pdf417" /> object you want to build.</param>
        public Pdf417Builder(Pdf417 component)
            : base(component)
        {
        }
    }
}
