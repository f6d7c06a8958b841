using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Serves as the base abstract class of all EAN barcodes.
    /// </summary>
    public abstract class EanBase : BarcodeBase
    {
        internal override string ClientSubModule
        {
            get
            {
                // Same prefix as the base property.
                return "barcode.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the EanBase class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        protected EanBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after BarcodeBase's Initialize and before the derived class's own Initialize.
            Initialize();
        }

		private void Initialize()
        {

            // These defaults match the DefaultValue attributes, so unchanged values are not
            // serialized.
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
        }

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
