using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines an EAN-13 barcode generator.
    /// </summary>
    public class Ean13 : EanBase
    {
        /// <summary>
        /// Initializes a new instance of the Ean13 class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Ean13(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

		private void Initialize()
        {
            // The add-on label defaults to Top, unlike the main label, which defaults to Bottom.
            // This matches the DefaultValue attribute below.
            AddOnLabelPosition = LabelPosition.Top;
        }

        /// <summary>
        /// Gets or sets the EAN add-on value to add on the right side of the barcode.
        /// </summary>
        [Json]
        public virtual string AddOn { get; set; }

        /// <summary>
        /// Gets or sets the EAN add-on barcode height.
        /// </summary>
        [Json]
        public virtual string AddOnHeight { get; set; }

        /// <summary>
        /// Gets or sets the position to place the EAN add-on label on the barcode.
        /// </summary>
        [Json]
        [System.ComponentModel.DefaultValue(LabelPosition.Top)]
        public virtual LabelPosition AddOnLabelPosition {get;set;}

        /// <summary>
        /// Gets or sets the quiet zone that for rendering an add-on supported barcode.
        /// </summary>
        [Json]
        public virtual IQuietZoneWithAddOn QuietZone { get; set; }
    }
}
