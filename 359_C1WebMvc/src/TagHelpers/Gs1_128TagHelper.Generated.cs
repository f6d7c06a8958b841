using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1_128"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1_128")]
    public partial class Gs1_128TagHelper : BarcodeBaseTagHelper<Gs1_128>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to automatically squeeze the content, when the bar code is too wide.</para>
        /// </summary>
        public virtual bool AutoWidth
        {
            // These members are virtual so that derived tag helpers can override them and still
            // write through to the same barcode object.
            get { return TObject.AutoWidth; }
            set { TObject.AutoWidth = value; }
        }

        /// <summary>
        /// <para>Gets or sets the squeeze percentage, when <see cref="AutoWidth"/> is True.</para>
        /// </summary>
        public virtual int AutoWidthZoom
        {
            // AutoWidthZoom only matters while AutoWidth is true; at other times the value is kept
            // but has no effect.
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
        /// <para>Gets or sets the alignment of the label relative to the bar code.</para>
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition
        {
            get { return TObject.LabelPosition; }
            set { TObject.LabelPosition = value; }
        }
   }
}
