using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarStackedOmnidirectional"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-stacked-omnidirectional")]
    public partial class Gs1DataBarStackedOmnidirectionalTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarStackedOmnidirectional>
    {
        /// <summary>
        /// <para>Gets or sets the ratio between segments when generating images. (width about separator/height).</para>
        /// </summary>
        public virtual double Ratio
        {
            // This Ratio works the same way as the one on the plain stacked variant, as separator
            // width over height.
            get { return TObject.Ratio; }
            set { TObject.Ratio = value; }
        }
    }
}
