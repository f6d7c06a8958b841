using C1.JsonNet;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the MicroPDF417 barcode.
    /// </summary>
    public class MicroPdf417 : BarcodeBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="MicroPdf417" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public MicroPdf417(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            Dimensions = MicroPdfDimensions.ColumnPriority;
            CompactionMode = MicroPdfCompactionMode.Auto;
            StructuredAppend = false;
            SegmentIndex = 0;
            FileId = 0;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the initialization dimension of column and row.
        /// <remarks>If you set some value to Columns and Rows then no need this setting value.</remarks>
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(MicroPdfDimensions.ColumnPriority)]
        public virtual MicroPdfDimensions Dimensions { get; set; }

        /// <summary>
        /// Gets or sets the mode of compression.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(MicroPdfCompactionMode.Auto)]
        public virtual MicroPdfCompactionMode CompactionMode { get; set; }

        /// <summary>
        /// Gets or sets whether to enable structure append.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool StructuredAppend { get; set; }

        /// <summary>
        /// Gets or sets the structure number.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(0)]
        public virtual int SegmentIndex { get; set; }

        /// <summary>
        /// Gets or sets the file identifier.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(0)]
        public virtual int FileId { get; set; }

        /// <summary>
        /// Gets or sets the optional fields of the micro PDF barcode.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual IOptionalFields OptionalFields { get; set; }

        #endregion
    }
}
