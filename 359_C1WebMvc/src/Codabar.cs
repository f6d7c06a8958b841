using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
	/// <summary>
    /// Represents a barcode generator for the Codabar barcode.
    /// </summary>
    public class Codabar : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the Codabar class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Codabar(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after BarcodeBase's Initialize. These defaults match the DefaultValue
            // attributes below.
            Initialize();
        }

		private void Initialize()
        {
            AutoWidth = true;
            // AutoWidthZoom is only relevant while AutoWidth is true.
            AutoWidthZoom = 1;
            ShowLabel = true;
            CheckDigit = false;
            LabelPosition = LabelPosition.Bottom;
            // When changing a default here, keep the DefaultValue attribute in step, or the value
            // is emitted on every render.
            NwRatio = NarrowWideRatio.OneToThree;

        }

        /// <summary>
        /// Gets or sets whether to dynamically size the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <summary>
        /// Gets or sets the zoom level when AutoWidth is true.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        /// <summary>
        /// Gets or sets whether the barcode value should be shown as part of the barcode image.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets whether the extra check digit for barcodes should be generated using a specific algorithm.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool CheckDigit { get; set; }

        /// <summary>
        /// Gets or sets the position to place the label on the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition {get;set;}

        /// <summary>
        /// Gets or sets the wide/narrow ratio of the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio {get;set;}

    }
}
