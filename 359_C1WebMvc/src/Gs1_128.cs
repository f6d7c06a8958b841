using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
	/// <summary>
    /// Represents a barcode generator for the GS1-128 barcode (formerly known as UCC-128/EAN-128).
    /// </summary>
    public class Gs1_128 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the Gs1_128 class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Gs1_128(IHtmlHelper helper, string selector = null) : base(helper, selector)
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
            LabelPosition = LabelPosition.Bottom;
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
        /// Gets or sets the position to place the label on the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition {get;set;}
    }
}
