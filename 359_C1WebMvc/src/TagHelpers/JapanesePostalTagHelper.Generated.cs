using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="JapanesePostal"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-japanese-postal")]
    public partial class JapanesePostalTagHelper : BarcodeBaseTagHelper<JapanesePostal>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to display human readable characters of the content.</para>
        /// </summary>
        public virtual bool ShowLabel
        {
            // Only the label display and its position can be set for this barcode type.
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
