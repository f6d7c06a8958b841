using C1.JsonNet;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the PDF417 barcode.
    /// </summary>
    public class Pdf417 : BarcodeBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Pdf417" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Pdf417(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            AutoWidth = true;
            AutoWidthZoom = 1;
            Compact = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether fit to container.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <summary>
        /// Gets or sets the zoom of auto width.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        /// <summary>
        /// Gets or sets the levels of error correction. 
        /// The values range from 0 to 8, and the default value is 0. 
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual int ErrorCorrectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the number of columns does not include columns with start pattern, a stop pattern.
        /// The columns range from 1 to 128, and set auto to calculating a number to columns if value is 0. 
        /// </summary>
        /// <remarks>The value null in Razor means 0 in client side.</remarks>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual int Columns { get; set; }

        /// <summary>
        /// Gets or sets the number of rows. 
        /// The rows range from 3 to 90, and set auto to calculating a number to rows if value is 0.
        /// </summary>
        /// <remarks>The value null in Razor means 0 in client side.</remarks>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual int Rows { get; set; }

        /// <summary>
        /// Gets or sets whether it is compacted or not.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool Compact { get; set; }
        #endregion
    }
}
