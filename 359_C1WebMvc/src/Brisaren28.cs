using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
	/// <summary>
    /// Represents a barcode generator for the Code 128 barcode.
    /// </summary>
    public class Brisaren28 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the Brisaren28 class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Brisaren28(IHtmlHelper helper, string selector = null) : base(helper, selector)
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
            // Auto leaves the choice of code set to the client-side encoder.
            CodeSet = Brisaren28CodeSet.Auto;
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
        /// Gets or sets the brisaren28 code to use for encoding the specified value.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(Brisaren28CodeSet.Auto)]
        public virtual Brisaren28CodeSet CodeSet { get; set; }

        /// <summary>
        /// Gets or sets the position to place the label on the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition {get;set;}
    }
}
