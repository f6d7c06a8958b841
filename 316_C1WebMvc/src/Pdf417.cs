using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Barcode;

using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings for a PDF417 barcode. ErrorCorrectionLevel, Columns and Rows have no DefaultValue
    /// and start at 0.
    /// </summary>
    public class Pdf417 : BarcodeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="Pdf417" /> class
        /// </summary>
        public Pdf417()
        {
            // Runs after the BarcodeBase constructor. The values set match the DefaultValue
            // attributes.
            Initialize();
        }
        private void Initialize()
        {
            this.AutoWidth = true;
            // 1 matches DefaultValue(1) on AutoWidthZoom, so an untouched zoom counts as a
            // default.
            this.AutoWidthZoom = 1;
            // Compact is off by default, matching DefaultValue(false).
            this.Compact = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the barcode will be stretched to the control width.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <summary>
        /// Gets or sets the value of the autoWidthZoom property.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        /// <summary>
        /// Gets or sets the error correction level.
        /// </summary>
        [JsonNet.Json(1)]
        public virtual int ErrorCorrectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the number of columns in the data area.
        /// </summary>
        [JsonNet.Json(1)]
        public virtual int Columns { get; set; }

        /// <summary>
        /// Gets or sets the number of rows in the symbol.
        /// </summary>
        [JsonNet.Json(1)]
        public virtual int Rows { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to return the compact PDF417 symbol with no row indicators, about 15 percent smaller than the normal symbol.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(false)]
        public virtual bool Compact { get; set; }
    }
}
