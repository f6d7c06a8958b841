using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The EAN-13 tag adds add-on supplement settings on top of EanBaseTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-ean13")]
    public class Ean13TagHelper : EanBaseTagHelper<Ean13>
    {
        #region object model
        /// <summary>
        /// Gets or sets the add-on supplement of the EAN13 being rendered.
        /// </summary>
        public virtual string AddOn
        {
            get { return TObject.AddOn; }
            set { TObject.AddOn = value; }
        }

        /// <summary>
        /// Gets or sets the height of add-on supplement 
        /// in relation to height of the EAN13 barcode, from 0.0 to 1.0.
        /// </summary>
        public virtual string AddOnHeight
        {
            // The ratio of add-on height to barcode height, from 0.0 to 1.0, kept as a string and
            // forwarded without parsing.
            get { return TObject.AddOnHeight; }
            set { TObject.AddOnHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating position of add-on in relation to label.
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition AddOnLabelPosition
        {
            get { return TObject.AddOnLabelPosition; }
            set { TObject.AddOnLabelPosition = value; }
        }

        /// <summary>
        /// Gets or sets the quiet zone around the EAN13 barcode with add-on.
        /// </summary>
        public virtual IQuietZoneWithAddOn QuietZone
        {
            // The quiet zone type includes add-on spacing, which the plain EAN base does not have.
            get { return TObject.QuietZone; }
            set { TObject.QuietZone = value; }
        }
        #endregion object model
    }
}
