using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Serves as the base abstract class of all barcodes.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.Barcode))]
    public abstract class BarcodeBase : Control
    {
        /// <summary>
        /// Prefix for locating the client-side widget type.
        /// </summary>
        internal override string ClientSubModule => "barcode.";

        /// <summary>
        /// Initializes a new instance of the Control.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        protected BarcodeBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs before derived constructors, whose own Initialize calls may then override these
            // values.
            Initialize();
        }

        /// <summary>
        /// Initializes the control settings.
        /// </summary>
        private void Initialize()
        {

            // Explicit assignments mirror the DefaultValue attributes, so with default skipping
            // on, untouched values are not emitted.
            RenderType = RenderType.Canvas;
            HideExtraChecksum = false;
        }

        /// <summary>
        /// Gets or sets the text to encode into the barcode.
        /// </summary>
        [Json]
        public virtual string Value { get; set; }

        /// <summary>
        /// Gets or sets the quiet zone for each of the barcodes rendered.
        /// </summary>
        [Json]
        public virtual IQuietZone QuietZone { get; set; }

        /// <summary>
        /// Gets or sets the render type for the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(RenderType.Canvas)]
        public virtual RenderType RenderType { get; set; }

        /// <summary>
        /// Gets or sets the color of the barcode.
        /// </summary>
        [Json]
        public virtual string Color { get; set; }

        /// <summary>
        /// Gets or sets the background color of the barcode.
        /// </summary>
        [Json]
        public virtual string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets whether to hide extra checksum for barcode generated using some algorithms.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool HideExtraChecksum { get; set; }

        /// <summary>
        /// Gets or sets the font used for the barcode label.
        /// </summary>
        [Json]
        public virtual IBarcodeFont Font { get; set; }

        /// <summary>
        /// Gets or sets the callback method to invoke when the value of <strong>isValid</strong> property has changed.
        /// </summary>
        public string OnClientIsValidChanged { get; set; }
    }
}
