using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarExpanded"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-expanded")]
    public partial class Gs1DataBarExpandedTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarExpanded>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to automatically squeeze the content, when the bar code is too wide.</para>
        /// </summary>
        public virtual bool AutoWidth
        {
            // Only the Expanded variants offer AutoWidth; Limited, Omnidirectional and Truncated
            // add nothing to the base class.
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
    }
}
