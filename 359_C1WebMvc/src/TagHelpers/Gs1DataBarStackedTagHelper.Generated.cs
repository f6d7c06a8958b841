using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarStacked"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-stacked")]
    public partial class Gs1DataBarStackedTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarStacked>
    {
        /// <summary>
        /// <para>Gets or sets the ratio between segments when generating images. (width about separator/height).</para>
        /// </summary>
        public virtual double Ratio
        {
            // Ratio is separator width over height; for example 0.5 makes the separator half as
            // wide as it is tall.
            get { return TObject.Ratio; }
            set { TObject.Ratio = value; }
        }
    }
}
