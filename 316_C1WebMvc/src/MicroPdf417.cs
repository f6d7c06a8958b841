using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Barcode;
using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings for a MicroPDF417 barcode. OptionalFields has no default and stays null until it is
    /// set.
    /// </summary>
    public class MicroPdf417 : BarcodeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="MicroPdf417" /> class
        /// </summary>
        public MicroPdf417()
        {
            // Runs after the base constructor. Each value set mirrors its DefaultValue attribute.
            Initialize();
        }
        private void Initialize()
        {
            this.Dimensions = MicroPdfDimensions.ColumnPriority;
            this.CompactionMode = MicroPdfCompactionMode.Auto;
            this.StructuredAppend = false;
            // SegmentIndex and FileId start at 0. These defaults are independent of
            // StructuredAppend.
            this.SegmentIndex = 0;
            this.FileId = 0;
        }

        /// <summary>
        /// Gets or sets the dimensions of the two-dimensional barcode.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(MicroPdfDimensions.ColumnPriority)]
        public virtual MicroPdfDimensions Dimensions { get; set; }

        /// <summary>
        /// Gets or sets the type of encoding expected to be done on the data.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(MicroPdfCompactionMode.Auto)]
        public virtual MicroPdfCompactionMode CompactionMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a structured append flag should be emitted.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(false)]
        public virtual bool StructuredAppend { get; set; }

        /// <summary>
        /// Gets or sets the index of this symbol when structured append is used.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(0)]
        public virtual int SegmentIndex { get; set; }

        /// <summary>
        /// Gets or sets the file identifier if structured append is used.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(0)]
        public virtual int FileId { get; set; }

        /// <summary>
        /// Gets or sets a set of optional fields to be contained in a barcode.
        /// </summary>
        [JsonNet.Json(1)]
        public virtual IOptionalFields OptionalFields { get; set; }
    }
}
