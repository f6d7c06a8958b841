using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Itf14"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-itf14")]
    public partial class Itf14TagHelper : BarcodeBaseTagHelper<Itf14>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to display human readable characters of the content.</para>
        /// </summary>
        public virtual bool ShowLabel
        {
            // Unlike Interleaved2of5, this tag helper offers no AutoWidth or check-digit option.
            get { return TObject.ShowLabel; }
            set { TObject.ShowLabel = value; }
        }

        /// <summary>
        /// <para>Gets or sets the relationship of a narrow element to a wide element.</para>
        /// </summary>
        public virtual NarrowWideRatio NwRatio
        {
            get { return TObject.NwRatio; }
            set { TObject.NwRatio = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to add a frame around the bar code.</para>
        /// </summary>
        public virtual bool BearerBar
        {
            get { return TObject.BearerBar; }
            set { TObject.BearerBar = value; }
        }

        /// <summary>
        /// <para>Gets or sets the alignment of the label relative to the bar code.</para>
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition
        {
            get { return TObject.LabelPosition; }
            set { TObject.LabelPosition = value; }
        }
   }
}
