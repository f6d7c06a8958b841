using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
	/// <summary>
    /// Represents a barcode generator for the Code 39 barcode.
    /// </summary>
    public class Code39 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the Code39 class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Code39(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after BarcodeBase's Initialize. Each value set here matches its DefaultValue
            // attribute.
            Initialize();
        }

		private void Initialize()
        {
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            CheckDigit = false;
            // FullAscii and LabelWithStartAndStopCharacter both default off.
            FullAscii = false;
            LabelPosition = LabelPosition.Bottom;
            NwRatio = NarrowWideRatio.OneToThree;
            // LabelWithStartAndStopCharacter only affects output while ShowLabel is true.
            LabelWithStartAndStopCharacter = false;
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
        /// Gets or sets whether to use the alternative charset mapping from extended ascii table.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool FullAscii { get; set; }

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

        /// <summary>
        /// Gets or sets whether the start and stop character should be shown if the barcode value should be shown as part of the barcode image.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool LabelWithStartAndStopCharacter { get; set; }

    }
}
