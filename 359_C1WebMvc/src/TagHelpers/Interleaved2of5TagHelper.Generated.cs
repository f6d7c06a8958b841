using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Interleaved2of5"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-interleaved2of5")]
    public partial class Interleaved2of5TagHelper : BarcodeBaseTagHelper<Interleaved2of5>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to automatically squeeze the content, when the bar code is too wide.</para>
        /// </summary>
        public virtual bool AutoWidth
        {
            // The squeeze settings, label, ratio, bearer bar and check digit are all stored on the
            // barcode control; this class keeps no copy.
            get { return TObject.AutoWidth; }
            set { TObject.AutoWidth = value; }
        }

        /// <summary>
        /// <para>Gets or sets the squeeze percentage, when <see cref="AutoWidth"/> is True.</para>
        /// </summary>
        public virtual int AutoWidthZoom
        {
            get { return TObject.AutoWidthZoom; }
            set { TObject.AutoWidthZoom = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to display human readable characters of the content.</para>
        /// </summary>
        public virtual bool ShowLabel
        {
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

        /// <summary>
        /// <para>Gets or sets a value indicating whether to use A Modulo 10 Check Digit.</para>
        /// </summary>
        public virtual bool CheckCharacter
        {
            // CheckCharacter turns on a Modulo 10 check digit that the control adds to the encoded
            // content.
            get { return TObject.CheckCharacter; }
            set { TObject.CheckCharacter = value; }
        }
    }
}
